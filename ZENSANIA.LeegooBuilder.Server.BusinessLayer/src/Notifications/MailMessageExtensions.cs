/*
 * Saves a MailMessage as an .eml file. SmtpClient is pointed at a fresh temporary pickup
 * directory, so sending writes the message to disk instead of delivering it. The single file it
 * produces is copied into the target stream, and then the directory is deleted.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net.Mail;
using System.Reflection;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Notifications;

public static class MailMessageExtensions
{
    public static void SaveMailMessage(this MailMessage msg, string filePath)
    {
        // Mail clients that honor X-Unsent treat the saved file as an unsent draft that can be
        // edited and sent.
        msg.Headers.Add("X-Unsent", "1");
        using (var str = new FileStream(filePath, FileMode.Create))
        {
            ToEmlStream(msg, str);
        }
    }

    [SuppressMessage("Style", "IDE0059:Unnecessary assignment of a value", Justification = "No need to discard")]
    [SuppressMessage("Style", "IDE0046:In bedingte Ausdruck konvertieren", Justification = "There is no improvement in conditional statements")]
    private static void ToEmlStream(this MailMessage msg, Stream str)
    {
        using (var smtpClient = new SmtpClient())
        {
            var guid = Guid.NewGuid();
            var path = Path.Combine(Path.GetTempPath(), Assembly.GetExecutingAssembly().GetName().Name ?? "MailMessageToEMLTemp");
            path = Path.Combine(path, "MailMessageToEMLTemp");
            // A new GUID folder per call means the pickup directory holds only this message's
            // file, which Single relies on below.
            path = Path.Combine(path, guid.ToString());
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            smtpClient.UseDefaultCredentials = true;
            smtpClient.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
            smtpClient.PickupDirectoryLocation = path;
            smtpClient.Send(msg);

            // Single throws if the pickup directory holds zero files or more than one.
            using (FileStream fileStream = new FileStream(Directory.GetFiles(path).Single(), FileMode.Open))
            {
                fileStream.CopyTo(str);
            }

            if (Directory.Exists(path))
                Directory.Delete(path, true);
        }
    }
}
