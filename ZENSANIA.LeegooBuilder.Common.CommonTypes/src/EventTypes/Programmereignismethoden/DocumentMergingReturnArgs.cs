/*
 * Returns Cancel and Skip flags, both false by default, and an optional Reason text, serialized in
 * that order by DataMember Order.
 */
using System;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

[Serializable]
[DataContract]
[IsScriptRelevant]
public class DocumentMergingReturnArgs
{
    [DataMember(Order = 10)]
    public bool Cancel { get; set; }

    [DataMember(Order = 20)]
    public bool Skip { get; set; }

    [DataMember(Order = 30)]
    public string Reason { get; set; }
}
