namespace ZENSANIA.MailSender.Model;

public enum MailActionStatus
{
    SUCCESS,
    FAILED,
    Ok = SUCCESS,
}

/// <summary>How a mail action went; a failure carries its exception.</summary>
public class MailActionResult
{
    public MailActionResult(MailActionStatus status, Exception exception = null)
    {
        Status = status;
        Exception = exception;
    }

    public MailActionStatus Status { get; }

    public Exception Exception { get; }
}
