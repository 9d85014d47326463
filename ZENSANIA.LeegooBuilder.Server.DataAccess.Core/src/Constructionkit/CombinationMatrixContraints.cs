/*
 * Keeps combination-matrix constraints in a lazily created Items list, which is the serialized
 * data member. It looks them up by construction kit item or by item Guid, matching each
 * constraint's ComponentIdDependent. Although the class derives from List, both indexers read and
 * write only Items and never the inherited list.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit
{
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;

    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Runtime.Serialization;

    /// <summary>
    /// The CombinationMatrixContraint statndlone collection 
    /// </summary>
    [global::System.Serializable]
    [DataContract]
    public class CombinationMatrixContraints : List<CombinationMatrixConstraint> 
    {

        private List<CombinationMatrixConstraint> _items;



        [DataMember]
        public List<CombinationMatrixConstraint> Items
        {
            get
            {
                // Items is created on first read, so callers never see null here.
                return this._items ?? (this._items = new List<CombinationMatrixConstraint>());
            }
        }

        public CombinationMatrixConstraint this [ConstructionKitItem ckItem] {
            get
            {
                if (ckItem == null)
                    return null;
                if(Items == null)
                    return null;
                // Returns the first match only, so if several constraints share a
                // ComponentIdDependent, the later ones cannot be reached through this indexer.
                return Items.FirstOrDefault(item => item.ComponentIdDependent.Equals(ckItem.MasterStructureItemID));
                
            }
            set
            {
                var item = Items.FirstOrDefault(item => item.ComponentIdDependent.Equals(ckItem.MasterStructureItemID));
                if(item == null)
                {
                    // A missing constraint is created only when the kit item has a
                    // MasterStructureID. It starts as Default, and its ComponentId, not
                    // ComponentIdDependent, is set from the item.
                    if (ckItem!=null&& ckItem.MasterStructureID.HasValue)
                    {
                        item = new CombinationMatrixConstraint()
                        { ConstructionKitId = ckItem.MasterStructureID.Value,
                            ComponentId = ckItem.MasterStructureItemID,
                            Value = CombinationMatrixConstraintValue.Default,
                        };
                        Items.Add(item);
                    }
                }
                // Only the Value of the assigned constraint is copied into the stored one; the
                // assigned object itself is never added.
                if (item != null)
                    item.Value = value.Value;
            }
        }

        public CombinationMatrixConstraint this [global::System.Guid ckItemId] {
            get
            {
                if (Items == null)
                    return null;
                return Items.FirstOrDefault(item => item.ComponentIdDependent.Equals(ckItemId));
            }
        }

    }
}
