/*
 * Describes one property in an object hierarchy: its name, breadcrumb, type, current value as
 * text, field names, description and an optional documentation link. ShortDataType and
 * HasOnlineHelpTopic are derived from the stored members on each read and are not serialized.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [Serializable]
    [DataContract]
    [IsScriptRelevant]
    public class ObjectHierarchyItem
    {
        public ObjectHierarchyItem(string propertyName, string breadCrumb, Type dataType, string value, string fieldName, string entityFieldName, string description, string documentationPermaLink)
        {
            PropertyName = propertyName;
            Breadcrumb = breadCrumb;
            DataType = dataType;
            CurrentValue = value;
            FieldName = fieldName;
            EntityFieldName = entityFieldName;
            Description = description;
            DocumentationPermaLink = documentationPermaLink;
        }

        public ObjectHierarchyItem()
        {
        }


        [DataMember]
        public string PropertyName { get; set; }

        [DataMember]
        public Type DataType { get; set; }

        /// <summary>
        /// Traces: typeof(int) gives "System.Int32" and then "Int32". typeof(int?) gives
        /// "System.Nullable`1[System.Int32]", which splits to "Int32]", loses the bracket to become
        /// "Int32", and gets "?" appended, giving "Int32?". A null DataType gives an empty string.
        /// </summary>
        public string ShortDataType
        {
            get
            {
                // Auf den letzten nachgestellten Punkt trimmen
                var shortDataType = DataType?.ToString() ?? string.Empty;
                if (shortDataType.Contains("."))
                {
                    shortDataType = shortDataType.Split(".").Last();
                }
                if (shortDataType.EndsWith("]"))
                {
                    shortDataType = shortDataType.Remove(shortDataType.Length - 1);
                }

                if (DataType != null && Nullable.GetUnderlyingType(DataType) != null)
                {
                    shortDataType += "?";
                }
                return shortDataType;
            }
        }

        [DataMember]
        public string CurrentValue { get; set; }

        [DataMember]
        public string Breadcrumb { get; set; }

        [DataMember]
        public string FieldName { get; set; }

        [DataMember]
        public string EntityFieldName { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string DocumentationPermaLink { get; set; }

        #region ReadOnly Properties

        /// <summary>
        /// True for any non-empty DocumentationPermaLink. The link itself is not checked.
        /// </summary>
        public bool HasOnlineHelpTopic
        {
            get { return !string.IsNullOrEmpty(DocumentationPermaLink); }
        }
        #endregion
    }
}
