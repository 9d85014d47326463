/*
 * SMTP account data for sending mail. Every member is a data member, including Password, so all of
 * it travels with the serialized object.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.DataTransfer.DTO.MailSender
{
    /// <summary>SMTP account of a user for sending mail.</summary>
    [DataContract]
    public class MailSenderConfiguration
    {
        [DataMember]
        public string SmtpHost { get; set; }

        /// <summary>
        /// Defaults to 0 when it is not set.
        /// </summary>
        [DataMember]
        public int SmtpPort { get; set; }

        [DataMember]
        public bool Ssl { get; set; }

        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public string SenderAddress { get; set; }
    }
}
