using System.Net;

namespace ZENSANIA.MailSender.Model;

/// <summary>The SMTP account a <see cref="MailSender"/> sends through.</summary>
public class MailSenderServer
{
    public string Server { get; set; }

    public int Port { get; set; }

    public bool Ssl { get; set; }

    public string SenderAddress { get; set; }

    /// <summary>Null sends with the default credentials.</summary>
    public NetworkCredential Credentials { get; set; }
}
