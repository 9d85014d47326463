/*
 * Document generator business-layer exception; only a message can be given.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.DocumentGenerator;

public class DocumentGeneratingException:BusinessLayerException
{
    public DocumentGeneratingException(string message) : base(message)
    {

    }
}
