/*
 * Serves product groups from the product groups repository, which each method gets from the
 * identity service, and limits them by the caller's product-group rights and the current user's
 * business field. Loading extended groups turns those rights into a filter that the repository
 * then applies. Creating a group takes a fresh item from the repository and stamps the business
 * field under the same rights rule. It then lets the program event service check the item, and
 * hands it out only if that check passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Versioning;
using ZENSANIA.DataTransfer;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway;
using ZENSANIA.LeegooBuilder.Server.CrmGateway;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ProductGroupsHelper = ZENSANIA.LeegooBuilder.Common.CommonTypes.ProductGroupsHelper;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ProductGroups;

[IsScriptRelevantAttribute()]
public class ProductGroupsService : ServiceBase, IProductGroupsService
{
    private readonly ILBUsersService LBUsersService;
    private readonly IServerValidator ServerValidator;
    private IProgramEventService ProgramEventService { get; }

    public ProductGroupsService(IProgramEventService programEventService, ILBUsersService lbUsersService,  IServerValidator serverValidator,   IIdentityService identityService) : base(identityService)
	{
        ProgramEventService = programEventService;
        this.LBUsersService = lbUsersService;
        ServerValidator = serverValidator;
	}

    /// <summary>
    /// Looked up again on every access, never cached; when there is no login user ID, Guid.Empty is
    /// passed instead.
    /// </summary>
    private LBUser CurrentLBUser => LBUsersService.GetLBUserForUserID(IdentityService.LoginUserID ?? Guid.Empty, false);


    [Obsolete("This method don't use anymore")]
    public BusinessFields LoadAsBusinessFields(string language) => IdentityService.Repository<IProductGroupsRepository>().LoadAsBusinessFields(language);

    public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups.ProductGroups GetProductGroups(string language) => IdentityService.Repository<IProductGroupsRepository>().GetProductGroups(language);
    /// <summary>
    /// Produces a filter with three possible shapes: unrestricted, limited to the user's business
    /// field, or left at its defaults when no branch matches.
    /// </summary>
    public ExtendedProductGroups LoadExtendedProductGroups()
    {
        var productGroupsUserRights = ServerValidator.GetProductGroupsUserRights();


        FilterProductGroup filterProductGroup = new FilterProductGroup();
        // AllProductGroups is tested first, so it wins even when LoadNoneBusinessField or
        // OwnBusifieldProductGroups are also present; for example, rights {AllProductGroups,
        // LoadNoneBusinessField} still give the unrestricted filter.
        if (productGroupsUserRights.Contains(ProductGroupsHelper.LoadProductGroupsUserRightEnums.AllProductGroups)) 
        {
            filterProductGroup.OwnEmpty = true;
            filterProductGroup.BusinessField = null;
        }
        else if(!productGroupsUserRights.Contains(ProductGroupsHelper.LoadProductGroupsUserRightEnums.LoadNoneBusinessField) && productGroupsUserRights.Contains(ProductGroupsHelper.LoadProductGroupsUserRightEnums.OwnBusifieldProductGroups))
        {
            // A user without a Person leaves BusinessField null here, but unlike the first branch
            // OwnEmpty stays unset.
            filterProductGroup.BusinessField = CurrentLBUser.Person?.BusinessField;
        }

        return IdentityService.Repository<IProductGroupsRepository>().GetExtendedProductGroupsWithFilter(filterProductGroup);
    }

    public SaveExtendedProductGroupResponse SaveProductGroup(ExtendedProductGroupItem item) => IdentityService.Repository<IProductGroupsRepository>().Save(item);

    public OperationResult NewProductGroup(out ExtendedProductGroupItem extendedProductGroupItem)
    {
        var newProductGroupItem = IdentityService.Repository<IProductGroupsRepository>().NewProductGroup();

        #region BusinessField Filter Setup
        List<Enum> productGroupsUserRights = ServerValidator.GetProductGroupsUserRights();
        // Same condition as in LoadExtendedProductGroups but without the AllProductGroups test, so
        // a user holding both AllProductGroups and OwnBusifieldProductGroups still gets their
        // business field stamped on the new item.
        if(!productGroupsUserRights.Contains(ProductGroupsHelper.LoadProductGroupsUserRightEnums.LoadNoneBusinessField) && productGroupsUserRights.Contains(ProductGroupsHelper.LoadProductGroupsUserRightEnums.OwnBusifieldProductGroups))
        {
            ((ProductGroupItem)newProductGroupItem).BusinessField = CurrentLBUser.Person?.BusinessField;
        }
        #endregion

        // The out parameter must be assigned on every path; null tells callers that creation
        // failed.
        extendedProductGroupItem = null;

        var asExecutedProductGroup = ProgramEventService.CreateNewProductGroup(
            new CreateNewProductGroupArgs(newProductGroupItem)
            , out CreateNewProductGroupReturnArgs createNewProductGroupReturnArgs);

        // Handler errors are checked before CanCreate, so an error message from the event run
        // takes precedence over a refusal.
        if (asExecutedProductGroup.HasErrors)
        {
            return new OperationResult(false, asExecutedProductGroup.ErrorMessage, null, null, null);
        }
        if (!createNewProductGroupReturnArgs.CanCreate)
        {
            return new OperationResult(false, createNewProductGroupReturnArgs.ErrorMessage, null, null, null);
        }
        // Reached only when the event ran without errors and allowed creation.
        extendedProductGroupItem = newProductGroupItem;
        return new OperationResult();
    }
}
