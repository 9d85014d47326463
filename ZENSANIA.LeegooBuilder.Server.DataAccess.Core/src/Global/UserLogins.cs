/*
 * A typed container of UserLogin entities built on LeegooBuilderContainer, with an empty
 * constructor and two constructors that pass an existing list or sequence to the base.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global
{
    public class UserLogins : LeegooBuilderContainer<UserLogin>
    {
        #region Constructor
        public UserLogins()
        {
        }

        public UserLogins(List<UserLogin> list) : base(list)
        {
        }

        public UserLogins(IEnumerable<UserLogin> collection) : base(collection)
        {
        }
        #endregion
    }
}
