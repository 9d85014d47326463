/*
 * Sends document-related emails either through an SMTP server or by handing a saved .eml file to
 * the local mail program, and passes the event calls through to NotificationHelper with the shared
 * context factory. SendEmailAsync raises a sending event, picks the route from a system setting
 * and the runtime distribution, and raises a sent event only when the chosen route returned no
 * error. Both routes can attach a proposal document exported to PDF and a project document loaded
 * from the database. The SMTP route takes its server settings from the logged-in user's stored
 * mail account and falls back to system settings when that account is missing or unreadable.
 */
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.Cryptor;
using ZENSANIA.DataTransfer.DTO.Common;
using OperationResult = ZENSANIA.DataTransfer.DTO.Common.OperationResult;
using ZENSANIA.DataTransfer.DTO.MailSender;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Documents;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.Entities.Helpers;
using ZENSANIA.MailSender;
using ZENSANIA.MailSender.Model;
using ZENSANIA.SerializeHelper;
using Microsoft.EntityFrameworkCore;
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Threading.Tasks;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Notifications;

/// <summary>
/// Each database read in this class opens its own context from the factory and disposes it when its
/// scope ends, so no context is shared between calls.
/// </summary>
public class NotificationService : INotificationService
{
    private readonly LeegooContextFactory _dbFactory;
    private readonly IIdentityService _identityService;
    private readonly IDocumentService _documentService;
    private readonly ISysSettingsService _sysSettingsService;
    private readonly IValidationService _validationService;
    private readonly IProgramEventService _programEventService;
    private readonly IProposalService _proposalService;
    private readonly ILBUsersService _lbUsersService;
    private readonly IRuntimeInformationService _runtimeInformationService;
    private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

    public NotificationService(LeegooContextFactory dbFactory, 
        IDocumentService documentService, 
        ISysSettingsService sysSettingsService, 
        IValidationService validationService, 
        IIdentityService identityService,
        IProgramEventService programEventService,
        IProposalService proposalService,
        ILBUsersService lbUsersService,
        IRuntimeInformationService runtimeInformationService)
    {
        _dbFactory = dbFactory;
        _documentService = documentService;
        _sysSettingsService = sysSettingsService;
        _validationService = validationService;
        _identityService = identityService;
        _programEventService = programEventService;
        _proposalService = proposalService;
        _lbUsersService = lbUsersService;
        _runtimeInformationService = runtimeInformationService;
    }

    /// <summary>
    /// The four event methods hand their parameters and the context factory to NotificationHelper
    /// unchanged and return its result and out value as they come.
    /// </summary>
    public OperationResult InvokeEvent(InvokeEventParameter eventParameter, out InvokeEventReturnParameter eventResult)
    {
        return NotificationHelper.InvokeEvent(eventParameter, _dbFactory, out eventResult);
    }

    public OperationResult GetEvents(GetEventsParameter eventsParameter, out GetEventsReturnParameter eventsReturnParameter)
    {
        return NotificationHelper.GetEvents(eventsParameter, _dbFactory, out eventsReturnParameter);
    }

    public OperationResult RemoveEvents(RemoveEventsParameter removeEventsParameter, out RemoveEventsReturnParameter removeEventsReturnParameter)
    {
        return NotificationHelper.RemoveEvents(removeEventsParameter, _dbFactory, out removeEventsReturnParameter);
    }

    public OperationResult CleanupEvents(CleanupEventsParameter cleanupEventsParameter, out CleanupEventsReturnParameter cleanupEventsReturnParameter)
    {
        return NotificationHelper.CleanupEvents(cleanupEventsParameter, _dbFactory, out cleanupEventsReturnParameter);
    }

    /// <summary>
    /// Blocking wrapper for callers that cannot await; it runs SendEmailAsync through
    /// SynchronousAsyncRunner and returns the same result.
    /// </summary>
    public Result<SendEmailResult> SendEmail(SendEmailArgs args)
    {
        return SynchronousAsyncRunner.Run(() => SendEmailAsync(args));
    }

