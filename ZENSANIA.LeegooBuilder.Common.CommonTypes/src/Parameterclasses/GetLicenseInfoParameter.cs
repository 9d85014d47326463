/*
 * Request type for fetching license information; it carries no data.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;

public class GetLicenseInfoParameter
		{
	}
