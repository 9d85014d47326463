using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData
{
	/// <summary>
	/// Represents a strong typed list of PersonItem objects for this leegoo.lbuilder.
	/// </summary>
	public class Persons : LeegooBuilderContainer<PersonItem>
	{
		/// <summary>
		/// Creates new Persons instance.
		/// </summary>
		public Persons()
			: base()
		{
		}

		/// <summary>
		/// Creates new Persons instance.
		/// </summary>
		/// <param name="list">List of PersonItem objects.</param>
		public Persons(List<PersonItem> list)
			: base(list)
		{
		}

		/// <summary>
		/// Creates new Persons instance.
		/// </summary>
		/// <param name="collection">List of PersonItem objects.</param>
		public Persons(IEnumerable<PersonItem> collection)
			: base(collection)
		{
		}
	}
}
