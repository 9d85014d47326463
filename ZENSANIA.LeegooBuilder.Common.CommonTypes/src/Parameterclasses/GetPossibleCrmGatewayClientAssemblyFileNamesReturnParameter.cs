/*
 * Builds a list of CRM gateway client assembly details, each pairing a CRM system with a file
 * name.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    public class GetPossibleCrmGatewayClientAssemblyFileNamesReturnParameter : List<CrmGatewayClientAssemblyDetail>
    {
        /// <summary>
        /// Creates one detail and appends it, so entries keep the order of calls; duplicates are
        /// not checked.
        /// </summary>
        public void AddItem(CrmSystem crmSystem, string fileName)
        {
            CrmGatewayClientAssemblyDetail ourItem = new CrmGatewayClientAssemblyDetail();
            ourItem.CrmSystem = crmSystem;
            ourItem.FileName = fileName;

            this.Add(ourItem);
        }
    }

    public class CrmGatewayClientAssemblyDetail
    {
        public CrmSystem CrmSystem { get; set; }

        public string FileName { get; set; }
    }
}
