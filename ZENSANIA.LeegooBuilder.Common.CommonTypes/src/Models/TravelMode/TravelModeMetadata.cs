/*
 * Data contract types that describe a travel-mode export. TravelModeMetadata holds a version, a
 * UTC creation time and two Metadata blocks, one for the master database and one for the trip
 * database. Each Metadata block bundles SQL Server details, database details, binary module
 * details and a list of SQL file names. The constructors create every nested object and list, so a
 * newly built graph has no null collections to check. ProposalCandidate takes a snapshot of three
 * values from an IProposal, and TravelModeProposalCandidates files each snapshot into one of three
 * lists by edit mode.
 */
using System.Runtime.Serialization;
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode;

[Serializable]
[DataContract]
[KnownType(typeof(Metadata))]
public class TravelModeMetadata
{
	public TravelModeMetadata()
	{
		// Every new instance starts at version 1. The creation time is taken in UTC, so the stored
		// value does not depend on the time zone of the exporting machine.
		Version = 1;
		CreationDate = DateTime.UtcNow;
		MasterDbInformation = new Metadata();
		TripDbInformation = new Metadata();
	}

	[DataMember]
	public int Version { get; set; }

	[DataMember]
	public DateTime CreationDate { get; set; }

	[DataMember]
	public Metadata MasterDbInformation { get; set; }

	[DataMember]
	public Metadata TripDbInformation { get; set; }
}

[Serializable]
[DataContract]
[KnownType(typeof(SqlServerInformation))]
[KnownType(typeof(SqlServerInformation))]
public class Metadata
{
	/// <summary>
	/// Builds the four members up front, so callers can fill in their fields or append to
	/// CommonSqlFiles at once without creating anything first.
	/// </summary>
	public Metadata()
	{
		this.SqlServerInformation = new SqlServerInformation();
		this.DatabaseInformation = new DatabaseInformation();
		this.BinaryInformation = new BinaryInformation();
		this.CommonSqlFiles = new List<string>();
	}

	[DataMember]
	public SqlServerInformation SqlServerInformation { get; set; }

	[DataMember]
	public DatabaseInformation DatabaseInformation { get; set; }

	[DataMember]
	public BinaryInformation BinaryInformation { get; set; }

	[DataMember]
	public List<string> CommonSqlFiles { get; set; }
}

[Serializable]
[DataContract]
public class SqlServerInformation
{
	public string MachineName { get; set; }
	public string ServerInstanceName { get; set; }
	public string EditionInstalled { get; set; }
	public string ProductBuildLevel { get; set; }
	public string MajorVersion { get; set; }
	public string ServicePack { get; set; }
	public string EngineEdition { get; set; }
	public string CurrentNodeName { get; set; }
	public string CollationType { get; set; }
	public string IsClustered { get; set; }
	public string AuthenticationMode { get; set; }
	public string QueryDate { get; set; }

	public override string ToString()
	{
		// Produces a single pipe-separated line of label and value pairs. A property that is null
		// renders as empty text after its label.
		return
		$"MachineName: {MachineName}" +
		$"|ServerInstanceName: {ServerInstanceName}" +
		$"|EditionInstalled: {EditionInstalled}" +
		$"|ProductBuildLevel: {ProductBuildLevel}" +
		$"|MajorVersion: {MajorVersion}" +
		$"|ServicePack: {ServicePack}" +
		$"|ExecutedSqlScripts: {EngineEdition}" +
		$"|CurrentNodeName: {CurrentNodeName}" +
		$"|CollationType: {CollationType}" +
		$"|IsClustered: {IsClustered}" +
		$"|AuthenticationMode: {AuthenticationMode}" +
		$"|QueryDate: {QueryDate}";
	}
}

