/*
 * Pub/sub event whose payload is BusinessLayerConstructionKitChangedEventArgs; it adds nothing to
 * its base.
 */
using PrismCompatibility;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConstructionKit.Contracts;

class BusinessLayerConstructionKitChangedEvent : PubSubEvent<BusinessLayerConstructionKitChangedEventArgs>
{

}
