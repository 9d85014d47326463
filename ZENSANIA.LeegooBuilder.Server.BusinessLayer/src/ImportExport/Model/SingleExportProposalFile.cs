/*
 * Holds one named proposal export as separate proposal and user DataSets.
 */
using System.Data;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport.Model
{
    public class SingleExportProposalFile
    {
        public string Name { get; set; }
        public DataSet ProposalData { get; set; }
        public DataSet UserData { get; set; }
    }
}
