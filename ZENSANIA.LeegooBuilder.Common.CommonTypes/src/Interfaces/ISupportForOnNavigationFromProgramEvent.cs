/*
 * Lets an object report the source of a navigation together with an associated reference object.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    public interface ISupportForOnNavigationFromProgramEvent
    {
        NavigationSource NavigationSource { get; }

        object ReferenceObject { get; }
    }
}
