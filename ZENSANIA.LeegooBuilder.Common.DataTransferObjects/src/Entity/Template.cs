using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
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
	public class Template : ITemplate, ILBEntity, ICreatorModifier, INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>A member-wise copy: references (data, collections, navigation properties) are shared with this object.</summary>
		public Template ShallowCopy() => (Template)MemberwiseClone();

		

		#region Private Fields	
		private Guid _TemplateID;
		
		private string _Title;
		
		private string _Language;
		
		private int? _DocumentType;
		
		private string _DisplayCondition;
		
		private TemplateSwitch _Switches;
		
		private DateTime? _CreateDate;
		
		private DateTime? _ModifyDate;
		
        private System.Nullable<System.Guid> _CreatorID;
		
        private System.Nullable<System.Guid> _ModifierID;
		
        private System.Collections.Generic.IList<TemplateDescription> _Descriptions;
        
		private TemplateData _Data;
		private LBUser _Creator;
		private LBUser _Modifier;
        
        #endregion
        
        #region Editor Fields
        
		private string _description;
		private Image _thumbnail;
		
		private Guid? _entryComponentID;

		[NotMapped, IgnoreDataMember]
		public Guid ID
		{
			get { return TemplateID; }
			set { TemplateID = value; }
		}

		[NotMapped, IgnoreDataMember]
		public string Description
		{
			get { return _description; }
			set
			{
				if (_description == value) return;
				SendPropertyChanging("Description");
				_description = value;
				SendPropertyChanged("Description");
			}
		}

		[NotMapped, IgnoreDataMember]
		public Image Thumbnail
		{
			get { return _thumbnail; }
			set
			{
				if (_thumbnail == value) return;
				SendPropertyChanging("Thumbnail");
				_thumbnail = value;
				SendPropertyChanged("Thumbnail");
			}
		}

		[NotMapped, IgnoreDataMember]
		public Guid? EntryComponentID
		{
			get { return _entryComponentID; }
			set
			{
				if (_entryComponentID == value) return;
				SendPropertyChanging("EntryComponentID");
				_entryComponentID = value;
				SendPropertyChanged("EntryComponentID");
			}
		}

		/// <summary> The document shows in the 'Document Generator' wizard </summary>
		[NotMapped, IgnoreDataMember]
		public bool ShowInDocumentGenerator
		{
			get { return Switches.HasFlag(TemplateSwitch.ShowInDocumentGenerator); }
			set
			{
				SendPropertyChanging("ShowInDocumentGenerator");
				Switches = value ? Switches | TemplateSwitch.ShowInDocumentGenerator : Switches & ~TemplateSwitch.ShowInDocumentGenerator;
				SendPropertyChanged("ShowInDocumentGenerator");
			}
		}

		/// <summary> The archive document can use another document as its parent </summary>
		[NotMapped, IgnoreDataMember]
		public bool IsSubsequent
		{
			get { return Switches.HasFlag(TemplateSwitch.IsSubsequent); }
			set
			{
				SendPropertyChanging("IsSubsequent");
				Switches = value ? Switches | TemplateSwitch.IsSubsequent : Switches & ~TemplateSwitch.IsSubsequent;
				SendPropertyChanged("IsSubsequent");
			}
		}

		/// <summary> The document requires a reference to <see cref="ScopeOfService"/> in its indexes </summary>
		[NotMapped, IgnoreDataMember]
		public bool NeedsScopeOfServiceIndex
		{
			get { return Switches.HasFlag(TemplateSwitch.NeedsScopeOfServiceIndex); }
			set
			{
				SendPropertyChanging("NeedsScopeOfServiceIndex");
				Switches = value ? Switches | TemplateSwitch.NeedsScopeOfServiceIndex : Switches & ~TemplateSwitch.NeedsScopeOfServiceIndex;
				SendPropertyChanged("NeedsScopeOfServiceIndex");
			}
		}
		#endregion

		public Template()
		{
			_Switches = (TemplateSwitch) Enum.Parse(typeof (TemplateSwitch), "0");
_Descriptions = new System.Collections.Generic.List<TemplateDescription>();		}
	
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
				[SqlColumn("TITLE")]
			[global::ProtoBuf.ProtoMember(502)]
		[System.ComponentModel.DataAnnotations.StringLength(200)]
		[System.ComponentModel.DataAnnotations.Required]
				[System.Runtime.Serialization.DataMember]
				public virtual string Title
				{
			get { return _Title; }
			set {
                if (_Title != value)
                {
					SendPropertyChanging("Title");
					_Title = value;
					SendPropertyChanged("Title");
				} }
		}
				
		
        
				/// <summary>
				///  
				/// </summary>
				[SqlColumn("LANGUAGE")]
			[global::ProtoBuf.ProtoMember(503)]
				[System.Runtime.Serialization.DataMember]
				public virtual string Language
				{
			get { return _Language; }
			set {
                if (_Language != value)
                {
					SendPropertyChanging("Language");
					_Language = value;
					SendPropertyChanged("Language");
				} }
		}
				
		
        
				/// <summary>
				///  
				/// </summary>
				[SqlColumn("DOCUMENTTYPE")]
			[global::ProtoBuf.ProtoMember(504)]
				[System.Runtime.Serialization.DataMember]
				public int? DocumentType
				{
			get { return _DocumentType; }
			set {
			    if (Nullable.Equals(_DocumentType, value) == false)
                {
	                SendPropertyChanging("DocumentType");
	                _DocumentType = value;
	                SendPropertyChanged("DocumentType");
	            } }
		}
				
		
        
				/// <summary>
				///  
				/// </summary>
				[SqlColumn("DISPLAY_CONDITION")]
			[global::ProtoBuf.ProtoMember(505)]
				[System.Runtime.Serialization.DataMember]
				public string DisplayCondition
				{
			get { return _DisplayCondition; }
			set {
                if (_DisplayCondition != value)
                {
					SendPropertyChanging("DisplayCondition");
					_DisplayCondition = value;
					SendPropertyChanged("DisplayCondition");
				} }
		}
				
		
        
				/// <summary>
				///  
				/// </summary>
				[SqlColumn("SWITCHES")]
			[global::ProtoBuf.ProtoMember(506)]
		[System.ComponentModel.DataAnnotations.Required]
				[System.Runtime.Serialization.DataMember]
				public TemplateSwitch Switches
				{
			get { return _Switches; }
			set {
			    if (_Switches != value)
                {
	                SendPropertyChanging("Switches");
	                _Switches = value;
	                SendPropertyChanged("Switches");
	            } }
		}
				
		
        
				/// <summary>
				///  
				/// </summary>
				[SqlColumn("REC_DATE")]
			[global::ProtoBuf.ProtoMember(507)]
				[System.Runtime.Serialization.DataMember]
				public virtual DateTime? CreateDate
				{
			get { return _CreateDate; }
			set {
                if (!Nullable.Equals(_CreateDate, value))
                {
					SendPropertyChanging("CreateDate");
					_CreateDate = value;
					SendPropertyChanged("CreateDate");
				} }
		}
				
		
        
				/// <summary>
				///  
				/// </summary>
				[SqlColumn("CHG_DATE")]
			[global::ProtoBuf.ProtoMember(508)]
				[System.Runtime.Serialization.DataMember]
				public virtual DateTime? ModifyDate
				{
			get { return _ModifyDate; }
			set {
                if (!Nullable.Equals(_ModifyDate, value))
                {
					SendPropertyChanging("ModifyDate");
					_ModifyDate = value;
					SendPropertyChanged("ModifyDate");
				} }
		}
				
		
        
				/// <summary>
				///  
				/// </summary>
				[SqlColumn("REC_USER")]
			[global::ProtoBuf.ProtoMember(509)]
				[System.Runtime.Serialization.DataMember]
				public virtual Guid? CreatorID
				{
			get { return _CreatorID; }
			set {
                if (!Nullable.Equals(_CreatorID, value))
                {
					SendPropertyChanging("CreatorID");
					_CreatorID = value;
					SendPropertyChanged("CreatorID");
				} }
		}
				
		
        
				/// <summary>
				///  
				/// </summary>
				[SqlColumn("CHG_USER")]
			[global::ProtoBuf.ProtoMember(510)]
				[System.Runtime.Serialization.DataMember]
				public virtual Guid? ModifierID
				{
			get { return _ModifierID; }
			set {
                if (!Nullable.Equals(_ModifierID, value))
                {
					SendPropertyChanging("ModifierID");
					_ModifierID = value;
					SendPropertyChanged("ModifierID");
				} }
		}
		
		[global::ProtoBuf.ProtoMember(5011)]
				[System.Runtime.Serialization.DataMember]
				public virtual System.Collections.Generic.IList<TemplateDescription> Descriptions
				{
			get { return _Descriptions; }
			set { _Descriptions = value; }
		}
				
				[global::ProtoBuf.ProtoMember(5012)]
				[System.Runtime.Serialization.DataMember]
				public virtual TemplateData Data
				{
			get { return _Data; }
			set {
                if (_Data != value)
                {
					SendPropertyChanging("Data");
					_Data = value;
					SendPropertyChanged("Data");
				} }
		}
				
				[global::ProtoBuf.ProtoMember(5013)]
				[System.Runtime.Serialization.DataMember]
				public virtual LBUser Creator
				{
			get { return _Creator; }
			set {
                if (_Creator != value)
                {
					SendPropertyChanging("Creator");
					_Creator = value;
					SendPropertyChanged("Creator");
				} }
		}
				
		[global::ProtoBuf.ProtoMember(5014)]
				[System.Runtime.Serialization.DataMember]
				public virtual LBUser Modifier
				{
			get { return _Modifier; }
			set {
                if (_Modifier != value)
                {
					SendPropertyChanging("Modifier");
					_Modifier = value;
					SendPropertyChanged("Modifier");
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
