/*
 * Identifies the document to regenerate and the proposal it belongs to.
 */
using System;
using System.Runtime.Serialization;
using System.Threading;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters
{
    [DataContract]
    public class RegenerateDocumentArgs
    {
        [DataMember(Order = 10)]
        public Guid DocumentID { get; set; }

        [DataMember(Order = 20)]
        public Guid ProposalID { get; set; }

        /// <summary>
        /// The token is not serialized, so a received instance holds default(CancellationToken),
        /// which can never be cancelled.
        /// </summary>
        [IgnoreDataMember]
        public CancellationToken CancellationToken { get; set; }
    }
}
