using System.Threading;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

// ReSharper disable once CheckNamespace
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;

/// <summary>
/// Methoden zum Verbraten von Dokusystem-Nachrichten.
/// Nachrichten können dazu dienen, dass der Benutzer sieht, wo er gerade steht. Sie können aber auch beim Testen helfen.
/// Einfach an der benötigten Stelle "client.CreateDocumentGeneratorMessages();" im Dokusystem aufrufen.
/// Es gibt zwei mögliche Auswirkungen.
/// 1. In ZENSANIADocApplication.Presentation ist das Häkchen bei "Dokuerstellung Nachrichten anzeigen" gesetzt.
/// 2. In ZENSANIADocApplication.Presentation ist das Häkchen bei "Dokuerstellung Nachrichten anzeigen" nicht gesetzt,
/// die global value ShowDocmentGeneratorMessages wird aber gesetzt auf "true";
/// Näheres unter UpdateDocumentGeneratorStatus(TextMessage generiereteNachricht)
/// </summary>
public static class DocumentShowMessages
{
    /// <summary>
    /// Unix milliseconds of the previous timed entry; recomputed from lastEntryDateTime before each
    /// delta, so writing it from outside has no lasting effect.
    /// </summary>
    public static long lastEntryTimeInMillisecond { get; set; }

    /// <summary>
    /// Time of the previous untimed message at the general levels; stays at its default until the
    /// first such message, which keeps the delta at 0 for that first one.
    /// </summary>
    public static DateTime lastEntryDateTime { get; set; }

    public static bool ShowDocmentGeneratorMessages { get; set; }

    /// <summary>
    /// Setzt den zu druckenden Detaillevel der Dokuerstellung-Nachrichten.
    /// </summary>
    public static int OfDetailShowDocmentGeneratorMessages
    {
        // Integer view of OfDetails for callers that store the level as a number.
        get
        {
            return OfDetails.ToInt32OrDefault();
        }
        set
        {
            // The cast performs no range check, so an int outside the enum is stored as it is and
            // falls into the ">=" comparison branch.
            OfDetails = (DocumentGeneratorOfDetailMessagesEnums.OfDetails)value;
        }
    }


    /// <summary>
    /// Gibt den zu druckenden Detaillevel der Dokuerstellung-Nachrichten vor (zu verbratende / anzuzeigende Nachrichten).
    /// </summary>
    public static DocumentGeneratorOfDetailMessagesEnums.OfDetails OfDetails { get; set; }


    /// <summary>
    /// Ruft die Dokuerstellung-Nachrichten-Methode, im Client, anzuzeigende Nachrichten:
    /// Und im ZENSANIADocSystem Methoden zum Verbraten von Nachrichten in Abhängigkeit vom zu generierenden Dokument oder allgemeinen Violas.
    /// Ruft als zweite Methode, im Client und im Dokusystem, die Methode CreateDocumentGeneratorMessages() mittels messageDetail.
    /// Anfang, Ende und Fehler werden immer gedruckt
    /// </summary>
    /// <param name = "messageText">Eine Zeichenfolge oder ein formatierter Block zum Ausgeben.</param>
    /// <param name = "messageDetail">Gibt den MessageDetail vor (zu verbratende / anzuzeigende Nachrichten).</param>
    public static void CreateDocumentGeneratorMessages(this IClientCommunicationService client, string messageText, int messageDetail)
    {
        client.CreateDocumentGeneratorMessages(messageText, (DocumentGeneratorOfDetailMessagesEnums.OfDetails)messageDetail);
    }

