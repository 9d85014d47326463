using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;



namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

public static class IdentityServiceExtensions
{
	/// <summary>
	/// Resolves a repository of type T for the logged-in user, language and culture of the identity
	/// service.
	/// </summary>
	public static T Repository<T>(this IIdentityService identityService)
	{
		return DataRepository.Repository<T>(identityService.ToCoreStartupInfo());
	}

	/// <summary>
	/// Resolves a repository of type T for the user, language and culture of the start-up info.
	/// </summary>
	public static T Repository<T>(this ICoreStartupInfo coreStartupInfo)
	{
		return DataRepository.Repository<T>(coreStartupInfo);
	}

	/// <summary>
	/// Copies only the user id, language and culture; nothing else from the identity service is
	/// passed on.
	/// </summary>
	public static ICoreStartupInfo ToCoreStartupInfo(this IIdentityService identityService)
	{
		return new SqlCoreStartupInfo
		{
			LoginUserID = identityService.LoginUserID,
			LoginLanguage = identityService.LoginLanguage,
			LoginCulture = identityService.LoginCulture
		};
	}


}
