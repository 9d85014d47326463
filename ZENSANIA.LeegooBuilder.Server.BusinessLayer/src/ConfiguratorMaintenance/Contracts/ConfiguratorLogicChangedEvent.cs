/*
 * Declares a Prism pub/sub event and its payload, which names the user and session behind a change
 * to configurator logic, the configurator version concerned, and the client refresh modes that
 * apply. The payload is filled once through its constructor and exposes only getters, so
 * subscribers cannot alter what a publisher sent. The refresh modes are also offered as one joined
 * string.
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance.Contracts
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Prism.Events;

    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;

    /// <summary>
    /// Internal, so code outside this assembly cannot name this event type to publish or subscribe
    /// through an event aggregator.
    /// </summary>
    internal class ConfiguratorLogicChangedEvent : PubSubEvent<ConfiguratorLogicChangedEventArgs>
    {
    }

    public class ConfiguratorLogicChangedEventArgs
    {
        private readonly Guid _userId;

        private readonly string _sessionId;

        private readonly ConfiguratorVersionItem _configuratorVersionItem;

        private readonly IEnumerable<ClientConfiguratorLogicRefreshMode> _clientConfiguratorLogicRefreshModes;

        public Guid UserId
        {
            get { return _userId; }
        }

        public string SessionId
        {
            get { return _sessionId; }
        }

        public ConfiguratorVersionItem ConfiguratorVersionItem
        {
            get { return _configuratorVersionItem; }
        }

        public IEnumerable<ClientConfiguratorLogicRefreshMode> ClientConfiguratorLogicRefreshModes
        {
            get { return _clientConfiguratorLogicRefreshModes; }
        }

        /// <summary>
        /// Joins the ToString value of each mode with '|'; two modes A and B give "A|B", and an
        /// empty sequence gives an empty string. The sequence is enumerated again on every read.
        /// </summary>
        public string ClientConfiguratorLogicRefreshModesAsString
        {
            get { return string.Join("|", _clientConfiguratorLogicRefreshModes); }
        }

        /// <summary>
        /// The refresh-mode sequence is stored as given, so a lazy query is evaluated each time a
        /// subscriber enumerates it.
        /// </summary>
        public ConfiguratorLogicChangedEventArgs(Guid userId, string sessionId, ConfiguratorVersionItem configuratorVersionItem, IEnumerable<ClientConfiguratorLogicRefreshMode> clientConfiguratorLogicRefreshModes)
        {
            _userId = userId;
            _configuratorVersionItem = configuratorVersionItem;
            _sessionId = sessionId;
            _clientConfiguratorLogicRefreshModes = clientConfiguratorLogicRefreshModes;
        }

    }
}
