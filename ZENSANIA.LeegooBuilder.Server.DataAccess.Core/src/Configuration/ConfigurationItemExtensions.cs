/*
 * Builds a short log label from Position and the substituted description, passed through Truncate
 * with 30 and "...".
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration {

	public static class ConfigurationItemExtensions
	{
		public static string LogDisplay(this ConfigurationItem item)
		{
			return (item.Position + " - "+item.SubstitutedDescription).Truncate(30, "...");
		}
	}
}
