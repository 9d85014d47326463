// Namespaces of these libraries that the server imports but takes nothing from in this build;
// each is declared so those using directives bind.
namespace EntityFrameworkCore.SqlDataStructureHelper { internal static class NamespaceMarker { } }
namespace ZENSANIA.SqlDataStructureHelper { internal static class NamespaceMarker { } }
namespace ZENSANIA.SqlDataStructureHelper.Builder { internal static class NamespaceMarker { } }
namespace ZENSANIA.SqlDataStructureHelper.DataSets { internal static class NamespaceMarker { } }
namespace ZENSANIA.SqlDataStructureHelper.DataSets.Parameter { internal static class NamespaceMarker { } }
namespace ZENSANIA.SqlDataStructureHelper.Descriptions { internal static class NamespaceMarker { } }
namespace ZENSANIA.SqlDataStructureHelper.Enums { internal static class NamespaceMarker { } }
namespace ZENSANIA.SqlDataStructureHelper.Helper { internal static class NamespaceMarker { } }
namespace ZENSANIA.SqlDataStructureHelper.Helpers { internal static class NamespaceMarker { } }
namespace ZENSANIA.SqlDataStructureHelper.MethodExtensions.Select { internal static class NamespaceMarker { } }
namespace ZENSANIA.SqlDataStructureHelper.MethodExtensions.Update { internal static class NamespaceMarker { } }
namespace ZENSANIA.SqlDataStructureHelper.Model { internal static class NamespaceMarker { } }
namespace ZENSANIA.SqlDataStructureHelper.Scripts.Executer { internal static class NamespaceMarker { } }
namespace ZENSANIA.SqlExpressionHandling { internal static class NamespaceMarker { } }
namespace ZENSANIA.SqlServerAndDatabaseHelper { internal static class NamespaceMarker { } }
namespace ZENSANIA.SqlServerAndDatabaseHelper.DataMover { internal static class NamespaceMarker { } }
namespace ZENSANIA.SqlServerAndDatabaseHelper.Extensions { internal static class NamespaceMarker { } }
namespace ZENSANIA.SqlServerAndDatabaseHelper.Parameters { internal static class NamespaceMarker { } }
namespace ZENSANIA.SqlServerAndDatabaseHelper.SqlClient { internal static class NamespaceMarker { } }
namespace ZENSANIA.SqlServerAndDatabaseHelper.StartUp { internal static class NamespaceMarker { } }
namespace ZENSANIA.SqlServerAndDatabaseHelper.StoredProcedureBasedOperations { internal static class NamespaceMarker { } }
namespace ZENSANIA.SqlServerAndDatabaseHelper.Tsql { internal static class NamespaceMarker { } }
namespace ZENSANIA.SqlServerHelper { internal static class NamespaceMarker { } }
namespace ZENSANIA.SqlServerHelper.Helper { internal static class NamespaceMarker { } }
