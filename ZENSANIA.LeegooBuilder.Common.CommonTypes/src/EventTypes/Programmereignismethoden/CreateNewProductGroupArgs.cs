/*
 * Holds the ExtendedProductGroupItem passed to the constructor in a settable property; the
 * constructor stores it without checks.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CreateNewProductGroupArgs
{
    public CreateNewProductGroupArgs(ExtendedProductGroupItem extendedProductGroupItem)
    {
        ExtendedProductGroupItem = extendedProductGroupItem;
    }

    public ExtendedProductGroupItem ExtendedProductGroupItem { get; set; }
}
