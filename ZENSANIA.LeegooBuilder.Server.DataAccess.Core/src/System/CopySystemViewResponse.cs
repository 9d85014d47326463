/*
 * Data contracts for copying a system view. The response type carries SystemViews through the
 * generic CoreResponse base. A separate error tag carries a single flag back to the caller.
 */
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entities;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Core;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Core.DefinitionDatabase;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.KnowledgeBase;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Shared;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Technology;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.TenantFilter;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Translation;
// using ZENSANIA.Shared.DataTransfer;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    [DataContract]
    public class CopySystemViewResponse : CoreResponse<SystemViews>
    {
    }

    [DataContract]
    public class CopySystemViewErrorInfoTag
    {
        /// <summary>
        /// This is the tag's only data member, so it is the only value the tag sends. It stays
        /// false unless someone sets it.
        /// </summary>
        [DataMember]
        public bool SystemViewWithThisNameAlreadyExist { get; set; }
    }
}
