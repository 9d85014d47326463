using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    /// <summary>
    /// Request to replace an existing configuration item with a tree of new items.
    /// </summary>
    [DataContract]
    public class ReplaceConfigurationItemParameters
    {
        /// <summary>
        /// Parameterless constructor kept for deserialization.
        /// </summary>
        public ReplaceConfigurationItemParameters()
        {
        }

        [DataMember]
        public TreeStructure<ConfigurationItem> ItemsToBeInserted { get; set; }

        /// <summary>
        /// Derived from ReferenceItem and not serialized; throws if ReferenceItem is null.
        /// </summary>
        public Guid ReferenceItemId
        {
            get
            {
                return this.ReferenceItem.Value.ComponentID;
            }
        }

        [DataMember]
        public TreeStructureItem<ConfigurationItem> ReferenceItem { get; set; }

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

        [DataMember]
        public bool LeaveOriginUntouched { get; set; }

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
        /// Defaults to false in the full constructor.
        /// </summary>
        [DataMember]
        public bool DeleteSource { get; set; }
        
        /// <summary>
        /// Defaults to false in the full constructor.
        /// </summary>
        [DataMember]
        public bool PersistSubComponents { get; set; }
        
        /// <summary>
        /// Sets DeleteSource, PersistSubComponents and LeaveOriginUntouched to false; a null
        /// predicate means no automatic confirmation. The predicate is not serialized.
        /// </summary>
        public ReplaceConfigurationItemParameters(TreeStructure<ConfigurationItem> itemsToBeInserted, TreeStructureItem<ConfigurationItem> referenceItem,ConfigurationItemOrigin origin, bool doNotInitialize = false, bool startInsertComponentCheck = false, Func<TreeStructureItem<ConfigurationItem>, bool> confirmConfigurationItemsPredicate = null)
        {
            this.ItemsToBeInserted = itemsToBeInserted;
            this.ReferenceItem = referenceItem;
            this.Origin = origin;
            this.DoNotInitialize = doNotInitialize;
            this.StartInsertComponentCheck = startInsertComponentCheck;
            LeaveOriginUntouched = false;
            DeleteSource = false;
            PersistSubComponents = false;
            ConfirmConfigurationItemsPredicate = confirmConfigurationItemsPredicate;
        }
    }
}
