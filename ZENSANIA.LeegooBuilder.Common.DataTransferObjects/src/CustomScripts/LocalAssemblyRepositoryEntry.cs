/*
 * Holds the description of one locally stored script assembly as plain serializable properties:
 * its location and version, several hash strings, a snippet list and, for the compile cache, its
 * source code and bytes. It is marked both [DataContract] and [Serializable], so
 * DataContractSerializer writes the [DataMember] properties while field-based serializers use the
 * backing fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;

/// <summary>
/// Under DataContract only members marked DataMember are serialized, so a new property needs that
/// attribute to survive a round trip.
/// </summary>
[DataContract]
[Serializable]
public class LocalAssemblyRepositoryEntry
{
	[DataMember]
	public string? AssemblyLocation {
		get;
		set;
	}

	[DataMember]
	public string? AssemblyVersion {
		get;
		set;
	}

	[DataMember]
	public bool CanCompile {
		get;
		set;
	}

	[DataMember]
	public int CodeBaseVersion {
		get;
		set;
	}

	[DataMember]
	public string? CommonSnippetHash {
		get;
		set;
	}

	[DataMember]
	public CustomScriptType CustomScriptType {
		get;
		set;
	}

	[DataMember]
	public string? DynamicEntitiesHash {
		get;
		set;
	}

	[DataMember]
	public string? HashCode {
		get;
		set;
	}

	[DataMember]
	public string? HashCodeWithoutVersion {
		get;
		set;
	}

	[DataMember]
	public string? InternalImportsHash {
		get;
		set;
	}

	[DataMember]
	public string? InternalUsingsHash {
		get;
		set;
	}

	[DataMember]
	public string? LocalDotNetVersion {
		get;
		set;
	}

	[DataMember]
	public string? Name {
		get;
		set;
	}

	[DataMember]
	public string? Platform {
		get;
		set;
	}

	[DataMember]
	public string? ScriptConfigHash {
		get;
		set;
	}

	[DataMember]
	public Guid ScriptId {
		get;
		set;
	}

	[DataMember]
	public Guid ScriptsKpId {
		get;
		set;
	}

	[DataMember]
	public List<string> Snippets {
		get;
		set;
	}

	[DataMember]
	public DateTime TimeStamp {
		get;
		set;
	}

	[DataMember]
	public int Version {
		get;
		set;
	}

	// Members of the cache entry that CompileScripts fills and reads.
	[DataMember]
	public string? SourceCode { get; set; }

	[DataMember]
	public string? Hash { get; set; }

	[DataMember]
	public DateTime UpdatedAt { get; set; }

	[DataMember]
	public byte[]? AssemblyBytes { get; set; }

	[DataMember]
	public string? Language { get; set; }

	/// <summary>
	/// DataContractSerializer creates instances without running this constructor, so a deserialized
	/// entry whose data lacks Snippets has a null list despite the non-nullable type.
	/// </summary>
	public LocalAssemblyRepositoryEntry()
	{
		Snippets = new List<string>();
	}
}
