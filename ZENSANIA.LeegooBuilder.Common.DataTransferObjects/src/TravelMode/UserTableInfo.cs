/*
 * Describes one user table for travel mode: its table IDs, its name, a corruption flag and whether
 * it is travel-mode relevant. Changing IsTravelModeRelevant invokes the
 * OnIsTravelModeRelevantChanged delegate with this instance. The delegate is not serialized, so it
 * has to be attached again on every received object.
 */
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.TravelMode
{
    [DataContract]
    public class UserTableInfo : InfoBaseClass
    {
        private bool _isCorrupted;

        [DataMember]
        public bool IsCorrupted
        {
            get => _isCorrupted;
            set => SetProperty(ref _isCorrupted, value);
        }

        private bool _isTravelModeRelevant;

        [DataMember]
        public bool IsTravelModeRelevant
        {
            get => _isTravelModeRelevant;
            set
            {
                // The comparison runs before SetProperty so that it sees the old value; after the
                // assignment the two would always match and the callback would never fire.
                // Assigning the same value again does not invoke it.
                var changed = IsTravelModeRelevant != value;

                SetProperty(ref _isTravelModeRelevant, value);

                if (changed)
                {
                    OnIsTravelModeRelevantChanged?.Invoke(this);
                }
            }
        }

        [IgnoreDataMember]
        public OnIsTravelModeRelevantChangedDelegate OnIsTravelModeRelevantChanged { get; set; }

        public delegate void OnIsTravelModeRelevantChangedDelegate(UserTableInfo userTableInfo);

        /// <summary>
        /// SqlTableId and TableId are separate numbers; the constructor sets only TableId, leaving
        /// SqlTableId at 0.
        /// </summary>
        private int _sqlTableid;

        [DataMember]
        public int SqlTableId
        {
            get => _sqlTableid;
            set => SetProperty(ref _sqlTableid, value);
        }

        private int _tableid;

        [DataMember]
        public int TableId
        {
            get => _tableid;
            set => SetProperty(ref _tableid, value);
        }

        private string _tableName;

        [DataMember]
        public string TableName
        {
            get => _tableName;
            set => SetProperty(ref _tableName, value);
        }

        /// <summary>
        /// No callback can be attached yet during construction, so setting the fields here fires
        /// nothing, and IsTravelModeRelevant starts false.
        /// </summary>
        public UserTableInfo(int tableId, string tableName)
        {
            TableId = tableId;
            TableName = tableName;
            IsCorrupted = false;
        }
    }
}
