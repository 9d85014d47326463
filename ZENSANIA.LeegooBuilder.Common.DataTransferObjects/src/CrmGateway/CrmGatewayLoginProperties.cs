using MoreLinq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway
{
    /// <summary>
    /// Holds login properties
    /// </summary>
    [Serializable]
    [DataContract]
    public class CrmGatewayLoginProperties
    {
        /// <summary>
        /// Created on first access through Items, so constructors and the indexer can add without
        /// null checks.
        /// </summary>
        private List<CrmGatewayLoginProperty> _items;

        /// <summary>
        /// The collection items
        /// </summary>
        [IgnoreDataMember]
        public List<CrmGatewayLoginProperty> Items => _items ?? (_items = new List<CrmGatewayLoginProperty>());

        /// <summary>
        /// Initializes a new instance of the CrmLoginProperties class
        /// </summary>
        /// <param name="names">Login property names</param>
        public CrmGatewayLoginProperties(List<string> names)
        {
            // Each name goes through the indexer with an empty value. Duplicate names collapse
            // into one entry, and new entries are neither disguised nor per-user.
            names.ForEach(item => this[item] = string.Empty);
        }

        /// <summary>
        /// Initializes a new instance of the CrmLoginProperties class
        /// </summary>
        /// <param name="items">CrmLoginProperty items</param>
        public CrmGatewayLoginProperties(List<CrmGatewayLoginProperty> items)
        {
            // Items are added as given, by reference, with duplicates kept.
            items.ForEach(item => Items.Add(item));
        }

        /// <summary>
        /// Initializes a new instance of the CrmLoginProperties class
        /// </summary>
        /// <param name="item">CrmLoginProperty item</param>
        public CrmGatewayLoginProperties(CrmGatewayLoginProperty item)
        {
            Items.Add(item);
        }

        /// <summary>
        /// Initializes a new instance of the CrmLoginProperties class
        /// </summary>
        public CrmGatewayLoginProperties()
        {
        }

        /// <summary>
        /// Performs an equality test against two CrmLoginProperties
        /// </summary>
        /// <param name="otherProperties">The CrmLoginProperties to test against this one</param>
        /// <returns>true if the two items are equal, otherwise false</returns>
        public bool Equals(CrmGatewayLoginProperties otherProperties)
        {
            // Each non-null value here must equal the value of the same name in otherProperties,
            // and both counts must match. Null values here are skipped. A null otherProperties
            // throws.
            bool equal = true;
            Items.Where(item => item.Value != null).ForEach(item =>
            {
                // A name absent from otherProperties yields null, which never equals a non-null
                // value. Value and name comparisons are ordinal and case-sensitive.
                if (!item.Value.Equals(otherProperties[item.Name]))
                {
                    equal = false;
                }
            });

            return equal && Items.Count == otherProperties.Items.Count;
        }

        /// <summary>
        /// Gets the CrmLoginProperty for the specified CrmLoginPropertyName
        /// </summary>
        /// <param name="name">The CrmLoginPropertyName</param>
        /// <returns>The CrmLoginProperty matching the name, otherwise null</returns>
        public CrmGatewayLoginProperty Get(string name)
        {
            // Matching is ordinal and case-sensitive. With duplicate names, the first entry wins.
            // An entry with a null Name throws.
            return Items.FirstOrDefault(item => item.Name.Equals(name));
        }

        /// <summary>
        /// Gets or sets the login property value based on the specified property name
        /// </summary>
        /// <param name="name">The property name</param>
        /// <returns>The associated value</returns>
        [IgnoreDataMember]
        public string this[string name]
        {
            get
            {
                // A missing name returns null rather than an empty string.
                CrmGatewayLoginProperty item = Items?.FirstOrDefault(i => i.Name.Equals(name));
                return item?.Value;
            }

            set
            {
                // An existing entry keeps its Disguised and IsPerUserSetting flags. Only its value
                // is replaced.
                CrmGatewayLoginProperty item = Items.FirstOrDefault(i => i.Name.Equals(name));
                if (item == null)
                {
                    // The placeholder empty value is overwritten right below. Setting null stores
                    // null and does not remove the entry.
                    item = new CrmGatewayLoginProperty(name, string.Empty, false, false);
                    Items.Add(item);
                }

                item.Value = value;
            }
        }
    }
}
