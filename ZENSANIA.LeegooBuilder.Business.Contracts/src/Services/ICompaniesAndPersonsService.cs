/*
 * Declares company and person operations in two styles. One style takes parameter objects, returns
 * Result values and has a Task-based async twin for each method. The other style works on Guids
 * and data-access items and returns CoreErrorInfo, bools or collections. Both styles use the names
 * CompanyItem and PersonItem for different types, and the aliases and fully qualified names below
 * decide which type is meant.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZENSANIA.DataTransfer.DTO;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using CompanyItem = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CompanyItem;
using PersonItem = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
	public interface ICompaniesAndPersonsService
	{

		/// <summary>
		/// The parameter defaults to null, so a call to DeleteCompany() with no arguments binds to
		/// this overload rather than to the Guid-based overload that returns CoreErrorInfo.
		/// </summary>
		Result DeleteCompany(DeleteCompanyParameter parameter = null);

		/// <summary>
		/// This is the async twin of the method above; each synchronous Result method in this group
		/// has one with the same parameter.
		/// </summary>
		Task<Result> DeleteCompanyAsync(DeleteCompanyParameter parameter = null);
		
		Result DeletePerson(DeletePersonParameter parameter = null);

		Task<Result> DeletePersonAsync(DeletePersonParameter parameter = null);

		Result<CompanyItem> InitCompany(InitCompanyParameter parameter);

		Task<Result<CompanyItem>> InitCompanyAsync(InitCompanyParameter parameter);

		Result<PersonItem> InitPerson(InitPersonParameter parameter);

		Task<Result<PersonItem>> InitPersonAsync(InitPersonParameter parameter);

		/// <summary>
		/// The company list comes back inside an ApplyQueryResult, which is in turn wrapped in a
		/// Result, so callers unwrap two layers to reach the items.
		/// </summary>
		Result<ApplyQueryResult<List<CompanyItem>>> LoadCompanies(LoadCompaniesParameter parameter);

		Task<Result<ApplyQueryResult<List<CompanyItem>>>> LoadCompaniesAsync(LoadCompaniesParameter parameter);

		Result<CompanyItem> LoadCompany(LoadCompanyParameter parameter);

		Task<Result<CompanyItem>> LoadCompanyAsync(LoadCompanyParameter parameter);

		Result<PersonItem> LoadPerson(LoadPersonParameter parameter);

		Task<Result<PersonItem>> LoadPersonAsync(LoadPersonParameter parameter);

		Result<ApplyQueryResult<List<PersonItem>>> LoadPersons(LoadPersonsParameter parameter);

		Task<Result<ApplyQueryResult<List<PersonItem>>>> LoadPersonsAsync(LoadPersonsParameter parameter);


		/// <summary>
		/// This returns the DTO CompanyItem inside a Result, while the SaveCompany overload near
		/// the end takes the AddressData item and returns only CoreErrorInfo.
		/// </summary>
		Result<CompanyItem> SaveCompany(SaveCompanyParameter saveCompanyParameter);

		Task<Result<CompanyItem>> SaveCompanyAsync(SaveCompanyParameter saveCompanyParameter);

		Result<PersonItem> SavePerson(SavePersonParameter savePersonParameter);

		Task<Result<PersonItem>> SavePersonAsync(SavePersonParameter savePersonParameter);

		/// <summary>
		/// The existence check takes a string companyID, while CompanyIsInUse takes an internal
		/// Guid, so the two checks key on different identifiers.
		/// </summary>
		bool CompanyIDExists(string companyID);

		bool CompanyIsInUse(Guid internalCompanyID);

		CoreErrorInfo DeleteCompany(Guid companyID, DeleteByPrimaryKeySettings settings);

		CoreErrorInfo DeletePerson(Guid personID);

		ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.Companies GetCompanies();

		/// <summary>
		/// navigationSource is nullable and defaults to null, so callers may leave it out.
		/// </summary>
		CompaniesResponse GetCompaniesWithFilter(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.FilterQuery filterCompany, NavigationSource? navigationSource = null);

		ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.CompanyItem GetCompanyByPrimaryKey(Guid id);

		LBUsers GetLBUsersByPersonID(Guid personID);

		ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem GetPersonByPrimaryKey(Guid id);

		ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem GetPersonForPersonID(Guid personID);

		Persons GetPersonsByCompanyID(Guid companyID);

		Persons GetPersonsByCompanyIDWithFilter(Guid companyID, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.FilterQuery filterPerson);

		/// <summary>
		/// This returns void, so the caller gets no value back from it.
		/// </summary>
		void LoadCompanyCustomDefinitionValues(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.CompanyItem company);
		
		/// <summary>
		/// companyID is a nullable Guid, so null is an accepted argument.
		/// </summary>
		CompanyCustomDefinitionValues LoadCustomDefinitionValues(Guid? companyID);
		
		Persons LoadPersonsOfAllLBUsers(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.FilterQuery filterPerson);

		ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.CompanyItem NewCompany();

		/// <summary>
		/// Unlike NewCompany, NewPerson requires a companyID Guid argument.
		/// </summary>
		ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem NewPerson(Guid companyID);

		bool PersonIDExists(string personID);

		bool PersonIsInUse(Guid internalPersonID);

		CoreErrorInfo SaveCompany(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.CompanyItem companyItem);

		CoreErrorInfo SavePerson(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem personItem);
	}
}
