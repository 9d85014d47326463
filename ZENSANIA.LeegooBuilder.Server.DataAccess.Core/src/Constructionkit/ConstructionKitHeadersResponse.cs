/*
 * Data-contract response that carries construction kit headers through the CoreResponse base, plus
 * an untyped OperationResult; that property has no DataMember attribute, so data-contract
 * serialization skips it.
 */
using System;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Core;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Generated;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit
{
    [global::System.Runtime.Serialization.DataContract]
    public class ConstructionKitHeadersResponse : CoreResponse<ConstructionKitHeaders>
    {
        public Object OperationResult { get; set; }
    }
}
