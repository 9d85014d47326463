/*
 * Single Abort flag, false until a caller sets it.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class DocumentGeneratingResult
{
    public bool Abort { get; set; }
}
