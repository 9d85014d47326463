/*
 * Returns CrmDataUpdateProperties plus lists of CrmObject components and CrmDocument documents;
 * each stays null until assigned.
 */
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CrmDataExportingReturnArgs
{
    public CrmDataUpdateProperties Properties { get; set; }
    public List<CrmObject> Components { get; set; }
    public List<CrmDocument> Documents { get; set; }
}
