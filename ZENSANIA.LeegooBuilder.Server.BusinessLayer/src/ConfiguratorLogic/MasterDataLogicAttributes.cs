/*
 * A dictionary of attributes keyed by their Name, using the default case-sensitive string
 * comparison.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
	public class MasterDataLogicAttributes : Dictionary<string, MasterDataLogicAttribute>
	{
		public MasterDataLogicAttributes()
		{

		}

		public MasterDataLogicAttributes(Dictionary<string, MasterDataLogicAttribute> attributes)
			: base(attributes)
		{

		}

		/// <summary>
		/// Merges another set, skipping names that are already present, so an existing entry wins.
		/// </summary>
		public void AddList(MasterDataLogicAttributes attributesToAdd)
		{
			foreach (var attribute in attributesToAdd.Values)
			{
				if (ContainsKey(attribute.Name) == false)
				{
					Add(attribute);
				}
			}
		}

		/// <summary>
		/// Throws if the name is already present, because this calls Dictionary.Add.
		/// </summary>
		public void Add(MasterDataLogicAttribute attribute)
		{
			Add(attribute.Name, attribute);
		}

		/// <summary>
		/// ignoreCase only upper-cases the search name, so it finds an entry only if its key is
		/// stored in upper case. For example, "Color" finds the key "COLOR" but not "Color". A null
		/// name returns null.
		/// </summary>
		public MasterDataLogicAttribute FindByName(string attributeName, bool ignoreCase = false)
		{
			if (ignoreCase)
			{
				attributeName = attributeName?.ToUpper();
			}

			return attributeName != null && TryGetValue(attributeName, out MasterDataLogicAttribute foundAttribute) ? foundAttribute : null;
		}
	}
}
