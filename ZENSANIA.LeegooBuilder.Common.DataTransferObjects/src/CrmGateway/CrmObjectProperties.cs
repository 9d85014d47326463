using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway
{
    /// <summary>
    /// Describes an CrmObjectProperties collection
    /// </summary>
    [IsScriptRelevant]
    [Serializable]
    [DataContract]
    public class CrmObjectProperties
    {
        /// <summary>
        /// Created on first access through Items. Items is IgnoreDataMember and is not part of the
        /// data contract.
        /// </summary>
        private List<CrmObjectProperty> _items;

        /// <summary>
        /// The collection items
        /// </summary>
        [IgnoreDataMember]
        public List<CrmObjectProperty> Items => _items ?? (_items = new List<CrmObjectProperty>());

        /// <summary>
        /// Initializes a new instance of the CrmObjectProperties class
        /// </summary>
        /// <param name="item">Property item</param>
        public CrmObjectProperties(CrmObjectProperty item) 
        {
            Items.Add(item);
        }

        /// <summary>
        /// Initializes a new instance of the CrmObjectProperties class
        /// </summary>
        /// <param name="items">List of Object properties</param>
        public CrmObjectProperties(List<CrmObjectProperty> items)
        {
            // Items are appended in order, with duplicates kept. The indexer reaches only the
            // first entry for a name.
            items.ForEach(item => Items.Add(item));
        }

        /// <summary>
        /// Initializes a new instance of the CrmObjectProperties class
        /// </summary>
        public CrmObjectProperties()
        {
        }

        /// <summary>
        /// Gets or sets the object property value based on the specified property name
        /// </summary>
        /// <param name="name">The property name</param>
        /// <returns>The associated value</returns>
        [IgnoreDataMember]
        public object this[string name]
        {
            get
            {
                // Ordinal, case-sensitive match. A missing name and a stored null both return
                // null.
                CrmObjectProperty item = Items.FirstOrDefault(i => i.PropertyName.Equals(name));
                return item?.Value;
            }

            set
            {
                CrmObjectProperty item = Items.FirstOrDefault(i => i.PropertyName.Equals(name));
                if (item == null)
                {
                    // The empty placeholder is replaced right below. Assigning null stores null
                    // and keeps the entry.
                    item = new CrmObjectProperty(name, string.Empty);
                    Items.Add(item);
                }

                item.Value = value;
            }
        }
    }
}