[Serializable]
[DataContract]
public class DatabaseInformation
{
	public string CompanyShortName { get; set; }
	public string EspCustomerId { get; set; }
	public string DefaultLanguage { get; set; }
	public string DefaultCurrency { get; set; }
	public string DefaultViewSchema { get; set; }
	public string LanguageTableVersion { get; set; }
	public List<string> ExecutedSqlScripts { get; set; }
	public List<string> ExecutedCsScripts { get; set; }

	public override string ToString()
	{
		// Reads Count on both script lists, so it relies on them being non-null. The constructor
		// guarantees this, but assigning null to either list through its public setter makes this
		// method throw.
		return $"CompanyShortName: {CompanyShortName}" +
			   $"|EspCustomerId: {EspCustomerId}" +
			   $"|DefaultLanguage: {DefaultLanguage}" +
			   $"|DefaultCurrency: {DefaultCurrency}" +
			   $"|DefaultViewSchema: {DefaultViewSchema}" +
			   $"|LanguageTableVersion: {LanguageTableVersion}" +
			   $"|ExecutedSqlScripts.Count: {ExecutedSqlScripts.Count}" +
			   $"|ExecutedCsScripts.Count: {ExecutedCsScripts.Count}";
	}

	public DatabaseInformation()
	{
		this.ExecutedSqlScripts = new List<string>();
		this.ExecutedCsScripts = new List<string>();
	}
}

[Serializable]
[DataContract]
public class BinaryInformation
{
	public List<ModuleInfo> ModuleInfos { get; set; }

	public BinaryInformation()
	{
		this.ModuleInfos = new List<ModuleInfo>();
	}
}

[DataContract]
public class ProposalCandidate
{
	[DataMember]
	public Guid InternalProposalId { get; set; }

	[DataMember]
	public string ProposalId { get; set; }

	[DataMember]
	public string Title { get; set; }

	/// <summary>
	/// Copies the internal Guid, the display id and the title from the proposal at construction
	/// time. Later changes to the proposal are not reflected, and a null proposal throws here.
	/// </summary>
	public ProposalCandidate(ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces.IProposal proposal)
	{
		this.InternalProposalId = proposal.InternalProposalID;
		this.ProposalId = proposal.ProposalID;
		this.Title = proposal.Title;
	}

	public override string ToString()
	{
		return this.ProposalId + " " + this.Title;
	}
}

[DataContract]
public class TravelModeProposalCandidates
{
	[DataMember]
	public List<ProposalCandidate> FullAccess { get; set; } = new List<ProposalCandidate>();

	[DataMember]
	public List<ProposalCandidate> ViewOnly { get; set; } = new List<ProposalCandidate>();

	[DataMember]
	public List<ProposalCandidate> Skip { get; set; } = new List<ProposalCandidate>();

	/// <summary>
	/// Wraps the proposal in a new snapshot and appends it to the list matching editMode; ReadOnly
	/// maps to ViewOnly. There is no duplicate check, so adding the same proposal twice gives two
	/// entries. An enum value outside the three cases throws ArgumentException and adds nothing.
	/// </summary>
	public void Add(ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces.IProposal proposal, ZENSANIA.LeegooBuilder.Common.CommonTypes.TravelMode.TravelModeEditMode editMode)
	{
		var proposalCandidate = new ProposalCandidate(proposal);

		// Add the proposal to the list that corresponds to the passed editMode
		switch (editMode)
		{
			case ZENSANIA.LeegooBuilder.Common.CommonTypes.TravelMode.TravelModeEditMode.FullAccess:
				this.FullAccess.Add(proposalCandidate);
				break;
			case ZENSANIA.LeegooBuilder.Common.CommonTypes.TravelMode.TravelModeEditMode.ReadOnly:
				this.ViewOnly.Add(proposalCandidate);
				break;
			case ZENSANIA.LeegooBuilder.Common.CommonTypes.TravelMode.TravelModeEditMode.Skip:
				this.Skip.Add(proposalCandidate);
				break;
			default:
				throw new System.ArgumentException($"Unknown TravelModeEditMode '{editMode}'");
		}
	}
}
