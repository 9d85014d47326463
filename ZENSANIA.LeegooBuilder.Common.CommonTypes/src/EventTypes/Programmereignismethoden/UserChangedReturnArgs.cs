/*
 * Empty return type for the user-changed event; it carries no data.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    public class UserChangedReturnArgs
    {
        public UserChangedReturnArgs()
        {
        }
    }
}
