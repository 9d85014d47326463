/*
 * Records application events in SYS_TRACELOG and can email a notification about them; other
 * methods let callers query, remove or purge stored events. InvokeEvent reads a SYS_SETTINGS flag
 * named after the uppercased event type. If that flag is true, it builds SMTP settings through
 * LoadMailServerConfig and mails the configured recipients. With or without mail, it logs the
 * event and prunes old entries. Each public method opens its own Entity from the factory, turns
 * exceptions into an OperationResult and assigns its out parameter on every path.
 */
using ZENSANIA.Cryptor;
using ZENSANIA.DataTransfer.DTO.Common;
using OperationResult = ZENSANIA.DataTransfer.DTO.Common.OperationResult;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.MailSender;
using ZENSANIA.MailSender.Model;
using ZENSANIA.SerializeHelper;
using System.Diagnostics.CodeAnalysis;
using System.Net;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Notifications;

public static class NotificationHelper
{
    /// <summary>
    /// Invokes an event
    /// </summary>
    public static OperationResult InvokeEvent(InvokeEventParameter eventParameter, LeegooContextFactory dbFactory, out InvokeEventReturnParameter eventResult)
    {
        // Assigned before the try so the out parameter is set even when an exception is caught
        // below.
        eventResult = new InvokeEventReturnParameter();
        try
        {
            using Entity entity = dbFactory.Create();
            // Check if the event should be rised
            bool.TryParse(entity.SYS_SETTINGS.Where(x => x.PARAMETER == eventParameter.EventType.ToString().ToUpper()).Select(x => x.VALUE).SingleOrDefault(), out bool raiseEvent);

            // Get a username
            LBUser? user = entity.LBUser.SingleOrDefault(x => x.UserID == eventParameter.UserId);
            // Null when no LBUser matches; the subject and body then show an empty name,
            // REC_USERNAME is null and REC_USER falls back to Guid.Empty.
            string? username = user?.LoginName;

            // Starts as SUCCESS so the result is a success when the flag is missing, not parseable
            // as a bool (for example "yes"), false, or when there are no recipients.
            MailActionResult mailSendStatus = new MailActionResult(MailActionStatus.SUCCESS);

            // Check if event should be rised
            if (raiseEvent)
            {
                // Mail failures are caught here and kept in mailSendStatus, so the trace log entry
                // is still written afterwards.
                try
                {
                    // Load config
                    var config = LoadMailServerConfig(dbFactory);

                    // An empty, null or non-numeric port setting leaves port at 0.
                    int.TryParse(config[SysSettingsParameter.SMTP_PORT], out int port);
                    MailSenderServer mailServer = new MailSenderServer
                    {
                        Server = config[SysSettingsParameter.SMTP_HOST],
                        Port = port
                    };

                    // When Windows auth is not enabled, username and password come from the
                    // settings. TryGetValue always finds these keys because LoadMailServerConfig
                    // prefills them, although the values may be null.
                    bool.TryParse(config[SysSettingsParameter.SMTP_USE_WINDOWS_AUTH], out bool useWindowsAuth);
                    if (!useWindowsAuth)
                    {
                        NetworkCredential networkCredential = new NetworkCredential();
                        if (config.TryGetValue(SysSettingsParameter.SMTP_USERNAME, out string? username_val))
                        {
                            networkCredential.UserName = username_val;
                        }
                        if (config.TryGetValue(SysSettingsParameter.SMTP_PASSWORD_ENC, out string? password))
                        {
                            // The password is stored encrypted in SYS_SETTINGS and is decrypted
                            // only here, just before it is used.
                            networkCredential.Password = Cryptor.Cryptor.Decrypt(password);
                        }
                        mailServer.Credentials = networkCredential;
                    }
                    else
                        mailServer.Credentials = new NetworkCredential();

                    // A missing or unparseable value gives false, so SSL is off unless the setting
                    // parses as true.
                    bool.TryParse(config[SysSettingsParameter.SMTP_USE_SSL], out bool useSsl);

                    // Load recipients
                    string[]? mailRecipients = entity.SYS_SETTINGS.Where(x => x.PARAMETER == SysSettingsParameter.NOTIFICATION_EVENT_RECIPIENTS.ToString().ToUpper()).Select(x => x.VALUE).SingleOrDefault()?.Split(";", StringSplitOptions.RemoveEmptyEntries);
                    // Recipients are semicolon separated with empty entries dropped: "a@x;;b@x;"
                    // gives two addresses. A missing setting skips sending and keeps the SUCCESS
                    // status.
                    if (mailRecipients != null && mailRecipients.Any())
                    {
                        using MailSender.MailSender mailSender = new MailSender.MailSender(mailServer);
                        mailSender.UseSsl = useSsl;

                        // Add recipients
                        foreach (string recipientAddress in mailRecipients)
                        {
                            mailSender.AddTo(recipientAddress);
                        }

                        mailSender.SetFrom(config[SysSettingsParameter.SMTP_SENDER_ADDRESS]);
                        mailSender.Subject = "Leegoo application event occured by user " + username;
                        // Only the first debug entry whose key is "GeneralInformation" is appended
                        // to the body.
                        mailSender.Body = "This is an automatically generated email in response to an Leegoo Event.\n\n" +
                        $"An error of severity '{eventParameter.Severity.ToString()}' has occured.\n" +
                        $"Error originates from: '{eventParameter.Origin.ToString()}'\n" +
                        $"Active user: '{username}'\n" +
                        $"Time: {DateTime.Now}\n" +
                        $"Message: \n" +
                        $"{eventParameter.Message}" +
                        $"GeneralInformation: \n" +
                        $"{eventParameter.DebugInformations.FirstOrDefault(x => x.Key == "GeneralInformation").Value}";

                        // Send mail
                        mailSendStatus = mailSender.DirectSendMail();
                    }
                }
                catch (Exception ex)
                {
                    // The caught exception is carried through to the Error returned at the end.
                    mailSendStatus = new MailActionResult(MailActionStatus.FAILED, ex);
                }
            }

            // Save data
            entity.SYS_TRACELOG.Add(
                new SYS_TRACELOG
                {
                    SEVERITY = eventParameter.Severity.ToString(),
                    ORIGIN = eventParameter.Origin.ToString(),
                    MESSAGE = eventParameter.Message,
                    REC_USERNAME = username,
                    HOST = eventParameter.Host ?? System.Environment.MachineName,
                    REFERENCE = eventParameter.Reference,
                    REC_DATE = DateTime.Now,
                    REC_USER = user?.UserID ?? Guid.Empty,
                    CHG_DATE = DateTime.Now,
                    CHG_USER = user?.UserID ?? Guid.Empty
                }
            );
            // The new entry is saved before cleanup; its CHG_DATE is now, so the 180-day purge
            // never removes it.
            entity.SaveChanges();

            // Clean up DB
            DateTime referenceDate = DateTime.Today.Subtract(TimeSpan.FromDays(180));
            // Runs as a delete directly against the database rather than through the change
            // tracker. With today at midnight as the base, every entry whose CHG_DATE is earlier
            // than that midnight 180 days back is removed.
            entity.SYS_TRACELOG.Where(x => x.CHG_DATE < referenceDate).DeleteFromQuery();

            // A mail failure produces an Error even though the event was already logged; database
            // failures reach the outer catch instead.
            return mailSendStatus.Status == MailActionStatus.SUCCESS ? new OperationResult() : new Error(mailSendStatus.Exception);
        }
        catch (Exception ex)
        {
            return new Error(ex);
        }
    }

