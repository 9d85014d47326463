/*
 * Arguments for the user-changed event, holding the LBUser passed to the constructor in a settable
 * User property.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    public class UserChangedArgs
    {
        public UserChangedArgs(LBUser user)
        {
            User = user;
        }

        public LBUser User { get; set; }
    }
}
