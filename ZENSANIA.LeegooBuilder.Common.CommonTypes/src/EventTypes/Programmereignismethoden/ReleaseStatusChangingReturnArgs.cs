/*
 * Script answer to a release status change: CanChange starts true, so a handler that sets nothing
 * leaves it true, and RejectMessage starts null.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    [IsScriptRelevant]
    [Serializable]
    public class ReleaseStatusChangingReturnArgs
    {
        [DataMember]
        public string RejectMessage { get; set; }

        [DataMember]
        public bool CanChange { get; set; } = true;

        public ReleaseStatusChangingReturnArgs()
        {
        }
    }
}
