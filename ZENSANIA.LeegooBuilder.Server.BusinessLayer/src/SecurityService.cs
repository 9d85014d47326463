/*
 * Issues security tokens for password or Windows logins through an in-memory token service,
 * validates the product license after each issued token, and manages the link between application
 * user accounts and Windows logins. Both token methods pass through PerformLicenseValidation. It
 * skips license checks for a recent build with a specific version string. Otherwise it loads
 * license tokens from optional JSON files and LICENSE rows in SYS_LOG into StaticData.Licenses,
 * then runs the quota check. Feature quotas compare licensed amounts with a direct SQL count of
 * users whose groups hold a right. Every account change recomputes the record checksum before it
 * is saved.
 */
#region Using Directives

using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.License;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.Security;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Common.Security.Extensions;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Claims;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.Security.TokenService;
using ZENSANIA.Licensing;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;
using ScriptingToolsAndUtilities;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Reflection;
using System.Security.Claims;
using System.Security.Principal;

#endregion Using Directives

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer;

[IsScriptRelevant]
public partial class SecurityService(ChecksumValidator checksumValidator,
                             IIdentityService identityService,
                             LeegooContextFactory dbFactory)
       : ServiceBase(identityService), ISecurityService
{
  #region Private Fields

  /// <summary>
  /// Number of days after the assembly's BuildDate during which IsRecentTestVersion can return
  /// true.
  /// </summary>
  private const int _daysForRecentVersion = 14;

  private const string LicensingPublicKey = "MIIBCgKCAQEA4IMeF6XXAypr2kVeepSC/IHEA6E9lx5q65+" +
                                            "laHXsTJx+hFw3rpl6Zu3bZ/3pVZ+DdjBlaa30U7Y3GwJBAFhN" +
                                            "syp03d0O29TufEEU78uOvHPx/shYGXzAHC2dJGsgi9bJuDka" +
                                            "/khx783WvAE6GxexT+gx0CNqM2PZpA5UbFN4r5DuLeiskeTJ" +
                                            "lpNWi+XcqDK6+E9XYVgnEap6CYvlWUh9nZcc1Jk10P9DfSgD" +
                                            "Q3Hj8mVr25+vp05c9HVEOCbnUubQg68n5+dhL3n9AynvAIao" +
                                            "MblyzvP20LpE7Pja38rsbglgiR7hUB6mvFr6+byKFLlzZvI7" +
                                            "SWuI9jXbUVF/hkKgoQIDAQAB";

  private const string Realm = "urn:realm1";

  private readonly ChecksumValidator _checksumValidator = checksumValidator;
  private readonly LeegooContextFactory _dbFactory = dbFactory;
  private readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();
  /// <summary>
  /// One token service instance, built with a 31-day span, is shared by both token-issuing methods
  /// of this service.
  /// </summary>
  private readonly InMemorySTS _sts = new(new TimeSpan(31, 0, 0, 0));

  #endregion Private Fields

  #region Public Methods

  public void BindLBUserToWindowsIdentity(string username)
  {
    // The account is looked up by login name, while the Windows account name comes from the
    // caller's claims principal.
    var account = IdentityService!.Repository<ILBUsersRepository>()!.LoadByLoginName(username);
    var sid = IdentityService.ClaimsPrincipal.GetClaimValue(ClaimTypes.WindowsAccountName);
    //check if winaccount is already bound to another username
    var userWithSameWindowsLogin = IdentityService!.Repository<ILBUsersRepository>()!.LoadByWindowsLogin(sid);
    // Any user already holding this Windows login has it cleared, with its checksum refreshed,
    // before the new binding is saved. If user A holds it and user B binds, A ends with a null
    // WindowsLogin.
    if (userWithSameWindowsLogin != null)
    {
      userWithSameWindowsLogin.WindowsLogin = null;
      _checksumValidator.UpdateChecksum(userWithSameWindowsLogin);
      IdentityService!.Repository<ILBUsersRepository>()!.Save(userWithSameWindowsLogin);
    }

    // Outside Windows the account's Windows fields are left as they were, but the checksum is
    // still recomputed and the account saved.
    if (OperatingSystem.IsWindows())
    {
      // The SID and domain SID are taken from the identity the current process runs under, not
      // from the caller's claims.
      var winUser = WindowsIdentity.GetCurrent().User;
      account.WindowsLogin = winUser?.Value;
      account.AccountDomainSID = winUser?.AccountDomainSid?.Value;
    }

    _checksumValidator.UpdateChecksum(account);
    IdentityService!.Repository<ILBUsersRepository>()!.Save(account);
  }

  public bool CheckIfUserHasRightToConnectToDatabase(string username)
  {
    using var context = _dbFactory.Create();
    var connection = new SqlConnectionStringBuilder(DataRepository.Provider.ConnectionString);
    var dbPermissions = context.SYS_DATABASEPERMISSION.ToList();
    // Permissions apply only when some row matches both the current database and server, compared
    // case-insensitively. If no row names "SALES" on this server, every user may connect.
    if (!dbPermissions.Any(x => x.DatabaseName.ToUpper() == connection.InitialCatalog.ToUpper()
                                        && x.ServerName.ToUpper() == connection.DataSource.ToUpper()))
      return true;

    var userID = IdentityService.Repository<ILBUsersRepository>()?.LoadByLoginName(username)?.UserID;
    // When restrictions exist for this database, an unknown login name yields false.
    if (userID.HasValue)
    {
      var userGroupNames = IdentityService.Repository<ILBUsergroupsRepository>().LoadByUserID(userID.Value).Select(x => x.Name.ToUpper());
      // Access needs one row whose group name matches one of the user's groups, compared in upper
      // case, for the same database and server.
      return dbPermissions.Any(x => userGroupNames.Any(y => y == x.GROUPNAME.ToUpper())
                                      && x.DatabaseName.ToUpper() == connection.InitialCatalog.ToUpper()
                                      && x.ServerName.ToUpper() == connection.DataSource.ToUpper());
    }

    return false;
  }

  /// <summary>
  /// Erstellt ein SAML 2.0 Security Token für ein bestimmtes Realm und prüft anschließend die Lizenz
  /// </summary>
  /// <param name="username">Der Benutzername zur Anmeldung am "System"</param>
  /// <param name="password">Das Password zur Anmeldung am "System"</param>
  public Result<SecurityToken> IssuePasswordToken(string username, string password)
  {
    (var error, var token) = _sts.TryIssueToken(Realm,
                                                username,
                                                password,
                                                TokenTypes.Saml2TokenProfile11);
    // A failed issuance is returned at once, so license checks run only for an issued token.
    if (error != null)
    {
      return error;
    }

    return PerformLicenseValidation(token);
  }

  public Result<SecurityToken> IssueWindowsToken()
  {
    // Outside Windows the principal stays null and is passed on to the token service as is.
    ClaimsPrincipal? winPrincipal = null;
    if (OperatingSystem.IsWindows())
    {
      winPrincipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
    }

    (var error, var token) = _sts.TryIssueToken(Realm,
                                                winPrincipal,
                                                TokenTypes.Saml2TokenProfile11);
    if (error != null)
    {
      return error;
    }

    return PerformLicenseValidation(token);
  }

  public void RegisterLoginInLoginTable(string username)
  {
    // The monitoring start runs on a pool thread without being awaited, so the login call returns
    // immediately.
    Task.Run(() =>
    {
      AnalysisHelper.StartMonitoring(username);
    });
  }

  public void UnbindLBUserFromWindowsIdentity(string username)
  {
    var account = IdentityService!.Repository<ILBUsersRepository>()!.LoadByLoginName(username);
    // An unknown login name leaves everything unchanged.
    if (account != null)
    {
      account.WindowsLogin = null;
      _checksumValidator.UpdateChecksum(account);
      IdentityService!.Repository<ILBUsersRepository>()!.Save(account);
    }
  }

  public Result<GetLicenseInfoResult> GetLicenseInfo(GetLicenseInfoParameter parameter)
  {
    // Blocks the calling thread until the async variant completes and returns its result.
    return SynchronousAsyncRunner.Run(() =>
    {
      return GetLicenseInfoAsync(parameter);
    });
  }
  #endregion Public Methods

  #region Private Methods

  /// <summary>
  /// Returns null when ScriptDebug is not licensed or when the licensed amount covers the number of
  /// privileged users. Any validator or counting error is passed through.
  /// </summary>
  private Error? CheckFeatureQuotas(SecurityToken token, LicenseValidator validator)
  {
    (var error, var scriptDebuggingLicenseAvailable) = validator.IsLicensed(LicenseType.ScriptDebug);
    if (error != null)
    {
      return error;
    }

    if (scriptDebuggingLicenseAvailable)
    {
      (error, var scriptDebuggingUsers) = validator.AmountOf(LicenseType.ScriptDebug);
      if (error != null)
      {
        return error;
      }

      (error, var userCountWithScriptDebugginPrivilige) = CountUsersWithClaim(() => SecurityAction.Scripting.UseScriptDebugging);
      if (error != null)
      {
        return error;
      }

      // Example: 3 licensed debugging seats and 4 users with the right yields the quota error.
      if (scriptDebuggingUsers < userCountWithScriptDebugginPrivilige)
      {
        return new Error("FeatureQuotaExceeded", "The quota for the Visual Studio Code debugging feature has been exceeded.");
      }
    }

    return null;
  }

  private Result<int> CountUsersWithClaim<T>(Expression<Func<T>> propertyExpression)
    where T : SecurityResource
  {
    SqlConnection? con = null;
    try
    {
      // Turns the expression into the resource and action strings stored in SYS_GROUPRIGHTS.
      LeegooBuilderPrincipalPermission.GetResourceAction(propertyExpression, out var resource, out var action);
      con = new SqlConnection(StaticData.ConnectionString);
      con.Open();

      // DISTINCT counts a user once even when several of their groups grant the same right.
      var query = """
                  SELECT Count(DISTINCT u.SYS_BENUTZER_ID)
                  FROM SYS_BENUTZER u
                  JOIN SYS_BENUTZERGRP uga ON u.SYS_BENUTZER_ID = uga.SYS_BENUTZER_ID
                  JOIN SYS_USERGROUP ug ON uga.SYS_USERGROUP_ID = ug.SYS_USERGROUP_ID
                  JOIN SYS_GROUPRIGHTS gri ON ug.SYS_USERGROUP_ID = gri.SYS_USERGROUP_ID
                  """;
      query += " WHERE gri.RESOURCE = @resource AND gri.[ACTION] = @action;";
      var sqlCmd = new SqlCommand
      {
        Connection = con,
        CommandText = query
      };
      // A null resource or action is sent as DBNull; with SQL equality this matches no rows, so
      // the count is 0.
      sqlCmd.Parameters.AddWithValue("@resource", (object?)resource ?? DBNull.Value);
      sqlCmd.Parameters.AddWithValue("@action", (object?)action ?? DBNull.Value);

      var reader = sqlCmd.ExecuteReader();

      // The count is read from the first column, with 0 if no row is returned.
      return new Ok<int>(reader.Read() ? reader.GetInt32(0) : 0);
    }
    catch (Exception ex)
    {
      // Any exception, including a failed connection, becomes an Error result instead of
      // propagating.
      return new Error<int>(ex);
    }
    finally
    {
      con?.Close();
    }
  }

  /// <summary>
  /// Splits every payload on '|' and merges the parts into one set, so duplicates collapse: "a|b"
  /// and "b" give {a, b}.
  /// </summary>
  private Result<HashSet<string>> GetExcludedLoginNamens(LicenseValidator validator)
  {
    (var error, var payloads) = validator.GetPayloads(null);
    if (error != null)
    {
      return error;
    }

    var loginPostfixes = new HashSet<string>();
    foreach (var item in payloads)
    {
      string[] p = item.Split('|');
      loginPostfixes.AddRange(p);
    }

    return loginPostfixes;
  }

  /// <summary>
  /// Reads the normal, admin and read-only named-user amounts in that order, and the first failing
  /// lookup aborts with its error.
  /// </summary>
  private Result<LicenseInformationG3> GetNamedUserAmounts(LicenseValidator validator)
  {
    var retval = new LicenseInformationG3();

    (var error, var namedUserAmounts) = validator.AmountOf(LicenseType.NamedUserAmount);
    if (error != null)
    {
      return error;
    }

    retval.Normal = namedUserAmounts;

    (error, var adminUserAmounts) = validator.AmountOf(LicenseType.NamedUserAdminAmount);
    if (error != null)
    {
      return error;
    }

    retval.Admin = adminUserAmounts;

    (error, var readerUserAmounts) = validator.AmountOf(LicenseType.NamedUserReaderAmount);
    if (error != null)
    {
      return error;
    }

    retval.ReadOnly = readerUserAmounts;

    return retval;
  }

  /// <summary>
  /// Yields an empty dictionary when ScriptDebug is not licensed; otherwise it holds that type's
  /// amount.
  /// </summary>
  private Result<Dictionary<LicenseType, int>> GetExtraFeatureAmounts(LicenseValidator validator)
  {
    var retval = new Dictionary<LicenseType, int>();

    (var error, var hasScriptDebug) = validator.IsLicensed(LicenseType.ScriptDebug);
    if (error != null)
    {
      return error;
    }

    if (hasScriptDebug)
    {
      (error, var scriptDebugRecords) = validator.AmountOf(LicenseType.ScriptDebug);
      if (error != null)
      {
        return error;
      }

      retval.Add(LicenseType.ScriptDebug, scriptDebugRecords);
    }

    return retval;
  }

  private Error? LoadLicenseTokens()
  {
    try
    {
      // All files are optional, and later sources override earlier ones for the same keys. Load
      // exceptions are logged and ignored, so a broken file does not stop the others.
      var config = new ConfigurationBuilder()
        .SetBasePath(Directory.GetCurrentDirectory())
        .SetFileLoadExceptionHandler(context =>
        {
          var logger = NLog.LogManager.GetCurrentClassLogger();
          logger.Error("Error occured while loading configuration file");
          logger.Error(context.Exception.Message);
          context.Ignore = true;
        })
        .AddJsonFile("license.json", optional: true, reloadOnChange: false) // backwards compatibility
        .AddJsonFile("config/license.json", optional: true, reloadOnChange: false)
        .AddJsonFile("appsettings.local.json", optional: true, reloadOnChange: false)
        .AddJsonFile("config/appsettings.local.json", optional: true, reloadOnChange: false)
        .Build();

      var licenses = new List<string>();
      // Binds the whole configuration to a LicensePackage. A null result, when no values are
      // present, adds nothing.
      var licensePackage = config.Get<LicensePackage>();
      if (licensePackage != null)
      {
        licenses.AddRange(licensePackage.Licenses);
      }

      using Entity context = _dbFactory.Create();
      // License strings stored in DATA_2 of LICENSE log events are appended after those from the
      // configuration files.
      var licensesFromSqlTable = context.SYS_LOG
        .Where(x => x.EVENT == "LICENSE")
        .Select(x => x.DATA_2)
        .ToList();
      licenses.AddRange(licensesFromSqlTable);
      // Replaces the shared static license list on every call.
      StaticData.Licenses = licenses;

      // Fails only when neither the files nor the database supplied any license.
      return licenses.Any() ? null : new Error("NoLicenseFound");
    }
    catch (Exception ex)
    {
      return new Error(ex);
    }
  }

  private Result<SecurityToken> PerformLicenseValidation(SecurityToken token)
  {
    Error? error = null;
    if (!IsRecentTestVersion())
    {
      error = LoadLicenseTokens();
      if (error != null)
      {
        return error;
      }

      error = CheckQuota(token);
    }

    // A quota error does not reject the login. The token is returned as a success carrying the
    // error's messages, whereas a license loading failure is returned as a real error.
    if (error != null)
    {
      #pragma warning disable CA2000 // Dispose objects before losing scope
      return new Ok<SecurityToken>(token)
      {
        ShortMessage = error.ShortMessage,
        DetailedMessage = error.DetailedMessage
      };
      #pragma warning restore CA2000 // Dispose objects before losing scope
    }

    return token;
  }

  private bool IsRecentTestVersion()
  {
    // An assembly without a version yields an empty string, which never matches.
    var version = Assembly.GetExecutingAssembly().GetName().Version?.ToString() ?? "";
    var dateTime = GetBuildDate();
    // All three conditions are required. With the matching version, a build date 10 days ago is
    // recent, but 15 days ago is not.
    if (version == "99.99.99.99"
      && dateTime.HasValue
      && dateTime.Value + TimeSpan.FromDays(_daysForRecentVersion) > DateTime.Now)
    {
      return true;
    }
    return false;
  }

  private DateTime? GetBuildDate()
  {
    // Reads the AssemblyMetadata entry keyed "BuildDate"; a missing or unparsable value yields
    // null, so the build never counts as recent.
    var attribute = Assembly.GetExecutingAssembly()
                            .GetCustomAttributes(typeof(AssemblyMetadataAttribute))
                            .Cast<AssemblyMetadataAttribute>()
                            .FirstOrDefault(a => a.Key == "BuildDate");

    if (attribute?.Value != null && DateTime.TryParse(attribute.Value, out var dt))
    {
      return dt;
    }
    return null;
  }

  #endregion Private Methods

  #region private Class

  /// <summary>
  /// Token type identifiers handed to the token service; both issuing methods use
  /// Saml2TokenProfile11.
  /// </summary>
  private static class TokenTypes
  {
    #region Public Fields

    public const string OasisWssSaml2TokenProfile11 = @"http://docs.oasis-open.org/wss/oasis-wss-saml-token-profile-1.1#SAMLV2.0";

    /// <summary>
    /// Default SAML2 assertion type
    /// </summary>
    public const string Saml2TokenProfile11 = @"urn:oasis:names:tc:SAML:2.0:assertion";

    #endregion Public Fields
  }

  #endregion private Class
}
