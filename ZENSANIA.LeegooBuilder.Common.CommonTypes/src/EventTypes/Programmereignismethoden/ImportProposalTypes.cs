/*
 * Holds the import data and GUID-to-GUID maps for importing a proposal, along with a log callback.
 * It also defines the arguments for aborting an import and the import's result record.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using System.Data;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class ImportProposalArgs
{
    public Guid? NewProposalId { get; set; }

    public DataSet ImportData { get; set; }

    /// <summary>
    /// Reads and writes the same dictionary as ConfigurationItemChanges, so assigning through
    /// either name replaces the map seen by both.
    /// </summary>
    [Obsolete("Use ConfigurationItemChanges instead")]
    public Dictionary<Guid, Guid> KonfigBaseChanges
    {
        get => ConfigurationItemChanges;
        set => ConfigurationItemChanges = value;
    }

    public Dictionary<Guid, Guid> ComponentTextChanges { get; set; }

    public Dictionary<Guid, Guid> ConfigurationItemChanges { get; set; }

    public bool ImportWithMissingBaseData { get; set; }
    /// <summary>
    /// Can be null, so callers should check it before invoking it.
    /// </summary>
    public Action<LogEntry> OnLog { get; set; }
    public Dictionary<Guid, Guid> ProposalDocumentItemChanges { get; set; }

    /// <summary>
    /// The label says KonfigBaseChanges but the count comes from ConfigurationItemChanges, which is
    /// the same map. A null DataSet or map prints an empty count.
    /// </summary>
    public override string ToString()
    {
        return
            $"NewProposalId: {NewProposalId}, " +
            $"ImportData.Tables.Count = {ImportData?.Tables.Count}, " +
            $"ImportWithMissingBaseData = {ImportWithMissingBaseData}, " +
            $"KonfigBaseChanges.Count = {ConfigurationItemChanges?.Count}";
    }
}

public class AbortImportArgs
{
    public Guid? ProjectId { get; set; }
    public Guid ProposalId { get; set; }
    public string BelegId { get; set; }

    /// <summary>
    /// Leaves BelegId out of the summary.
    /// </summary>
    public override string ToString()
    {
        return
            $"ProjectId: {ProjectId}, " +
            $"ProposalId: {ProposalId}";
    }
}

public class ImportProposalResult
{
    public bool Successful { get; set; }
    public string LogEntry { get; set; }
    public Exception Exception { get; set; }
    public string ErrorForErrorLog { get; set; }
}
