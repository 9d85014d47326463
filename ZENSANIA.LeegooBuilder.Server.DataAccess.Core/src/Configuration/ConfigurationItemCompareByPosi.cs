/*
 * Orders configuration items ascending by Posi; both items must be non-null and their Posi must
 * hold a value.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration {

	using global::System.Collections.Generic;

	public class ConfigurationItemCompareByPosi : IComparer<ConfigurationItem>
	{

		public int Compare(ConfigurationItem x, ConfigurationItem y)
		{
			return x.Posi.Value.CompareTo(y.Posi.Value);
		}
	}

}
