/*
 * Creates the proposal index adapter for the grid and returns it wrapped in a Result. The
 * constructor is private, so CreateAdapterAsync is the only way to get an instance. It stores the
 * view parameter on the adapter. The adapter starts with an empty SyncFusionIndexData that has no
 * master entries, and its callers read or fill that data through the property.
 */
using System;
using System.Threading.Tasks;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.CustomTools;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals.SyncFusionIndexAdapter
{
    /// <summary>Builds the proposal index for the grid; holds the view parameters and the index data it collects.</summary>
    public class ProposalIndexAdapter
    {
        /// <summary>
        /// Private so that adapters come only from CreateAdapterAsync, already wrapped in a Result.
        /// </summary>
        private ProposalIndexAdapter(ProjectAndProposalViewOptionalCustomScriptParameters parameter)
        {
            Parameter = parameter;
        }

        public ProjectAndProposalViewOptionalCustomScriptParameters Parameter { get; }

        /// <summary>
        /// Created together with the adapter; the property has no setter, so the reference never
        /// changes, though its Master list can still be filled.
        /// </summary>
        public SyncFusionIndexData SyncFusionIndexData { get; } = new SyncFusionIndexData();

        public static Task<Result<ProposalIndexAdapter>> CreateAdapterAsync(
            IConfigurationService configurationService, IProductService productService, IConstructionKitService constructionKitService,
            IComplementTableService complementTableService, IClassificationService classificationService, IProjectService projectService,
            IProposalService proposalService, ICurrencyService currencyService, ILocalAttributesService localAttributesService,
            ICustomDefinitionsService customDefinitionsService, IUserExportSettingsService userExportSettingsService,
            IClientCommunicationService clientCommunicationService, IDynamicEntitiesService dynamicEntitiesService,
            ILeaveListService leaveListService, ISalesMarketingProgramService salesMarketingProgramService,
            ISysProfileService sysProfileService, ILBUsersService lbUsersService, CrmGatewayService crmGatewayService,
            ProjectAndProposalViewOptionalCustomScriptParameters parameter)
        {
            // The result task is already completed when it is returned, and nothing inside runs
            // asynchronously.
            try
            {
                // On success the adapter, holding only the parameter, comes back as Ok.
                return Task.FromResult<Result<ProposalIndexAdapter>>(new Ok<ProposalIndexAdapter>(new ProposalIndexAdapter(parameter)));
            }
            catch (Exception e)
            {
                // An exception while constructing the adapter is returned as an Error result
                // instead of being thrown to the caller.
                return Task.FromResult<Result<ProposalIndexAdapter>>(new Error<ProposalIndexAdapter>(e));
            }
        }
    }
}
