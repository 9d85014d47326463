using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity {
	/// <summary>
	/// There are no comments for STAMM_DOC_TEMPLATE in the schema.
	/// </summary>
	[GeneratedCode("Devart Entity Developer", "")]
	[Serializable()]
	[SqlTable ("STAMM_DOC_TEMPLATE")]
	[DataContract(IsReference = true)]
	[ProtoContract]
	public class TemplateData : INotifyPropertyChanging, INotifyPropertyChanged
	{
		#region Private Fields	
		private Guid _TemplateID;
		
		private byte[] _Bytes;
        
        #endregion
		public TemplateData(byte[] bytes)
		{
		    Bytes = bytes;
		}

		public TemplateData()
		{
		}
	
		#region Public Properties
			

				/// <summary>
				///  
				/// </summary>
				[SqlColumn("STAMM_DOC_TEMPLATE_ID")]
			[global::ProtoBuf.ProtoMember(501)]
		[System.ComponentModel.DataAnnotations.Key]
		[System.ComponentModel.DataAnnotations.Required]
				[System.Runtime.Serialization.DataMember]
				public virtual Guid TemplateID
				{
			get { return _TemplateID; }
			set {
                if (_TemplateID != value)
                {
					SendPropertyChanging("TemplateID");
					_TemplateID = value;
					SendPropertyChanged("TemplateID");
				} }
		}
				
		
        
				/// <summary>
				///  
				/// </summary>
				[SqlColumn("DOCUMENT_DATA")]
			[global::ProtoBuf.ProtoMember(502)]
				[System.Runtime.Serialization.DataMember]
				public virtual byte[] Bytes
				{
			get { return _Bytes; }
			set {
                if (_Bytes != value)
                {
					SendPropertyChanging("Bytes");
					_Bytes = value;
					SendPropertyChanged("Bytes");
				} }
		}
		#endregion

	#region INotifyPropertyChanged Members
	
	#pragma warning disable 0067
	public virtual event PropertyChangingEventHandler PropertyChanging;
	public virtual event PropertyChangedEventHandler PropertyChanged;
	#pragma warning restore 0067
	
	private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
	
	protected virtual void SendPropertyChanging() {
			PropertyChangingEventHandler temp = PropertyChanging;
			if (temp != null) {
                temp(this, emptyChangingEventArgs);
            }
		}
	
	protected virtual void SendPropertyChanging(string propertyName)
	{
		PropertyChangingEventHandler temp = PropertyChanging;
		if (temp != null) {
	        temp(this, new PropertyChangingEventArgs(propertyName));
	    }
	}
	
	protected virtual void SendPropertyChanged(string propertyName)
	{
		PropertyChangedEventHandler temp = PropertyChanged;
		if (temp != null) {
	        temp(this, new PropertyChangedEventArgs(propertyName));
	    }
	}
	#endregion
	}
}