    public async Task<Result<SendEmailResult>> SendEmailAsync(SendEmailArgs args)
    {
        // Raised before any sending work, with the mail arguments and the current proposal; its
        // out value is discarded.
        _programEventService.DocumentEmailSending(new DocumentEmailSendingArgs{ MailArgs = args, Proposal = _proposalService.CurrentProposal}, out _);

        // The local mail program is used only when MailExportLocalProgram is enabled and the
        // distribution is not the client one; for example, an enabled setting on a client
        // distribution still sends through the mail server.
        bool isClientMode = _runtimeInformationService.GetLeegooDistibution() == LeegooDistibution.LeegooClient;
        
        var (error, result) = _sysSettingsService.IsSystemSettingEnabled(SysSettingsParameter.MailExportLocalProgram) && !isClientMode
                                  ? await SendEmailViaLocalMailProgramAsync(args)
                                  : await SendEmailViaMailServerAsync(args); // Default behavior

        // On an error from either route the sent event is skipped and the error is returned
        // unchanged.
        if (error != null)
        {
            return error;
        }

        // Reached only after the chosen route succeeded.
        _programEventService.DocumentEmailSent(new DocumentEmailSentArgs(_proposalService.CurrentProposal), out _);

        return result;
    }

    /// <summary>
    /// Nothing is sent from here: the message is saved as a temporary .eml file and opened through
    /// the shell, so the mail program registered for that file type shows it, and success means
    /// only that Process.Start returned without throwing.
    /// </summary>
    private async Task<Result<SendEmailResult>> SendEmailViaLocalMailProgramAsync(SendEmailArgs args)
    {
        try
        {
            MailMessage message = new()
            {
                Subject = args.Subject
            };

            // Recipients and CC are added as given; unlike the server route, an empty recipient
            // list is allowed here.
            args.Recipients.ForEach(x => message.To.Add(x));
            args.CarbonCopy.ForEach(x => message.CC.Add(x));

            // The sender falls back in order from the person's Email to EmailU to a fixed system
            // address; a missing user or person counts as empty.
            var currentUser = _lbUsersService.GetCurrentLBUser();
            var senderMail = currentUser?.Person?.Email;

            if (string.IsNullOrEmpty(senderMail))
            {
                senderMail = currentUser?.Person?.EmailU;
            }

            if (string.IsNullOrEmpty(senderMail))
            {
                senderMail = "system@mail.example";
            }

            message.From = new MailAddress(senderMail);

            // With no To recipients the fixed system address is added as Bcc, so the saved message
            // is not left without any recipient.
            if (message.To.Count == 0)
            {
                message.Bcc.Add("system@mail.example");
            }

            // The proposal document is exported as PDF on each call; an export error ends the send
            // before any file is written.
            if (args.ProposalDocumentID.HasValue)
            {
                var (exportError, result) = await _documentService.ExportProposalDocumentAsync(new ExportDocumentArgs
                {
                    ID = args.ProposalDocumentID.Value,
                    SaveFormat = SaveFormat.Pdf
                });
                
                if (exportError != null)
                {
                    return exportError;
                }

                var attachmentName = result.ProposalDocument.Title + result.ProposalDocument.Extension;
                message.Attachments.Add(new Attachment(new MemoryStream(result.ProposalDocument.Data.Bytes), attachmentName));
            }

            if (args.ProjectDocumentID.HasValue)
            {
                // A context is created only when a project document is requested and is disposed
                // when this block ends.
                await using var context = _dbFactory.Create();

                var projectDocument = await context.ProjectDocument.FindAsync(args.ProjectDocumentID.Value);
                if (projectDocument == null)
                {
                    return new Error("ProjectDocumentNotFound");
                }

                // FindAsync does not include related entities, so the document's related data is
                // loaded here before Data.Bytes is read.
                context.LoadRelatedDocumentData(new List<ProjectDocument> { projectDocument });

                message.Attachments.Add(new Attachment(new MemoryStream(projectDocument.Data.Bytes), projectDocument.Title + "." + projectDocument.Extension));
            }

            message.IsBodyHtml = true;
            // Line breaks become HTML breaks, Environment.NewLine first and then any remaining
            // bare \n; on Windows "a\r\nb\nc" becomes "a<br>b<br/>c".
            message.Body = "<html><body>" + args.Body.Replace(Environment.NewLine, "<br>").Replace("\n", "<br/>") + "</body></html>";

            // A new GUID per call keeps saved messages from overwriting each other in the temp
            // folder; the file is not deleted here.
            var tempFile = Path.Combine(SpecialFolderHelper.TempFolder, $"{Guid.NewGuid()}.eml");
            message.SaveMailMessage(tempFile);
            Process.Start(new ProcessStartInfo(tempFile) { UseShellExecute = true });

            return new SendEmailResult();
        }
        catch (Exception e)
        {
            // Any exception, including a FormatException from MailAddress or the address
            // collections on a malformed address, is logged and returned as an error instead of
            // thrown.
            _logger.Error(e);
            return new Error(e);
        }
    }

