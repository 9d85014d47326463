/*
 * Result of the comparison; IsEqual defaults to false until set.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CompareWithReleasedComponentReturnArgs
{
    public bool IsEqual { get; set; }

}
