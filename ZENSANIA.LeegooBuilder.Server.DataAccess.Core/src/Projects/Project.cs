/*
 * Holds one project row of the KONFIG_PROJEKT table. Each column is a public backing field plus a
 * property whose setter raises PropertyChanging, records the old value in the shared
 * ObjectChangeTracker, assigns the new value and raises PropertyChanged; that last step also moves
 * an Unchanged entity to Modified. The company and owner ID properties and their navigation
 * references keep each other in step, except while IsDeserializing is set between the
 * OnDeserializing and OnDeserialized callbacks; tracking is switched on once deserialization ends.
 * A string indexer reads and writes both real properties and custom definition values by name.
 * BeginUpdate and EndUpdate nest to pause tracking and must be called in pairs.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects
{
    #region usings

    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.ComponentModel.DataAnnotations;
    using global::System.ComponentModel.DataAnnotations.Schema;
    using global::System.Linq;
    using global::System.Runtime.Serialization;
    using global::System.Text.Json.Serialization;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
    // using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProposalVariant;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

    #endregion

    [DatabaseTableMapping("KONFIG_PROJEKT")]
    [global::System.Runtime.Serialization.DataContract]
    [IsScriptRelevant]
    public partial class Project : IProject, ICreatorModifier, ITreeStructureData, ICompressedFileData, IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
	{
	    /// <summary>
	    /// Joins ProjectID and Description with one space, and a null part becomes an empty string,
	    /// so a null ProjectID with Description "X" yields " X".
	    /// </summary>
	    public override string ToString()
	    {
	        return ProjectID + " " + Description;
	    }

	    #region Extended Properties

        /// <summary>
        /// Forwards to Creator, so a write through CreatorID goes through Creator's setter and is
        /// recorded by the change tracker under the name "Creator".
        /// </summary>
        public Guid? CreatorID
        {
            get => Creator;
            set => Creator = value;
        }

        /// <summary>
        /// Forwards to Modifier the same way, so change notifications and original values are kept
        /// under "Modifier", not "ModifierID".
        /// </summary>
        public Guid? ModifierID
        {
            get => Modifier;
            set => Modifier = value;
        }
		
		[Obsolete("This property will be used in future versions and is not used in the current version.")]
	    public string CustomDefinitionIdPropertyName { get; }
		
	    [Obsolete("This property will be used in future versions and is not used in the current version.")]
	    public Dictionary<string,DataTransfer.DTO.DynamicCollection.SerializableObject> CustomDefinitionsPropertyNameAndValueDictionary { get; }

		[Obsolete("This property will be used in future versions and is not used in the current version.")]

	    public ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses.CustomValue<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Project> CustomValue { get; }

		[Obsolete("This property will be used in future versions and is not used in the current version.")]
        ILBUser IProject.Creator { get; set; }
		[Obsolete("This property will be used in future versions and is not used in the current version.")]
        ILBUser IProject.Modifier { get; set; }
        /// <summary>
        /// Wraps the LFDNR column property so callers avoid the obsolete name while writes still go
        /// through its tracked setter.
        /// </summary>
        public string Lfdnr {
            get => LFDNR; set => LFDNR = value;
        }

        /// <summary>
        /// Maps the int? column to bool?: only 1 reads as true, and null, 0 or 2 all read as false,
        /// so this getter never returns null. Writing true stores 1, while false and null both
        /// store 0.
        /// </summary>
        bool? IProject.IsInvalide {
            get => IsInvalide == 1;
            set => IsInvalide = value == true ? 1 : 0;
        }

        /// <summary>
        /// Uses the same 1/0 mapping as IsInvalide: a stored null reads as false, and writing null
        /// stores 0.
        /// </summary>
        bool? IProject.IsCustomerDefault {
            get => IsCustomerDefault == 1;
            set => IsCustomerDefault = value == true ? 1 : 0;
        }

        /// <summary>
        /// Converts the compression flag with the same rule: only 1 is true, and anything but true
        /// is written back as 0.
        /// </summary>
        bool? IProject.Compressed {
            get => Compressed == 1;
            set => Compressed = value == true ? 1 : 0;
        }

	    [Obsolete("This property will be used in future versions and is not used in the current version.")]
	    public IList<IFavoriteProject> FavoriteProject { get; set; }
        [Obsolete("This property will be used in future versions and is not used in the current version.")]
        public IList<ProjectCustomValues> CustomDefinitions { get; set; }
        [Obsolete("This property will be used in future versions and is not used in the current version.")]
        public IList<ProjectText> ProjectText { get; set; }

        [Obsolete("This property will be used in future versions and is not used in the current version.")]
        public ProjectData LongTitle { get; set; }

	    [Obsolete("This property will be used in future versions and is not used in the current version.")]
	    public IList<IProject> Parents { get; set; }

	    [Obsolete("This property will be used in future versions and is not used in the current version.")]
	    public IProject Parent { get; set; }

	    /// <summary>
	    /// The setter casts with "as", so an ICompanyItem that is not a CompanyItem is assigned as
	    /// null. Through the Company1 setter, that also clears Company1ID.
	    /// </summary>
	    [IgnoreDataMember]
        [NotMapped]
        ICompanyItem IProject.Company1 { get => Company1; set => Company1 = value as Core.AddressData.CompanyItem; }

        [IgnoreDataMember]
        [NotMapped]
        ICompanyItem IProject.Company2 { get => Company2; set => Company2 = value as Core.AddressData.CompanyItem; }

        /// <summary>
        /// The setter casts with "as" as well, so an ILBUser of another type clears Owner and,
        /// through its setter, OwnerID.
        /// </summary>
        ILBUser IProject.Owner { get => Owner; set => Owner = value as Core.System.LBUser; }


        /// <summary>
        /// Supplies the tree key for ITreeStructureData. Rows are linked when one row's
        /// ParentFieldValue equals another row's key.
        /// </summary>
        public object KeyFieldValue => InternalProjectID;

        /// <summary>
        /// Returns the boxed ParentID, which is null for a project with no parent.
        /// </summary>
        public object ParentFieldValue => ParentID;

        /// <summary>
        /// True only when SFProjectWon is exactly 1; null and any other number count as not won.
        /// </summary>
        public bool IsProjectWon => this.SFProjectWon == 1;
        public bool IsFavorite { get; set; }
        /// <summary>
        /// Gives access to a value by name. Public properties of Project are tried first, and
        /// custom definition values are the fallback for unknown names.
        /// </summary>
        public object this[string propertyName]
        {
            // get the property value with the propert name
            get {
                // GetProperty matches the name with case sensitivity, so "description" does not
                // find Description and falls through to the custom-value search.
                var propertyInfo = typeof(Project).GetProperty(propertyName);
                if (propertyInfo != null)
                {
                    return this.GetValue(propertyName);
                }

                // test if there is a custom definition for this property
                ProjectCustomDefinitionValueItem customValueItem = null;
                // With no custom definition values loaded, an unknown name returns null instead of
                // throwing.
                if (ProjectCustomDefinitionValues != null)
                {
                    // The getter compares CustomPropertyName with an exact, case-sensitive string
                    // equality and returns the first match's StringValue.
                    customValueItem = this.ProjectCustomDefinitionValues.FirstOrDefault(item => item.ProjectCustomDefinitionItem.CustomPropertyName == propertyName);
                }

                return customValueItem?.StringValue;
            }

            // set the property value with the property name
            set
            {
                // Real properties are resolved first, so a custom definition whose name equals a
                // property name can never be written through this setter.
                var propertyInfo = typeof(Project).GetProperty(propertyName);
                if (propertyInfo != null)
                {
                    // type is guid or guid?
                    if (propertyInfo.PropertyType == typeof(Guid) || propertyInfo.PropertyType == typeof(Guid?))
                    {
                        // Only string input is parsed for Guid and Guid? properties; a Guid value
                        // passes on to the plain SetValue call below.
                        if (value is string s)
                        {
                            // An unparsable string such as "abc" is dropped without error and the
                            // property keeps its value, because the return below runs either way.
                            if (Guid.TryParse(s, out var result))
                            {
                                this.SetValue(propertyName, result);
                            }
                            return;
                        }
                    }

                    // Values for all other property types are handed to SetValue unchanged, with
                    // no conversion here.
                    this.SetValue(propertyName, value);
                }
                else
                {
                    // test if there is a custom definition for this property
                    var customValueItem = this.ProjectCustomDefinitionValues?.FirstOrDefault(item => string.Equals(item.ProjectCustomDefinitionItem?.CustomPropertyName, propertyName, StringComparison.CurrentCultureIgnoreCase));
                    // Matching here ignores case under the current culture and tolerates a missing
                    // definition item. If no custom value matches, the write is silently ignored.
                    if (customValueItem != null)
                    {
                        // The value is compared in its string form, so writing 42 when "42" is
                        // already stored causes no update and no notification.
                        if (customValueItem.StringValue != value?.ToString())
                        {
                            // Stores the string form or null, then calls
                            // SendPropertyChangedForDataTypes only when the stored text has
                            // actually changed.
                            customValueItem.StringValue = value != null ? value.ToString() : null;
                            customValueItem.SendPropertyChangedForDataTypes();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Exposes the same collection instance as ProjectCustomDefinitionValues under another
        /// name.
        /// </summary>
        public ProjectCustomDefinitionValues CustomDefinitionValues => this.ProjectCustomDefinitionValues;

        public bool CompaniesPersonsAndOwnersAlreadyLoaded { get; set; }

        /// <summary>
        /// Names the property that holds the file bytes, FileData, as text for ICompressedFileData
        /// users. The Compressed flag is kept in its own column.
        /// </summary>
        public string FileDataPropertyName
        {
            get { return "FileData"; }
        }

        /// <summary>
        /// The attribute names CreateDate as the source of this value. Nothing is stored here;
        /// every read and write converts the stored CreateDate.
        /// </summary>
        [ZENSANIA.DataTransfer.Attributes.ComputedProperty(nameof(CreateDate))]
        public DateTime? LocalCreateDate
        {
            // CreateDate holds universal time, and ToLocalTime treats an Unspecified kind as UTC
            // when converting it to local time.
            get => CreateDate?.ToLocalTime();
            // Writes go through CreateDate's setter, so they are change-tracked. ToUniversalTime
            // treats an Unspecified kind as local time.
            set => CreateDate = value?.ToUniversalTime();
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="Project"/> class.
        /// </summary>
        public Project()
        {
            OnCreated();
        }

        private void OnCreated()
        {
            this.CompaniesPersonsAndOwnersAlreadyLoaded = false;
        }
        /// <summary>
        /// Chains to the parameterless constructor so OnCreated still runs before the repository is
        /// stored.
        /// </summary>
        public Project(IProjectsRepository projectsRepository) : this()
        {
            this.projectsRepository = projectsRepository;
        }

        private IProjectsRepository projectsRepository;
        public IProjectsRepository ProjectsRepository
        {
            get => projectsRepository;
            set => projectsRepository = value;
        }

        /// <summary>
        /// _InternalProjectId, Key property
        /// </summary>
        [DatabaseFieldMapping(DbField = "KONFIG_PROJEKT_ID", IsPrimaryKey = true)]
        public Guid _InternalProjectID;


        /// <summary>
        /// InternalProjectId, replacement for _InternalProjectId
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "KONFIG_PROJEKT_ID", IsPrimaryKey = true)]
        public Guid InternalProjectID
        {
            // The key setter fires PropertyChanging before the guard below, so listeners may see a
            // changing notice for a change that then throws.
            get => _InternalProjectID;
            set
            {
                if (_InternalProjectID != value)
                {
                    SendPropertyChanging(nameof(InternalProjectID));
                    // The key can be changed only when tracking is off or the entity is still
                    // Added. For example, changing the ID of a tracked Unchanged project throws.
                    // No original value is recorded for the key.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                        throw new InvalidOperationException("The property 'InternalProjectID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    _InternalProjectID = value;
                    SendPropertyChanged(nameof(InternalProjectID));
                }
            }
        }

        /// <summary>
        /// The LFDNR column is limited to 10 characters by DatabaseFieldSize; the setter itself
        /// does not check the length.
        /// </summary>
        [DatabaseFieldMapping(DbField = "LFDNR")]
        [DatabaseFieldSize(10)]
        public string _LFDNR;
        /// <summary>
        /// Obsolete, use Lfdnr
        /// </summary>
	    [Obsolete("Use Lfdnr instead.")]
        [DataMember]
        [DatabaseFieldMapping(DbField = "LFDNR")]
        [DatabaseFieldSize(10)]
        public string LFDNR
        {
            get => _LFDNR;
            set
            {
                // Every scalar setter follows this pattern. An equal value does nothing, and no
                // notification or state change happens. A different value is recorded as original,
                // assigned and announced, in that order.
                if (_LFDNR != value)
                {
                    SendPropertyChanging(nameof(LFDNR));
                    ChangeTracker.RecordOriginalValue(nameof(LFDNR), _LFDNR); _LFDNR = value;
                    SendPropertyChanged(nameof(LFDNR));
                }
            }
        }

        [DatabaseFieldMapping(DbField = "PRJNUM")]
        [DatabaseFieldSize(40)]
        public string _ProjectID;
        /// <summary>
        /// PRJNUM is limited to 40 characters; this value also begins ToString's output.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "PRJNUM")]
        [DatabaseFieldSize(40)]
        public string ProjectID
        {
            get => _ProjectID;
            set
            {
                if (_ProjectID != value)
                {
                    SendPropertyChanging(nameof(ProjectID));
                    ChangeTracker.RecordOriginalValue(nameof(ProjectID), _ProjectID); _ProjectID = value;
                    SendPropertyChanged(nameof(ProjectID));
                }
            }
        }

        [DatabaseFieldMapping(DbField = "PRJBEZ")]
        [DatabaseFieldSize(255)]
        public string _Description;
        [DataMember]
        [DatabaseFieldMapping(DbField = "PRJBEZ")]
        [DatabaseFieldSize(255)]
        public string Description
        {
            get => _Description;
            set
            {
                // Setting Description from "A" to "B" on an Unchanged project records "A" as
                // original and, through SendPropertyChanged, moves the state to Modified.
                if (_Description != value)
                {
                    SendPropertyChanging(nameof(Description));
                    ChangeTracker.RecordOriginalValue(nameof(Description), _Description);
                    _Description = value;
                    SendPropertyChanged(nameof(Description));
                }
            }
        }

        /// <summary>
        /// Nullable DateTime equality compares the stored ticks, so a value that differs only in
        /// Kind counts as unchanged.
        /// </summary>
        [DatabaseFieldMapping(DbField = "PRJDAT")]
        public DateTime? _ProjectDate;
        [DataMember]
        [DatabaseFieldMapping(DbField = "PRJDAT")]
        public DateTime? ProjectDate
        {
            get => _ProjectDate;

            set
            {
                if (_ProjectDate != value)
                {
                    SendPropertyChanging(nameof(ProjectDate));
                    ChangeTracker.RecordOriginalValue(nameof(ProjectDate), _ProjectDate);
                    _ProjectDate = value;
                    SendPropertyChanged(nameof(ProjectDate));
                }
            }
        }

        /// <summary>
        /// Holds a numeric code as int?; this class gives the number no meaning.
        /// </summary>
        [DatabaseFieldMapping(DbField = "BUSIFIELD")]
        public int? _BusinessField;
        [DataMember]
        [DatabaseFieldMapping(DbField = "BUSIFIELD")]
        public int? BusinessField
        {
            get =>  _BusinessField;

            set
            {
                if (_BusinessField != value)
                {
                    SendPropertyChanging(nameof(BusinessField));
                    ChangeTracker.RecordOriginalValue(nameof(BusinessField), _BusinessField);
                    _BusinessField = value;
                    SendPropertyChanged(nameof(BusinessField));
                }
            }
        }

        /// <summary>
        /// _ParentId
        /// </summary>
        [DatabaseFieldMapping(DbField = "PAREN")]
        public Guid? _ParentID;

        /// <summary>
        /// ParentId, replacement for _ParentId
        /// </summary>

        [DataMember]
        [DatabaseFieldMapping(DbField = "PAREN")]
        public Guid? ParentID
        {            get => _ParentID;

            set
            {
                // Changing the parent ID re-links the project in any tree built from KeyFieldValue
                // and ParentFieldValue.
                if (_ParentID != value)
                {
                    SendPropertyChanging(nameof(ParentID));
                    ChangeTracker.RecordOriginalValue(nameof(ParentID), _ParentID);
                    _ParentID = value;
                    SendPropertyChanged(nameof(ParentID));
                }
            }
        }

        /// <summary>
        /// Numeric project type code kept as int?, with the standard tracked setter.
        /// </summary>
        [DatabaseFieldMapping(DbField = "PRJTYP")]
        public int? _ProjectType;
        [DataMember]
        [DatabaseFieldMapping(DbField = "PRJTYP")]
        public int? ProjectType
        {
            get => _ProjectType;

            set
            {
                if (_ProjectType != value)
                {
                    SendPropertyChanging(nameof(ProjectType));
                    ChangeTracker.RecordOriginalValue(nameof(ProjectType), _ProjectType);
                    _ProjectType = value;
                    SendPropertyChanged(nameof(ProjectType));
                }
            }
        }

        /// <summary>
        /// The NOTIZ column is sized 1000 characters; the setter does not enforce it.
        /// </summary>
        [DatabaseFieldMapping(DbField = "NOTIZ")]
        [DatabaseFieldSize(1000)]
        public string _Note;
        [DataMember]
        [DatabaseFieldMapping(DbField = "NOTIZ")]
        [DatabaseFieldSize(1000)]
        public string Note
        {
            get => _Note;
            set
            {
                if (_Note != value)
                {
                    SendPropertyChanging(nameof(Note));
                    ChangeTracker.RecordOriginalValue(nameof(Note), _Note); _Note = value;
                    SendPropertyChanged(nameof(Note));
                }
            }
        }

        /// <summary>
        /// The PRJCODE column is sized 40, like PRJNUM.
        /// </summary>
        [DatabaseFieldMapping(DbField = "PRJCODE")]
        [DatabaseFieldSize(40)]
        public string _ProjectCode;
        [DataMember]
        [DatabaseFieldMapping(DbField = "PRJCODE")]
        [DatabaseFieldSize(40)]
        public string ProjectCode
        {
            get => _ProjectCode;
            set
            {
                if (_ProjectCode != value)
                {
                    SendPropertyChanging(nameof(ProjectCode));
                    ChangeTracker.RecordOriginalValue(nameof(ProjectCode), _ProjectCode);
                    _ProjectCode = value;
                    SendPropertyChanged(nameof(ProjectCode));
                }
            }
        }

        /// <summary>
        /// _Company2Id
        /// </summary>
        [DatabaseFieldMapping(DbField = "STAMM_FIRMA_ID2")]
        public Guid? _Company2ID;

        /// <summary>
        /// Company2Id, replacement for _Company2Id
        /// </summary>

        [DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_FIRMA_ID2")]
        public Guid? Company2ID
        {
            // Reads the raw foreign key. It can hold an ID even when Company2 has not been loaded.
            get =>_Company2ID;

            set
            {
                if (_Company2ID != value)
                {
                    SendPropertyChanging(nameof(Company2ID));
                    ChangeTracker.RecordOriginalValue(nameof(Company2ID), _Company2ID);

                    // Outside deserialization, a loaded Company2 whose ID differs from the new
                    // value is cleared, so the reference never points to another company than the
                    // key.
                    if (!IsDeserializing)
                    {
                        if (Company2 != null && Company2.InternalCompanyID != value)
                            Company2 = null;
                    }

                    _Company2ID = value;
                    SendPropertyChanged(nameof(Company2ID));
                }
            }
        }

        /// <summary>
        /// _Company1Id
        /// </summary>
        [DatabaseFieldMapping(DbField = "STAMM_FIRMA_ID1")]
        public Guid? _Company1ID;

        /// <summary>
        /// Company1Id, replacement for _Company1Id
        /// </summary>

        [DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_FIRMA_ID1")]
        public Guid? Company1ID
        {
            // The foreign key for Company1, kept in step with the Company1 reference.
            get => _Company1ID;

            set
            {
                if (_Company1ID != value)
                {
                    SendPropertyChanging(nameof(Company1ID));
                    ChangeTracker.RecordOriginalValue(nameof(Company1ID), _Company1ID);

                    // Changing Company1ID from A to B while a Company1 with ID A is loaded runs
                    // the Company1 setter with null. That briefly sets Company1ID to null through
                    // this setter again, before the assignment below stores B.
                    if (!IsDeserializing)
                    {
                        if (Company1 != null && Company1.InternalCompanyID != value)
                            Company1 = null;
                    }

                    // The assignment comes after the clearing above, so the nested reset to null
                    // is overwritten and the final value is the one passed in.
                    _Company1ID = value;
                    SendPropertyChanged(nameof(Company1ID));
                }
            }
        }

        /// <summary>
        /// _OwnerId
        /// </summary>
        [DatabaseFieldMapping(DbField = "SYS_BENUTZER_ID")]
        public Guid? _OwnerID;

        /// <summary>
        /// OwnerId, replacement for _OwnerId
        /// </summary>

        [DataMember]
        [DatabaseFieldMapping(DbField = "SYS_BENUTZER_ID")]
        public Guid? OwnerID
        {
            // The foreign key to the owning user, matched against Owner.UserID.
            get => _OwnerID;

            set
            {
                if (_OwnerID != value)
                {
                    SendPropertyChanging(nameof(OwnerID));
                    ChangeTracker.RecordOriginalValue(nameof(OwnerID), _OwnerID);

                    // The same clearing rule as for companies: a loaded Owner with another UserID
                    // is dropped unless deserialization is running.
                    if (!IsDeserializing)
                    {
                        if (Owner != null && Owner.UserID != value)
                            Owner = null;
                    }

                    _OwnerID = value;
                    SendPropertyChanged(nameof(OwnerID));
                }
            }
        }

        [DatabaseFieldMapping(DbField = "INSTALLCTRY")]
        public int? _InstallationCountry;
        [DataMember]
        [DatabaseFieldMapping(DbField = "INSTALLCTRY")]
        public int? InstallationCountry
        {
            get => _InstallationCountry;
            set
            {
                if (_InstallationCountry != value)
                {
                    SendPropertyChanging(nameof(InstallationCountry));
                    ChangeTracker.RecordOriginalValue(nameof(InstallationCountry), _InstallationCountry);
                    _InstallationCountry = value;
                    SendPropertyChanged(nameof(InstallationCountry));
                }
            }
        }

        /// <summary>
        /// Stores the flag as int?; the interface view IProject.IsInvalide reads only 1 as true.
        /// </summary>
        [DatabaseFieldMapping(DbField = "INVALIDE")]
        public int? _IsInvalide;
		/// <summary>
		/// Obsolete, use IProject.IsInvalide
		/// </summary>
	    [Obsolete("Use IProject.IsInvalide of type bool? instead.")]
		[DataMember]
        [DatabaseFieldMapping(DbField = "INVALIDE")]
        public int? IsInvalide
        {
            get => _IsInvalide;
            set
            {
                if (_IsInvalide != value)
                {
                    SendPropertyChanging(nameof(IsInvalide));
                    ChangeTracker.RecordOriginalValue(nameof(IsInvalide), _IsInvalide);
                    _IsInvalide = value;
                    SendPropertyChanged(nameof(IsInvalide));
                }
            }
        }

        /// <summary>
        /// An int? flag read as bool? through IProject.IsCustomerDefault with the same 1/0 mapping.
        /// </summary>
        [DatabaseFieldMapping(DbField = "CUSTOMERDEFAULT")]
        public int? _IsCustomerDefault;
		/// <summary>
		/// Obsolete, use IProject.IsCustomerDefault
		/// </summary>
	    [Obsolete("Use IProject.IsCustomerDefault of type bool? instead.")]
		[DataMember]
        [DatabaseFieldMapping(DbField = "CUSTOMERDEFAULT")]
        public int? IsCustomerDefault
        {
            get => _IsCustomerDefault;
            set
            {
                if (_IsCustomerDefault != value)
                {
                    SendPropertyChanging(nameof(IsCustomerDefault));
                    ChangeTracker.RecordOriginalValue(nameof(IsCustomerDefault), _IsCustomerDefault);
                    _IsCustomerDefault = value;
                    SendPropertyChanged(nameof(IsCustomerDefault));
                }
            }
        }

        /// <summary>
        /// A second description column sized 255, like PRJBEZ.
        /// </summary>
        [DatabaseFieldMapping(DbField = "PRJBEZ_U")]
        [DatabaseFieldSize(255)]
        public string _Description2;
        [DataMember]
        [DatabaseFieldMapping(DbField = "PRJBEZ_U")]
        [DatabaseFieldSize(255)]
        public string Description2
        {
            get => _Description2;
            set
            {
                if (_Description2 != value)
                {
                    SendPropertyChanging(nameof(Description2));
                    ChangeTracker.RecordOriginalValue(nameof(Description2), _Description2);
                    _Description2 = value;
                    SendPropertyChanged(nameof(Description2));
                }
            }
        }

        /// <summary>
        /// Holds the creation time; LocalCreateDate is the local-time view of this value.
        /// </summary>
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? _CreateDate;
        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? CreateDate
        {
            get => _CreateDate;
            set
            {
                if (_CreateDate != value)
                {
                    SendPropertyChanging(nameof(CreateDate));
                    ChangeTracker.RecordOriginalValue(nameof(CreateDate), _CreateDate);
                    _CreateDate = value;
                    SendPropertyChanged(nameof(CreateDate));
                }
            }
        }

        /// <summary>
        /// The last change time, kept with the standard tracked setter.
        /// </summary>
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate;
        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? ModifyDate
        {
            get => _ModifyDate;
            set
            {
                if (_ModifyDate != value)
                {
                    SendPropertyChanging(nameof(ModifyDate));
                    ChangeTracker.RecordOriginalValue(nameof(ModifyDate), _ModifyDate);
                    _ModifyDate = value;
                    SendPropertyChanged(nameof(ModifyDate));
                }
            }
        }

        /// <summary>
        /// The creating user's ID; CreatorID forwards here.
        /// </summary>
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? _Creator;
		/// <summary>
		/// Obsolete, use CreatorID
		/// </summary>
	    [Obsolete("Use CreatorID instead.")]
		[DataMember]
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? Creator
        {
            get => _Creator;
            set
            {
                if (_Creator != value)
                {
                    SendPropertyChanging(nameof(Creator));
                    ChangeTracker.RecordOriginalValue(nameof(Creator), _Creator);
                    _Creator = value;
                    SendPropertyChanged(nameof(Creator));
                }
            }
        }

        /// <summary>
        /// The last modifying user's ID; ModifierID forwards here.
        /// </summary>
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? _Modifier;
        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? Modifier
        {
            get => _Modifier;
            set
            {
                if (_Modifier != value)
                {
                    SendPropertyChanging(nameof(Modifier));
                    ChangeTracker.RecordOriginalValue(nameof(Modifier), _Modifier);
                    _Modifier = value;
                    SendPropertyChanged(nameof(Modifier));
                }
            }
        }

        /// <summary>
        /// The SF* columns are plain int? values with the standard tracked setter; only
        /// SFProjectWon is read elsewhere, by IsProjectWon.
        /// </summary>
        [DatabaseFieldMapping(DbField = "SFPHASE")]
        public int? _SFPhase;
        [DataMember]
        [DatabaseFieldMapping(DbField = "SFPHASE")]
        public int? SFPhase
        {
            get => _SFPhase;

            set
            {
                if (_SFPhase != value)
                {
                    SendPropertyChanging(nameof(SFPhase));
                    ChangeTracker.RecordOriginalValue(nameof(SFPhase), _SFPhase);
                    _SFPhase = value;
                    SendPropertyChanged(nameof(SFPhase));
                }
            }
        }

        [DatabaseFieldMapping(DbField = "SFNOPROPOSAL")]
        public int? _SFNoProposal;
        [DataMember]
        [DatabaseFieldMapping(DbField = "SFNOPROPOSAL")]
        public int? SFNoProposal
        {
            get => _SFNoProposal;

            set
            {
                if (_SFNoProposal != value)
                {
                    SendPropertyChanging(nameof(SFNoProposal));
                    ChangeTracker.RecordOriginalValue(nameof(SFNoProposal), _SFNoProposal);
                    _SFNoProposal = value;
                    SendPropertyChanged(nameof(SFNoProposal));
                }
            }
        }

        [DatabaseFieldMapping(DbField = "SFNOREPORT")]
        public int? _SFNoReport;
        [DataMember]
        [DatabaseFieldMapping(DbField = "SFNOREPORT")]
        public int? SFNoReport
        {
            get => _SFNoReport;

            set
            {
                if (_SFNoReport != value)
                {
                    SendPropertyChanging(nameof(SFNoReport));
                    ChangeTracker.RecordOriginalValue(nameof(SFNoReport), _SFNoReport);
                    _SFNoReport = value;
                    SendPropertyChanged(nameof(SFNoReport));
                }
            }
        }

        [DatabaseFieldMapping(DbField = "SFPRIORITY")]
        public int? _SFPriority;
        [DataMember]
        [DatabaseFieldMapping(DbField = "SFPRIORITY")]
        public int? SFPriority
        {
            get => _SFPriority;

            set
            {
                if (_SFPriority != value)
                {
                    SendPropertyChanging(nameof(SFPriority));
                    ChangeTracker.RecordOriginalValue(nameof(SFPriority), _SFPriority);
                    _SFPriority = value;
                    SendPropertyChanged(nameof(SFPriority));
                }
            }
        }

        [DatabaseFieldMapping(DbField = "SFPROJECTEXIT")]
        public int? _SFProjectExit;
        [DataMember]
        [DatabaseFieldMapping(DbField = "SFPROJECTEXIT")]
        public int? SFProjectExit
        {
            get => _SFProjectExit;

            set
            {
                if (_SFProjectExit != value)
                {
                    SendPropertyChanging(nameof(SFProjectExit));
                    ChangeTracker.RecordOriginalValue(nameof(SFProjectExit), _SFProjectExit);
                    _SFProjectExit = value;
                    SendPropertyChanged(nameof(SFProjectExit));
                }
            }
        }

        /// <summary>
        /// Read by IsProjectWon, which counts only the value 1 as won.
        /// </summary>
        [DatabaseFieldMapping(DbField = "SFPROJECTWON")]
        public int? _SFProjectWon;
        [DataMember]
        [DatabaseFieldMapping(DbField = "SFPROJECTWON")]
        public int? SFProjectWon
        {
            get => _SFProjectWon;

            set
            {
                if (_SFProjectWon != value)
                {
                    SendPropertyChanging(nameof(SFProjectWon));
                    ChangeTracker.RecordOriginalValue(nameof(SFProjectWon), _SFProjectWon);
                    _SFProjectWon = value;
                    SendPropertyChanged(nameof(SFProjectWon));
                }
            }
        }

        /// <summary>
        /// Holds the raw file bytes; whether they are compressed is kept in the Compressed column.
        /// </summary>
        [DatabaseFieldMapping(DbField = "FILEDATA")]
        [DatabaseFieldSize(-1)]
        public byte[] _FileData;
        [DataMember]
        [DatabaseFieldMapping(DbField = "FILEDATA")]
        [DatabaseFieldSize(-1)]
        public byte[] FileData
        {
            get => _FileData;
            set
            {
                // Arrays are compared by reference, so a new array with the same bytes counts as a
                // change, while editing the current array in place raises nothing and is not
                // tracked.
                if (_FileData != value)
                {
                    SendPropertyChanging(nameof(FileData));
                    ChangeTracker.RecordOriginalValue(nameof(FileData), _FileData);
                    _FileData = value;
                    SendPropertyChanged(nameof(FileData));
                }
            }
        }

        /// <summary>
        /// The int? form of the compression flag; IProject.Compressed maps it to bool?.
        /// </summary>
        [DatabaseFieldMapping(DbField = "COMPRESSED")]
        public int? _Compressed;
		/// <summary>
		/// Obsolete, use IProject.Compressed
		/// </summary>
	    [Obsolete("Use IProject.Compressed of type bool? instead.")]
		[DataMember]
        [DatabaseFieldMapping(DbField = "COMPRESSED")]
        public int? Compressed
        {
            get => _Compressed;
            set
            {
                if (_Compressed != value)
                {
                    SendPropertyChanging(nameof(Compressed));
                    ChangeTracker.RecordOriginalValue(nameof(Compressed), _Compressed);
                    _Compressed = value;
                    SendPropertyChanged(nameof(Compressed));
                }
            }
        }

        /// <summary>
        /// The EXTERNALID column is sized 50 characters.
        /// </summary>
        [DatabaseFieldMapping(DbField = "EXTERNALID")]
        [DatabaseFieldSize(50)]
        public string _ExternalId;
        [DataMember]
        [DatabaseFieldMapping(DbField = "EXTERNALID")]
        [DatabaseFieldSize(50)]
        public string ExternalId
        {
            get => _ExternalId;
            set
            {
                if (_ExternalId != value)
                {
                    SendPropertyChanging(nameof(ExternalId));
                    ChangeTracker.RecordOriginalValue(nameof(ExternalId), _ExternalId);
                    _ExternalId = value;
                    SendPropertyChanged(nameof(ExternalId));
                }
            }
        }

        /// <summary>
        /// It has no DatabaseFieldMapping, unlike the column fields. It is still serialized as a
        /// DataMember and tracked like the others.
        /// </summary>
        public string _CreatorName;
        [DataMember]
        public string CreatorName
        {
            get => _CreatorName;
            set
            {
                if (_CreatorName != value)
                {
                    SendPropertyChanging(nameof(CreatorName));
                    ChangeTracker.RecordOriginalValue(nameof(CreatorName), _CreatorName);
                    _CreatorName = value;
                    SendPropertyChanged(nameof(CreatorName));
                }
            }
        }

        /// <summary>
        /// Paired with CreatorName; it carries no column mapping but is serialized and tracked.
        /// </summary>
        public string _ModifierName;

        [DataMember]
        public string ModifierName
        {
            get => _ModifierName;
            set
            {
                if (_ModifierName != value)
                {
                    SendPropertyChanging(nameof(ModifierName));
                    ChangeTracker.RecordOriginalValue(nameof(ModifierName), _ModifierName);
                    _ModifierName = value;
                    SendPropertyChanged(nameof(ModifierName));
                }
            }
        }
        /// <summary>
        /// Collection navigations such as this are swapped only by reference. They record no
        /// original value and, through SendNavigationPropertyChanged, never change the entity
        /// state.
        /// </summary>
        private Proposals _ProposalsToProject_L;
        public virtual Proposals ProposalsToProject_L
        {
            get => _ProposalsToProject_L;
            set
            {
                if (!ReferenceEquals(_ProposalsToProject_L, value))
                {
                    SendPropertyChanging(nameof(ProposalsToProject_L));
                    _ProposalsToProject_L = value;
                    // Raises PropertyChanged without marking the project Modified.
                    SendNavigationPropertyChanged(nameof(ProposalsToProject_L));
                }
            }
        }

        /// <summary>
        /// This reference is not a DataMember, so it is left out when the project is serialized.
        /// </summary>
        private FavoriteProjects _ProjectFavorites;

        public virtual FavoriteProjects ProjectFavorites
        {
            get => _ProjectFavorites;
            set
            {
                if (!ReferenceEquals(_ProjectFavorites, value))
                {
                    SendPropertyChanging(nameof(ProjectFavorites));
                    _ProjectFavorites = value;
                    SendNavigationPropertyChanged(nameof(ProjectFavorites));
                }
            }
        }

        /// <summary>
        /// Serialized with the project, unlike the proposal, favorite and document collections, so
        /// custom values travel with it. The indexer searches this collection.
        /// </summary>
        private ProjectCustomDefinitionValues _ProjectCustomDefinitionValues;
        [DataMember]
        public virtual ProjectCustomDefinitionValues ProjectCustomDefinitionValues
        {
            get => _ProjectCustomDefinitionValues;
            set
            {
                if (!ReferenceEquals(_ProjectCustomDefinitionValues, value))
                {
                    SendPropertyChanging(nameof(ProjectCustomDefinitionValues));
                    _ProjectCustomDefinitionValues = value;
                    SendNavigationPropertyChanged(nameof(ProjectCustomDefinitionValues));
                }
            }
        }

        /// <summary>
        /// This reference to the first company is kept in step with Company1ID.
        /// </summary>
        private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.CompanyItem _Company1;
        [DataMember]
        public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.CompanyItem Company1
        {
            get => _Company1;
            set
            {
                if (!ReferenceEquals(_Company1, value))
                {
                    SendPropertyChanging(nameof(Company1));
                    // The previous reference is saved before assigning, so it can be recorded as
                    // the original value below.
                    var previousValue = _Company1;
                    _Company1 = value;
                    // While deserializing, the foreign key and tracker are left alone, because
                    // members arrive in any order and each would otherwise reset the other.
                    if (!IsDeserializing)
                    {
                        // Copies the company's key into Company1ID, or null when the reference is
                        // cleared. That setter then marks the entity Modified.
                        if (Company1 != null)
                            Company1ID = _Company1.InternalCompanyID;
                        else
                            Company1ID = default(Guid?);

                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // With original X, setting Y records X; setting X back removes the
                            // entry, so a change that returns to the start leaves no original
                            // behind. The comparison is by reference.
                            if (ChangeTracker.OriginalValues.ContainsKey("Company1") && ChangeTracker.OriginalValues["Company1"] == Company1)
                                ChangeTracker.OriginalValues.Remove("Company1");
                            else
                                ChangeTracker.RecordOriginalValue("Company1", previousValue);
                            // A newly linked company that is not tracking yet is started, so its
                            // own later edits are recorded.
                            if (Company1 != null && !Company1.ChangeTracker.ChangeTrackingEnabled)
                                Company1.StartTracking();
                        }
                    }
                    // Raises PropertyChanged for the reference only after the key and tracker
                    // updates, so listeners see Company1 and Company1ID already consistent.
                    SendNavigationPropertyChanged(nameof(Company1));
                }
            }
        }

        /// <summary>
        /// Mirrors Company1 for the second company and Company2ID.
        /// </summary>
        private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.CompanyItem _Company2;
        [DataMember]
        public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.CompanyItem Company2
        {
            get => _Company2;
            set
            {
                if (!ReferenceEquals(_Company2, value))
                {
                    SendPropertyChanging(nameof(Company2));
                    var previousValue = _Company2;
                    _Company2 = value;
                    if (!IsDeserializing)
                    {
                        if (Company2 != null)
                            Company2ID = _Company2.InternalCompanyID;
                        else
                            Company2ID = default(Guid?);

                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            if (ChangeTracker.OriginalValues.ContainsKey("Company2") && ChangeTracker.OriginalValues["Company2"] == Company2)
                                ChangeTracker.OriginalValues.Remove("Company2");
                            else
                                ChangeTracker.RecordOriginalValue("Company2", previousValue);
                            if (Company2 != null && !Company2.ChangeTracker.ChangeTrackingEnabled)
                                Company2.StartTracking();
                        }
                    }
                    SendNavigationPropertyChanged(nameof(Company2));
                }
            }
        }

        /// <summary>
        /// Not a DataMember, so only OwnerID is serialized; after deserialization the user must be
        /// assigned again to be reachable here.
        /// </summary>
        private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser _Owner;
        public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser Owner
        {
            get => _Owner;
            set
            {
                if (!ReferenceEquals(_Owner, value))
                {
                    SendPropertyChanging(nameof(Owner));
                    var previousValue = _Owner;
                    _Owner = value;
                    if (!IsDeserializing)
                    {
                        // Uses the user's UserID as the foreign key, or null when Owner is
                        // cleared.
                        if (Owner != null)
                            OwnerID = _Owner.UserID;
                        else
                            OwnerID = default(Guid?);

                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            if (ChangeTracker.OriginalValues.ContainsKey("Owner") && ChangeTracker.OriginalValues["Owner"] == Owner)
                                ChangeTracker.OriginalValues.Remove("Owner");
                            else
                                ChangeTracker.RecordOriginalValue("Owner", previousValue);
                            if (Owner != null && !Owner.ChangeTracker.ChangeTrackingEnabled)
                                Owner.StartTracking();
                        }
                    }
                    SendNavigationPropertyChanged(nameof(Owner));
                }
            }
        }

        /// <summary>
        /// Document collection, swapped by reference only and not serialized.
        /// </summary>
        private ProjectDocuments _ProjectDocuments;
        public virtual ProjectDocuments ProjectDocuments
        {
            get => _ProjectDocuments;
            set
            {
                if (!ReferenceEquals(_ProjectDocuments, value))
                {
                    SendPropertyChanging(nameof(ProjectDocuments));
                    _ProjectDocuments = value;
                    SendNavigationPropertyChanged(nameof(ProjectDocuments));
                }
            }
        }

        /// <summary>
        /// Custom accessors forward to the private event field so the Send methods can raise it
        /// directly.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Called by every scalar setter. It also updates the tracker state, so a value change
        /// always counts as modification.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            // Added and Deleted are kept, so a new entity is still inserted and a deleted one
            // still removed; any other state becomes Modified.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
                ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Navigation changes only notify; the state changes come from the foreign-key setters they
        /// call.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Accessors forward to the private _propertyChanging field, as for PropertyChanged.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging
        {
            add { _propertyChanging += value; }
            remove { _propertyChanging -= value; }
        }
        private event PropertyChangingEventHandler _propertyChanging;
        /// <summary>
        /// Raised before any value is stored, so handlers can still read the old value.
        /// </summary>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((this._propertyChanging != null))
            {
                this._propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }


        private ObjectChangeTracker _changeTracker;
        /// <summary>
        /// Order 1000 serializes the tracker after the data members, which have a lower order.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created on first access and bound to this entity, so the property never returns
                // null unless null is assigned.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }

                return _changeTracker;
            }
            set
            {
                // The state-change handler is moved from the old tracker to the new one, so it
                // stays attached to only the current tracker.
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }

        void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

        /// <summary>
        /// Runs before serialization and strips original values that are entities themselves, such
        /// as a previous Company1. Plain column originals stay.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // An entity whose tracker was never created has nothing to strip, and returning here
            // avoids creating one.
            if (_changeTracker == null)
                return;

            // Keys are collected first, so OriginalValues is not modified while it is being
            // enumerated.
            var keys = new List<string>();
            foreach (var item in ChangeTracker.OriginalValues)
            {
                if (item.Value is IObjectWithChangeTracker)
                    keys.Add(item.Key);
            }

            // The removal also affects this live instance: after serialization, reverting a
            // reference change no longer finds its original entry.
            keys.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }

 
        /// <summary>
        /// Set only between the OnDeserializing and OnDeserialized callbacks. The foreign-key and
        /// navigation setters check it to skip keeping each other in step.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// Runs before any member is read, so every setter called during deserialization sees the
        /// flag.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Runs after all members are set: it ties the deserialized tracker to this entity, clears
        /// the flag, and turns tracking on.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            _changeTracker.Owner = this;
            IsDeserializing = false;
            // Tracking is switched on here whatever it was before serialization, so later edits to
            // a received project are always recorded.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        /// <summary>
        /// Nesting depth of BeginUpdate calls; zero means no update is open.
        /// </summary>
        private int lockUpdate = 0;

        /// <summary>
        /// The tracking setting saved by the outermost BeginUpdate, for EndUpdate to restore.
        /// </summary>
        private bool oldChangeTrackingEnabled;

        /// <summary>
        /// Only the outermost call saves the tracking setting and stops tracking. Inner calls only
        /// increase the depth, so an inner call cannot overwrite the saved setting.
        /// </summary>
        public virtual void BeginUpdate()
        {
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
                
        }

        /// <summary>
        /// Restores tracking only when the depth returns to zero. For example, Begin, Begin, End
        /// keeps tracking stopped, and the second End restores the saved setting.
        /// </summary>
        public virtual void EndUpdate()
        {
            if (--lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }

        /// <summary>
        /// True while at least one BeginUpdate is still open.
        /// </summary>
        public bool IsLockUpdate { get => lockUpdate != 0; }
    }
}
