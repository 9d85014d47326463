/*
 * Typed collection of LBUsergroup entities on LeegooBuilderContainer. The constructors only
 * forward an empty call, a List or an IEnumerable to the base, adding no filtering, copying or
 * checks of their own.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    public class LBUsergroups : LeegooBuilderContainer<LBUsergroup>
	{
		/// <summary>
		/// LBUsergroups
		/// </summary>
		public LBUsergroups() : base() {}
		/// <summary>
		/// LBUsergroups
		/// </summary>
		/// <param name="list"></param>
		public LBUsergroups(List<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUsergroup> list) : base(list) {}
        /// <summary>
        /// LBUsergroups
        /// </summary>
        /// <param name="collection"></param>
        public LBUsergroups(global::System.Collections.Generic.IEnumerable<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUsergroup> collection)
        : base(collection)
        {
        }

 
    }
}
