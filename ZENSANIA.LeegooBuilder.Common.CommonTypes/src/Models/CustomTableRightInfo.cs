/*
 * Pairs a custom table id with a user id. CustomTableRightInfos holds such pairs in a plain list
 * that does not check for duplicate pairs.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    public class CustomTableRightInfo
    {
        public Guid CustomTableId { get; set; }
        public Guid UserId { get; set; }

        public CustomTableRightInfo(Guid customTableId, Guid userId)
        {
            CustomTableId = customTableId;
            UserId = userId;
        }
    }

    public class CustomTableRightInfos : List<CustomTableRightInfo>
    { 
        public CustomTableRightInfos() { }

        /// <summary>
        /// Copies the given pairs in their order; a null sequence throws ArgumentNullException.
        /// </summary>
        public CustomTableRightInfos(IEnumerable<CustomTableRightInfo> collection) : base(collection) { }
    }
}
