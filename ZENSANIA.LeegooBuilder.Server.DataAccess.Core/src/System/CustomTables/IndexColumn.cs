/*
 * Holds one column of an index: the column name, its sort direction and its position in the index.
 * Each property raises PropertyChanged only when its value actually changes. There is no change
 * tracker, so edits are not recorded here, and Clone goes through the copy constructor.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables
{
    /// <summary>
    /// Struct with Column Name and Index Type (ascending/descending) for an index column
    /// </summary>
    [DataContract]
    public class IndexColumn : INotifyPropertyChanged, ICloneable
    {
        public int _SequentialNumber;

        public string _Column;

        private ColumnSortMode _SortMode;

        /// <summary>
        /// Copies the column name and sort mode only. SequentialNumber is not copied and starts at
        /// zero in the copy, and a null source throws NullReferenceException.
        /// </summary>
        public IndexColumn(IndexColumn source)
        {
            this._Column = source._Column;
            this._SortMode = source._SortMode;
        }

        /// <summary>
        /// Sets the field directly, so no notification is raised; the sort mode starts at the
        /// enum's default value.
        /// </summary>
        public IndexColumn(string column)
        {
            this._Column = column;
        }

        [DataMember]
        public int SequentialNumber
        {
            get 
            { 
                return _SequentialNumber;
            }
            set
            {
                if (_SequentialNumber != value)
                {
                    _SequentialNumber = value;
                    SendPropertyChanged("SequentialNumber");
                }
            }
        }

        [DataMember]
        public string Column
        {
            get 
            { 
                return _Column;
            }
            set
            {
                if (_Column != value)
                {
                    _Column = value;
                    SendPropertyChanged("Column");
                }
            }
        }

        /// <summary>
        /// Index column sort mode
        /// </summary>
        [DataMember]
        public ColumnSortMode SortMode
        {
            get 
            {
                return _SortMode;
            }
            set
            {
                if (_SortMode != value)
                {
                    _SortMode = value;
                    SendPropertyChanged("SortMode");
                }
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanged(string propertyName)
        {
            if ((PropertyChanged != null))
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion // INotifyPropertyChanged Members
        /// <summary>
        /// Index.Clone uses this, so the columns of a cloned index also have SequentialNumber zero.
        /// </summary>
        public object Clone()
        {
            return new IndexColumn(this);
        }
    }
}
