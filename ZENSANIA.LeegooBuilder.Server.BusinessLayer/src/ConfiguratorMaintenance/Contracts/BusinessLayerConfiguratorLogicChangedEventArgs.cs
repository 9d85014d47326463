/*
 * Carries the user ID, the configurator version and the client refresh modes for one configurator
 * logic change, all set once in the constructor and read-only afterwards.
 */
using System;
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance.Contracts
{
    ///<summary>
    /// This class describes kind of model changes around configurator logic
    ///</summary>
    public class BusinessLayerConfiguratorLogicChangedEventArgs
    {
        /// <summary>
        /// Holds the caller's sequence by reference, so each read of the string form enumerates it
        /// again and joins each mode's ToString text with a pipe; two modes X and Y give "X|Y".
        /// </summary>
        private readonly IEnumerable<ClientConfiguratorLogicRefreshMode> _clientConfiguratorLogicRefreshModes;

        /// <summary>
        /// Constructor
        /// </summary>
        public BusinessLayerConfiguratorLogicChangedEventArgs(Guid userId, ConfiguratorVersionItem configuratorVersionItem, IEnumerable<ClientConfiguratorLogicRefreshMode> clientConfiguratorLogicRefreshModes)
        {
            UserId = userId;
            ConfiguratorVersionItem = configuratorVersionItem;
            // Null is not checked here, and a null sequence makes string.Join throw when the
            // joined string is read.
            _clientConfiguratorLogicRefreshModes = clientConfiguratorLogicRefreshModes;
        }

        public Guid UserId { get; }

        public ConfiguratorVersionItem ConfiguratorVersionItem { get; }

        ///<summary>
        /// Adjustment kind
        ///</summary>
        public IEnumerable<ClientConfiguratorLogicRefreshMode> ClientConfiguratorLogicRefreshModes { get { return _clientConfiguratorLogicRefreshModes; } }

        ///<summary>
        /// Adjustment kind
        ///</summary>
        public string ClientConfiguratorLogicRefreshModesAsString { get { return string.Join("|", _clientConfiguratorLogicRefreshModes); } }
    }
}
