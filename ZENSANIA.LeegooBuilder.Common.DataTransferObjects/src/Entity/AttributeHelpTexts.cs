using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	#region AttributeDefinitionHelpText

	[Serializable]
	[GeneratedCode("Devart Entity Developer", "")]
	[SqlTable("FO_MERKMALDEF")]
	[DataContract(IsReference = true), ProtoBuf.ProtoContract]
    public class AttributeDefinitionHelpText : INotifyPropertyChanging, INotifyPropertyChanged
    {
	

		private System.Guid _FO_MERKMALDEF_ID;
	
		private byte[] _Bytes;

		public AttributeDefinitionHelpText(byte[] bytes)
		{
        Bytes = bytes;
		}

		public AttributeDefinitionHelpText()
		{ }

        [ProtoBuf.ProtoMember(501)]
        [DataMember, SqlColumn("FO_MERKMALDEF_ID"), Key, Required]
		public virtual System.Guid FO_MERKMALDEF_ID
		{
			get { return this._FO_MERKMALDEF_ID; }
			set
			{
				if (this._FO_MERKMALDEF_ID != value)
				{
					this.SendPropertyChanging("FO_MERKMALDEF_ID");
					this._FO_MERKMALDEF_ID = value;
					this.SendPropertyChanged("FO_MERKMALDEF_ID");
				}
			}
		}

        [ProtoBuf.ProtoMember(502)]
		[DataMember, SqlColumn("DOCUMENT_DATA")]
		public virtual byte[] Bytes
		{
			get { return this._Bytes; }
			set
			{
				if (this._Bytes != value)
				{
					this.SendPropertyChanging("Bytes");
					this._Bytes = value;
					this.SendPropertyChanged("Bytes");
				}
			}
        }

		
		public virtual event PropertyChangingEventHandler PropertyChanging;
		public virtual event PropertyChangedEventHandler PropertyChanged;
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		protected virtual void SendPropertyChanging()
		{
			PropertyChangingEventHandler handler = this.PropertyChanging;
			if (handler != null)
				handler(this, emptyChangingEventArgs);
		}

		protected virtual void SendPropertyChanging(String propertyName)
		{
			PropertyChangingEventHandler handler = this.PropertyChanging;
			if (handler != null)
				handler(this, new PropertyChangingEventArgs(propertyName));
		}

		protected virtual void SendPropertyChanged(String propertyName)
		{
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}
    }

    #endregion

    #region AttributeValueHelpText

    [Serializable]
    [GeneratedCode("Devart Entity Developer", "")]
    [SqlTable("FO_MERKMALVAL")]
    [DataContract(IsReference = true), ProtoBuf.ProtoContract]
    public class AttributeValueHelpText : INotifyPropertyChanging, INotifyPropertyChanged
    {


        private System.Guid _FO_MERKMALVAL_ID;

        private byte[] _Bytes;

        public AttributeValueHelpText(byte[] bytes)
        {
            Bytes = bytes;
        }

        public AttributeValueHelpText()
        { }

        [ProtoBuf.ProtoMember(501)]
        [DataMember, SqlColumn("FO_MERKMALVAL_ID"), Key, Required]
        public virtual System.Guid FO_MERKMALVAL_ID
        {
            get { return this._FO_MERKMALVAL_ID; }
            set
            {
                if (this._FO_MERKMALVAL_ID != value)
                {
                    this.SendPropertyChanging("FO_MERKMALVAL_ID");
                    this._FO_MERKMALVAL_ID = value;
                    this.SendPropertyChanged("FO_MERKMALVAL_ID");
                }
            }
        }

        [ProtoBuf.ProtoMember(502)]
        [DataMember, SqlColumn("DOCUMENT_DATA")]
        public virtual byte[] Bytes
        {
            get { return this._Bytes; }
            set
            {
                if (this._Bytes != value)
                {
                    this.SendPropertyChanging("Bytes");
                    this._Bytes = value;
                    this.SendPropertyChanged("Bytes");
                }
            }
        }


        public virtual event PropertyChangingEventHandler PropertyChanging;
        public virtual event PropertyChangedEventHandler PropertyChanged;
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        protected virtual void SendPropertyChanging()
        {
            PropertyChangingEventHandler handler = this.PropertyChanging;
            if (handler != null)
                handler(this, emptyChangingEventArgs);
        }

        protected virtual void SendPropertyChanging(String propertyName)
        {
            PropertyChangingEventHandler handler = this.PropertyChanging;
            if (handler != null)
                handler(this, new PropertyChangingEventArgs(propertyName));
        }

        protected virtual void SendPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    #endregion
}
