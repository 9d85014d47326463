/*
 * Defines a publish-subscribe event whose subscribers receive a
 * BusinessLayerConfiguratorLogicChangedEventArgs payload.
 */
using PrismCompatibility;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance.Contracts
{
    internal class BusinessLayerConfiguratorLogicChangedEvent : PubSubEvent<BusinessLayerConfiguratorLogicChangedEventArgs>
    {
    }
}
