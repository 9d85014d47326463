/*
 * Serializable observable list of FindAttributeValueInfo entries;
 * FindAttributeInfo.AttributeValues holds one of these for each attribute.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    using global::System.Collections.ObjectModel;
    using global::System.Runtime.Serialization;

    [CollectionDataContract]
    public class FindAttributeValueInfos : ObservableCollection<FindAttributeValueInfo>
    {

    }
}
