/*
 * Typed collection of LBUser entities on LeegooBuilderContainer. Each constructor forwards its
 * argument, or none, unchanged to the corresponding base constructor and adds no behaviour.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    public class LBUsers : LeegooBuilderContainer<LBUser>
	{
		/// <summary>
		/// LBUsers
		/// </summary>
		public LBUsers() : base() {}
		/// <summary>
		/// LBUsers
		/// </summary>
		/// <param name="list"></param>
		public LBUsers(List<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser> list) : base(list) {}
        /// <summary>
        /// LBUsers
        /// </summary>
        /// <param name="collection"></param>
        public LBUsers(global::System.Collections.Generic.IEnumerable<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser> collection)
        : base(collection)
        {
        }

 
    }
}
