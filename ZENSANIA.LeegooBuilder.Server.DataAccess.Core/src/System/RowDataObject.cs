/*
 * Holds one component's row as a list of cell objects for data-contract transfer; the constructor
 * fixes ComponentID and starts with an empty list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    [DataContract]
    public class RowDataObject
    {
        #region Constructor
        public RowDataObject(Guid ComponentID)
        {
            this.ComponentID = ComponentID;
            this.CellDataObjects = new List<CellDataObject>();
        }
        #endregion

        #region Public properties

        [DataMember]
        public Guid ComponentID { get; private set; }

        /// <summary>
        /// The setter is private, but the list itself stays mutable.
        /// </summary>
        [DataMember]
        public IList<CellDataObject> CellDataObjects { get; private set; }
        #endregion
    }
}
