// Stand-in for Enterprise Library's Properties namespace, which the server imports but takes nothing from.
namespace Microsoft.Practices.EnterpriseLibrary.Data.Properties
{
    internal static class NamespaceMarker { }
}
