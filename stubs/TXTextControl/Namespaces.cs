// Stand-in for TX Text Control: namespaces the callers import; the types they use live in TXTextControl.
namespace TXTextControl.Document { internal static class NamespaceMarker { } }
namespace TXTextControl.DocumentServer { internal static class NamespaceMarker { } }
namespace TXTextControl.DocumentServer.Fields { internal static class NamespaceMarker { } }
namespace TXTextControl.DocumentServer.OCXMerge { internal static class NamespaceMarker { } }
namespace TXTextControl.DocumentServer.TextProcessingRules { internal static class NamespaceMarker { } }
namespace TXTextControl.DocumentServer.TextProcessingServer { internal static class NamespaceMarker { } }
namespace TXTextControl.DocumentServer.TextProcessingServer.ViewsAndSections { internal static class NamespaceMarker { } }
namespace TXTextControl.Barcode.BarcodeGenerator { internal static class NamespaceMarker { } }
namespace TXTextControl.Web.Model.Form { internal static class NamespaceMarker { } }
namespace TXTextControl.WebTextControl.ServerSide { internal static class NamespaceMarker { } }
