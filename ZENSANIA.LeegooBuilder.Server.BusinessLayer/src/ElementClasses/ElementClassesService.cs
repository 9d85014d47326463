/*
 * Serves element classes to callers and keeps the full class set in the global cache under the key
 * "ElementClasses". Saves, deletes, creations and copies drop that entry, so the next
 * LoadElementClasses call reads from the repository again. All reads and writes go through the
 * IElementClassesRepository obtained from the identity service. Deletion first runs the server
 * validator and stops with a DeleteElementClassItemException wrapped in a CoreErrorInfo if the
 * prerequisites fail. Creation and copying pass each new class to the CreateNewElementClass
 * program event, whose script can veto it, and report a script error or veto as a failed
 * OperationResult.
 */
using System;
using System.Collections.Generic;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.ElementClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ElementClasses
{
    [IsScriptRelevant]
    public class ElementClassesService : ServiceBase, IElementClassesService
    {
        private readonly IServerValidator _serverValidator;
        /// <summary>
        /// Shared global cache; all cache access in this class uses the single key
        /// "ElementClasses".
        /// </summary>
        private readonly ICachingService _cachingService;
        /// <summary>
        /// Runs the customer CreateNewElementClass script for newly created and copied classes.
        /// </summary>
        private IProgramEventService ProgramEventService { get; }

        public ElementClassesService(
            IServerValidator serverValidator,
            IProgramEventService programEventService,
            IIdentityService identityService,
            ICachingService cachingService
            )
            : base(identityService)
        {
            _serverValidator = serverValidator;
            ProgramEventService = programEventService;
            _cachingService = cachingService;
        }

        /// <summary>
        /// Returns the cached class set when present and extendedLoading is false; an extended
        /// load always reads from the repository.
        /// </summary>
        public DataAccess.Core.ElementClasses.ElementClasses LoadElementClasses(bool extendedLoading = false)
        {
            var result = _cachingService.GlobalData.Get<DataAccess.Core.ElementClasses.ElementClasses>("ElementClasses");
            if (result != null && !extendedLoading)
            {
                return result;
            }

            // An extended load also overwrites the cached entry, so a later plain call returns
            // this extended set until the cache is cleared.
            result = IdentityService.Repository<IElementClassesRepository>().LoadElementClasses(extendedLoading);
            _cachingService.GlobalData.Store("ElementClasses", result);

            return result;
        }

        public CoreErrorInfo Save(DataAccess.Core.ElementClasses.ElementClasses classItems, IList<AttributeDefinitionItem> attrItems)
        {
            // clear cache
            _cachingService.GlobalData.Clear("ElementClasses");

            // The cache is cleared before the repository call, so the entry is dropped even when
            // the save reports an error and the next load rereads.
            return IdentityService.Repository<IElementClassesRepository>().Save(classItems, attrItems);
        }

        public CoreErrorInfo Save(ElementClassItem elementClassItem)
        {
            // clear cache
            _cachingService.GlobalData.Clear("ElementClasses");

            return IdentityService.Repository<IElementClassesRepository>().Save(elementClassItem);
        }

        public CoreErrorInfo DeleteElementClass(Guid internalClassificationID, DeleteByPrimaryKeySettings settings)
        {
            // When the prerequisites fail, the validator's error details go into Tag and the cache
            // is left untouched.
            if (!_serverValidator.ValidatePrerequisitesDeleteElementClassItem(internalClassificationID, out var errorInfo))
            {
                var exception = new DeleteElementClassItemException();

                return new CoreErrorInfo(exception)
                {
                    Tag = errorInfo
                };
            }

            // clear cache
            _cachingService.GlobalData.Clear("ElementClasses");

            return IdentityService.Repository<IElementClassesRepository>().DeleteByPrimaryKey(internalClassificationID, settings);
        }

        public OperationResult NewElementClassItem(out ElementClassItem elementClassItem)
        {
            var item = IdentityService.Repository<IElementClassesRepository>().NewElementClassItem();
            // The out parameter is set before the script runs, so the caller receives the new item
            // even when the returned result reports failure.
            elementClassItem = item;

            // call script to allow customer to define custom logic e.g. create attribute definition
            var result = ProgramEventService.CreateNewElementClass(new CreateNewElementClassArgs(item), out var createNewElementClassReturnArgs);

            // A script error is checked before the veto flag, and either one returns early without
            // clearing the cache.
            if (result.HasErrors)
            {
                return new OperationResult(false, result.ErrorMessage);
            }

            if (!createNewElementClassReturnArgs.CanCreate)
            {
                return new OperationResult(false, createNewElementClassReturnArgs.ErrorMessage);
            }

            // reset cache
            _cachingService.GlobalData.Clear("ElementClasses");

            return new OperationResult();
        }

        public CoreErrorInfo Save(IEnumerable<ElementClassItem> items)
        {
            // clear cache
            _cachingService.GlobalData.Clear("ElementClasses");

            return IdentityService.Repository<IElementClassesRepository>().Save(items);
        }

        public ElementClassItemResponse Copy(Guid copyFromClassificationID, string description, string language)
        {
            var repository = IdentityService.Repository<IElementClassesRepository>();

            var response = repository.Copy(copyFromClassificationID, description, language);

            // The repository response's ObjectData is expected to hold a List<ElementClassItem>;
            // the null-forgiving operator below relies on that.
            var newClassItems = response.ObjectData as List<ElementClassItem>;

            // The result starts as success, and the loop can only replace it with a failure, never
            // restore success. If several items fail, the last failure's message is kept.
            response.OperationResult = new OperationResult
            {
                Successful = true
            };

            newClassItems!.ForEach((item) =>
            {
                // call script to allow customer to define custom logic e.g. create attribute definition
                var result = ProgramEventService.CreateNewElementClass(new CreateNewElementClassArgs(item), out var createNewElementClassReturnArgs);

                if (result.HasErrors)
                {
                    response.OperationResult = new OperationResult(false, result.ErrorMessage);
                    // Returning from the lambda only skips the veto check for this item; ForEach
                    // goes on with the next copied class.
                    return;
                }

                if (!createNewElementClassReturnArgs.CanCreate)
                {
                    response.OperationResult = new OperationResult(false, createNewElementClassReturnArgs.ErrorMessage);
                }
            });

            // clear cache
            _cachingService.GlobalData.Clear("ElementClasses");

            // By this point the cache has been cleared whether or not any script failed or vetoed
            // an item.
            return response;
        }

        public IList<ElementClassItemInUse> GetElementClassesInUse(Guid internalClassificationID, string? language = null)
        {
            // This reads straight from the repository without consulting the cache, and a null
            // language is passed on unchanged.
            return IdentityService.Repository<IElementClassesRepository>().GetElementClassesInUse(internalClassificationID, language);
        }
    }
}
