/*
 * Describes a custom script as a lighter record than CustomScriptDto, adding grouping ids,
 * visibility and activity flags, a help-topic flag and a line count. Properties store through
 * SetProperty from InfoBaseClass, except LOC. CanCompile is computed on read rather than returned
 * as stored. ScriptIdAsString and ScriptTypeName are unserialized text views over ScriptId and
 * Type.
 */
using System;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts
{
	[DataContract]
	public class CustomScriptInfo : InfoBaseClass
	{
		private bool? _canCompile;
		private string _category;
		private string _description;
		private string _environmentSettings;
		private Guid? _exportEspId;
		private CustomScriptExportStatus _exportStatus;
		private Guid _groupId;
		private bool _hasOnlineHelpTopic;
		private bool _isActive;
		private bool _isHidden;
		private bool _isInTestModeByCurrentUser;
		private bool _isTestMode;
		private CustomScriptLockedStatus _locked;
		private string _name;
		private string _releaseComment;
		private Guid _scriptGroupId;
		private Guid _scriptId;
		private CustomScriptStatus _status;
		private CustomScriptType _type;
		private int _version;

		[DataMember]
		public bool? CanCompile
		{
			// Never yields null: returns true when nothing was stored, when true was stored, or
			// whenever Type is Snippet. Example: setting false with Type Snippet reads true, while
			// setting false with any other Type reads false. Serialization reads through this
			// getter, so a stored null goes out as true.
			get => !_canCompile.HasValue || _canCompile.Value || Type == CustomScriptType.Snippet;
			set => SetProperty(ref _canCompile, value);
		}

		[DataMember]
		public string Category
		{
			get => _category;
			set => SetProperty(ref _category, value);
		}

		[DataMember]
		public string Description
		{
			get => _description;
			set => SetProperty(ref _description, value);
		}

		[DataMember]
		public string EnvironmentSettings
		{
			get => _environmentSettings;
			set => SetProperty(ref _environmentSettings, value);
		}

		/// <summary>
		/// Nullable, unlike the Guid ExportSpId on CustomScriptDto, so the absence of an export id
		/// is expressed as null.
		/// </summary>
		[DataMember]
		public Guid? ExportEspId
		{
			get => _exportEspId;
			set => SetProperty(ref _exportEspId, value);
		}

		[DataMember]
		public CustomScriptExportStatus ExportStatus
		{
			get => _exportStatus;
			set => SetProperty(ref _exportStatus, value);
		}

		[DataMember]
		public Guid GroupId
		{
			get => _groupId;
			set => SetProperty(ref _groupId, value);
		}


		[DataMember]
		public bool HasOnlineHelpTopic
		{
			get => _hasOnlineHelpTopic;
			set => SetProperty(ref _hasOnlineHelpTopic, value);
		}

		[DataMember]
		public bool IsActive
		{
			get => _isActive;
			set => SetProperty(ref _isActive, value);
		}

		[DataMember]
		public bool IsHidden
		{
			get => _isHidden;
			set => SetProperty(ref _isHidden, value);
		}

		[DataMember]
		public bool IsInTestModeByCurrentUser
		{
			get => _isInTestModeByCurrentUser;
			set => SetProperty(ref _isInTestModeByCurrentUser, value);
		}

		[DataMember]
		public bool IsTestMode
		{
			get => _isTestMode;
			set => SetProperty(ref _isTestMode, value);
		}

		/// <summary>
		/// Auto-property outside SetProperty, so assigning it goes around what SetProperty does for
		/// the other properties.
		/// </summary>
		[DataMember]
		public int LOC { get; set; }

		[DataMember]
		public CustomScriptLockedStatus Locked
		{
			get => _locked;
			set => SetProperty(ref _locked, value);
		}

		[DataMember]
		public string Name
		{
			get => _name;
			set => SetProperty(ref _name, value);
		}

		/// <summary>
		/// Alias of ScriptId, excluded from serialization.
		/// </summary>
		[IgnoreDataMember]
		public Guid PrimaryKey => ScriptId;

		[DataMember]
		public string ReleaseComment
		{
			get => _releaseComment;
			set => SetProperty(ref _releaseComment, value);
		}

		[DataMember]
		public Guid ScriptGroupId
		{
			get => _scriptGroupId;
			set => SetProperty(ref _scriptGroupId, value);
		}

		[DataMember]
		public Guid ScriptId
		{
			get => _scriptId;
			set => SetProperty(ref _scriptId, value);
		}

		[IgnoreDataMember]
		public string ScriptIdAsString
		{
			// Backed by ScriptId, not stored on its own. The setter uses Guid.Parse, so null throws
			// ArgumentNullException and malformed text throws FormatException.
			get => ScriptId.ToString();
			set => ScriptId = Guid.Parse(value);
		}

		/// <summary>
		/// Enum member name of Type, or its number for an undefined value; read-only and not
		/// serialized.
		/// </summary>
		[IgnoreDataMember]
		public string ScriptTypeName => Type.ToString();


		[DataMember]
		public CustomScriptStatus Status
		{
			get => _status;
			set => SetProperty(ref _status, value);
		}

		[DataMember]
		public CustomScriptType Type
		{
			get => _type;
			set => SetProperty(ref _type, value);
		}

		[DataMember]
		public int Version
		{
			get => _version;
			set => SetProperty(ref _version, value);
		}

		/// <summary>
		/// Returns null when Name is unset.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
	}
}
