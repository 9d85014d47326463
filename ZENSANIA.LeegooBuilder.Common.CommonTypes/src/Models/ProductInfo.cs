/*
 * Models the product tree offered for selection. ProductInfo is one node with ids, level, parent
 * and image. ContainerProductInfo is a node tied to a container component that also carries
 * attribute values. ProductInfos holds a flat list of nodes under one master structure. Lookup by
 * id goes through the virtual RelevantInternalID, so a plain node is found by InternalElementID
 * and a container node by ComponentID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Images;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class ProductInfo
    {
        #region Fields & Properties

        [DataMember]
        public string CatalogueID { get; set; }

        [DataMember]
        public Guid? ConfiguratorVersionID { get; set; }

        [DataMember]
        public int CountExternalDocuments { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        [DataMember]
        public string ElementID { get; set; }

        [DataMember]
        public bool HasChildren { get; set; }

        [DataMember]
        public int? FavoriteSequentialNumber { get; set; }

        [DataMember]
        public ProductInfoType ProductInfoType { get; set; }


        [DataMember]
        public Guid? InfoDocumentID { get; set; }

        [DataMember]
        public Guid? InternalElementID { get; set; }

        [DataMember]
        public int Level { get; set; }

        [DataMember]
        public Guid? MasterStructureItemID { get; set; }

        [DataMember]
        public Guid? ProductImageID { get; set; }

        [DataMember]
        public ProductInfo Parent { get; set; }

        [DataMember]
        public Guid? ParentInternalElementID { get; set; }

        [DataMember]
        public Guid? ParentMasterStructureItemID { get; set; }

        [DataMember]
        public ImageContainer ProductImage { get; set; }
        #endregion

        #region ReadOnly Properties

        /// <summary>
        /// Null on the base class. ContainerProductInfo overrides it with its attribute summary.
        /// </summary>
        public virtual string AdditionalInfo => null;

        public string FullDescription
        {
            get
            {
                // Example: Description "Pump" and CatalogueID "P-100" give "Pump [P-100]". An
                // empty or null CatalogueID returns Description alone.
                if (!string.IsNullOrEmpty(CatalogueID))
                {
                    return Description + " [" + CatalogueID + "]";
                }
                return Description;
            }
        }

        public bool HasExternalDocuments
        {
            get
            {
                // With a ProductImage set, the threshold moves up by one: a count of 1 gives false
                // and 2 gives true. Without an image, any positive count gives true.
                if (ProductImage != null)
                {
                    return CountExternalDocuments > 1;
                }
                return CountExternalDocuments > 0;
            }
        }

        public bool HasSingleExternalDocument
        {
            get
            {
                // Mirrors HasExternalDocuments: the count must be exactly 2 with an image and
                // exactly 1 without.
                if (ProductImage != null)
                {
                    return CountExternalDocuments == 2;
                }
                return CountExternalDocuments == 1;
            }
        }

        public virtual bool IsDefault => ConfiguratorVersionID.HasValue;

        public bool IsFavorite => FavoriteSequentialNumber.HasValue;

        public bool IsMainProduct => Level == 1;

        public virtual Guid? RelevantInternalID => InternalElementID;


        #endregion

        #region Methods

        public override string ToString()
        {
            return Description;
        }

        /// <summary>
        /// Case-insensitive substring match against Description or CatalogueID. A null or empty
        /// filter matches every item. Example: text "pum" matches Description "Pump".
        /// </summary>
        public bool HasTextInDescription(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return true; // Wenn kein Filter gesetzt ist, Element anzeigen
            }

            return (!string.IsNullOrEmpty(Description) && Description.Contains(text, StringComparison.OrdinalIgnoreCase))
                || (!string.IsNullOrEmpty(CatalogueID) && CatalogueID.Contains(text, StringComparison.OrdinalIgnoreCase));
        }

        #endregion
    }
    [DataContract]
    public class ContainerProductAttributeInfo
    {
        [DataMember]
        public LogicAttributeType AttributeType { get; set; }

        [DataMember]
        public string Description { get; set; }

        #region ReadOnly Properties

        public bool IsNumericDataType
        {
            get
            {
                // Only Real and Integer count as numeric.
                return AttributeType == LogicAttributeType.Real || AttributeType == LogicAttributeType.Integer;
            }
        }

        #endregion

        #region Fields & Properties

        [DataMember]
        public string LocalizedAttributeValue { get; set; }

        [DataMember]
        public int SequentialNumber { get; set; }

        [DataMember]
        public int? Unit { get; set; }

        #endregion

        #region Methods

        public override string ToString()
        {
            // Produces "Description=Value" text, which AdditionalInfo joins for container
            // products.
            return Description + "=" + LocalizedAttributeValue;
        }

        #endregion
    }
    [DataContract]
    public class ContainerProductInfo : ProductInfo
    {
        [DataMember]
        public Guid? ComponentID { get; set; }

        [DataMember]
        public List<ContainerProductAttributeInfo> ContainerProductAttributeInfos { get; set; }

        #region ReadOnly Properties

        /// <summary>
        /// Joins each attribute's ToString with "|", for example "Width=20|Color=Red". An empty
        /// list gives an empty string and a null list gives null.
        /// </summary>
        public override string AdditionalInfo => ContainerProductAttributeInfos != null ? string.Join("|", ContainerProductAttributeInfos) : null;

        /// <summary>
        /// Container nodes never report IsDefault, even when ConfiguratorVersionID is set.
        /// </summary>
        public override bool IsDefault => false;
        public bool IsFromContainer => ComponentID.HasValue;

        /// <summary>
        /// Makes ProductInfos.FindProductInfoByInternalID match container nodes on ComponentID.
        /// </summary>
        public override Guid? RelevantInternalID => ComponentID;
        #endregion
    }

    [DataContract]
    public class ProductInfos
    {
        [DataMember]
        public Guid MasterStructureID { get; set; }

        [DataMember]
        public List<ProductInfo> ProductInfoItems { get; set; }

        public ProductInfos()
        {
            // Starts with an empty list, so a lookup on a newly constructed instance returns null
            // instead of throwing.
            ProductInfoItems = new List<ProductInfo>();
        }

        public ProductInfo FindProductInfoByInternalID(Guid? internalID)
        {
            if (!internalID.HasValue)
            {
                return null; // kann null sein, wenn das Container-Produkt oder dessen Eltern über das Containerlogik-Handling entfernt wurden
            }

            // Returns the first item in list order whose RelevantInternalID equals internalID, or
            // null when nothing matches. An item whose RelevantInternalID is null never matches
            // here.
            return ProductInfoItems.FirstOrDefault(item => item.RelevantInternalID == internalID);
        }
    }
}
