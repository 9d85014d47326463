/*
 * Bundles view column definitions, the row data objects and a proposal id into one data contract,
 * so the serializer includes all three fields together.
 */
using System;
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using System.Runtime.Serialization;
using System.Text.Json;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    [DataContract]
    [IsScriptRelevant]
    public class CalculationData
    {
        [DataMember]
        public IEnumerable<ViewColumnDefinition> Columns;
        [DataMember]
        public IList<RowDataObject> RowDataObjects;
        [DataMember]
        public Guid ProposalId;
    }
}
