/*
 * Holds one business field, a nullable code and a text, together with the main product groups
 * filed under it, and reports changes to its expansion flag through INotifyPropertyChanged. The
 * DataItems collection is created by the constructor and can only be replaced from inside the
 * class. IsExpanded raises a notification only when the flag actually flips, and both Send methods
 * fire the same private event.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups
{   
	/// <summary>
	/// This class represents a business field in the database including fields from business fields
    /// from the product groups
	/// </summary>    
    [IsScriptRelevant]
    [DataContract()]
    public class BusinessField : INotifyPropertyChanged, IIsExpanded
    {
        bool _IsExpanded;

        public BusinessField()
        {
            DataItems = new MainProductGroups();
        }

        [DataMember()]
        public int? Code { get; set; }
        [DataMember()]
        public string Text { get; set; }

        [DataMember()]
        public MainProductGroups DataItems { get; private set; }

        public bool IsExpanded
        {
            get
            {
                return _IsExpanded;
            }
            set
            {
                // Comparing first means setting the same value twice raises no second
                // notification.
                if (_IsExpanded != value)
                {
                    _IsExpanded = value;
                    SendPropertyChanged("IsExpanded");
                }
            }
        }
        
        #region INotifyPropertyChanged Members

        /// <summary>
        /// Implemented explicitly, so handlers can only be attached through an
        /// INotifyPropertyChanged reference; add and remove forward to the private event that both
        /// Send methods raise.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion Property Changed Methods
    }
}
