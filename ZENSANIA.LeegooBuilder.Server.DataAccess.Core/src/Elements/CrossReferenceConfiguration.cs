/*
 * Carries the details of one cross reference as a serializable data contract: a project name, a
 * proposal name, the proposal's internal Guid and an optional reference date. The class has no
 * behaviour of its own.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using System;
using System.Text.Encodings.Web;
using System.Text.Unicode;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
    using global::System;
    using global::System.ComponentModel;
    using global::System.Data;
    using global::System.Diagnostics;
    using global::System.Linq;
    using global::System.Runtime.Serialization;
    using global::System.Collections.Generic;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;

    [DataContract]
    public class CrossReferenceConfiguration
    {
        [DataMember]
        public string ProjectName { get; set; }

        [DataMember]
        public string ProposalName { get; set; }

        [DataMember]
        public Guid InternalProposalId { get; set; }

        /// <summary>
        /// The date is nullable, so a configuration can be sent without one; like the other three
        /// members, it is part of the data contract.
        /// </summary>
        [DataMember]
        public DateTime? ReferenceDate { get; set; }
    }
}
