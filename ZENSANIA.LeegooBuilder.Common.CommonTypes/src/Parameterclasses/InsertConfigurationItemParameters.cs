using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    /// <summary>
    /// Request to insert a tree of configuration items relative to an existing item.
    /// </summary>
    [DataContract]
    public class InsertConfigurationItemParameters
    {
        /// <summary>
        /// Parameterless constructor kept for deserialization; unlike the full constructor it
        /// leaves CopySpecializedData at the enum's default value rather than All.
        /// </summary>
        public InsertConfigurationItemParameters()
        {
        }


        [DataMember]
        public TreeStructure<ConfigurationItem> ItemsToBeInserted { get; set; }

        /// <summary>
        /// Id of the existing item that InsertMode positions the new items against.
        /// </summary>
        [DataMember]
        public Guid ReferenceItemId { get; set; }

        [DataMember]
        public TreeStructureItemInsertMode InsertMode { get; set; }

        [DataMember]
        public ConfigurationItemOrigin Origin { get; set; }

        [DataMember]
        public bool DoNotInitialize { get; set; }

        [DataMember]
        /// <summary>
        /// sets a component check start at the beginning of the call inside all threads for automatic calculation,
        /// so every component which is avaiable at the server will be pricecalculated afterwards and comparation will run in parallel
        /// </summary>
        public bool StartInsertComponentCheck { get; set; }

        /// <summary>
        /// Defaults to false in the full constructor, so the origin is updated unless a caller sets
        /// this afterwards.
        /// </summary>
        [DataMember]
        public bool LeaveOriginUntouched { get; set; }

        [DataMember]
        public CopySpecialDataFlags CopySpecializedData { get; set; }

        /// <summary>
        /// Gets or sets the predicate which determines wheter the inserted
        /// items should be confirmed on the server. If set to null, no automatic
        /// confirmation will be performed.
        /// </summary>
        /// <remarks>
        /// Note that confirmation will change the ModifyingUser and possibly other things.
        /// </remarks>
        public Func<TreeStructureItem<ConfigurationItem>, bool> ConfirmConfigurationItemsPredicate { get; set; }
        
        /// <summary>
        /// Defaults copy all specialized data, skip no initialization, start no component check and
        /// confirm nothing, since a null predicate disables automatic confirmation. The predicate
        /// property is not a data member, so it is not serialized.
        /// </summary>
        public InsertConfigurationItemParameters(TreeStructure<ConfigurationItem> itemsToBeInserted, Guid referenceItemId, TreeStructureItemInsertMode insertMode, ConfigurationItemOrigin origin, bool doNotInitialize = false, bool startInsertComponentCheck = false, CopySpecialDataFlags copySpecializedData = CopySpecialDataFlags.All, Func<TreeStructureItem<ConfigurationItem>, bool> confirmConfigurationItemsPredicate = null)
        {
            this.ItemsToBeInserted = itemsToBeInserted;
            this.ReferenceItemId = referenceItemId;
            this.InsertMode = insertMode;
            this.Origin = origin;
            this.DoNotInitialize = doNotInitialize;
            this.StartInsertComponentCheck = startInsertComponentCheck;
            this.CopySpecializedData = copySpecializedData;
            LeaveOriginUntouched = false;
            ConfirmConfigurationItemsPredicate = confirmConfigurationItemsPredicate;
        }
    }
}
