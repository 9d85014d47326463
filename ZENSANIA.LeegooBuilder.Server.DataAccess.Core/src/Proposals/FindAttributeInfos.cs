/*
 * Serializable observable list of FindAttributeInfo entries that raises change notifications when
 * items are added or removed.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    using global::System.Collections.ObjectModel;
    using global::System.Runtime.Serialization;

    [CollectionDataContract]
    public class FindAttributeInfos : ObservableCollection<FindAttributeInfo>
    {

    }
}
