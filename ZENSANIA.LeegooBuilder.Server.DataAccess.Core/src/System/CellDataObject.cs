/*
 * Carries one cell value with a state flag. The flag starts as Undefined until it is set, and both
 * members are serialized.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    [DataContract]
    public class CellDataObject
    {
        public CellDataObject()
        {
            CellDataObjectFlag = CellDataObjectFlag.Undefined;
        }
        [DataMember]
        public CellDataObjectFlag CellDataObjectFlag { get; set; }

        [DataMember]
        public object Value { get; set; }
    }
}
