using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.License;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.Licensing;
using Microsoft.IdentityModel.Tokens;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer;

/// <summary>
/// The licence part of the security service: every answer comes from LicenseValidator over the
/// loaded licence keys (StaticData.Licenses).
/// </summary>
public partial class SecurityService
{
  public Task<Result<GetLicenseInfoResult>> GetLicenseInfoAsync(GetLicenseInfoParameter parameter)
  {
    return Task.Run<Result<GetLicenseInfoResult>>(() =>
    {
      var error = LoadLicenseTokens();
      if (error != null)
      {
        return error;
      }

      var validator = new LicenseValidator(StaticData.Licenses);
      (error, var licenseInformation) = GetNamedUserAmounts(validator);
      if (error != null)
      {
        return error;
      }

      (error, var extraFeatures) = GetExtraFeatureAmounts(validator);
      if (error != null)
      {
        return error;
      }

      licenseInformation.ExtraFeatures = extraFeatures;
      licenseInformation.IsTestVersion = IsRecentTestVersion();
      return new GetLicenseInfoResult(licenseInformation);
    });
  }

  public bool IsFeatureLicensed(LicenseType feature)
  {
    (var error, var licensed) = new LicenseValidator(StaticData.Licenses ?? new List<string>()).IsLicensed(feature);
    return error == null && licensed;
  }

  public Error IsLicenseValid()
  {
    var error = LoadLicenseTokens();
    if (error != null)
    {
      return error;
    }

    (error, _) = new LicenseValidator(StaticData.Licenses).GetPayloads(null);
    return error;
  }

  /// <summary>
  /// Stores the key as a SYS_LOG "LICENSE" row, but only when the validator accepts it.
  /// </summary>
  public Error ImportLicense(string license)
  {
    (var error, _) = new LicenseValidator(new[] { license }).GetPayloads(null);
    if (error != null)
    {
      return error;
    }

    try
    {
      using Entity context = _dbFactory.Create();
      context.SYS_LOG.Add(new Common.DataTransferObjects.Entity.SYS_LOG { SYS_LOG_ID = Guid.NewGuid(), EVENT = "LICENSE", DATA_2 = license, REC_DATE = DateTime.Now });
      context.SaveChanges();
    }
    catch (Exception ex)
    {
      return new Error(ex);
    }

    return IsLicenseValid();
  }

  /// <summary>
  /// Fails when more users have a login than the named user licences allow (logins ending with an
  /// excluded postfix from the licence payloads do not count), then checks the feature quotas.
  /// </summary>
  private Error? CheckQuota(SecurityToken token)
  {
    var validator = new LicenseValidator(StaticData.Licenses);
    (var error, var amounts) = GetNamedUserAmounts(validator);
    if (error != null)
    {
      return error;
    }

    (error, var excludedLoginPostfixes) = GetExcludedLoginNamens(validator);
    if (error != null)
    {
      return error;
    }

    using (Entity context = _dbFactory.Create())
    {
      var loginNames = context.LBUser.Select(x => x.LoginName).Where(x => x != null).ToList();
      var namedUsers = loginNames.Count(name => !excludedLoginPostfixes.Any(postfix => postfix.Length > 0 && name.EndsWith(postfix, StringComparison.OrdinalIgnoreCase)));
      if (namedUsers > amounts.GetTotalLicenseCount())
      {
        return new Error("UserQuotaExceeded", "The number of users exceeds the number of licensed named users.");
      }
    }

    return CheckFeatureQuotas(token, validator);
  }
}
