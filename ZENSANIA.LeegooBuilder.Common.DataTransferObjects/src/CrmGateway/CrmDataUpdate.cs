using MoreLinq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway
{
    /// <summary>
    /// Collects every property update that shares one class name and id. GetGroups creates one
    /// instance per distinct pair.
    /// </summary>
    [IsScriptRelevant]
    [Serializable]
    [DataContract]
    public class CrmDataUpdateGroup
    {
        /// <summary>
        /// ClassName
        /// </summary>
        [DataMember]
        public string ClassName { get;  set; }

        /// <summary>
        /// Identifier
        /// </summary>
        [DataMember]
        public string Id { get;  set; }

        /// <summary>
        /// Update properties
        /// </summary>
        [DataMember]
        public List<CrmDataUpdateGroupProperty> UpdateProperties { get;  set; }

        /// <summary>
        /// Initializes a new instance of the CrmDataUpdateGroup class
        /// </summary>
        public CrmDataUpdateGroup(string className, string id)
        {
            ClassName = className;
            Id = id;
            // Starts empty so GetGroups can add to it at once. DataContract deserialization runs
            // no constructor, so a payload without this member leaves it null.
            UpdateProperties = new List<CrmDataUpdateGroupProperty>();
        }
    }

    /// <summary>
    /// One name/value pair inside a CrmDataUpdateGroup. Value is typed object, so its runtime type
    /// must be known to the data contract serializer.
    /// </summary>
    [IsScriptRelevant]
    [Serializable]
    [DataContract]
    public class CrmDataUpdateGroupProperty
    {
        /// <summary>
        /// Property name
        /// </summary>
        [DataMember]
        public string Name { get;  set; }

        /// <summary>
        /// Value
        /// </summary>
        [DataMember]
        public object Value { get;  set; }

        /// <summary>
        /// Initializes a new instance of the CrmDataUpdateGroupProperty class
        /// </summary>
        public CrmDataUpdateGroupProperty(string name, object value)
        {
            Name = name;
            Value = value;
        }
    }

    /// <summary>
    /// A collection of CrmDataUpdateProperty objects
    /// </summary>
    [IsScriptRelevant]
    [Serializable]
    [DataContract]
    public class CrmDataUpdateProperties
    {
        /// <summary>
        /// Created on first access through Items, so callers never see a null list. Items is
        /// IgnoreDataMember and is not part of the data contract.
        /// </summary>
        private List<CrmDataUpdateProperty> _items;

        /// <summary>
        /// The collection items
        /// </summary>
        [IgnoreDataMember]
        public List<CrmDataUpdateProperty> Items => _items ?? (_items = new List<CrmDataUpdateProperty>());

        /// <summary>
        /// Initializes a new instance of the CrmDataUpdateProperties class
        /// </summary>
        public CrmDataUpdateProperties()
        {
        }

        /// <summary>
        /// Returns one group per distinct class name/id pair, in order of first appearance. An
        /// empty Items gives an empty list.
        /// </summary>
        public List<CrmDataUpdateGroup> GetGroups()
        {
            List<CrmDataUpdateGroup> groups = new List<CrmDataUpdateGroup>();

            // Build groups
            Items.Select(item => item.ClassName + "<|>" + item.Id).Distinct().ForEach(classNameAndId =>
            {
                // The pair is joined with "<|>" above and split again here, e.g. "Order<|>42"
                // gives ["Order", "42"]. RemoveEmptyEntries drops an empty class name or id, and
                // index 1 then throws IndexOutOfRangeException.
                string[] classNameAndIdSplitted = classNameAndId.Split(new string[] { "<|>" }, StringSplitOptions.RemoveEmptyEntries);
                string className = classNameAndIdSplitted[0];
                string id = classNameAndIdSplitted[1];
                CrmDataUpdateGroup group = new CrmDataUpdateGroup(className, id);

                // Add items to group
                Items.Where(item => item.ClassName.Equals(className, StringComparison.InvariantCultureIgnoreCase) && item.Id.Equals(id, StringComparison.InvariantCultureIgnoreCase)).ForEach(property =>
                {
                    // Only the property name and new value are carried over.
                    // FullyQualifiedPropertyName does not reach the group.
                    CrmDataUpdateGroupProperty crmDataUpdateGroupProperty = new CrmDataUpdateGroupProperty(property.PropertyName, property.NewValue);
                    group.UpdateProperties.Add(crmDataUpdateGroupProperty);
                });
                groups.Add(group);
            });

            return groups;
        }
    }

    /// <summary>
    /// Update item
    /// </summary>
    [IsScriptRelevant]
    [Serializable]
    [DataContract]
    public class CrmDataUpdateProperty
    {
        /// <summary>
        /// The ClassName of the changed item
        /// </summary>
        [IgnoreDataMember]
        public string ClassName { get;  private set; }

        /// <summary>
        /// FullyQualifiedPropertyName
        /// </summary>
        [IgnoreDataMember]
        public string FullyQualifiedPropertyName { get;  private set; }

        /// <summary>
        /// The changed item Id
        /// </summary>
        [IgnoreDataMember]
        public string Id { get;  private set; }

        /// <summary>
        /// The changed new value
        /// </summary>
        [IgnoreDataMember]
        public object NewValue { get;  private set; }

        /// <summary>
        /// The changed Property
        /// </summary>
        [IgnoreDataMember]
        public string PropertyName { get;  private set; }

        /// <summary>
        /// Initializes a new instance of the CrmDataUpdateProperty class
        /// </summary>
        public CrmDataUpdateProperty(string className, string id, string propertyName, object newValue, string fullyQualifiedPropertyName)
        {
            // Every member is IgnoreDataMember with a private setter, so the values are fixed here
            // and carry no data contract members.
            ClassName = className;
            Id = id;
            PropertyName = propertyName;
            NewValue = newValue;
            FullyQualifiedPropertyName = fullyQualifiedPropertyName;
        }
    }
}
