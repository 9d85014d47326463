/*
 * Holds the ElementClassItem passed to its constructor in a settable property, stored without a
 * null check.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CreateNewElementClassArgs
{
    public CreateNewElementClassArgs(ElementClassItem elementClassItem)
    {
        ElementClassItem = elementClassItem;
    }

    public ElementClassItem ElementClassItem { get; set; }
}
