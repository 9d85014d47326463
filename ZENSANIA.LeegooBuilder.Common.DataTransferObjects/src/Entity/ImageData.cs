using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    [Serializable]
    [GeneratedCode("Devart Entity Developer", "")]
    [SqlTable("STAMM_IMAGES")]
    [DataContract(IsReference = true)]
    [ProtoContract()]
    public class ImageData : INotifyPropertyChanging, INotifyPropertyChanged
    {

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        private Guid _ID;
        private byte[] _Bytes;

        public ImageData(byte[] bytes)
        {
            Bytes = bytes;

        }
        public ImageData()
        {
        }
        
        [SqlColumn("STAMM_IMAGES_ID")]
        [Required()]
        [Key()]
        [DataMember]
        [ProtoMember(501)]
        public virtual Guid ID
        {
            get { return _ID; }
            set
            {
                if (_ID != value)
                {
                    SendPropertyChanging("ID");
                    _ID = value;
                    SendPropertyChanged("ID");
                }
            }
        }
        
        [SqlColumn("IMAGEDATA")]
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
        
        public virtual event PropertyChangingEventHandler PropertyChanging;
        
        public virtual event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanging()
        {
            var handler = PropertyChanging;
            if (handler != null)
                handler(this, emptyChangingEventArgs);
        }
        
        protected virtual void SendPropertyChanging(string propertyName)
        {
            var handler = PropertyChanging;
            if (handler != null)
                handler(this, new PropertyChangingEventArgs(propertyName));
        }
        
        protected virtual void SendPropertyChanged(String propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