    [SuppressMessage("Style", "IDE0045:Zu bedingtem Ausdruck wechseln", Justification = "Too complex")]
    public static OperationResult GetEvents(GetEventsParameter eventsParameter, LeegooContextFactory dbFactory, out GetEventsReturnParameter eventsReturnParameter)
    {
        try
        {
            using Entity entity = dbFactory.Create();
            eventsReturnParameter = new GetEventsReturnParameter();

            IQueryable<SYS_TRACELOG> dataQuery = entity.SYS_TRACELOG;

            // Any filter value not handled below leaves the query unfiltered, so every stored
            // event is returned.
            if (eventsParameter.EventsFilter == EventsFilter.OnlyCurrentUserEvents)
            {
                dataQuery = dataQuery.Where(x => x.REC_USER == eventsParameter.UserId);
            }
            else if (eventsParameter.EventsFilter == EventsFilter.OnlyMyMachineEvents)
            {
                // Compares against the server process's machine name. That matches entries stored
                // without an explicit Host, because InvokeEvent falls back to the same name.
                dataQuery = dataQuery.Where(x => x.HOST == System.Environment.MachineName);
            }
            else if (eventsParameter.EventsFilter == EventsFilter.OnlyTheLastEvent)
            {
                // Ordering before Take(1) yields the single newest event by REC_DATE, or an empty
                // list if the table is empty.
                dataQuery = dataQuery.OrderByDescending(x => x.REC_DATE).Take(1);
            }
            else if (eventsParameter.EventsFilter == EventsFilter.OnlyTheLastEventOfMyMachineAndUser)
            {
                dataQuery = dataQuery.Where(x => x.HOST == System.Environment.MachineName && x.REC_USER == eventsParameter.UserId).OrderByDescending(x => x.REC_DATE).Take(1);
            }

            // The query executes here; AutoMapper converts the entities into TracelogDto objects.
            eventsReturnParameter.TracelogEntries = Map.LbMapper.Map<List<TracelogDto>>(dataQuery.ToList());

            return new OperationResult();
        }
        catch (Exception ex)
        {
            // Needed because the assignment inside the try comes after dbFactory.Create, which may
            // throw first.
            eventsReturnParameter = new GetEventsReturnParameter();
            return new OperationResult(ex);
        }
    }

