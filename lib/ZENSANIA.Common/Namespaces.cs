// Namespaces of these libraries that the server imports but takes nothing from in this build
// (their types are the server's own in this build); each is declared so those using directives bind.
namespace ZENSANIA.Collections { internal static class NamespaceMarker { } }
namespace ZENSANIA.Collections.ObjectStateManagement { internal static class NamespaceMarker { } }
namespace ZENSANIA.ComponentModel { internal static class NamespaceMarker { } }
namespace ZENSANIA.Data.Access { internal static class NamespaceMarker { } }
namespace ZENSANIA.Data.ChangeTracking { internal static class NamespaceMarker { } }
namespace ZENSANIA.Data.CodeGeneration { internal static class NamespaceMarker { } }
namespace ZENSANIA.Data.Json { internal static class NamespaceMarker { } }
namespace ZENSANIA.Data.Mapping { internal static class NamespaceMarker { } }
namespace ZENSANIA.Data.Model { internal static class NamespaceMarker { } }
namespace ZENSANIA.Data.NestedTransactions { internal static class NamespaceMarker { } }
namespace ZENSANIA.Data.ORMapper { internal static class NamespaceMarker { } }
namespace ZENSANIA.Data.ORMapping { internal static class NamespaceMarker { } }
namespace ZENSANIA.Data.ORMapping.Genericized { internal static class NamespaceMarker { } }
namespace ZENSANIA.Data.ORMapping.Genericized.Batch { internal static class NamespaceMarker { } }
namespace ZENSANIA.Data.ObjectChangeTracker { internal static class NamespaceMarker { } }
namespace ZENSANIA.Data.ObjectStateManagement { internal static class NamespaceMarker { } }
namespace ZENSANIA.Data.PropertyExpressions { internal static class NamespaceMarker { } }
namespace ZENSANIA.EntityHelpers.EntityHelpers { internal static class NamespaceMarker { } }
namespace ZENSANIA.EntityHelpers.Extensions { internal static class NamespaceMarker { } }
namespace ZENSANIA.EntityHelpers.Queryable { internal static class NamespaceMarker { } }
namespace ZENSANIA.IO { internal static class NamespaceMarker { } }
namespace ZENSANIA.Linq { internal static class NamespaceMarker { } }
namespace ZENSANIA.SerializeHelper.Extensions { internal static class NamespaceMarker { } }
