/*
 * A collection of ConfigurationProtocol entries built on LeegooBuilderContainer. Its constructors
 * pass nothing, a list or any sequence straight to the base class.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core {
	using global::System.Collections.Generic;

	public class ConfigurationProtocols : LeegooBuilderContainer<ConfigurationProtocol>
	{
		#region Constructors

		public ConfigurationProtocols() : base() { }
		public ConfigurationProtocols(List<ConfigurationProtocol> list) : base(list) { }
		public ConfigurationProtocols(IEnumerable<ConfigurationProtocol> collection) : base(collection) { }
		
		#endregion
	}
}