    /// <summary>
    /// Sends over SMTP with MailSender after checking for recipients and a valid mail server
    /// configuration; server settings come from GetMailSettings.
    /// </summary>
    private async Task<Result<SendEmailResult>> SendEmailViaMailServerAsync(SendEmailArgs args)
    {
        try
        {
            // Without recipients the send is rejected before the configuration is checked.
            if (!args.Recipients.HasItems())
            {
                return new Error("NoRecipientProvided");
            }

            var (error, validity) = _validationService.IsMailServerConfigured();

            if (error != null)
            {
                return error;
            }

            if (!validity.IsValid)
            {
                // The validation errors are joined with newlines into the error details.
                return new Error("MailServerConfigurationInvalid", string.Join("\n", validity.Errors));
            }

            MailSenderServer mailSettings = GetMailSettings();

            // The body is passed as HTML without the line-break conversion the local route
            // applies.
            var mailSender = new MailSender.MailSender(mailSettings)
            {
                BodyHtml = args.Body,
                Subject = args.Subject
            };
            args.Recipients.ForEach(x => mailSender.AddTo(x));
            args.CarbonCopy.ForEach(x => mailSender.AddCc(x));

            var message = new MailMessage
            {
                Subject = args.Subject,
                Body = args.Body
            };

            message.To.Add(new MailAddress(args.Recipients.First()));
            message.From = new MailAddress(mailSettings.SenderAddress);

            if (args.ProposalDocumentID.HasValue)
            {
                var (exportError, result) = await _documentService.ExportProposalDocumentAsync(new ExportDocumentArgs
                {
                    ID = args.ProposalDocumentID.Value,
                    SaveFormat = SaveFormat.Pdf
                });
                
                if (exportError != null)
                {
                    return exportError;
                }

                var attachmentName = result.ProposalDocument.Title + result.ProposalDocument.Extension;
                // Attachments reach MailSender as raw bytes with their file names.
                mailSender.AddAttachment(result.ProposalDocument.Data.Bytes, attachmentName);
                message.Attachments.Add(new Attachment(new MemoryStream(result.ProposalDocument.Data.Bytes), attachmentName));
            }

            if (args.ProjectDocumentID.HasValue)
            {
                await using var context = _dbFactory.Create();

                var projectDocument = await context.ProjectDocument.FindAsync(args.ProjectDocumentID.Value);
                if (projectDocument == null)
                {
                    return new Error("ProjectDocumentNotFound");
                }

                context.LoadRelatedDocumentData(new List<ProjectDocument> { projectDocument });

                mailSender.AddAttachment(projectDocument.Data.Bytes, projectDocument.Title + "." + projectDocument.Extension);
            }

            // DirectSendMail returns its result directly; only status Ok counts as success, and
            // any other status logs the exception and returns its message under MailSendFailed.
            MailActionResult sendResult = mailSender.DirectSendMail();
            if (sendResult.Status == MailActionStatus.Ok)
            {
                return new SendEmailResult();
            }

            _logger.Error(sendResult.Exception);
            return new Error("MailSendFailed", sendResult.Exception.Message);
        }
        catch (Exception e)
        {
            // Exceptions from any step, including reading settings, are logged and returned as an
            // error.
            _logger.Error(e);
            return new Error(e);
        }
    }

