namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;
    using ProtoBuf;

    [GeneratedCode("Devart Entity Developer", "")]
    [Serializable()]
    [SqlTable("KONFIG_DOC_BASE")]
    [ProtoContract()]
    [DataContract(IsReference = true)]
    public class ComponentTextData : INotifyPropertyChanging, INotifyPropertyChanged
    {

        private Guid _ComponentTextID;
        private byte[] _Bytes;

        public ComponentTextData(byte[] bytes)
        {
            Bytes = bytes;
        }

        public ComponentTextData()
        {
        }

        [SqlColumn("KONFIG_DOC_BASE_ID")]
        [Required]
        [Key]
        [ProtoMember(501)]
        [DataMember]
        public virtual Guid ComponentTextID
        {
            get
            {
                return this._ComponentTextID;
            }
            set
            {
                if ((this._ComponentTextID != value))
                {
                    this.SendPropertyChanging("ComponentTextID");
                    this._ComponentTextID = value;
                    this.SendPropertyChanged("ComponentTextID");
                }
            }
        }

        [SqlColumn("DOCUMENT_DATA")]
        [ProtoMember(502)]
        [DataMember]
        public virtual byte[] Bytes
        {
            get
            {
                return this._Bytes;
            }
            set
            {
                if ((this._Bytes != value))
                {
                    this.SendPropertyChanging("Bytes");
                    this._Bytes = value;
                    this.SendPropertyChanged("Bytes");
                }
            }
        }

        public virtual event PropertyChangingEventHandler PropertyChanging;
        public virtual event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanging()
        {
            PropertyChangingEventHandler eventHandler = this.PropertyChanging;
            if ((eventHandler != null))
            {
                eventHandler(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanging(String propertyName)
        {
            PropertyChangingEventHandler eventHandler = this.PropertyChanging;
            if ((eventHandler != null))
            {
                eventHandler(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        protected virtual void SendPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler eventHandler = this.PropertyChanged;
            if ((eventHandler != null))
            {
                eventHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
    }
}
