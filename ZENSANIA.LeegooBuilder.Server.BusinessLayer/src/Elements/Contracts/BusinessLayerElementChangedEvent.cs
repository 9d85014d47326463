/*
 * Publish/subscribe event that carries BusinessLayerElementChangedEventArgs for element changes.
 */
using PrismCompatibility;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Elements.Contracts;

internal class BusinessLayerElementChangedEvent : PubSubEvent<BusinessLayerElementChangedEventArgs>
{
}