    private static Dictionary<SysSettingsParameter, string> LoadMailServerConfig(LeegooContextFactory dbFactory)
    {
        using Entity entity = dbFactory.Create();
        // The prefilled keys decide which settings are read; the empty strings are placeholders
        // that the loop overwrites.
        Dictionary<SysSettingsParameter, string> config = new()
        {
            { SysSettingsParameter.SMTP_USERNAME, "" },
            { SysSettingsParameter.SMTP_PASSWORD_ENC, "" },
            { SysSettingsParameter.SMTP_HOST, "" },
            { SysSettingsParameter.SMTP_PORT, "" },
            { SysSettingsParameter.SMTP_SENDER_ADDRESS, "" },
            { SysSettingsParameter.SMTP_USE_SSL, "" },
            { SysSettingsParameter.SMTP_USE_WINDOWS_AUTH, "" },
        };

        // ToList takes a snapshot of the keys so the loop can overwrite values while iterating.
        foreach (SysSettingsParameter parameter in config.Keys.ToList())
        {
            // A missing setting becomes null, and two rows with the same parameter make
            // SingleOrDefault throw. The lookup uses the enum name in upper case.
            config[parameter] = entity.SYS_SETTINGS.Where(x => x.PARAMETER == parameter.ToString().ToUpper()).Select(x => x.VALUE).SingleOrDefault();
        }
        return config;
    }

    public static OperationResult RemoveEvents(RemoveEventsParameter removeEventsParameter, LeegooContextFactory dbFactory, out RemoveEventsReturnParameter removeEventsReturnParameter)
    {
        try
        {
            using Entity entity = dbFactory.Create();
            removeEventsReturnParameter = new RemoveEventsReturnParameter();

            // A null parameter object, a null id list or an empty id list all return a failure
            // result without touching the database.
            if (removeEventsParameter?.EventIdsToDelete?.Any() != true)
            {
                return new OperationResult(false, "No ids given to delete");
            }

            // The Contains on the id list becomes a single set-based filter, so only rows with
            // listed SYS_TRACELOG_IDs are loaded and removed; unknown ids are ignored.
            entity.SYS_TRACELOG.RemoveRange(entity.SYS_TRACELOG.Where(x => removeEventsParameter.EventIdsToDelete.Contains(x.SYS_TRACELOG_ID)));
            entity.BulkSaveChanges();

            return new OperationResult();
        }
        catch (Exception ex)
        {
            removeEventsReturnParameter = new RemoveEventsReturnParameter();
            return new OperationResult(ex);
        }
    }

    public static OperationResult CleanupEvents(CleanupEventsParameter cleanupEventsParameter, LeegooContextFactory dbFactory, out CleanupEventsReturnParameter cleanupEventsReturnParameter)
    {
        try
        {
            using Entity entity = dbFactory.Create();
            cleanupEventsReturnParameter = new CleanupEventsReturnParameter();

            // Without a cutoff date the call fails with a message instead of deleting anything.
            if (cleanupEventsParameter?.OlderThanDate is null)
            {
                return new OperationResult(false, "No date given to cleanup");
            }

            // Uses REC_DATE with a strict less-than, so an entry recorded exactly at OlderThanDate
            // is kept; InvokeEvent's own purge filters on CHG_DATE instead.
            entity.SYS_TRACELOG.RemoveRange(entity.SYS_TRACELOG.Where(x => x.REC_DATE < cleanupEventsParameter.OlderThanDate));
            entity.BulkSaveChanges();

            return new OperationResult();
        }
        catch (Exception ex)
        {
            cleanupEventsReturnParameter = new CleanupEventsReturnParameter();
            return new OperationResult(ex);
        }
    }
}
