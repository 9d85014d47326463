using System.Net;
using System.Net.Mail;
using ZENSANIA.MailSender.Model;

namespace ZENSANIA.MailSender;

/// <summary>
/// Builds one mail and sends it with .NET's SmtpClient. The SMTP host is a host of the machine:
/// the settings MAILSENDER_SMTP_HOST and MAILSENDER_SMTP_PORT (environment) name it, defaulting
/// to localhost and the account's port (25 when it has none); the account's server name is not
/// dialled.
/// </summary>
public class MailSender : IDisposable
{
    private readonly Func<MailSenderServer> _serverProvider;
    private readonly List<string> _to = new();
    private readonly List<string> _cc = new();
    private readonly List<Attachment> _attachments = new();
    private string _from;

    public MailSender(MailSenderServer server) : this(() => server)
    {
        UseSsl = server?.Ssl ?? false;
    }

    /// <summary>The account is asked for only when a mail is sent.</summary>
    public MailSender(Func<MailSenderServer> serverProvider)
    {
        _serverProvider = serverProvider;
    }

    public string Subject { get; set; }

    /// <summary>Plain text body, used when <see cref="BodyHtml"/> is empty.</summary>
    public string Body { get; set; }

    public string BodyHtml { get; set; }

    public bool UseSsl { get; set; }

    public void AddTo(string address) => _to.Add(address);

    public void AddCc(string address) => _cc.Add(address);

    public void SetFrom(string address) => _from = address;

    public void AddAttachment(byte[] data, string fileName)
    {
        _attachments.Add(new Attachment(new MemoryStream(data), fileName));
    }

    /// <summary>Sends now; failures come back as a FAILED result, not thrown.</summary>
    public MailActionResult DirectSendMail()
    {
        try
        {
            var server = _serverProvider?.Invoke() ?? throw new InvalidOperationException("No mail server is configured.");
            using var message = new MailMessage
            {
                From = new MailAddress(string.IsNullOrEmpty(_from) ? server.SenderAddress : _from),
                Subject = Subject ?? string.Empty,
            };
            bool html = !string.IsNullOrEmpty(BodyHtml);
            message.Body = html ? BodyHtml : Body ?? string.Empty;
            message.IsBodyHtml = html;
            _to.ForEach(address => message.To.Add(address));
            _cc.ForEach(address => message.CC.Add(address));
            _attachments.ForEach(message.Attachments.Add);

            var host = Environment.GetEnvironmentVariable("MAILSENDER_SMTP_HOST");
            int port = int.TryParse(Environment.GetEnvironmentVariable("MAILSENDER_SMTP_PORT"), out var p) ? p : server.Port > 0 ? server.Port : 25;
            using var client = new SmtpClient(string.IsNullOrEmpty(host) ? "localhost" : host, port)
            {
                EnableSsl = UseSsl || server.Ssl,
                DeliveryMethod = SmtpDeliveryMethod.Network,
            };
            if (server.Credentials == null)
                client.UseDefaultCredentials = true;
            else
                client.Credentials = server.Credentials;

            client.Send(message);
            message.Attachments.Clear();
            return new MailActionResult(MailActionStatus.SUCCESS);
        }
        catch (Exception ex)
        {
            return new MailActionResult(MailActionStatus.FAILED, ex);
        }
    }

    public void Dispose()
    {
        _attachments.ForEach(attachment => attachment.Dispose());
        _attachments.Clear();
    }
}
