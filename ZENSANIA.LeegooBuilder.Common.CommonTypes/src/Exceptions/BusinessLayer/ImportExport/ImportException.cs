/*
 * Import exception whose only constructor needs both a message and an inner exception to wrap.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.ImportExport;

public class ImportException:BusinessLayerException
{
    public ImportException(string message, Exception innerException) : base(message, innerException)
    {

    }
}