    /// <summary>
    /// Ruft die Dokuerstellung-Nachrichten-Methode, im Client, anzuzeigende Nachrichten:
    /// Und im ZENSANIADocSystem Methoden zum Verbraten von Nachrichten in Abhängigkeit vom zu generierenden Dokument oder allgemeinen Violas.
    /// Ruft als zweite Methode, im Client und im Dokusystem, die Methode CreateDocumentGeneratorMessages() mittels messageDetail.
    /// Anfang, Ende und Fehler werden immer gedruckt
    /// </summary>
    /// <param name = "messageText">Eine Zeichenfolge oder ein formatierter Block zum Ausgeben.</param>
    /// <param name = "messageDetail">Gibt den MessageDetail vor (zu verbratende / anzuzeigende Nachrichten).</param>
    public static void CreateDocumentGeneratorMessages(this IClientCommunicationService client, string messageText, DocumentGeneratorOfDetailMessagesEnums.OfDetails messageDetail)
    {
        if (client == null)
            return;

        // Level 0 passes only texts containing "ERROR" or "WARNING", whatever level the caller
        // gives; the match is case-sensitive.
        if (OfDetails == 0)
        {
            // Nur Fehler und Warnungen werden ausgegeben, unabhängig vom messageDetail.
            if (!messageText.Contains("ERROR") && !messageText.Contains("WARNING"))
            {
                return;
            }

            client.UpdateDocumentGeneratorStatus(new TextMessage
            {
                Message = messageText,
                TimeOfDay = "0",
                Millisecond = DateTime.Now.ToString("HH:mm:ss:fff"),
                ThreadNumber = Thread.CurrentThread.ManagedThreadId,
                DetailDocumentGeneratorMessages = messageDetail.ToInt32()
            });
        }
        else if (OfDetails == DocumentGeneratorOfDetailMessagesEnums.OfDetails.ErrorDetails)
        {
            // Ausgabe von Error und Warnungen
            if (
                messageDetail != DocumentGeneratorOfDetailMessagesEnums.OfDetails.ErrorDetails
                || !messageText.Contains("ERROR")
                && !messageText.Contains("WARNING")
            )
            {
                return;
            }

            client.UpdateDocumentGeneratorStatus(new TextMessage
            {
                Message = messageText,
                TimeOfDay = "0",
                Millisecond = $"{DateTime.Now:HH:mm:ss:fff}",
                ThreadNumber = Thread.CurrentThread.ManagedThreadId,
                DetailDocumentGeneratorMessages = messageDetail.ToInt32()
            });
        }
        else if (OfDetails == DocumentGeneratorOfDetailMessagesEnums.OfDetails.OnlyTextControlDetails)
        {
            // Nur TextControl-Messages werden angezeigt.
            if (messageDetail != DocumentGeneratorOfDetailMessagesEnums.OfDetails.OnlyTextControlDetails)
            {
                return;
            }

            // Pulls the number between "Time in milliseconds:" (21 characters) and the next ')'.
            // Example: "Load (Time in milliseconds:250)" gives 250. A missing ')' or a non-numeric
            // text throws.
            if (messageText.Contains("Time in milliseconds:"))
            {
                var first = Convert.ToInt32(messageText.IndexOf("Time in milliseconds:", StringComparison.Ordinal));
                var last = Convert.ToInt32(messageText.IndexOf(')', first));
                var time = Convert.ToInt32(messageText.Substring(first + 21, last - (first + 21)));

                client.UpdateDocumentGeneratorStatus(new TextMessage
                {
                    Message = messageText,
                    TimeOfDay = time.ToString(),
                    Millisecond = $"{DateTime.Now:HH:mm:ss:fff}",
                    ThreadNumber = Thread.CurrentThread.ManagedThreadId,
                    DetailDocumentGeneratorMessages = messageDetail.ToInt32()
                });
            }
            else
            {
                client.UpdateDocumentGeneratorStatus(new TextMessage
                {
                    Message = messageText,
                    TimeOfDay = $"{DateTime.Now:HH:mm:ss:fff}",
                    Millisecond = $"{DateTime.Now:HH:mm:ss:fff}",
                    ThreadNumber = Thread.CurrentThread.ManagedThreadId,
                    DetailDocumentGeneratorMessages = messageDetail.ToInt32()
                });
            }
        }
        else if (OfDetails >= messageDetail)
        {
            if (messageText.Contains("Time in milliseconds:"))
            {
                var first = Convert.ToInt32(messageText.IndexOf("Time in milliseconds:", StringComparison.Ordinal));
                var last = Convert.ToInt32(messageText.IndexOf(')', first));
                var time = Convert.ToInt32(messageText.Substring(first + 21, last - (first + 21)));

                client.UpdateDocumentGeneratorStatus(new TextMessage
                {
                    Message = messageText,
                    TimeOfDay = time.ToString(),
                    Millisecond = $"{DateTime.Now:HH:mm:ss:fff}",
                    ThreadNumber = Thread.CurrentThread.ManagedThreadId,
                    DetailDocumentGeneratorMessages = messageDetail.ToInt32()
                });
            }
            else
            {
                var totalMillisecond = 0L;
                var currentEntryTimeInMillisecond = 0L;

                // The year test skips the delta while lastEntryDateTime is still default, so the
                // first entry reports 0 instead of a huge value.
                if (lastEntryDateTime.Year > 1970)
                {
                    lastEntryTimeInMillisecond = new DateTimeOffset(lastEntryDateTime).ToUnixTimeMilliseconds();
                    currentEntryTimeInMillisecond = new DateTimeOffset(DateTime.Now).ToUnixTimeMilliseconds();
                    totalMillisecond = currentEntryTimeInMillisecond - lastEntryTimeInMillisecond;
                }

                // Moves the "Begin:" marker to the end of the text and resets the delta, so a
                // section start shows no elapsed time. Example: "Begin: Load" becomes " Load
                // Begin:". Only the first occurrence is moved.
                if (messageText.Contains("Begin:"))
                {
                    var posi = messageText.IndexOf("Begin:");
                    messageText = messageText.Substring(0, posi) + messageText.Substring(posi + 6) + " Begin:";
                    totalMillisecond = 0;
                }

                // Same move for "End:"; the delta is kept so that the entry shows the time since
                // the previous message.
                if (messageText.Contains("End:"))
                {
                    var posi = messageText.IndexOf("End:");
                    messageText = messageText.Substring(0, posi) + messageText.Substring(posi + 4) + " End:";
                }

                // Must be updated after the delta is computed and before the send, or the next
                // message would measure from the wrong point.
                lastEntryDateTime = DateTime.Now;
                client.UpdateDocumentGeneratorStatus(new TextMessage
                {
                    Message = messageText,
                    TimeOfDay = $"{DateTime.Now:HH:mm:ss:fff}",
                    Millisecond = $"{DateTime.Now:HH:mm:ss:fff}",
                    ThreadNumber = Thread.CurrentThread.ManagedThreadId,
                    DetailDocumentGeneratorMessages = messageDetail.ToInt32(),
                    TotalMillisecond = totalMillisecond,
                    CurrentEntryTimeInMillisecond = currentEntryTimeInMillisecond
                });
            }
        }
    }

