/*
 * Manages company and person address records along two routes. The async methods each open their
 * own context from the factory and query, insert, update or delete entity items directly. Each
 * async method has a synchronous twin that runs it through SynchronousAsyncRunner. The Init
 * methods map items to core items so the program event service can assign an ID and initialize the
 * new record, then map the result back. The remaining methods get a repository from the identity
 * service for each call, and a GUID-keyed person cache in the global caching service sits in front
 * of one of them.
 */
using Autofac;
using AutoMapper;
using ZENSANIA.BasicHelpers;
using ZENSANIA.BasicHelpers.DynamicQueryHelper;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.EntityHelpers.Extensions;
using ZENSANIA.EntityHelpers.Model;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Models;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.Entities.Helpers;
using EntityFrameworkCore.SqlDataStructureHelper;
using Microsoft.EntityFrameworkCore;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using CompanyItem = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CompanyItem;
using PersonItem = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem;
using CoreCompanyItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.CompanyItem;
using CorePersonItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CompaniesAndPersons
{
    /// <summary>
    /// Implements ICompaniesAndPersonsService on top of ServiceBase. The IdentityService it
    /// inherits supplies the login user, the login language and the repositories used throughout.
    /// </summary>
    [IsScriptRelevant]
    public class CompaniesAndPersonsService : ServiceBase, ICompaniesAndPersonsService
    {
        #region Fields

        /// <summary>
        /// This field is static, but every constructor assigns it, so all instances use the caching
        /// service passed most recently. The static PersonsForPersonID property reads through it.
        /// </summary>
        private static ICachingService _cachingService;
        /// <summary>
        /// Creates short-lived contexts. Every async method disposes its own context in a using
        /// block, so tracked entities never outlive a single call.
        /// </summary>
        private readonly LeegooContextFactory _dbFactory;
        private readonly Logger _logger;
        private readonly ISysSettingsService _sysSettingsService;
        private readonly IComponentContext _componentContext;

        /// <summary>
        /// Backing field for the ProgramEventService property. It stays null until that property is
        /// first read.
        /// </summary>
        private IProgramEventService _programEventService;
        #endregion

        #region Properties

        /// <summary>
        /// Person cache stored under the "Persons" key of the global data. Every read fetches the
        /// dictionary again from the store, so callers keep the returned reference to add entries
        /// to it.
        /// </summary>
        private static ConcurrentDictionary<Guid, CorePersonItem> PersonsForPersonID
        {
            get => _cachingService.GlobalData.Get<ConcurrentDictionary<Guid, CorePersonItem>>("Persons");
            set => _cachingService.GlobalData.Store("Persons", value);
        }

        /// <summary>
        /// Resolves the program event service from the container on first access and reuses it
        /// afterwards. The Init methods do not use this property; they resolve the service
        /// themselves on each call.
        /// </summary>
        private IProgramEventService ProgramEventService => _programEventService ?? (_programEventService = _componentContext.Resolve<IProgramEventService>());

        #endregion

        #region Constructors

        public CompaniesAndPersonsService(ISysSettingsService sysSettingsService, IIdentityService identityService, ICachingService cachingService,
            LeegooContextFactory dbFactory, IComponentContext componentContext)
            : base(identityService)
        {
            _logger = LogManager.GetCurrentClassLogger();
            _sysSettingsService = sysSettingsService;
            _cachingService = cachingService;

            this._dbFactory = dbFactory;

            _componentContext = componentContext;
            // The store is global and the key is fixed, so building any instance replaces the
            // dictionary with an empty one and drops every person cached before.
            PersonsForPersonID = new ConcurrentDictionary<Guid, CorePersonItem>();
        }

        #endregion

        #region Methods

        #region Public Methods

        #region Company

        public Result DeleteCompany(DeleteCompanyParameter parameter = null)
        {
            // Blocks until the async version finishes and returns its result unchanged. The other
            // synchronous wrappers below work the same way.
            return SynchronousAsyncRunner.Run(() => DeleteCompanyAsync(parameter));
        }

        public async Task<Result> DeleteCompanyAsync(DeleteCompanyParameter parameter = null)
        {
            try
            {
                if (parameter?.Company != null)
                    using (var dataTransferContext = _dbFactory.Create())
                    {
                        // Looks the company up by three keys in turn: InternalCompanyID, then
                        // CompanyID, then ExternalID. A later query runs only when the earlier one
                        // returned null. The null checks inside the predicates keep a null key
                        // from matching rows whose column is null. Example: a company with an
                        // empty GUID and CompanyID "K1" is found by the second query.
                        var companyItem = await dataTransferContext.CompanyItem.FirstOrDefaultAsync(x =>
                                              x.InternalCompanyID == parameter.Company.InternalCompanyID) ??
                                          await dataTransferContext.CompanyItem.FirstOrDefaultAsync(x =>
                                              parameter.Company.CompanyID != null && x.CompanyID == parameter.Company.CompanyID) ??
                                          await dataTransferContext.CompanyItem.FirstOrDefaultAsync(x =>
                                              parameter.Company.ExternalID != null && x.ExternalID == parameter.Company.ExternalID);
                        // When no key matches, an Error is returned and nothing is removed.
                        if (companyItem == null) return new Error("Company not found");
                        dataTransferContext.CompanyItem.Remove(companyItem);
                        // Database-side failures during the delete surface as exceptions and come
                        // back as an Error from the catch block below.
                        await dataTransferContext.SaveChangesAsync();
                        return new Ok();
                    }

                // Reached when the parameter or its Company is null.
                return new Error("Company in parameter is null");
            }
            catch (Exception exception)
            {
                return new Error(exception);
            }
        }

        public Result<CompanyItem> InitCompany(InitCompanyParameter parameter)
        {
            return SynchronousAsyncRunner.Run(() => InitCompanyAsync(parameter));
        }

        public async Task<Result<CompanyItem>> InitCompanyAsync(InitCompanyParameter parameter)
        {
            try
            {
                // Uses the supplied company, or a blank one when none is given. A null parameter
                // throws here, and the catch block turns that into an Error.
                var company = parameter.Company ?? new CompanyItem();

                using (var dataTransferContext = _dbFactory.Create())
                {
                    // The interested-party flag is set before mapping so the core item passed to
                    // the event handlers carries it.
                    company.IsInterestedPartyB = parameter.IsInterestedParty;

                    // The program event service works on core items, so the DTO is mapped to a
                    // CoreCompanyItem here and mapped back at the end.
                    var companyCoreItem = Map.LbMapper.Map<CoreCompanyItem>(company);

                    var programEventService = _componentContext.Resolve<IProgramEventService>();
                    // The ID is generated first and written to the core item, so
                    // InitializeNewCompany already sees the new CompanyID.
                    string newCompanyId = programEventService.GenerateNewCompanyId(
                        new CreateNewCompanyIdArgs
                        {
                            Instance = companyCoreItem
                        });
                    companyCoreItem.CompanyID = newCompanyId;

                    // The out args are not read. The result is taken from companyCoreItem after
                    // this call.
                    programEventService.InitializeNewCompany(
                        new InitializeNewCompanyArgs
                        {
                            Company = companyCoreItem
                        },
                        out var args);

                    // No SaveChanges is called in this method. The returned item carries the
                    // generated ID and whatever values the initialization set on the core item.
                    var companyItem = Map.LbMapper.Map<CompanyItem>(companyCoreItem);
                    return new Ok<CompanyItem>(companyItem);
                }
            }
            catch (Exception exception)
            {
                return new Error<CompanyItem>(exception, false);
            }
        }

        public Result<ApplyQueryResult<List<CompanyItem>>> LoadCompanies(LoadCompaniesParameter parameter)
        {
            return SynchronousAsyncRunner.Run(() => LoadCompaniesAsync(parameter));
        }

        public async Task<Result<ApplyQueryResult<List<CompanyItem>>>> LoadCompaniesAsync(LoadCompaniesParameter parameter)
        {
            try
            {
                using (var dataTransferContext = _dbFactory.Create())
                {
                    // Starts from an untracked base query ordered by InternalCompanyID. The
                    // filters below are added with AND, and each applies only when its parameter
                    // is set.
                    var queryable = dataTransferContext.CompanyItem.AsNoTracking().OrderBy(x => x.InternalCompanyID).AsQueryable();

                    if (parameter.CompanyIds.HasItems())
                        queryable = queryable.Where(x => parameter.CompanyIds.Contains(x.InternalCompanyID));

                    // The text filters are case-insensitive substring matches, with ToLower
                    // applied to both sides. Example: a CompanyID filter of "ab" matches a stored
                    // "XAB-01".
                    if (!string.IsNullOrWhiteSpace(parameter.CompanyID))
                        queryable = queryable.Where(x => x.CompanyID != null &&
                                                         x.CompanyID.ToLower().Contains(parameter.CompanyID.ToLower()));

                    // The Name filter matches when any of Name1, Name2 or Name3 contains the text.
                    // Example: "sol" matches a company whose Name2 is "Solar AG".
                    if (!string.IsNullOrWhiteSpace(parameter.Name))
                        queryable = queryable.Where(x => (x.Name1 != null && x.Name1.ToLower().Contains(parameter.Name.ToLower()) ||
                                                          x.Name2 != null && x.Name2.ToLower().Contains(parameter.Name.ToLower()) ||
                                                          x.Name3 != null && x.Name3.ToLower().Contains(parameter.Name.ToLower())));

                    if (!string.IsNullOrWhiteSpace(parameter.Location))
                        queryable = queryable.Where(x => x.Town != null && x.Town.ToLower().Contains(parameter.Location.ToLower()));

                    if (!string.IsNullOrWhiteSpace(parameter.ZipCode))
                        queryable = queryable.Where(x => x.ZipCode != null && x.ZipCode.ToLower().Contains(parameter.ZipCode.ToLower()));

                    if (!string.IsNullOrWhiteSpace(parameter.MatchCode))
                        queryable = queryable.Where(x => x.MatchCode != null && x.MatchCode.ToLower().Contains(parameter.MatchCode.ToLower()));

                    // Country is compared exactly. CompanyType is cast to int? so it can be
                    // compared with the stored nullable int column.
                    if (parameter.Country != null) queryable = queryable.Where(x => x.Country == parameter.Country);
                    if (parameter.CompanyType != null)
                        queryable = queryable.Where(x => x.CompanyType == (int?)parameter.CompanyType);

                    // Query settings are applied only after all filters. The queryInfo it produces
                    // is returned together with the items.
                    queryable = queryable.ApplyQuerySettings(parameter.QuerySettings, out var queryInfo);

                    var includes = new List<QueryInclude>();
                    // When requested, one grouped query over persons works out which of the
                    // filtered companies have persons. The Contains over the company subquery is
                    // part of that same query. Only companies with at least one person get a
                    // dictionary entry, always with the value true.
                    if (parameter.IncludePersonInfos)
                        using (new DebugStopWatch("LoadCompaniesAsync: Include Persons"))
                        {
                            var companyPersonStats = await dataTransferContext.PersonItem
                                .AsNoTracking()
                                .Where(x => x.InternalCompanyID != default &&
                                            queryable.Select(y => y.InternalCompanyID).Contains(x.InternalCompanyID.Value))
                                .Where(x => x.InternalCompanyID != null)
                                .GroupBy(x => x.InternalCompanyID)
                                .Select(x => new
                                {
                                    InternalCompanyID = x.Key,
                                    HasPersons = x.Any()
                                })
                                .ToDictionaryAsync(x => x.InternalCompanyID.Value, x => (object)x.HasPersons);

                            // Builds a custom include that fills HasPersons on each materialized
                            // company from companyPersonStats, matched by InternalCompanyID.
                            var include = await QueryInclude.CreateCustom(queryable,
                                x => x.InternalCompanyID,
                                x => x.HasPersons,
                                companyPersonStats);

                            includes.Add(include);
                        }

                    // Runs the query and applies the includes to the loaded items.
                    var companyItems = await queryable.Materialize(includes);
                    return new ApplyQueryResult<List<CompanyItem>> { QueryInfo = queryInfo, Value = companyItems };
                }
            }
            catch (Exception exception)
            {
                // The load methods log an exception before returning it as an Error; the delete,
                // init and save methods return it without logging.
                _logger.Error(exception);
                return new Error<ApplyQueryResult<List<CompanyItem>>>(exception, false);
            }
        }

        public Result<CompanyItem> LoadCompany(LoadCompanyParameter parameter)
        {
            return SynchronousAsyncRunner.Run(() => LoadCompanyAsync(parameter));
        }

        public async Task<Result<CompanyItem>> LoadCompanyAsync(LoadCompanyParameter parameter)
        {
            try
            {
                using (var dataTransferContext = _dbFactory.Create())
                {
                    // The ID filters below are combined with AND. When none of the three IDs is
                    // set, no filter applies and the first company row is returned.
                    var queryable = dataTransferContext.CompanyItem.AsNoTracking().AsQueryable();

                    // Profile is included together with Persons. ProfileString is read from this
                    // navigation further down.
                    if (parameter.IncludePersons)
                        queryable = queryable.Include(x => x.Persons)
                            .Include(x => x.Profile);

                    if (parameter.InternalCompanyID != null)
                        queryable = queryable.Where(x => x.InternalCompanyID == parameter.InternalCompanyID);

                    if (parameter.CompanyID != null)
                        queryable = queryable.Where(x => x.CompanyID == parameter.CompanyID);

                    if (parameter.ExternalID != null)
                        queryable = queryable.Where(x => x.ExternalID == parameter.ExternalID);

                    var companyItem = await queryable.FirstOrDefaultAsync();
                    if (companyItem == null) return new Error<CompanyItem>("Company not found");
                    companyItem.ProfileString = companyItem.Profile?.Name;
                    // With persons loaded, HasPersons comes from the loaded collection; otherwise
                    // an extra Any query decides it without loading the persons.
                    companyItem.HasPersons = parameter.IncludePersons ? companyItem.Persons.HasItems() : dataTransferContext.PersonItem.AsNoTracking().Any(x => x.InternalCompanyID == companyItem.InternalCompanyID);
                    return new Ok<CompanyItem>(companyItem);
                }
            }
            catch (Exception exception)
            {
                _logger.Error(exception);
                return new Error<CompanyItem>(exception, false);
            }
        }

        public Result<CompanyItem> SaveCompany(SaveCompanyParameter saveCompanyParameter)
        {
            return SynchronousAsyncRunner.Run(() => SaveCompanyAsync(saveCompanyParameter));
        }

        public async Task<Result<CompanyItem>> SaveCompanyAsync(SaveCompanyParameter parameter)
        {
            try
            {
                var company = parameter.Company;
                if (company == null) return new Error<CompanyItem>("Company in parameter is null");

                using (var dataTransferContext = _dbFactory.Create())
                {
                    // Picks the lookup key for an existing row. InternalCompanyID is used whenever
                    // it is set, in any mode. CompanyID, then ExternalID, are used only in
                    // UpdateExisting mode. With no usable key the query is null, so exists is
                    // false and the company is treated as new.
                    var queryable = dataTransferContext.CompanyItem.AsQueryable();
                    if (company.InternalCompanyID != Guid.Empty)
                    {
                        queryable = queryable.Where(x => x.InternalCompanyID == company.InternalCompanyID);
                    }
                    else if (parameter.SaveDataMode == SaveDataMode.UpdateExisting && company.CompanyID != null)
                    {
                        queryable = queryable.Where(x => x.CompanyID == company.CompanyID);
                    }
                    else if (parameter.SaveDataMode == SaveDataMode.UpdateExisting && company.ExternalID != null)
                    {
                        queryable = queryable.Where(x => x.ExternalID == company.ExternalID);
                    }
                    else queryable = null;

                    var exists = queryable != null && await queryable.AnyAsync();
                    // InsertNew is rejected when the row is found by its key, and also when any
                    // row already has the same CompanyID.
                    if (parameter.SaveDataMode == SaveDataMode.InsertNew && exists)
                        return new Error<CompanyItem>("Company already exists");

                    if (parameter.SaveDataMode == SaveDataMode.InsertNew && dataTransferContext.CompanyItem.Any(x =>
                            x.CompanyID == company.CompanyID))
                        return new Error<CompanyItem>($"CompanyID ({company.CompanyID}) already exists");

                    // UpdateExisting needs a matching row. In any other mode the company is
                    // inserted or updated depending on exists.
                    if (parameter.SaveDataMode == SaveDataMode.UpdateExisting && !exists)
                        return new Error<CompanyItem>($"Company not found");

                    if (!exists)
                    {
                        // A new row is stamped with the login user as creator and modifier before
                        // it is added.
                        company.SetCreatedAndModified(IdentityService.LoginUserID);

                        dataTransferContext.CompanyItem.Add(company);
                    }
                    else
                    {
                        // When the row was found by CompanyID or ExternalID, its primary key, and
                        // its CompanyID if the incoming one is missing, are copied from the stored
                        // row. This makes Attach update that row instead of a row with an empty
                        // key. Example: an update by ExternalID "X7" with a null CompanyID takes
                        // both values from the match.
                        if (company.InternalCompanyID == Guid.Empty)
                        {
                            var sp = await queryable
                                .Select(x => new { x.InternalCompanyID, x.CompanyID })
                                .FirstAsync();

                            company.InternalCompanyID = sp.InternalCompanyID;
                            company.CompanyID ??= sp.CompanyID;
                        }

                        // Attaching the entity and setting its state to Modified marks every
                        // property as changed. The whole row is therefore overwritten with the
                        // incoming values, including ones the caller left null.
                        dataTransferContext.CompanyItem.Attach(company);
                        dataTransferContext.Entry(company).State = EntityState.Modified;
                        // The modified stamp is set after the entry is already Modified, so it is
                        // still written on save.
                        company.SetModified(IdentityService.LoginUserID);
                    }

                    // A single SaveChanges writes either the insert or the update.
                    await dataTransferContext.SaveChangesAsync();
                    return new Ok<CompanyItem>(company);
                }
            }
            catch (Exception exception)
            {
                return new Error(exception);
            }
        }
        #endregion

        #region Person

        public Result DeletePerson(DeletePersonParameter parameter = null)
        {
            return SynchronousAsyncRunner.Run(() => DeletePersonAsync(parameter));
        }

        public async Task<Result> DeletePersonAsync(DeletePersonParameter parameter = null)
        {
            try
            {
                if (parameter?.Person != null)
                    using (var dataTransferContext = _dbFactory.Create())
                    {
                        // Same lookup order as DeleteCompanyAsync: InternalPersonID, then
                        // PersonID, then ExternalID, each query running only when the one before
                        // found nothing.
                        var personItem = await dataTransferContext.PersonItem.FirstOrDefaultAsync(x =>
                                             x.InternalPersonID == parameter.Person.InternalPersonID) ??
                                         await dataTransferContext.PersonItem.FirstOrDefaultAsync(x =>
                                             parameter.Person.PersonID != null && x.PersonID == parameter.Person.PersonID) ??
                                         await dataTransferContext.PersonItem.FirstOrDefaultAsync(x =>
                                             parameter.Person.ExternalID != null && x.ExternalID == parameter.Person.ExternalID);
                        if (personItem == null) return new Error("Person not found");
                        dataTransferContext.PersonItem.Remove(personItem);
                        await dataTransferContext.SaveChangesAsync();
                        return new Ok();
                    }

                // Reached when the parameter or its Person is null.
                return new Error("Person in parameter is null");
            }
            catch (Exception exception)
            {
                return new Error(exception);
            }
        }

        public Result<PersonItem> InitPerson(InitPersonParameter parameter)
        {
            return SynchronousAsyncRunner.Run(() => InitPersonAsync(parameter));
        }

        public async Task<Result<PersonItem>> InitPersonAsync(InitPersonParameter parameter)
        {
            try
            {
                var person = parameter.Person ?? new PersonItem();

                using (var dataTransferContext = _dbFactory.Create())
                {
                    // The target company must exist. It is read untracked because it is only
                    // mapped and passed to the event handlers.
                    var company = await dataTransferContext.CompanyItem.AsNoTracking()
                        .FirstOrDefaultAsync(x => x.InternalCompanyID == parameter.InternalCompanyID);

                    if (company == null) return new Error<PersonItem>("Company not found");

                    // Before mapping, the person is linked to the company and set active.
                    person.InternalCompanyID = parameter.InternalCompanyID;
                    person.IsActiveB = true;

                    var personCoreItem = Map.LbMapper.Map<CorePersonItem>(person);
                    var companyCoreItem = Map.LbMapper.Map<CoreCompanyItem>(company);

                    var programEventService = _componentContext.Resolve<IProgramEventService>();
                    // Both core items are passed, so the generated person ID can depend on the
                    // company. The ID is stored on the core item before InitializeNewPerson runs.
                    string newPersonId = programEventService.GenerateNewPersonId(
                        new CreateNewPersonIdArgs
                        {
                            Company = companyCoreItem,
                            Instance = personCoreItem
                        });
                    personCoreItem.PersonID = newPersonId;

                    programEventService.InitializeNewPerson(
                        new InitializeNewPersonArgs
                        {
                            Person = personCoreItem,
                            Company = companyCoreItem
                        },
                        out var programEventServiceArgs);

                    // As with companies, nothing is saved here. The mapped item comes back with
                    // the generated PersonID.
                    var personItem = Map.LbMapper.Map<PersonItem>(personCoreItem);
                    return new Ok<PersonItem>(personItem);
                }
            }
            catch (Exception exception)
            {
                return new Error<PersonItem>(exception, false);
            }
        }

        public Result<PersonItem> LoadPerson(LoadPersonParameter parameter)
        {
            return SynchronousAsyncRunner.Run(() => LoadPersonAsync(parameter));
        }

        public async Task<Result<PersonItem>> LoadPersonAsync(LoadPersonParameter parameter)
        {
            try
            {
                using (var dataTransferContext = _dbFactory.Create())
                {
                    // Unlike LoadCompanyAsync, this query is tracked. The ID filters combine with
                    // AND, and with no ID set the first person row is returned.
                    var queryable = dataTransferContext.PersonItem.AsQueryable();

                    if (parameter.InternalPersonID != null)
                        queryable = queryable.Where(x => x.InternalPersonID == parameter.InternalPersonID);

                    if (parameter.PersonID != null)
                        queryable = queryable.Where(x => x.PersonID == parameter.PersonID);

                    if (parameter.ExternalID != null)
                        queryable = queryable.Where(x => x.ExternalID == parameter.ExternalID);

                    var personItem = await queryable.FirstOrDefaultAsync();

                    if (personItem == null) return new Error<PersonItem>("Person not found");
                    return new Ok<PersonItem>(personItem);
                }
            }
            catch (Exception exception)
            {
                _logger.Error(exception);
                return new Error<PersonItem>(exception, false);
            }
        }

        public Result<ApplyQueryResult<List<PersonItem>>> LoadPersons(LoadPersonsParameter parameter)
        {
            return SynchronousAsyncRunner.Run(() => LoadPersonsAsync(parameter));
        }

        public async Task<Result<ApplyQueryResult<List<PersonItem>>>> LoadPersonsAsync(LoadPersonsParameter parameter)
        {
            try
            {
                using (var dataTransferContext = _dbFactory.Create())
                {
                    var queryable = dataTransferContext.PersonItem.AsQueryable();

                    // parameter.CompanyID is compared with the person's InternalCompanyID. Persons
                    // without a company are left out.
                    if (parameter.CompanyID != null)
                        queryable = queryable.Where(x => x.InternalCompanyID != default && x.InternalCompanyID == parameter.CompanyID);

                    if (!string.IsNullOrWhiteSpace(parameter.FirstName))
                        queryable = queryable.Where(x => x.FirstName != null && x.FirstName.ToLower().Contains(parameter.FirstName.ToLower()));

                    if (!string.IsNullOrWhiteSpace(parameter.Name))
                        queryable = queryable.Where(x => x.Name != null && x.Name.ToLower().Contains(parameter.Name.ToLower()));

                    // Restricts the result to the given internal person IDs.
                    if (parameter.PersonIds.HasItems())
                        queryable = queryable.Where(x => parameter.PersonIds.Contains(x.InternalPersonID));

                    // OnlyActive keeps only rows whose IsActive is 1.
                    if (parameter.OnlyActive) queryable = queryable.Where(x => x.IsActive == 1);

                    queryable = queryable.ApplyQuerySettings(parameter.QuerySettings, out var queryInfo);

                    // Runs with ToListAsync and no includes, unlike the company list, which uses
                    // Materialize.
                    var personItems = await queryable.ToListAsync();
                    return new ApplyQueryResult<List<PersonItem>> { QueryInfo = queryInfo, Value = personItems };
                }
            }
            catch (Exception exception)
            {
                _logger.Error(exception);
                return new Error<ApplyQueryResult<List<PersonItem>>>(exception, false);
            }
        }

        public Result<PersonItem> SavePerson(SavePersonParameter savePersonParameter)
        {
            return SynchronousAsyncRunner.Run(() => SavePersonAsync(savePersonParameter));
        }

        public async Task<Result<PersonItem>> SavePersonAsync(SavePersonParameter parameter)
        {
            try
            {
                var person = parameter.Person;
                if (person == null) return new Error<PersonItem>("Person in parameter is null");

                using (var dataTransferContext = _dbFactory.Create())
                {
                    var queryable = dataTransferContext.PersonItem.AsQueryable();
                    // Same key selection and mode rules as SaveCompanyAsync, applied to
                    // InternalPersonID, PersonID and ExternalID.
                    if (person.InternalPersonID != Guid.Empty)
                        queryable = queryable.Where(x => x.InternalPersonID == person.InternalPersonID);
                    else if (parameter.SaveDataMode == SaveDataMode.UpdateExisting && person.PersonID != null)
                        queryable = queryable.Where(x => x.PersonID == person.PersonID);
                    else if (parameter.SaveDataMode == SaveDataMode.UpdateExisting && person.ExternalID != null)
                        queryable = queryable.Where(x => x.ExternalID == person.ExternalID);
                    else queryable = null;

                    var exists = queryable != null && await queryable.AnyAsync();
                    if (parameter.SaveDataMode == SaveDataMode.InsertNew && exists)
                        return new Error<PersonItem>("Person already exists");

                    // InsertNew also fails when any person already has the same PersonID.
                    if (parameter.SaveDataMode == SaveDataMode.InsertNew &&
                        dataTransferContext.PersonItem.Any(x => x.PersonID == person.PersonID))
                        return new Error<PersonItem>($"PersonID ({person.PersonID}) already exists");

                    if (parameter.SaveDataMode == SaveDataMode.UpdateExisting && !exists)
                        return new Error<PersonItem>($"Person not found");

                    if (!exists)
                    {
                        person.SetCreatedAndModified(IdentityService.LoginUserID);

                        dataTransferContext.PersonItem.Add(person);
                    }
                    else
                    {
                        // After a match by PersonID or ExternalID, the stored primary key is
                        // copied over, and the PersonID too when it is missing, so the update
                        // targets the matched row.
                        if (person.InternalPersonID == Guid.Empty)
                        {
                            var sp = await queryable
                                .Select(x => new { x.InternalPersonID, x.PersonID })
                                .FirstAsync();

                            person.InternalPersonID = sp.InternalPersonID;
                            person.PersonID ??= sp.PersonID;
                        }

                        // Here the modified stamp is set before Attach. Setting the state to
                        // Modified afterwards still writes every property, the stamp included.
                        person.SetModified(IdentityService.LoginUserID);

                        dataTransferContext.PersonItem.Attach(person);
                        dataTransferContext.Entry(person).State = EntityState.Modified;
                    }

                    await dataTransferContext.SaveChangesAsync();

                    return new Ok<PersonItem>(person);
                }
            }
            catch (Exception exception)
            {
                return new Error(exception);
            }
        }

        #endregion

        /// <summary>
        /// The methods from here on get a repository from IdentityService on each call and return
        /// what it returns.
        /// </summary>
        public bool CompanyIDExists(string companyID)
        {
            return IdentityService.Repository<ICompaniesRepository>()
                .CompanyIDExists(companyID);
        }

        public bool CompanyIsInUse(Guid internalCompanyID)
        {
            return IdentityService.Repository<ICompaniesRepository>()
                .CompanyIsInUse(internalCompanyID);
        }

        /// <summary>
        /// Deletes through the repository by primary key with the given settings and returns a
        /// CoreErrorInfo, not a Result.
        /// </summary>
        public CoreErrorInfo DeleteCompany(Guid companyID, DeleteByPrimaryKeySettings settings)
        {
            return IdentityService.Repository<ICompaniesRepository>()
                .DeleteByPrimaryKey(companyID, settings);
        }

        public CoreErrorInfo DeletePerson(Guid personID)
        {
            return IdentityService.Repository<IPersonsRepository>()
                .DeleteByPrimaryKey(personID);
        }

        public Companies GetCompanies()
        {
            return IdentityService.Repository<ICompaniesRepository>()
                .GetCompanies();
        }

        public CompaniesResponse GetCompaniesWithFilter(FilterQuery filterCompany, NavigationSource? navigationSource = null)
        {
            var repo = IdentityService.Repository<ICompaniesRepository>();
            int maxRows = _sysSettingsService.GetFilterMaxRowNumber();
            // A maximum of -1 or any value of zero or below disables the row limit: auto-load is
            // switched off and the row-count check is skipped. The value itself is still passed to
            // the repository. Example: 0 sets NotCheckMaxRowNumber to true.
            if (maxRows == -1 || maxRows <= 0)
            {
                filterCompany.LessOrEqualMaxRowNumberAutoLoad = false;
                filterCompany.NotCheckMaxRowNumber = true;
            }
            var result = repo.GetCompaniesWithFilter(filterCompany, maxRows);
            if (result.ObjectData != null)
            {
                // Event handlers receive the loaded companies and may return a filtered set. That
                // set replaces the result only when the event reports no errors and
                // FilteredCompanies is not null.
                if (!ProgramEventService.LoadCompanies(new LoadCompaniesArgs
                {
                    Companies = result.ObjectData.AsQueryable(),
                    NavigationSource = navigationSource
                },
                    out var Args, out var disposeScriptingContext).HasErrors)
                {
                    if (Args?.FilteredCompanies != null)
                    {
                        List<CoreCompanyItem> companiesList = Args.FilteredCompanies.ToList();
                        result.ObjectData = new Companies(companiesList);
                    }
                }
                // The scripting context is disposed whether or not the event reported errors.
                disposeScriptingContext?.Invoke();
            }
            return result;
        }

        public CoreCompanyItem GetCompanyByPrimaryKey(Guid id)
        {
            return IdentityService.Repository<ICompaniesRepository>()
                .LoadByPrimaryKey(id);
        }

        public LBUsers GetLBUsersByPersonID(Guid personID)
        {
            // Gets its repository from DataRepository with startup info built from the identity,
            // not through IdentityService.Repository.
            return DataRepository.Repository<ILBUsersRepository>(IdentityService.ToCoreStartupInfo())
                .LoadByPersonID(personID);
        }

        public CorePersonItem GetPersonByPrimaryKey(Guid id)
        {
            return IdentityService.Repository<IPersonsRepository>()
                .LoadByPrimaryKey(id);
        }

        public CorePersonItem GetPersonForPersonID(Guid personID)
        {
            // Checks the shared cache first. Only non-null persons are added, so a missing person
            // reaches the repository on every call. If two threads add the same ID, TryAdd keeps
            // the first entry.
            var persons = PersonsForPersonID;
            if (persons.TryGetValue(personID, out var cachedPerson)) return cachedPerson;

            var person = GetPersonByPrimaryKey(personID);
            if (person != null) persons.TryAdd(personID, person);
            return person;
        }

        public Persons GetPersonsByCompanyID(Guid companyID)
        {
            return IdentityService.Repository<IPersonsRepository>()
                .LoadPersonsByCompanyID(companyID);
        }

        public Persons GetPersonsByCompanyIDWithFilter(Guid companyID, FilterQuery filterPerson)
        {
            var repo = IdentityService.Repository<IPersonsRepository>();
            return repo.GetPersonsByCompanyIDWithFilter(companyID, filterPerson);
        }

        public void LoadCompanyCustomDefinitionValues(CoreCompanyItem company)
        {
            if (company == null) return;

            var lang = IdentityService.LoginLanguage;
            // Falls back to "en-GB" when the login language is null or empty.
            if (string.IsNullOrEmpty(lang)) lang = "en-GB";

            company.CompanyCustomDefinitionValues = IdentityService
                .Repository<ICompanyCustomDefinitionValuesRepository>()
                .LoadByCompanyID(company.InternalCompanyID, lang);
        }

        public CompanyCustomDefinitionValues LoadCustomDefinitionValues(Guid? companyID)
        {
            // Returns null for a null or empty GUID without querying.
            if (companyID == null || companyID == Guid.Empty) return null;

            var lang = IdentityService.LoginLanguage;
            if (string.IsNullOrEmpty(lang)) lang = "en-GB";

            return DataRepository.Repository<ICompanyCustomDefinitionValuesRepository>(IdentityService.ToCoreStartupInfo())
                .LoadByCompanyID(companyID.Value, lang);
        }

        public Persons LoadPersonsOfAllLBUsers(FilterQuery filterPerson)
        {
            return IdentityService.Repository<IPersonsRepository>()
                .LoadPersonsOfAllLBUsers(filterPerson);
        }

        public CoreCompanyItem NewCompany()
        {
            return IdentityService.Repository<ICompaniesRepository>()
                .NewCompany();
        }

        public CorePersonItem NewPerson(Guid companyID)
        {
            return IdentityService.Repository<IPersonsRepository>()
                .NewPerson(companyID);
        }

        public bool PersonIDExists(string personID)
        {
            return IdentityService.Repository<IPersonsRepository>()
                .PersonIDExists(personID);
        }

        public bool PersonIsInUse(Guid internalPersonID)
        {
            return IdentityService.Repository<IPersonsRepository>()
              .PersonIsInUse(internalPersonID);
        }

        /// <summary>
        /// Saves core items through the repository. This route is separate from SaveCompanyAsync,
        /// which saves DTO entity items through a context.
        /// </summary>
        public CoreErrorInfo SaveCompany(CoreCompanyItem companyItem)
        {
            return IdentityService.Repository<ICompaniesRepository>()
                .Save(companyItem);
        }

        /// <summary>
        /// Saves core person items through the repository, apart from the DTO path in
        /// SavePersonAsync.
        /// </summary>
        public CoreErrorInfo SavePerson(CorePersonItem personItem)
        {
            return IdentityService.Repository<IPersonsRepository>()
                .Save(personItem);
        }

        #endregion

        #endregion
    }
}
