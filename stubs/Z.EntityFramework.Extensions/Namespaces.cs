// Stand-in for namespaces of the Z.* libraries that the server imports but takes nothing from.
namespace Z.BulkOperations.Mappings
{
    internal static class NamespaceMarker { }
}

namespace Z.EntityFramework.Plus
{
    internal static class NamespaceMarker { }
}

namespace ZEFExtensionsEFCore.Extensions
{
    internal static class NamespaceMarker { }
}
