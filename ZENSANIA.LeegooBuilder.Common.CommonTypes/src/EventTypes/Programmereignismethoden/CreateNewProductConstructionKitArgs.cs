/*
 * Holds the ConstructionKitHeader given to the constructor in a settable property; a null header
 * is stored as is.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CreateNewProductConstructionKitArgs
{
    public CreateNewProductConstructionKitArgs(ConstructionKitHeader constructionKitHeader)
    {
        ConstructionKitHeader = constructionKitHeader;
    }

    public ConstructionKitHeader ConstructionKitHeader { get; set; }
}
