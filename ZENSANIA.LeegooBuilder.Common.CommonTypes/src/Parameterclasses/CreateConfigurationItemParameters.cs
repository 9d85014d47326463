/*
 * Carries the data for creating a configuration item as a data contract: an element ID, a
 * reference item ID and an insert mode, plus three boolean switches, an optional element object
 * and a nullable origin. Every member is a DataMember, so all of them travel when serialized.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public class CreateConfigurationItemParameters
    {
        /// <summary>
        /// Leaves every member at its default: Guid.Empty for both IDs, the enum's zero value for
        /// InsertMode, false for the flags and null for Element and Origin.
        /// </summary>
        public CreateConfigurationItemParameters()
        { }

        [DataMember]
        public Guid InternalElementID { get; set; }

        [DataMember]
        public Guid ReferenceItemID { get; set; }

        [DataMember]
        public TreeStructureItemInsertMode InsertMode { get; set; }

        [DataMember]
        public bool DoNotStartElementScript { get; set; }

        [DataMember]
        public bool StartInsertComponentCheck { get; set; }

        [DataMember]
        public bool DoNotSaveConfiguration { get; set; }

        [DataMember]
        public Element Element { get; set; }

        /// <summary>
        /// Null means no origin was given; the three-argument constructor always leaves it null.
        /// </summary>
        [DataMember]
        public int? Origin { get; set; }

        /// <summary>
        /// Sets only the placement values. The explicit false and null assignments below match the
        /// defaults, so the result equals the empty constructor followed by setting the three
        /// placement properties.
        /// </summary>
        public CreateConfigurationItemParameters(Guid internalElementID, Guid referenceItemID, TreeStructureItemInsertMode insertMode)
        {
            this.InternalElementID = internalElementID;
            this.ReferenceItemID = referenceItemID;
            this.InsertMode = insertMode;
            this.DoNotStartElementScript = false;
            this.StartInsertComponentCheck = false;
            this.DoNotSaveConfiguration = false;
            this.Element = null;
            this.Origin = null;
        }
    }
}
