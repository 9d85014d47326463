using System.Collections.Concurrent;
using ZENSANIA.EntityHelpers;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
    /// <summary>
    /// The properties of a project or proposal by their path in the CRM gateway's local data model
    /// ("LeegooBuilderDataModel.Project.Company1.Name"): the root's writable properties and, as in that model,
    /// those of the persons, companies and users below it (and of the project documentation).
    /// </summary>
    internal static class CrmPropertyCache
    {
        private static readonly ConcurrentDictionary<Type, Dictionary<string, CrmGatewayPropertyInfo>> ByType = new();

        /// <summary>
        /// A new dictionary (ignoring case) of the type's entries; the caller may add its own.
        /// </summary>
        public static Dictionary<string, CrmGatewayPropertyInfo> Get(Type rootType)
        {
            var entries = ByType.GetOrAdd(rootType, type =>
            {
                var result = new Dictionary<string, CrmGatewayPropertyInfo>(StringComparer.InvariantCultureIgnoreCase);
                Add(result, type, $"LeegooBuilderDataModel.{type.Name}", string.Empty, new List<Type> { type });
                return result;
            });
            return new Dictionary<string, CrmGatewayPropertyInfo>(entries, StringComparer.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Entry of a custom value (a column of the custom definition table) below the given collection path.
        /// </summary>
        public static CrmGatewayPropertyInfo CustomDefinitionEntry(string collectionPath, string className, string customPropertyName,
            string customDataType, bool projectCustomDefinition, Action<object, string> setter)
        {
            return CrmGatewayPropertyInfo.Register(new CrmGatewayPropertyInfo
            {
                FullyQualifiedPropertyName = $"{collectionPath}.{customPropertyName}",
                ClassName = className,
                DatabaseRelevantType = customDataType,
                ProjectCustomDefinitionAssignmentRelevant = projectCustomDefinition,
                DynamicSetter = setter
            });
        }

        private static void Add(Dictionary<string, CrmGatewayPropertyInfo> result, Type type, string path, string relativePath, List<Type> typesOnPath)
        {
            foreach (var property in type.GetProperties().Where(item => item.CanWrite && item.GetIndexParameters().Length == 0))
            {
                var propertyPath = $"{path}.{property.Name}";
                var propertyRelativePath = relativePath.Length == 0 ? property.Name : $"{relativePath}.{property.Name}";
                var databaseRelevantType = DatabaseRelevantType(property.PropertyType);
                result[propertyPath] = CrmGatewayPropertyInfo.Register(new CrmGatewayPropertyInfo
                {
                    FullyQualifiedPropertyName = propertyPath,
                    ClassName = type.Name,
                    DatabaseRelevantType = databaseRelevantType,
                    ProjectCustomDefinitionAssignmentRelevant = databaseRelevantType.StartsWith("ProjectCustomDefinition", StringComparison.Ordinal),
                    ProjectCustomDefinitionRequirementAssignmentRelevant = databaseRelevantType.StartsWith("ProjectCustomDefinitionRequirement", StringComparison.Ordinal),
                    DynamicSetter = (root, value) => PropertyPathHelpers.SetPropertyValue(root, propertyRelativePath, value)
                });

                if ((property.PropertyType == typeof(PersonItem) || property.PropertyType == typeof(CompanyItem) || property.PropertyType == typeof(System.LBUser)
                     || property.PropertyType == typeof(Projects.ProjectDocumentation))
                    && !typesOnPath.Contains(property.PropertyType))
                {
                    Add(result, property.PropertyType, propertyPath, propertyRelativePath, new List<Type>(typesOnPath) { property.PropertyType });
                }
            }
        }

        /// <summary>
        /// SQL type of a column's .NET type; "Person"/"Company" for persons and companies; "&lt;Item&gt;List" for a
        /// collection of items; else the type's name.
        /// </summary>
        private static string DatabaseRelevantType(Type type)
        {
            var underlying = Nullable.GetUnderlyingType(type) ?? type;
            if (underlying == typeof(PersonItem)) return "Person";
            if (underlying == typeof(CompanyItem)) return "Company";
            if (underlying == typeof(int) || underlying == typeof(short) || underlying == typeof(long)) return "INT";
            if (underlying == typeof(string)) return "NVARCHAR";
            if (underlying == typeof(double) || underlying == typeof(float) || underlying == typeof(decimal)) return "FLOAT";
            if (underlying == typeof(DateTime)) return "DATETIME";
            if (underlying == typeof(bool)) return "BIT";
            if (underlying == typeof(Guid)) return "UNIQUEIDENTIFIER";
            if (underlying == typeof(byte[])) return "VARBINARY";
            for (var baseType = underlying.BaseType; baseType != null; baseType = baseType.BaseType)
            {
                if (baseType.IsGenericType && baseType.GetGenericTypeDefinition() == typeof(LeegooBuilderContainer<>))
                    return baseType.GetGenericArguments()[0].Name + "List";
            }
            return underlying.Name;
        }
    }
}
