using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    [GeneratedCode("Devart Entity Developer", "")]
    [SqlTable("STAMM_DOC_BASE")]
    [Serializable]
    [DataContract(IsReference=true)]
    [ProtoContract]
    public class ElementTextData : INotifyPropertyChanging, INotifyPropertyChanged
    {
        public ElementTextData(byte[] bytes)
        {
            Bytes = bytes;
        }

        public ElementTextData()
        {
        }

        [SqlColumn("STAMM_DOC_BASE_ID")]
        [Required]
        [ProtoMember(501)]
        [Key]
        [DataMember]
        public virtual Guid ElementTextID
        {
            get { return _ElementTextID; }
            set
            {
                if (_ElementTextID != value)
                {
                    SendPropertyChanging("ElementTextID");
                    _ElementTextID = value;
                    SendPropertyChanged("ElementTextID");
                }
            }
        }
        private Guid _ElementTextID;

        #region Attributes

        [SqlColumn("DOCUMENT_DATA")]
        [DataMember]
        [ProtoMember(502)]
        public virtual byte[] Bytes
        {
            get { return _Bytes; }
            set
            {
                if (_Bytes != value)
                {
                    SendPropertyChanging("Bytes");
                    _Bytes = value;
                    SendPropertyChanged("Bytes");
                }
            }
        }
        private byte[] _Bytes;

        #endregion

        #region INotifyPropertyChanging & INotifyPropertyChanged implementation

        /// <summary>Occurs when a property value is changing.</summary>
        public virtual event PropertyChangingEventHandler PropertyChanging;

        /// <summary>Occurs when a property value has changed.</summary>
        public virtual event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raises PropertyChanging event.</summary>
        protected virtual void SendPropertyChanging()
        {
            PropertyChangingEventHandler handler = PropertyChanging;
            if (handler != null)
            { 
              handler(this, emptyChangingEventArgs);
            }
        }

        /// <summary>Raises PropertyChanging event.</summary>
        /// <param name="propertyName">Property name.</param>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            PropertyChangingEventHandler handler = PropertyChanging;
            if (handler != null)
            {
              handler(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        /// <summary>Raises PropertyChanged event.</summary>
        /// <param name="propertyName">Property name.</param>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            { 
              handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        #endregion
    }
}