    /// <summary>
    /// Benutzerspezifische Nachrichten. Nachrichten werden mit 5 als messageDetails gesetzt. - Hier: Ausgabe der Nachricht auf Client
    /// </summary>
    /// <param name="client">Sender</param>
    /// <param name="messageText"></param>
    public static void DocGenMessageUserGenerate(this IClientCommunicationService client, string messageText)
    {
        // Routed through the level filter, so the text only appears when OfDetails allows
        // UserGenerateDetails.
        client.CreateDocumentGeneratorMessages(messageText, DocumentGeneratorOfDetailMessagesEnums.OfDetails.UserGenerateDetails);
    }

    /// <summary>
    /// Nachrichten werden mit 1 als messageDetails gesetzt.
    /// </summary>
    /// <param name="client">Sender</param>
    /// <param name="messageText"></param>
    public static void DocGenMessageError(this IClientCommunicationService client, string messageText)
    {
        client.CreateDocumentGeneratorMessages(messageText, DocumentGeneratorOfDetailMessagesEnums.OfDetails.ErrorDetails);
    }
    /// <summary>
    /// Nachrichten werden mit 2 als messageDetails gesetzt.
    /// </summary>
    /// <param name="client">Sender</param>
    /// <param name="messageText"></param>
    public static void DocGenMessageCallingMethods(this IClientCommunicationService client, string messageText)
    {
        client.CreateDocumentGeneratorMessages(messageText, DocumentGeneratorOfDetailMessagesEnums.OfDetails.CallingMethodsDetails);
    }
    /// <summary>
    /// Nachrichten werden mit 3 als messageDetails gesetzt.
    /// </summary>
    /// <param name="client">Sender</param>
    /// <param name="messageText"></param>
    public static void DocGenMessageAll(this IClientCommunicationService client, string messageText)
    {
        client.CreateDocumentGeneratorMessages(messageText, DocumentGeneratorOfDetailMessagesEnums.OfDetails.AllDetails);
    }
    /// <summary>
    /// Nachrichten werden mit 4 als messageDetails gesetzt.
    /// </summary>
    /// <param name="client">Sender</param>
    /// <param name="messageText"></param>
    public static void DocGenMessageRepetitionArea(this IClientCommunicationService client, string messageText)
    {
        client.CreateDocumentGeneratorMessages(messageText, DocumentGeneratorOfDetailMessagesEnums.OfDetails.RepetitionAreaDetails);
    }
    /// <summary>
    /// Nachrichten läuft an der Dateigröße vorbei.
    /// Laufzeitende und nur TextControl-Nachrichten werden gestoppt. BBL-Nachrichten werden ausgegeben.
    /// </summary>
    /// <param name="client">Sender</param>
    /// <param name="messageText"></param>
    public static void DocGenMessageOnlyTextControl(this IClientCommunicationService client, string messageText)
    {
        client.CreateDocumentGeneratorMessages(messageText, DocumentGeneratorOfDetailMessagesEnums.OfDetails.OnlyTextControlDetails);
    }
}
