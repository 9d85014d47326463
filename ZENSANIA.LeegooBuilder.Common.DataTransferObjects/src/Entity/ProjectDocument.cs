using ProtoBuf;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

#pragma warning disable 1591

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	[GeneratedCode("Devart Entity Developer", "")]
	[Serializable]
	[DataContract(IsReference = true)]
	[SqlTable("KONFIG_DOC_PROJECT")]
	[ProtoContract]
	public class ProjectDocument : IDocument, ILBEntity, ICreatorModifier, INotifyPropertyChanging, INotifyPropertyChanged
	{
		private ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.DocumentFileType _fileType;

		[NotMapped]
		[DataMember]
		public ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.DocumentFileType FileType
		{
			get { return _fileType; }
			set
			{
				if (_fileType != value)
				{
					SendPropertyChanging("FileType");
					_fileType = value;
					SendPropertyChanged("FileType");
				}
			}
		}

		[NotMapped]
		[IgnoreDataMember]
		public Guid ID
		{
			get => ProjectDocumentID;
			set => ProjectDocumentID = value;
		}

		[NotMapped]
		[IgnoreDataMember]
		public DateTime? CreateDateLocal => CreateDate?.ToLocalTime();

		[NotMapped]
		[IgnoreDataMember]
		public DateTime? ModifyDateLocal => ModifyDate?.ToLocalTime();

		public ProjectDocument()
		{
			_Switches = DocumentSwitch.None;
			_Children = new List<ProjectDocument>();
		}

        #region Generated Properties

        private Guid _ProjectDocumentID;

        [SqlColumn("KONFIG_DOC_PROJECT_ID")]
		[ProtoMember(501)]
		[DataMember]
		[Key]
		[Required]
		public virtual Guid ProjectDocumentID
        {
            get { return _ProjectDocumentID; }
            set
            {
                if (_ProjectDocumentID != value)
                {
                    SendPropertyChanging(nameof(ProjectDocumentID));
                    _ProjectDocumentID = value;
                    SendPropertyChanged(nameof(ProjectDocumentID));
                }
            }
        }
        private Guid _ProjectID;

        [SqlColumn("KONFIG_PROJEKT_ID")]
		[ProtoMember(502)]
		[DataMember]
		[Required]
		public virtual Guid ProjectID
        {
            get { return _ProjectID; }
            set
            {
                if (_ProjectID != value)
                {
                    SendPropertyChanging(nameof(ProjectID));
                    _ProjectID = value;
                    SendPropertyChanged(nameof(ProjectID));
                }
            }
        }
        private string _Title;

        [SqlColumn("TITLE")]
		[ProtoMember(503)]
		[DataMember]
		[StringLength(200)]
		[Required]
		public virtual string Title
        {
            get { return _Title; }
            set
            {
                if (_Title != value)
                {
                    SendPropertyChanging(nameof(Title));
                    _Title = value;
                    SendPropertyChanged(nameof(Title));
                }
            }
        }
        private string _Language;

        [SqlColumn("LANGUAGE")]
		[ProtoMember(504)]
		[DataMember]
		[StringLength(50)]
		public virtual string Language
        {
            get { return _Language; }
            set
            {
                if (_Language != value)
                {
                    SendPropertyChanging(nameof(Language));
                    _Language = value;
                    SendPropertyChanged(nameof(Language));
                }
            }
        }
        private ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.DocumentCategory _Category;

        [SqlColumn("CATEGORY")]
		[ProtoMember(505)]
		[DataMember]
		[Required]
		public virtual ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.DocumentCategory Category
        {
            get { return _Category; }
            set
            {
                if (_Category != value)
                {
                    SendPropertyChanging(nameof(Category));
                    _Category = value;
                    SendPropertyChanged(nameof(Category));
                }
            }
        }
        private string _Extension;

        [SqlColumn("EXT")]
		[ProtoMember(506)]
		[DataMember]
		[StringLength(10)]
		public virtual string Extension
        {
            get { return _Extension; }
            set
            {
                if (_Extension != value)
                {
                    SendPropertyChanging(nameof(Extension));
                    _Extension = value;
                    SendPropertyChanged(nameof(Extension));
                }
            }
        }
        private Guid? _ParentID;

        [SqlColumn("PARENT_ID")]
		[ProtoMember(507)]
		[DataMember]
		public virtual Guid? ParentID
        {
            get { return _ParentID; }
            set
            {
                if (_ParentID != value)
                {
                    SendPropertyChanging(nameof(ParentID));
                    _ParentID = value;
                    SendPropertyChanged(nameof(ParentID));
                }
            }
        }
        private int? _DocumentType;

        [SqlColumn("DOCUMENTTYPE")]
		[ProtoMember(508)]
		[DataMember]
		public int? DocumentType
        {
            get { return _DocumentType; }
            set
            {
                if (_DocumentType != value)
                {
                    SendPropertyChanging("DocumentType");
                    _DocumentType = value;
                    SendPropertyChanged("DocumentType");
                }
            }
        }
        private ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.DocumentSwitch _Switches;

        [SqlColumn("SWITCHES")]
		[ProtoMember(509)]
		[DataMember]
		[Required]
		public ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.DocumentSwitch Switches
        {
            get { return _Switches; }
            set
            {
                if (_Switches != value)
                {
                    SendPropertyChanging(nameof(Switches));
                    _Switches = value;
                    SendPropertyChanged(nameof(Switches));
                }
            }
        }
        private DateTime? _CreateDate;

        [SqlColumn("REC_DATE")]
		[ProtoMember(510)]
		[DataMember]
		public virtual DateTime? CreateDate
        {
            get { return _CreateDate; }
            set
            {
                if (_CreateDate != value)
                {
                    SendPropertyChanging(nameof(CreateDate));
                    _CreateDate = value;
                    SendPropertyChanged(nameof(CreateDate));
                }
            }
        }
        private DateTime? _ModifyDate;

        [SqlColumn("CHG_DATE")]
		[ProtoMember(511)]
		[DataMember]
		public virtual DateTime? ModifyDate
        {
            get { return _ModifyDate; }
            set
            {
                if (_ModifyDate != value)
                {
                    SendPropertyChanging(nameof(ModifyDate));
                    _ModifyDate = value;
                    SendPropertyChanged(nameof(ModifyDate));
                }
            }
        }
        private Guid? _CreatorID;

        [SqlColumn("REC_USER")]
		[ProtoMember(512)]
		[DataMember]
		public virtual Guid? CreatorID
        {
            get { return _CreatorID; }
            set
            {
                if (_CreatorID != value)
                {
                    SendPropertyChanging(nameof(CreatorID));
                    _CreatorID = value;
                    SendPropertyChanged(nameof(CreatorID));
                }
            }
        }
        private Guid? _ModifierID;

        [SqlColumn("CHG_USER")]
		[ProtoMember(513)]
		[DataMember]
		public virtual Guid? ModifierID
        {
            get { return _ModifierID; }
            set
            {
                if (_ModifierID != value)
                {
                    SendPropertyChanging(nameof(ModifierID));
                    _ModifierID = value;
                    SendPropertyChanged(nameof(ModifierID));
                }
            }
        }
        private IList<ProjectDocument> _Children;

        [ProtoMember(5014)]
		[DataMember]
		public virtual IList<ProjectDocument> Children
        {
            get { return _Children; }
            set
            {
                _Children = value;
            }
        }
        private ProjectDocument _Parent;

        [ProtoMember(5015)]
		[DataMember]
		public virtual ProjectDocument Parent
        {
            get { return _Parent; }
            set
            {
                if (!ReferenceEquals(_Parent, value))
                {
                    SendPropertyChanging(nameof(Parent));
                    _Parent = value;
                    SendPropertyChanged(nameof(Parent));
                }
            }
        }
        private Project _Project;

        [ProtoMember(5016)]
		[DataMember]
		public virtual Project Project
        {
            get { return _Project; }
            set
            {
                if (!ReferenceEquals(_Project, value))
                {
                    SendPropertyChanging(nameof(Project));
                    _Project = value;
                    SendPropertyChanged(nameof(Project));
                }
            }
        }
        private ProjectDocumentData _Data;

        [ProtoMember(5017)]
		[DataMember]
		public virtual ProjectDocumentData Data
        {
            get { return _Data; }
            set
            {
                if (!ReferenceEquals(_Data, value))
                {
                    SendPropertyChanging(nameof(Data));
                    _Data = value;
                    SendPropertyChanged(nameof(Data));
                }
            }
        }
        private LBUser _Creator;

        [ProtoMember(5018)]
		[DataMember]
		public virtual LBUser Creator
        {
            get { return _Creator; }
            set
            {
                if (!ReferenceEquals(_Creator, value))
                {
                    SendPropertyChanging(nameof(Creator));
                    _Creator = value;
                    SendPropertyChanged(nameof(Creator));
                }
            }
        }
        private LBUser _Modifier;

        [ProtoMember(5019)]
		[DataMember]
		public virtual LBUser Modifier
        {
            get { return _Modifier; }
            set
            {
                if (!ReferenceEquals(_Modifier, value))
                {
                    SendPropertyChanging(nameof(Modifier));
                    _Modifier = value;
                    SendPropertyChanged(nameof(Modifier));
                }
            }
        }
        #endregion
        #region INotifyPropertyChanging Members

        public virtual event PropertyChangingEventHandler PropertyChanging;
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);

		protected virtual void SendPropertyChanging()
		{
			if (PropertyChanging != null)
				PropertyChanging(this, emptyChangingEventArgs);
		}

		protected virtual void SendPropertyChanging(string propertyName)
		{
			if (PropertyChanging != null)
				PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
		}

		#endregion

		#region INotifyPropertyChanged Members

		public virtual event PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion
	}
}
