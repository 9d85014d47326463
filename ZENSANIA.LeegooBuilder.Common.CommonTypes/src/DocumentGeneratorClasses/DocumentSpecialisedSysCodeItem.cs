/*
 * Wraps a SysCodeItem with four flags for the document generator. Each flag's setter raises
 * PropertyChanged, so bound views refresh when Marked, Specialized, Referenced or IsActive
 * changes. The wrapped SysCodeItem is a plain property and raises no notification.
 */
using System.ComponentModel;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
    public class DocumentSpecialisedSysCodeItem : INotifyPropertyChanged
    {
        public SysCodeItem SysCodeItem { get; set; }

        /// <summary>
        /// Public field behind Marked; assigning it directly skips the notification that only the
        /// Marked setter sends.
        /// </summary>
        public bool marked;
        public bool Marked
        {
            get { return marked; }
            set
            {
                marked = value;
                SendPropertyChanged("Marked");
            }
        }

        bool specialized;
        public bool Specialized
        {
            get { return specialized; }
            set
            {
                specialized = value;
                SendPropertyChanged("Specialized");
            }
        }

        bool referenced;
        public bool Referenced
        {
            get { return referenced; }
            set
            {
                referenced = value;
                SendPropertyChanged("Referenced");
            }
        }

        private bool isActive;

        public bool IsActive
        {
            get { return isActive; }
            set
            {
                isActive = value;
                SendPropertyChanged("IsActive");
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Called on every set, even when the value is unchanged; with no subscribers it does
        /// nothing.
        /// </summary>
        private void SendPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
