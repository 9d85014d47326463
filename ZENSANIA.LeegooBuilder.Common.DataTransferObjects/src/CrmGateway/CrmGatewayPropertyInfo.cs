using System;
using System.Collections.Concurrent;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway
{
    /// <summary>
    /// A property of the local data model ("LeegooBuilderDataModel.Project.Description") as the CRM import sees it:
    /// its database type and how a text value is written into it.
    /// </summary>
    public class CrmGatewayPropertyInfo
    {
        private static readonly ConcurrentDictionary<string, CrmGatewayPropertyInfo> Known = new(StringComparer.InvariantCultureIgnoreCase);

        public string FullyQualifiedPropertyName { get; set; }

        /// <summary>
        /// Name of the class that holds the property (e.g. "Proposal", "CompanyItem").
        /// </summary>
        public string ClassName { get; set; }

        /// <summary>
        /// SQL type of a column ("INT", "NVARCHAR", ...), "Person"/"Company" for a person or company, else the type name.
        /// </summary>
        public string DatabaseRelevantType { get; set; }

        public bool ProjectCustomDefinitionAssignmentRelevant { get; set; }

        public bool ProjectCustomDefinitionRequirementAssignmentRelevant { get; set; }

        /// <summary>
        /// Writes a text value into this property of the given root object (project or proposal).
        /// </summary>
        public Action<object, string> DynamicSetter { get; set; }

        /// <summary>
        /// Makes the entry findable by its path (see <see cref="Find"/>).
        /// </summary>
        public static CrmGatewayPropertyInfo Register(CrmGatewayPropertyInfo propertyInfo)
        {
            Known[propertyInfo.FullyQualifiedPropertyName] = propertyInfo;
            return propertyInfo;
        }

        /// <summary>
        /// The registered entry of the path, null when none was registered.
        /// </summary>
        public static CrmGatewayPropertyInfo Find(string fullyQualifiedPropertyName)
        {
            return fullyQualifiedPropertyName != null && Known.TryGetValue(fullyQualifiedPropertyName, out var result) ? result : null;
        }
    }
}
