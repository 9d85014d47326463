/*
 * Carries a proposal export's outcome: success and cancel flags plus the exported DataSet, with a
 * one-line ToString summary.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class ExportProposalResultArgs
{
    /// <summary>
    /// Starts true, so a result counts as successful unless a handler sets it false.
    /// </summary>
    public bool ExportSuccessful { get; set; } = true;
    public bool ExportCanceled { get; set; }

    public System.Data.DataSet ExportData { get; set; }

    public override string ToString()
    {
        return
            $"ExportSuccessful = {ExportSuccessful}, " +
            $"ExportCanceled = {ExportCanceled}, " +
            $"ExportData.Tables.Count = {ExportData?.Tables.Count}";
    }
}
