/*
 * Carries one custom script version as a serializable data contract: identity, source code,
 * status, lock and export state, and compile and test-mode flags. Most properties store through
 * SetProperty from DtoBaseClass. The assembly, scope, class-name, recompile-reason and debug
 * members are plain auto-properties that bypass it. Clone produces a partial copy.
 * GetProtectedFields supplies the values that the IChecksumProtected contract exposes alongside
 * Checksum.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts
{
	[DataContract]
	public class CustomScriptDto : DtoBaseClass, IChecksumProtected
	{
		private bool? _canCompile;
		private string _category;

		private string _checksum;
		private string _description;
		private string _environmentSettings;
		private Guid _exportSpId;
		private CustomScriptExportStatus _exportStatus;

		private Guid _idRef;
		private bool _isTestMode;
		private CustomScriptLockedStatus _locked;
		private string _name;
		private string _releaseComment;

		private Guid _scriptsKpId;
		private Guid _scriptVersionId;
		private string _sourceCode;
		private CustomScriptStatus _status;
		private CustomScriptType _type;
		private int _version;
		private bool _isInTestModeByCurrentUser;

		/// <summary>
		/// Neither serialized nor mapped, and each read builds a new empty list, so it never holds
		/// anything between reads.
		/// </summary>
		[IgnoreDataMember]
		[NotMapped]
		public List<string> AdditionalChecksums => new List<string>();

		/// <summary>
		/// This and the other auto-properties below skip SetProperty, so assigning them goes around
		/// whatever SetProperty does for the backed properties.
		/// </summary>
		[DataMember] public string AssemblyLocation { get; set; }


		[DataMember]
		public bool? CanCompile
		{
			get => _canCompile;
			set => SetProperty(ref _canCompile, value);
		}

		[DataMember]
		public string Category
		{
			get => _category;
			set => SetProperty(ref _category, value);
		}

		[DataMember]
		public string Checksum
		{
			get => _checksum;
			set => SetProperty(ref _checksum, value);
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

		[DataMember]
		public Guid ExportSpId
		{
			get => _exportSpId;
			set => SetProperty(ref _exportSpId, value);
		}

		[DataMember]
		public CustomScriptExportStatus ExportStatus
		{
			get => _exportStatus;
			set => SetProperty(ref _exportStatus, value);
		}

		[DataMember]
		public Guid IdRef
		{
			get => _idRef;
			set => SetProperty(ref _idRef, value);
		}

		[DataMember]
		public bool IsTestMode
		{
			get => _isTestMode;
			set => SetProperty(ref _isTestMode, value);
		}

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
		/// Alias of ScriptsKpId, left out of serialization since ScriptsKpId already travels.
		/// </summary>
		[IgnoreDataMember]
		public Guid PrimaryKey => ScriptsKpId;

		[DataMember]
		public string ReasonForRecompile { get; set; }

		[DataMember]
		public string ReleaseComment
		{
			get => _releaseComment;
			set => SetProperty(ref _releaseComment, value);
		}

		[DataMember]
		public bool RunningInDebugMode { get; set; }


		[DataMember]
		public string ScopeName { get; set; }

		[DataMember]
		public List<string> ClassNames { get; set; }

		[DataMember]
		public string AssemblyCheckSum { get; set; }

		[DataMember]
		public Guid ScriptsKpId
		{
			get => _scriptsKpId;
			set => SetProperty(ref _scriptsKpId, value);
		}

		[DataMember]
		public Guid ScriptVersionId
		{
			get => _scriptVersionId;
			set => SetProperty(ref _scriptVersionId, value);
		}

		[DataMember]
		public string SourceCode
		{
			get => _sourceCode;
			set => SetProperty(ref _sourceCode, value);
		}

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

		/// <summary>
		/// Joins both ids with an underscore. With Guid's default 36-character form the result is
		/// always 73 characters, and two versions of one script differ only after the underscore.
		/// </summary>
		[IgnoreDataMember]
		public string UniqueIdString => $"{ScriptsKpId}_{ScriptVersionId}";


		[DataMember]
		public int Version
		{
			get => _version;
			set => SetProperty(ref _version, value);
		}

		public CustomScriptDto()
		{ 
			RunningInDebugMode = false;
		}

		/// <summary>
		/// Returns null when Name is unset.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// Copies only the listed members. Version, ScriptVersionId, Checksum, IdRef, IsTestMode,
		/// ReleaseComment and the assembly, scope and debug members keep their defaults on the
		/// copy, so its UniqueIdString can differ from the source's until ScriptVersionId is set
		/// afterwards. Callers must cast the returned object.
		/// </summary>
		public object Clone()
		{
			return new CustomScriptDto
			{
				ScriptsKpId = ScriptsKpId,
				Name = Name,
				Status = Status,
				IsInTestModeByCurrentUser = IsInTestModeByCurrentUser,
				SourceCode = SourceCode,
				EnvironmentSettings = EnvironmentSettings,
				CreationDate = CreationDate,
				CreatorId = CreatorId,
				CreatorName = CreatorName,
				Description = Description,
				ModifierId = ModifierId,
				ModificationDate = ModificationDate,
				ModifierName = ModifierName,
				Locked = Locked,
				ExportStatus = ExportStatus,
				ExportSpId = ExportSpId,
				Type = Type,
				CanCompile = CanCompile,
				Category = Category
			};
		}

		/// <summary>
		/// Only these four members go into the array, in this fixed order; edits to Name,
		/// Description, Category or other fields leave it unchanged.
		/// </summary>
		public object[] GetProtectedFields()
		{
			return new object[] {ScriptsKpId, Version, SourceCode, Status};
		}

		/// <summary>
		/// Yields the enum member name of Type, or its number if the value is not a defined member.
		/// </summary>
		public string GetScriptTypeTermId()
		{
			return Type.ToString();
		}

		/// <summary>
		/// Kept separately from IsTestMode; Clone copies this flag but not IsTestMode.
		/// </summary>
		[DataMember]
		public bool IsInTestModeByCurrentUser
		{
			get => _isInTestModeByCurrentUser;
			set => SetProperty(ref _isInTestModeByCurrentUser, value);
		}
	}
}