    private MailSenderServer GetMailSettings()
    {
        // User settings win whenever they can be built; a null from them, for a missing or
        // unreadable account, selects the system-wide settings.
        return GetCurrentUserMailSettings() ?? GetFallBackMailSettings();
    }

    /// <summary>
    /// Reads the mail account stored on the logged-in user's row; no matching row or a null account
    /// returns null.
    /// </summary>
    private MailSenderServer GetCurrentUserMailSettings()
    {
        using var dbContext = _dbFactory.Create();

        var mailAccount = dbContext.LBUser
                                   .Where(x => x.UserID == _identityService.LoginUserID)
                                   .Select(x => x.MailAccount)
                                   .FirstOrDefault();

        if (mailAccount == null)
        {
            return null;
        }

        // The stored account is decrypted into an XML string and then deserialized into a
        // MailSenderConfiguration.
        string mailAccountDecrypted = Cryptor.Cryptor.Decrypt(mailAccount);

        MailSenderConfiguration configuration = new Deserializer().OpenFromXmlString<MailSenderConfiguration>(mailAccountDecrypted, out var result);

        // A failed deserialization is logged and gives null, so the caller falls back to the
        // system settings instead of failing.
        if (!result.Successful)
        {
            _logger.Error($"Mail account deserialization for user failed: {result.Error}");
            return null;
        }

        // Credentials here are always built from the stored user name and password.
        return new MailSenderServer
        {
            Server = configuration.SmtpHost,
            Port = configuration.SmtpPort,
            Ssl = configuration.Ssl,
            SenderAddress = configuration.SenderAddress,
            Credentials = new NetworkCredential(configuration.Username, configuration.Password)
        };
    }

    /// <summary>
    /// Builds the SMTP settings from system parameters, using defaults where a value does not
    /// parse.
    /// </summary>
    private MailSenderServer GetFallBackMailSettings()
    {
        var rawPassword = _sysSettingsService.GetParameterValue(SysSettingsParameter.MailSenderPassword);
        var host = _sysSettingsService.GetParameterValue(SysSettingsParameter.MailSenderServer);
        var account = _sysSettingsService.GetParameterValue(SysSettingsParameter.MailSenderUserName);
        var senderAddress = _sysSettingsService.GetParameterValue(SysSettingsParameter.MailSenderSenderAddress);
        // A missing or non-integer port falls back to 587; for example "abc" gives 587 and "25"
        // gives 25.
        var port = int.TryParse(_sysSettingsService.GetParameterValue(SysSettingsParameter.MailSenderPort), out int p) ? p : 587; // default
        // SSL is on unless the value parses as false: a missing or unparsable value gives !false,
        // which is true, and "false" gives !true || false, which is false.
        var ssl = !bool.TryParse(_sysSettingsService.GetParameterValue(SysSettingsParameter.MailSenderSSLConnection), out bool s) || s; // default
        // Default credentials are off unless the value parses as true.
        var useDefaultCredentials = bool.TryParse(_sysSettingsService.GetParameterValue(SysSettingsParameter.MailSenderDefaultCredentials), out bool c) && c;

        var password = Cryptor.Cryptor.Decrypt(rawPassword);
        // With default credentials enabled Credentials is null, so the account and decrypted
        // password are not passed on.
        return new MailSenderServer
        {
            Server = host,
            Port = port,
            Ssl = ssl,
            SenderAddress = senderAddress,
            Credentials =  useDefaultCredentials ? null : new NetworkCredential(account, password)
        };
    }
}
