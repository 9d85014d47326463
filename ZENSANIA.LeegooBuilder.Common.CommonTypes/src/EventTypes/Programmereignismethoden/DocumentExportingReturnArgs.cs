/*
 * Returns a DocumentName and an EnforceDocumentName flag; both keep their defaults, null and
 * false, until set.
 */
using System;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

[Serializable]
[IsScriptRelevant]
public class DocumentExportingReturnArgs
{
    [DataMember]
    public string DocumentName { get; set; }

    [DataMember]
    public bool EnforceDocumentName { get; set; }
}
