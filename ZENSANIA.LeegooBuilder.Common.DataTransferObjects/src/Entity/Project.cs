namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;
    using ProtoBuf;

    using ZENSANIA.DataTransfer.DTO.DynamicCollection;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

    [Serializable()]
    [GeneratedCode("Devart Entity Developer", "")]
    [DataContract(IsReference = true)]
    [ProtoContract]
    [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlTable("KONFIG_PROJEKT")]
    public class Project : ICreatorModifier, ILBEntity, IProject, ISupportsIsFavorite, ISupportsCustomValues, INotifyPropertyChanging, INotifyPropertyChanged
    {

        #region Properties

        [NotMapped]
        [IgnoreDataMember]
        public Guid? LockUserID { get; set; }

        [NotMapped]
        [IgnoreDataMember]
        public bool IsLocked { get { return LockUserID.HasValue; } }

        [NotMapped]
        [IgnoreDataMember]
        public Guid? SupplierId { get { return Company1ID; } }

        [NotMapped]
        [IgnoreDataMember]
        public Guid? CustomerID { get { return Company2ID; } }

        [NotMapped]
        [DataMember]
        public bool? HasChildren { get; set; }

        [IgnoreDataMember]
        [NotMapped]
        public string DetailedDisplayString { get { return ProjectID + " - " + Description; } }
        #endregion

        #region ToString
        public override string ToString()
        {
            return this.ProjectID + " " + this.Description;
            
        }
        #endregion


        #region ISupportsCustomValues Members

        /// <summary>
        /// Defines the ID property name for the CustomDefinition objects
        /// </summary>
        [NotMapped]
        [IgnoreDataMember]
        public string CustomDefinitionIdPropertyName
        {
            get
            {
                return "ProjectCustomDefinitionID";
            }
        }


         Dictionary<string, SerializableObject> _customDefinitionsRepository;

         [NotMapped]
         [IgnoreDataMember]
         public Dictionary<string, SerializableObject> CustomDefinitionsPropertyNameAndValueDictionary
         {
             get
             {
                 return
                     _customDefinitionsRepository ??
                     (_customDefinitionsRepository = new Dictionary<string, SerializableObject>());
             }

         }

         CustomValue<Project> _customValue;

         /// <summary>
         /// A quick access helper class used to get and set custom values.
         /// </summary>
         /// <remarks>
         ///[Get] a CustomValue Class instance 
         ///<para>Assign the instance to a CustomValue object</para>
         ///<para>Call CustomValue(int) to get the value for the specified CustomDefinitionID </para>
         ///<para>Call CustomValue(int, value) to set the value for the specified CustomDefintionID</para>
         ///</remarks>
         [NotMapped]
         [IgnoreDataMember]
         public CustomValue<Project> CustomValue
         {
             get
             {
                 return _customValue ?? (_customValue = new CustomValue<Project>(this));
             }
         }


        #endregion
        #region "IsFavorite" Property

        private bool _isFavorite = default(bool);

        /// <summary>
        /// Gets and sets "Is Favorite" property.
        /// </summary>
        [NotMapped]
        [ProtoMember(420)]
        [DataMember]
        public bool IsFavorite
        {
            get
            {
                return this._isFavorite;
            }
            set
            {
                if (_isFavorite != value)
                {
                    this.SendPropertyChanging("IsFavorite");
                    this._isFavorite = value;

                    this.SendPropertyChanged("IsFavorite");
                }
            }
        }
        #endregion
        #region "Creator" Property

        [IgnoreDataMember]
        [NotMapped]
        ILBUser IProject.Creator { get { return this.Creator; } set { this.Creator = value as LBUser; } }

        #endregion
        #region "FavoriteProject" Property

        IList<IFavoriteProject> IProject.FavoriteProject { get { return this.FavoriteProject as IList<IFavoriteProject> ?? (this.FavoriteProject == null ? null : this.FavoriteProject.Cast<IFavoriteProject>().ToList()); } set { this.FavoriteProject = value as IList<FavoriteProject> ?? (value == null ? null : value.OfType<FavoriteProject>().ToList()); } }

        #endregion
        #region "Modifier" Property

        [IgnoreDataMember]
        [NotMapped]
        ILBUser IProject.Modifier { get { return this.Modifier; } set { this.Modifier = value as LBUser; } }

        #endregion
        #region "Company1" Property

        [IgnoreDataMember]
        [NotMapped]
        ICompanyItem IProject.Company1 { get { return this.Company1; } set { this.Company1 = value as CompanyItem; } }

        #endregion
        #region "Company2" Property

        [IgnoreDataMember]
        [NotMapped]
        ICompanyItem IProject.Company2 { get { return this.Company2; } set { this.Company2 = value as CompanyItem; } }

        #endregion
        #region "Owner" Property

        ILBUser IProject.Owner { get { return this.Owner; } set { this.Owner = value as LBUser; } }

        #endregion
        #region "Parents" Property

        IList<IProject> IProject.Parents { get { return this.Parents as IList<IProject> ?? (this.Parents == null ? null : this.Parents.Cast<IProject>().ToList()); } set { this.Parents = value as IList<Project> ?? (value == null ? null : value.OfType<Project>().ToList()); } }

        #endregion
        #region "Parent" Property

        IProject IProject.Parent { get { return this.Parent; } set { this.Parent = value as Project; } }

        #endregion

        #region Constructors

        public Project()
        {
            _Compressed = false;
            this._Proposal = new List<Proposal>();
            this._FavoriteProject = new List<FavoriteProject>();
            this._Parents = new List<Project>();
            this._CustomDefinitions = new List<ProjectCustomValues>();
            this._ProjectText = new List<ProjectText>();
            this._ProjectDocuments = new List<ProjectDocument>();
            this._ProjectUserAccess = new List<ProjectUserAccess>();
        }

        #endregion

        /// <summary>
        /// There are no comments for InternalProjectID in the schema.
        /// </summary>
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("KONFIG_PROJEKT_ID")]
        [Key]
        [DataMember]
        [Required]
        [ProtoMember(501)]
        public virtual Guid InternalProjectID
        {
            get
            {
                return this._InternalProjectID;
            }
            set
            {
                if (this._InternalProjectID != value)
                {
                    this.SendPropertyChanging("InternalProjectID");
                    this._InternalProjectID = value;
                    this.SendPropertyChanged("InternalProjectID");
                }
            }
        }

        /// <summary>
        /// Lfdnr.
        /// </summary>
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("LFDNR")]
        [StringLength(10)]
        [DataMember]
        [ProtoMember(502)]
        public virtual string Lfdnr
        {
            get
            {
                return this._Lfdnr;
            }
            set
            {
                if (this._Lfdnr != value)
                {
                    this.SendPropertyChanging("Lfdnr");
                    this._Lfdnr = value;
                    this.SendPropertyChanged("Lfdnr");
                }
            }
        }

        /// <summary>
        /// ProjectID.
        /// </summary>
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("PRJNUM")]
        [StringLength(40)]
        [DataMember]
        [ProtoMember(503)]
        public virtual string ProjectID
        {
            get
            {
                return this._ProjectID;
            }
            set
            {
                if (this._ProjectID != value)
                {
                    this.SendPropertyChanging("ProjectID");
                    this._ProjectID = value;
                    this.SendPropertyChanged("ProjectID");
                }
            }
        }

        /// <summary>
        /// Project description.
        /// </summary>
        /// <remarks>
        /// Main table for projects.
        /// 
        /// This field maps to the 'PRJBEZ' column in the database.
        /// Corresponding database table alias: 'KONFIG_PROJEKT'.
        /// </remarks>
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("PRJBEZ")]
        [StringLength(255)]
        [DataMember]
        [ProtoMember(504)]
        public virtual string Description
        {
            get
            {
                return this._Description;
            }
            set
            {
                if (this._Description != value)
                {
                    this.SendPropertyChanging("Description");
                    this._Description = value;
                    this.SendPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// Project date (Last modified).
        /// </summary>
        /// <remarks>
        /// Main table for projects.
        /// 
        /// This field maps to the 'PRJDAT' column in the database.
        /// Corresponding database table alias: 'KONFIG_PROJEKT'.
        /// </remarks>
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("PRJDAT")]
        [DataMember]
        [ProtoMember(505)]
        public virtual System.DateTime? ProjectDate
        {
            get
            {
                return this._ProjectDate;
            }
            set
            {
                if (this._ProjectDate != value)
                {
                    this.SendPropertyChanging("ProjectDate");
                    this._ProjectDate = value;
                    this.SendPropertyChanged("ProjectDate");
                }
            }
        }

        /// <summary>
        /// Business field.
        /// </summary>
        /// <remarks>
        /// Main table for projects.
        /// 
        /// This field maps to the 'BUSIFIELD' column in the database.
        /// Corresponding database table alias: 'KONFIG_PROJEKT'.
        /// </remarks>
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("BUSIFIELD")]
        [DataMember]
        [ProtoMember(506)]
        public virtual int? BusinessField
        {
            get
            {
                return this._BusinessField;
            }
            set
            {
                if (this._BusinessField != value)
                {
                    this.SendPropertyChanging("BusinessField");
                    this._BusinessField = value;
                    this.SendPropertyChanged("BusinessField");
                }
            }
        }

        /// <summary>
        /// Parent project id.
        /// </summary>
        /// <remarks>
        /// Main table for projects.
        /// 
        /// This field maps to the 'PAREN' column in the database.
        /// Corresponding database table alias: 'KONFIG_PROJEKT'.
        /// </remarks>
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("PAREN")]
        [DataMember]
        [ProtoMember(507)]
        public virtual System.Guid? ParentID
        {
            get
            {
                return this._ParentID;
            }
            set
            {
                if (this._ParentID != value)
                {
                    this.SendPropertyChanging("ParentID");
                    this._ParentID = value;
                    this.SendPropertyChanged("ParentID");
                }
            }
        }

        /// <summary>
        /// Project type (0: Master, 1: Project).
        /// </summary>
        /// <remarks>
        /// Main table for projects.
        /// 
        /// This field maps to the 'PRJTYP' column in the database.
        /// Corresponding database table alias: 'KONFIG_PROJEKT'.
        /// </remarks>
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("PRJTYP")]
        [DataMember]
        [ProtoMember(508)]
        public virtual int? ProjectType
        {
            get
            {
                return this._ProjectType;
            }
            set
            {
                if (this._ProjectType != value)
                {
                    this.SendPropertyChanging("ProjectType");
                    this._ProjectType = value;
                    this.SendPropertyChanged("ProjectType");
                }
            }
        }

        /// <summary>
        /// Notice.
        /// </summary>
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("NOTIZ")]
        [StringLength(1000)]
        [DataMember]
        [ProtoMember(509)]
        public virtual string Note
        {
            get
            {
                return this._Note;
            }
            set
            {
                if (this._Note != value)
                {
                    this.SendPropertyChanging("Note");
                    this._Note = value;
                    this.SendPropertyChanged("Note");
                }
            }
        }

        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("PRJCODE")]
        [StringLength(40)]
        [DataMember]
        [ProtoMember(510)]
        public virtual string ProjectCode
        {
            get
            {
                return this._ProjectCode;
            }
            set
            {
                if (this._ProjectCode != value)
                {
                    this.SendPropertyChanging("ProjectCode");
                    this._ProjectCode = value;
                    this.SendPropertyChanged("ProjectCode");
                }
            }
        }

        /// <summary>
        /// Company ID customer.
        /// </summary>
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("STAMM_FIRMA_ID2")]
        [DataMember]
        [ProtoMember(511)]
        public virtual System.Guid? Company2ID
        {
            get
            {
                return this._Company2ID;
            }
            set
            {
                if (this._Company2ID != value)
                {
                    this.SendPropertyChanging("Company2ID");
                    this._Company2ID = value;
                    this.SendPropertyChanged("Company2ID");
                }
            }
        }

        /// <summary>
        /// Company ID supplier.
        /// </summary>
        /// <remarks>
        /// Main table for projects.
        /// 
        /// This field maps to the 'STAMM_FIRMA_ID1' column in the database.
        /// Corresponding database table alias: 'KONFIG_PROJEKT'.
        /// </remarks>
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("STAMM_FIRMA_ID1")]
        [DataMember]
        [ProtoMember(512)]
        public virtual System.Guid? Company1ID
        {
            get
            {
                return this._Company1ID;
            }
            set
            {
                if (this._Company1ID != value)
                {
                    this.SendPropertyChanging("Company1ID");
                    this._Company1ID = value;
                    this.SendPropertyChanged("Company1ID");
                }
            }
        }

        /// <summary>
        /// Owner ID.
        /// </summary>
        /// <remarks>
        /// Main table for projects.
        /// 
        /// This field maps to the 'SYS_BENUTZER_ID' column in the database.
        /// Corresponding database table alias: 'KONFIG_PROJEKT'.
        /// </remarks>
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("SYS_BENUTZER_ID")]
        [DataMember]
        [ProtoMember(513)]
        public virtual System.Guid? OwnerID
        {
            get
            {
                return this._OwnerID;
            }
            set
            {
                if (this._OwnerID != value)
                {
                    this.SendPropertyChanging("OwnerID");
                    this._OwnerID = value;
                    this.SendPropertyChanged("OwnerID");
                }
            }
        }

        /// <summary>
        /// Installation country Country ID.
        /// </summary>
        /// <remarks>
        /// Main table for projects.
        /// 
        /// This field maps to the 'INSTALLCTRY' column in the database.
        /// Corresponding database table alias: 'KONFIG_PROJEKT'.
        /// </remarks>
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("INSTALLCTRY")]
        [DataMember]
        [ProtoMember(514)]
        public virtual int? InstallationCountry
        {
            get
            {
                return this._InstallationCountry;
            }
            set
            {
                if (this._InstallationCountry != value)
                {
                    this.SendPropertyChanging("InstallationCountry");
                    this._InstallationCountry = value;
                    this.SendPropertyChanged("InstallationCountry");
                }
            }
        }

        /// <summary>
        /// Invalide.
        /// </summary>
        /// <remarks>
        /// Main table for projects.
        /// 
        /// This field maps to the 'INVALIDE' column in the database.
        /// Corresponding database table alias: 'KONFIG_PROJEKT'.
        /// </remarks>
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("INVALIDE")]
        [DataMember]
        [ProtoMember(515)]
        public virtual bool? IsInvalide
        {
            get
            {
                return this._IsInvalide;
            }
            set
            {
                if (this._IsInvalide != value)
                {
                    this.SendPropertyChanging("IsInvalide");
                    this._IsInvalide = value;
                    this.SendPropertyChanged("IsInvalide");
                }
            }
        }

        /// <summary>
        /// Default company ID.
        /// </summary>
        /// <remarks>
        /// Main table for projects.
        /// 
        /// This field maps to the 'CUSTOMERDEFAULT' column in the database.
        /// Corresponding database table alias: 'KONFIG_PROJEKT'.
        /// </remarks>
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("CUSTOMERDEFAULT")]
        [DataMember]
        [ProtoMember(516)]
        public virtual bool? IsCustomerDefault
        {
            get
            {
                return this._IsCustomerDefault;
            }
            set
            {
                if (this._IsCustomerDefault != value)
                {
                    this.SendPropertyChanging("IsCustomerDefault");
                    this._IsCustomerDefault = value;
                    this.SendPropertyChanged("IsCustomerDefault");
                }
            }
        }

        /// <summary>
        /// ProjectDescription2.
        /// </summary>
        /// <remarks>
        /// Main table for projects.
        /// 
        /// This field maps to the 'PRJBEZ_U' column in the database.
        /// Corresponding database table alias: 'KONFIG_PROJEKT'.
        /// </remarks>
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("PRJBEZ_U")]
        [StringLength(255)]
        [DataMember]
        [ProtoMember(517)]
        public virtual string Description2
        {
            get
            {
                return this._Description2;
            }
            set
            {
                if (this._Description2 != value)
                {
                    this.SendPropertyChanging("Description2");
                    this._Description2 = value;
                    this.SendPropertyChanged("Description2");
                }
            }
        }

        /// <summary>
        /// Creation Date.
        /// </summary>
        /// <remarks>
        /// Main table for projects.
        /// 
        /// This field maps to the 'REC_DATE' column in the database.
        /// Corresponding database table alias: 'KONFIG_PROJEKT'.
        /// </remarks>
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("REC_DATE")]
        [DataMember]
        [ProtoMember(518)]
        public virtual System.DateTime? CreateDate
        {
            get
            {
                return this._CreateDate;
            }
            set
            {
                if (this._CreateDate != value)
                {
                    this.SendPropertyChanging("CreateDate");
                    this._CreateDate = value;
                    this.SendPropertyChanged("CreateDate");
                }
            }
        }

        /// <summary>
        /// Modified.
        /// </summary>
        /// <remarks>
        /// Main table for projects.
        /// 
        /// This field maps to the 'CHG_DATE' column in the database.
        /// Corresponding database table alias: 'KONFIG_PROJEKT'.
        /// </remarks>
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("CHG_DATE")]
        [DataMember]
        [ProtoMember(519)]
        public virtual System.DateTime? ModifyDate
        {
            get
            {
                return this._ModifyDate;
            }
            set
            {
                if (this._ModifyDate != value)
                {
                    this.SendPropertyChanging("ModifyDate");
                    this._ModifyDate = value;
                    this.SendPropertyChanged("ModifyDate");
                }
            }
        }

        /// <summary>
        /// CreatorId.
        /// </summary>
        /// <remarks>
        /// Main table for projects.
        /// 
        /// This field maps to the 'REC_USER' column in the database.
        /// Corresponding database table alias: 'KONFIG_PROJEKT'.
        /// </remarks>
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("REC_USER")]
        [DataMember]
        [ProtoMember(520)]
        public virtual System.Guid? CreatorID
        {
            get
            {
                return this._CreatorID;
            }
            set
            {
                if (this._CreatorID != value)
                {
                    this.SendPropertyChanging("CreatorID");
                    this._CreatorID = value;
                    this.SendPropertyChanged("CreatorID");
                }
            }
        }

        /// <summary>
        /// Modifier ID.
        /// </summary>
        /// <remarks>
        /// Main table for projects.
        /// 
        /// This field maps to the 'CHG_USER' column in the database.
        /// Corresponding database table alias: 'KONFIG_PROJEKT'.
        /// </remarks>
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("CHG_USER")]
        [DataMember]
        [ProtoMember(521)]
        public virtual System.Guid? ModifierID
        {
            get
            {
                return this._ModifierID;
            }
            set
            {
                if (this._ModifierID != value)
                {
                    this.SendPropertyChanging("ModifierID");
                    this._ModifierID = value;
                    this.SendPropertyChanged("ModifierID");
                }
            }
        }

        /// <summary>
        /// Status of the Salesforce project.
        /// </summary>
        /// <remarks>
        /// Main table for projects.
        /// 
        /// This field maps to the 'SFPHASE' column in the database.
        /// Corresponding database table alias: 'KONFIG_PROJEKT'.
        /// </remarks>
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("SFPHASE")]
        [DataMember]
        [ProtoMember(522)]
        public virtual int? SFPhase
        {
            get
            {
                return this._SFPhase;
            }
            set
            {
                if (this._SFPhase != value)
                {
                    this.SendPropertyChanging("SFPhase");
                    this._SFPhase = value;
                    this.SendPropertyChanged("SFPhase");
                }
            }
        }

        /// <summary>
        /// Number of relevant proposals.
        /// </summary>
        /// <remarks>
        /// Main table for projects.
        /// 
        /// This field maps to the 'SFNOPROPOSAL' column in the database.
        /// Corresponding database table alias: 'KONFIG_PROJEKT'.
        /// </remarks>
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("SFNOPROPOSAL")]
        [DataMember]
        [ProtoMember(523)]
        public virtual int? SFNoProposal
        {
            get
            {
                return this._SFNoProposal;
            }
            set
            {
                if (this._SFNoProposal != value)
                {
                    this.SendPropertyChanging("SFNoProposal");
                    this._SFNoProposal = value;
                    this.SendPropertyChanged("SFNoProposal");
                }
            }
        }

        /// <summary>
        /// Number of prospects from Salesforce.
        /// </summary>
        /// <remarks>
        /// Main table for projects.
        /// 
        /// This field maps to the 'SFNOREPORT' column in the database.
        /// Corresponding database table alias: 'KONFIG_PROJEKT'.
        /// </remarks>
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("SFNOREPORT")]
        [DataMember]
        [ProtoMember(524)]
        public virtual int? SFNoReport
        {
            get
            {
                return this._SFNoReport;
            }
            set
            {
                if (this._SFNoReport != value)
                {
                    this.SendPropertyChanging("SFNoReport");
                    this._SFNoReport = value;
                    this.SendPropertyChanged("SFNoReport");
                }
            }
        }

        /// <summary>
        /// Priority of the Salesforce project.
        /// </summary>
        /// <remarks>
        /// Main table for projects.
        /// 
        /// This field maps to the 'SFPRIORITY' column in the database.
        /// Corresponding database table alias: 'KONFIG_PROJEKT'.
        /// </remarks>
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("SFPRIORITY")]
        [DataMember]
        [ProtoMember(525)]
        public virtual int? SFPriority
        {
            get
            {
                return this._SFPriority;
            }
            set
            {
                if (this._SFPriority != value)
                {
                    this.SendPropertyChanging("SFPriority");
                    this._SFPriority = value;
                    this.SendPropertyChanged("SFPriority");
                }
            }
        }

        /// <summary>
        /// YES/NO.
        /// </summary>
        /// <remarks>
        /// Main table for projects.
        /// 
        /// This field maps to the 'SFPROJECTEXIT' column in the database.
        /// Corresponding database table alias: 'KONFIG_PROJEKT'.
        /// </remarks>
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("SFPROJECTEXIT")]
        [DataMember]
        [ProtoMember(526)]
        public virtual int? SFProjectExit
        {
            get
            {
                return this._SFProjectExit;
            }
            set
            {
                if (this._SFProjectExit != value)
                {
                    this.SendPropertyChanging("SFProjectExit");
                    this._SFProjectExit = value;
                    this.SendPropertyChanged("SFProjectExit");
                }
            }
        }

        /// <summary>
        /// YES/NO.
        /// </summary>
        /// <remarks>
        /// Main table for projects.
        /// 
        /// This field maps to the 'SFPROJECTWON' column in the database.
        /// Corresponding database table alias: 'KONFIG_PROJEKT'.
        /// </remarks>
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("SFPROJECTWON")]
        [DataMember]
        [ProtoMember(527)]
        public virtual int? SFProjectWon
        {
            get
            {
                return this._SFProjectWon;
            }
            set
            {
                if (this._SFProjectWon != value)
                {
                    this.SendPropertyChanging("SFProjectWon");
                    this._SFProjectWon = value;
                    this.SendPropertyChanged("SFProjectWon");
                }
            }
        }

        /// <summary>
        /// ZIP-file for LW-file.
        /// </summary>
        /// <remarks>
        /// Main table for projects.
        /// 
        /// This field maps to the 'FILEDATA' column in the database.
        /// Corresponding database table alias: 'KONFIG_PROJEKT'.
        /// </remarks>
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("FILEDATA")]
        [DataMember]
        [ProtoMember(528)]
        public virtual byte[] FileData
        {
            get
            {
                return this._FileData;
            }
            set
            {
                if (this._FileData != value)
                {
                    this.SendPropertyChanging("FileData");
                    this._FileData = value;
                    this.SendPropertyChanged("FileData");
                }
            }
        }

        /// <summary>
        /// Compressed.
        /// </summary>
        /// <remarks>
        /// Main table for projects.
        /// 
        /// This field maps to the 'COMPRESSED' column in the database.
        /// Corresponding database table alias: 'KONFIG_PROJEKT'.
        /// </remarks>
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("COMPRESSED")]
        [DataMember]
        [ProtoMember(529)]
        public virtual bool? Compressed
        {
            get
            {
                return this._Compressed;
            }
            set
            {
                if (this._Compressed != value)
                {
                    this.SendPropertyChanging("Compressed");
                    this._Compressed = value;
                    this.SendPropertyChanged("Compressed");
                }
            }
        }

        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("EXTERNALID")]
        [StringLength(50)]
        [DataMember]
        [ProtoMember(530)]
        public virtual string ExternalId
        {
            get
            {
                return this._ExternalId;
            }
            set
            {
                if (this._ExternalId != value)
                {
                    this.SendPropertyChanging("ExternalId");
                    this._ExternalId = value;
                    this.SendPropertyChanged("ExternalId");
                }
            }
        }

        [DataMember]
        [ProtoMember(5031)]
        public virtual IList<Proposal> Proposal
        {
            get
            {
                return this._Proposal;
            }
            set
            {
                this._Proposal = value;
            }
        }

        [DataMember]
        [ProtoMember(5032)]
        public virtual IList<FavoriteProject> FavoriteProject
        {
            get
            {
                return this._FavoriteProject;
            }
            set
            {
                this._FavoriteProject = value;
            }
        }

        [DataMember]
        [ProtoMember(5033)]
        public virtual IList<Project> Parents
        {
            get
            {
                return this._Parents;
            }
            set
            {
                this._Parents = value;
            }
        }

        [DataMember]
        [ProtoMember(5034)]
        public virtual Project Parent
        {
            get
            {
                return this._Parent;
            }
            set
            {
                if (this._Parent != value)
                {
                    this.SendPropertyChanging("Parent");
                    this._Parent = value;
                    this.SendPropertyChanged("Parent");
                }
            }
        }

        [DataMember]
        [ProtoMember(5035)]
        public virtual CompanyItem Company1
        {
            get
            {
                return this._Company1;
            }
            set
            {
                if (this._Company1 != value)
                {
                    this.SendPropertyChanging("Company1");
                    this._Company1 = value;
                    this.SendPropertyChanged("Company1");
                }
            }
        }

        [DataMember]
        [ProtoMember(5036)]
        public virtual CompanyItem Company2
        {
            get
            {
                return this._Company2;
            }
            set
            {
                if (this._Company2 != value)
                {
                    this.SendPropertyChanging("Company2");
                    this._Company2 = value;
                    this.SendPropertyChanged("Company2");
                }
            }
        }

        [DataMember]
        [ProtoMember(5037)]
        public virtual LBUser Owner
        {
            get
            {
                return this._Owner;
            }
            set
            {
                if (this._Owner != value)
                {
                    this.SendPropertyChanging("Owner");
                    this._Owner = value;
                    this.SendPropertyChanged("Owner");
                }
            }
        }

        [DataMember]
        [ProtoMember(5038)]
        public virtual IList<ProjectCustomValues> CustomDefinitions
        {
            get
            {
                return this._CustomDefinitions;
            }
            set
            {
                this._CustomDefinitions = value;
            }
        }

        [DataMember]
        [ProtoMember(5039)]
        public virtual IList<ProjectText> ProjectText
        {
            get
            {
                return this._ProjectText;
            }
            set
            {
                this._ProjectText = value;
            }
        }

        [DataMember]
        [ProtoMember(5040)]
        public virtual IList<ProjectDocument> ProjectDocuments
        {
            get
            {
                return this._ProjectDocuments;
            }
            set
            {
                this._ProjectDocuments = value;
            }
        }

        [DataMember]
        [ProtoMember(5041)]
        public virtual ProjectData LongTitle
        {
            get
            {
                return this._LongTitle;
            }
            set
            {
                if (this._LongTitle != value)
                {
                    this.SendPropertyChanging("LongTitle");
                    this._LongTitle = value;
                    this.SendPropertyChanged("LongTitle");
                }
            }
        }

        [DataMember]
        [ProtoMember(5042)]
        public virtual IList<ProjectUserAccess> ProjectUserAccess
        {
            get
            {
                return this._ProjectUserAccess;
            }
            set
            {
                this._ProjectUserAccess = value;
            }
        }

        [DataMember]
        [ProtoMember(5043)]
        public virtual LBUser Creator
        {
            get
            {
                return this._Creator;
            }
            set
            {
                if (this._Creator != value)
                {
                    this.SendPropertyChanging("Creator");
                    this._Creator = value;
                    this.SendPropertyChanged("Creator");
                }
            }
        }

        [DataMember]
        [ProtoMember(5044)]
        public virtual LBUser Modifier
        {
            get
            {
                return this._Modifier;
            }
            set
            {
                if (this._Modifier != value)
                {
                    this.SendPropertyChanging("Modifier");
                    this._Modifier = value;
                    this.SendPropertyChanged("Modifier");
                }
            }
        }

        /// <summary>Status text of the project; it holds the names of the project's statuses.</summary>
        [DataMember]
        [Column("STATUS")]
        public virtual string Status { get; set; }

        /// <summary>Sub-projects of a loaded tree; null until the project's children were loaded.</summary>
        [NotMapped]
        [DataMember]
        public List<Project> SubProjects { get; set; }

        /// <summary>False when the project has sub-projects in the loaded hierarchy.</summary>
        [NotMapped]
        [DataMember]
        public bool IsLastItem { get; set; } = true;

        /// <summary>Additional values set by name for the client (e.g. the lock state of a list entry).</summary>
        [NotMapped]
        [DataMember]
        public Dictionary<string, object> Data { get; set; } = new Dictionary<string, object>();

        /// <summary>Sets the additional value <paramref name="name"/>; raises PropertyChanged for it when asked.</summary>
        public void SetData(string name, object value, bool raisePropertyChanged)
        {
            Data ??= new Dictionary<string, object>();
            Data[name] = value;
            if (raisePropertyChanged)
            {
                SendPropertyChanged(name);
            }
        }

        public virtual event PropertyChangingEventHandler PropertyChanging;

        public virtual event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanging(string propertyName)
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        protected virtual void SendPropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private System.Guid _InternalProjectID;

        private string _Lfdnr;

        private string _ProjectID;

        private string _Description;

        private System.Nullable<System.DateTime> _ProjectDate;

        private System.Nullable<int> _BusinessField;

        private System.Nullable<System.Guid> _ParentID;

        private System.Nullable<int> _ProjectType;

        private string _Note;

        private string _ProjectCode;

        private System.Nullable<System.Guid> _Company2ID;

        private System.Nullable<System.Guid> _Company1ID;

        private System.Nullable<System.Guid> _OwnerID;

        private System.Nullable<int> _InstallationCountry;

        private System.Nullable<bool> _IsInvalide;

        private System.Nullable<bool> _IsCustomerDefault;

        private string _Description2;

        private System.Nullable<System.DateTime> _CreateDate;

        private System.Nullable<System.DateTime> _ModifyDate;

        private System.Nullable<System.Guid> _CreatorID;

        private System.Nullable<System.Guid> _ModifierID;

        private System.Nullable<int> _SFPhase;

        private System.Nullable<int> _SFNoProposal;

        private System.Nullable<int> _SFNoReport;

        private System.Nullable<int> _SFPriority;

        private System.Nullable<int> _SFProjectExit;

        private System.Nullable<int> _SFProjectWon;

        private byte[] _FileData;

        private System.Nullable<bool> _Compressed;

        private string _ExternalId;

        private IList<Proposal> _Proposal;
        private IList<FavoriteProject> _FavoriteProject;

        private IList<Project> _Parents;
        private Project _Parent;
        private CompanyItem _Company1;
        private CompanyItem _Company2;
        private LBUser _Owner;
        private IList<ProjectCustomValues> _CustomDefinitions;
        private IList<ProjectText> _ProjectText;
        private IList<ProjectDocument> _ProjectDocuments;
        private ProjectData _LongTitle;
        private IList<ProjectUserAccess> _ProjectUserAccess;
        private LBUser _Creator;
        private LBUser _Modifier;
    }
}
