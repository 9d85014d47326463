// Namespaces of these libraries that the server imports but takes nothing from in this build;
// each is declared so those using directives bind.
namespace ZENSANIA.Licensing.Contracts { internal static class NamespaceMarker { } }
namespace ZENSANIA.Licensing.DTO { internal static class NamespaceMarker { } }
namespace ZENSANIA.LicensingCommon { internal static class NamespaceMarker { } }
namespace ZENSANIA.LicensingHelper { internal static class NamespaceMarker { } }
namespace ZENSANIA.LicenseManagement { internal static class NamespaceMarker { } }
namespace ZENSANIA.MailSender.Enums { internal static class NamespaceMarker { } }
namespace ZENSANIA.MailSender.Models { internal static class NamespaceMarker { } }
// Kept out of ZENSANIA.Common: a namespace ZENSANIA.DataAccess seen from Common.CommonTypes would hide its alias
// "DataAccess" (SubstitutionFieldEvaluator.cs), so only DataAccess.Persistence.SqlClient and BusinessLayer may reference this project.
namespace ZENSANIA.DataAccess.SqlServer { internal static class NamespaceMarker { } }
namespace ZENSANIA.DataContainers { internal static class NamespaceMarker { } }
namespace ZENSANIA.DataProviders.Security { internal static class NamespaceMarker { } }
