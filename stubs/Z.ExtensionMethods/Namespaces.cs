// Stand-in for the namespaces of Z.ExtensionMethods that the server imports (using directives only; no member is called).
namespace Z.ExtensionMethods
{
    internal static class NamespaceMarker { }
}

namespace Z.ExtensionMethods.Object
{
    internal static class NamespaceMarker { }
}

namespace Z.Core.Extensions
{
    internal static class NamespaceMarker { }
}
