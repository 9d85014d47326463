namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.DocumentGenerator;

/// <summary>
/// If the Change Description not exists at the component to be inserted (Only for font ubuntu or liberation sans)
/// </summary>
public class DocumentGeneratorChangeDescriptionException:Exception
{              
    /// <summary>
    /// Derives from Exception directly, so BusinessLayerException handlers do not catch it.
    /// </summary>
    public DocumentGeneratorChangeDescriptionException(string message) : base(message)
    {

    }
}
