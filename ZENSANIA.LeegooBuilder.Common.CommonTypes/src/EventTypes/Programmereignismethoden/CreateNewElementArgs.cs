/*
 * Holds the new Element and an optional SourceElement; when the constructor gets no source,
 * SourceElement stays null.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CreateNewElementArgs
{
    public CreateNewElementArgs(Element element, Element sourceElement = null)
    {
        Element = element;
        SourceElement = sourceElement;
    }

    public Element Element { get; set; }
    public Element SourceElement { get; set; }
}
