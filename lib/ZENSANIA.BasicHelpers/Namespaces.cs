// Namespaces of this library that the server imports but takes nothing from in this build;
// each is declared so those using directives bind.
namespace ZENSANIA.BasicHelpers.CollectionHelpers { internal static class NamespaceMarker { } }
namespace ZENSANIA.BasicHelpers.Common { internal static class NamespaceMarker { } }
namespace ZENSANIA.BasicHelpers.DataHelpers.Extensions { internal static class NamespaceMarker { } }
namespace ZENSANIA.BasicHelpers.ExceptionHelpers.ExceptionExtensions { internal static class NamespaceMarker { } }
namespace ZENSANIA.BasicHelpers.Exceptions { internal static class NamespaceMarker { } }
namespace ZENSANIA.BasicHelpers.Extension { internal static class NamespaceMarker { } }
namespace ZENSANIA.BasicHelpers.Extensions.Extensions { internal static class NamespaceMarker { } }
namespace ZENSANIA.BasicHelpers.Extensions.Reflection { internal static class NamespaceMarker { } }
namespace ZENSANIA.BasicHelpers.HelperClasses { internal static class NamespaceMarker { } }
namespace ZENSANIA.BasicHelpers.Utilities { internal static class NamespaceMarker { } }
