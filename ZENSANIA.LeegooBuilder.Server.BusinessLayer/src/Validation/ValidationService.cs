/*
 * Validation checks that each collect error keys or messages into a Validity and wrap it in a
 * Result, so callers read failures from Validity.Errors rather than from a failed Result. Database
 * checks open a short-lived context from the factory per call. Query conditions are checked by
 * parsing alone, and the mail check reads the login user's mail account, then system settings. An
 * exception is logged and returned inside the Result, except in IsMailServerConfigured, which
 * prints it and rethrows.
 */
using System;
using System.Linq;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.Entities;
using NLog;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Validation;

public class ValidationService : IValidationService
{
    #region Constructor
    public ValidationService(LeegooContextFactory dbFactory, ISysSettingsService sysSettingsService, IIdentityService identityService)
    {
        this._dbFactory = dbFactory;
        this._sysSettingsService = sysSettingsService;
        this._identityService = identityService;
        _logger = LogManager.GetCurrentClassLogger();
    }
    #endregion
    #region Fields
    private readonly ILogger _logger;
    private readonly LeegooContextFactory _dbFactory;
    private readonly ISysSettingsService _sysSettingsService;
    private readonly IIdentityService _identityService;
    #endregion
    public Result<Validity> DoesElementIdExist(string elementID)
    {
        try
        {
            var validity = new Validity();
            using (var db = _dbFactory.Create())
            {
                using (new DebugStopWatch($"Check existence of Element '{elementID}'"))
                {
                    // An empty Errors list means the ID was found. A missing ID still yields a
                    // successful Result carrying the "ElementDoesNotExist" key.
                    if (!db.Element.Any(x => x.ElementID == elementID))
                    {
                        validity.Errors.Add("ElementDoesNotExist");
                    }
                }
            }
            return new Ok<Validity>(validity);
        }
        catch (Exception e)
        {
            _logger.Error(e);
            // The exception goes back to the caller inside the Result instead of propagating, so a
            // database failure is distinct from a missing element.
            return new Result<Validity>(e);
        }
    }


    public Result<Validity> IsValidQueryCondition(string queryString)
    {
        try
        {
            var validity = new Validity();
            var parseQueryConditionResult = QueryConditions.ParseQueryCondition(queryString);
            // Only a failed parse adds errors, so a parseable condition returns an empty Validity.
            if (!parseQueryConditionResult.Successful)
            {
                validity.Errors.Add(parseQueryConditionResult.ShortMessage);
                // The detailed message is appended after the short one only when it has content,
                // so Errors holds one or two entries.
                if (parseQueryConditionResult.DetailedMessage.IsNotNullOrEmpty())
                {
                    validity.Errors.Add(parseQueryConditionResult.DetailedMessage);
                }
            }
            return new Ok<Validity>(validity);
        }
        catch (Exception e)
        {
            _logger.Error(e);
            return new Result<Validity>(e);
        }
    }

    public Result<Validity> IsValidLbUserName(string lbUsername, Guid? userID = null)
    {
        try
        {
            var validity = new Validity();
            using (var db = _dbFactory.Create())
            {
                using (new DebugStopWatch($"Check existence of Lb User Name '{lbUsername}'"))
                {
                    // Without a user ID the name is checked as if for a new user, so any existing
                    // login with that name is a conflict.
                    if (userID == null)
                    {
                        if (db.LBUser.Any(x => x.LoginName == lbUsername))
                        {
                            validity.Errors.Add("UserNameExists");
                        }
                    }
                    else
                    {
                        // Excluding the given user's own record lets an existing user keep their
                        // name: saving user A as "jdoe" passes when only A has "jdoe", but fails
                        // if user B also has it.
                        if (db.LBUser.Any(x => x.LoginName == lbUsername && !x.UserID.Equals(userID)))
                        {
                            validity.Errors.Add("UserNameExists");
                        }
                    }
                }
            }
            return new Ok<Validity>(validity);
        }
        catch (Exception e)
        {
            _logger.Error(e);
            return new Result<Validity>(e);
        }
    }

    public Result<Validity> IsMailServerConfigured()
    {
        try
        {
            using (var db = _dbFactory.Create())
            {
                // FirstOrDefault yields null both when the login user is missing and when their
                // MailAccount is null, so both cases fall through to the system settings.
                var loginUser = db.LBUser.Where(x => x.UserID == _identityService.LoginUserID).Select(x => x.MailAccount).FirstOrDefault();
                if (loginUser != null)
                {
                    // A user-level mail account counts as configured on its own, and the
                    // system-wide settings are not checked.
                    return new Validity();
                }

                var host = _sysSettingsService.GetParameterValue(SysSettingsParameter.LeegooBuilder_MailServerHost);
                var senderAddress = _sysSettingsService.GetParameterValue(SysSettingsParameter.LeegooBuilder_SenderAddress);
                var portString = _sysSettingsService.GetParameterValue(SysSettingsParameter.LeegooBuilder_MailServerPort);
                // An unparsable or missing port string falls back to 587. So "abc" gives 587 and
                // no port error, while "0" or "-5" parse and trigger the check below.
                var port = int.TryParse(portString, out var portInt) ? portInt : 587;

                var validity = new Validity();
                if (port < 1)
                {
                    validity.Errors.Add("No STMP server port set");
                }
                if (string.IsNullOrWhiteSpace(host))
                {
                    validity.Errors.Add("No STMP server URL set");
                }
                if (string.IsNullOrWhiteSpace(senderAddress))
                {
                    validity.Errors.Add("No sender address set");
                }
                // All three checks run independently, so one call can report up to three errors.
                return validity;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            // Unlike the other methods, failures here reach the caller as exceptions rather than
            // inside a Result.
            throw;
        }
    }
}
