/*
 * Loads a CRM gateway client from an assembly file by reflection and maps document formats to file
 * extensions. CreateClient does not throw for a missing file, a load failure or a missing client
 * type: each failure returns a CreateCrmGatewayClientResult with only ErrorMessage set, so
 * HasErrors is true and a caller must check it before using Client. DocumentFormatToExtension is a
 * stateless lookup.
 */
using System.Reflection;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.Interfaces;

namespace ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes
{
    /// <summary>
    /// Loads CRM gateway clients from their assemblies and holds helpers the clients share.
    /// </summary>
    public abstract class CrmGatewayClientBase
    {
        /// <summary>
        /// Loads the client assembly and creates its first public class that implements
        /// <see cref="ICrmGatewayClient"/>.
        /// </summary>
        public static CreateCrmGatewayClientResult CreateClient(string assemblyName)
        {
            // File.Exists reads a relative name against the current directory; a null or empty
            // name also ends here, with empty quotes in the message.
            if (string.IsNullOrEmpty(assemblyName) || !File.Exists(assemblyName))
            {
                return new CreateCrmGatewayClientResult { ErrorMessage = $"CRM gateway client assembly '{assemblyName}' not found." };
            }

            try
            {
                // GetExportedTypes lists public types only; the first concrete class assignable to
                // ICrmGatewayClient wins, so an assembly holding two clients yields whichever
                // comes first.
                var clientType = Assembly.LoadFrom(assemblyName).GetExportedTypes()
                    .FirstOrDefault(type => type.IsClass && !type.IsAbstract && typeof(ICrmGatewayClient).IsAssignableFrom(type));
                if (clientType == null)
                {
                    return new CreateCrmGatewayClientResult { ErrorMessage = $"No CRM gateway client in assembly '{assemblyName}'." };
                }

                // Activator.CreateInstance needs a public parameterless constructor; without one
                // it throws and the catch turns that into an error result.
                return new CreateCrmGatewayClientResult { Client = (ICrmGatewayClient)Activator.CreateInstance(clientType) };
            }
            catch (Exception exception)
            {
                // Only the exception message is kept, not its type or stack.
                return new CreateCrmGatewayClientResult { ErrorMessage = exception.Message };
            }
        }

        /// <summary>
        /// File extension (without dot) of a document in the given format.
        /// </summary>
        public static string DocumentFormatToExtension(CrmDocumentFormat format)
        {
            switch (format)
            {
                // Both PDF variants share one extension, as do the two plain text formats below.
                case CrmDocumentFormat.Pdf:
                case CrmDocumentFormat.Pdfa:
                    return "pdf";
                case CrmDocumentFormat.Html:
                    return "html";
                case CrmDocumentFormat.MSWord:
                    return "docx";
                case CrmDocumentFormat.MSWordDoc:
                    return "doc";
                case CrmDocumentFormat.PlainText:
                case CrmDocumentFormat.PlainAnsiText:
                    return "txt";
                case CrmDocumentFormat.Rtf:
                    return "rtf";
                // Any value not listed above, including one outside the enum, gets "tx".
                default:
                    return "tx";
            }
        }
    }
}
