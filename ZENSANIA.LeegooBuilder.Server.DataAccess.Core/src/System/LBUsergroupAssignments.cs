/*
 * Typed collection of user-group assignment entities built on LeegooBuilderContainer. Its three
 * constructors add no logic: they pass nothing, a List or any IEnumerable of assignments straight
 * to the matching base constructor, so the base decides how the source is held.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    public class LBUsergroupAssignments : LeegooBuilderContainer<LBUsergroupAssignment>
	{
		/// <summary>
		/// LBUsergroupAssignments
		/// </summary>
		public LBUsergroupAssignments() : base() {}
		/// <summary>
		/// LBUsergroupAssignments
		/// </summary>
		/// <param name="list"></param>
		public LBUsergroupAssignments(List<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUsergroupAssignment> list) : base(list) {}
        /// <summary>
        /// LBUsergroupAssignments
        /// </summary>
        /// <param name="collection"></param>
        public LBUsergroupAssignments(global::System.Collections.Generic.IEnumerable<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUsergroupAssignment> collection)
        : base(collection)
        {
        }

 
    }
}
