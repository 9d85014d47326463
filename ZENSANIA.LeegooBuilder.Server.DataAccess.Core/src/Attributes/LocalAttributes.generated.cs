/*
 * Container of LocalAttribute entities, plus a provider used to fetch new keys. Fill turns
 * attribute definition values into LocalAttribute instances, and the string indexer finds one by
 * its definition's attribute name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ChangeTracking;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes
{
	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.IsScriptRelevant]
	public class LocalAttributes : LeegooBuilderContainer<LocalAttribute>
	{
		private readonly ILeegooBuilderProvider _provider;
		public LocalAttributes(ILeegooBuilderProvider provider)
			: this()
		{
			_provider = provider;
		}
		/// <summary>
		/// Each value yields a LocalAttribute with its IDs, type and unit copied; AttributeValue is
		/// set only for non-empty values, so null or "" leave it null. With doNotCreateNewID true
		/// the key stays Guid.Empty; otherwise it is fetched through the provider, which requires
		/// the provider constructor. The callback runs before Add.
		/// </summary>
		public void Fill(AttributeDefinitionValues list, Action<LocalAttribute> forEach, bool doNotCreateNewID)
		{
			foreach (var item in list)
			{
				var ati = doNotCreateNewID ? new LocalAttribute() : new LocalAttribute(_provider);
				ati.LocalAttributeID = item.LocalAttributeID;
				ati.LocalAttributeValueID = item.LocalAttributeValueID;
				ati.VariableDataType = item.AttributeDefinitionItem.AttributeType;
				ati.Unit = item.AttributeDefinitionItem.Unit;
				if (!string.IsNullOrEmpty(item.Value))
				{
					ati.AttributeValue = item.Value;
				}
				forEach?.Invoke(ati);
				Add(ati);
			}
		}

		/// <summary>
		/// Returns the first item whose definition name matches with case-sensitive ordinal
		/// equality, or null when none matches.
		/// </summary>
		public LocalAttribute this[string localAttributeName]
		{
			get
			{
				var searchedItem = Items.FirstOrDefault(item => item.AttributeDefinitionItem.AttributeName.Equals(localAttributeName));

				return searchedItem;
			}
		}


		public LocalAttributes()
		{
		}

		public LocalAttributes(List<LocalAttribute> list)
			: base(list)
		{
		}

		public LocalAttributes(IEnumerable<LocalAttribute> collection)
			: base(collection)
		{
		}
	}
}
