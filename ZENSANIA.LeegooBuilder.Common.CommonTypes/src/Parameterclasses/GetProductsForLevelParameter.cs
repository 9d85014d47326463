/*
 * Carries a request for product infos on one level, identified by a nullable parent ID, with
 * language, query settings, a favorites flag and a search string. A result type pairs the queried
 * product list with the parent product info; both are ordered data contracts.
 */
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.DataTransfer.Interface;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public class GetProductsForLevelArgs : IDataAdapterRequest<Models.ProductInfo>
    {
        [DataMember(Order = 10)]
        public string Language { get; set; } = "en-GB";

        [DataMember(Order = 20)]
        public Guid? ParentID { get; set; }

        [DataMember(Order =30)]
        public QuerySettings QuerySettings { get; set; }

        [DataMember(Order = 40)]
        public bool IncludeDocumentIDs { get; set; }

        /// <summary>
        /// IncludeParent has a private setter, so besides the serializer only the constructor can set it; the parameterless
        /// constructor leaves it false, while the other constructor defaults it to true.
        /// </summary>
        [DataMember(Order = 50)]
        public bool IncludeParent { get; private set; }

        [DataMember(Order = 60)]
        public bool OnlyFavorites { get; set; }

        [DataMember(Order = 70)]
        public string SearchString { get; set; }

        /// <summary>
        /// A null parentId leaves ParentID unset. OnlyFavorites and SearchString stay false and
        /// null and must be set afterwards.
        /// </summary>
        public GetProductsForLevelArgs(string language, Guid? parentId = null, bool includeParent = true, bool includeDocumentIDs = false)
        {
            Language = language;
            ParentID = parentId;
            IncludeParent = includeParent;
            IncludeDocumentIDs = includeDocumentIDs;
        }

        public GetProductsForLevelArgs()
        {
        }
    }

    [DataContract]
    public class GetProductsForLevelResult
    {
        /// <summary>
        /// Stores both references as given; either may be null.
        /// </summary>
        public GetProductsForLevelResult(ApplyQueryResult<List<Models.ProductInfo>> data, Models.ProductInfo parent)
        {
            this.Data = data;
            this.Parent = parent;
        }

        public GetProductsForLevelResult()
        {
        }

        [DataMember(Order = 10)]
        public ApplyQueryResult<List<Models.ProductInfo>> Data { get; set; }

        [DataMember(Order = 20)]
        public Models.ProductInfo Parent { get; set; }
    }
}
