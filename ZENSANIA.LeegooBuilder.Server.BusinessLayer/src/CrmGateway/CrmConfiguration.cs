/*
 * Holds one CRM gateway client together with its imported CRM data model, its local data model and
 * its settings, backed by an optional caching service passed to the constructor. Each data
 * property loads lazily: first the field, then the cache entry keyed by the property's name, then
 * a new empty instance. The imported CRM model lives in the cache's GlobalData, while the local
 * model and the settings live in SessionData. Setting a non-null value writes it through to the
 * same cache store.
 */
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway
{
    public partial class CrmConfiguration
    {
        private readonly ICachingService _cachingService;
        private TreeStructure<CrmGatewayImportDataItem> _crmGatewayCrmDataModel;
        private TreeStructure<CrmGatewayLeegooBuilderDataItem> _localGatewayCrmDataModel;
        private CrmGatewaySettings _settings;

        public ICrmGatewayClient Client { get; set; }

        public TreeStructure<CrmGatewayImportDataItem> CrmGatewayCrmDataModel
        {
            // A fresh instance built on a cache miss is kept in the field but not stored in the
            // cache, and with no caching service every instance starts empty.
            get { return _crmGatewayCrmDataModel ?? (_crmGatewayCrmDataModel = _cachingService?.GlobalData.Get<TreeStructure<CrmGatewayImportDataItem>>
                (nameof(CrmGatewayCrmDataModel), default) ?? new TreeStructure<CrmGatewayImportDataItem>()); }
            // Setting null only clears the field and leaves the cache entry in place, so the next
            // get reloads the cached model.
            set { _crmGatewayCrmDataModel = value; 
                if (_crmGatewayCrmDataModel != null)
                { _cachingService?.GlobalData.Store(nameof(CrmGatewayCrmDataModel), _crmGatewayCrmDataModel); }
            }
        }

        public TreeStructure<CrmGatewayLeegooBuilderDataItem> LocalGatewayCrmDataModel
        {
            // Same lazy pattern, but read from SessionData, so this model and Settings are kept
            // per session.
            get { return _localGatewayCrmDataModel ?? (_localGatewayCrmDataModel = _cachingService?.SessionData.Get<TreeStructure<CrmGatewayLeegooBuilderDataItem>>
                (nameof(LocalGatewayCrmDataModel), default) ?? new TreeStructure<CrmGatewayLeegooBuilderDataItem>()); }
            set { _localGatewayCrmDataModel = value;
                if (_localGatewayCrmDataModel != null)
                { _cachingService?.SessionData.Store(nameof(LocalGatewayCrmDataModel), _localGatewayCrmDataModel); }
            }
        }

        public CrmGatewaySettings Settings
        {
            get { return _settings ?? (_settings = _cachingService?.SessionData.Get<CrmGatewaySettings>(nameof(Settings), default) ?? new CrmGatewaySettings()); }
            set { _settings = value;
                if (_settings != null)
                { _cachingService?.SessionData.Store(nameof(Settings), _settings); }
            }
        }

        public CrmConfiguration(ICachingService cachingService)
        {
            _cachingService = cachingService;
        }
    }
}
