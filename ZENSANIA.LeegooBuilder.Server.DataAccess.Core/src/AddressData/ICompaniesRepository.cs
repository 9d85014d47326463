using System;
using System.Collections.Generic;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData
{
	/// <summary>
	/// Loads and saves companies, their lookup lists and their existence and usage checks.
	/// </summary>
	public interface ICompaniesRepository : IBaseRepository
	{
		#region Methods

		/// <summary>
		/// Loads the company that belongs to the given element and assigns it to that element.
		/// </summary>
		void LoadCompanyOfElement(Element element);

		/// <summary>
		/// Load all companies.
		/// </summary>
		/// <returns>Companies.</returns>
		Companies GetCompanies();


		/// <summary>
		/// Deletes company.
		/// </summary>
		/// <param name="primaryKeyValue">Primary key value.</param>
		/// <param name="settings"> Settings.</param>
		/// <returns>CoreErrorInfo</returns>
		CoreErrorInfo DeleteByPrimaryKey(Guid primaryKeyValue, DeleteByPrimaryKeySettings settings);

		/// <summary>
		/// Creates a company item that has not been persisted yet; it is stored only through Save.
		/// </summary>
		CompanyItem NewCompany();

		/// <summary>
		/// Gets companies with filter.
		/// </summary>
		/// <param name="filterCompany">Query.</param>
		/// <param name="filterMaxRowNumber">Filter max rows number.</param>
		/// <returns>CompaniesResponse.</returns>
		CompaniesResponse? GetCompaniesWithFilter(FilterQuery filterCompany, int filterMaxRowNumber);

		/// <summary>
		/// Gets companies from internalCompanyIDs
		/// </summary>
		CompanyDictionary GetCompanies(IList<Guid> internalCompanyIDs);

		/// <summary>
		/// Loads the companies that serve as customers for projects.
		/// </summary>
		Companies LoadCustomerForProjects();

		/// <summary>
		/// Loads the companies that serve as suppliers for projects.
		/// </summary>
		Companies LoadSupplierForProjects();

		/// <summary>
		/// Indicates whether the companyID already exists.
		/// </summary>
		bool CompanyIDExists(string companyID);

		/// <summary>
		/// Indicates whether the company is used in elements, websites or persons.
		/// </summary>
		bool CompanyIsInUse(Guid internalCompanyID);

		/// <summary>
		/// Returns company by external ID.
		/// </summary>
		/// <param name="externalID">The external ID.</param>
		CompanyItem GetCompanyByExternalID(string externalID);

		#region BusinessObject

		/// <summary>
		/// Loads company by its internal company ID, but not its control fields.
		/// </summary>
		/// <param name="primaryKey">Guid of CompanyItem to load.</param>
		/// <returns>If database query was successful CompanyItem or CoreError otherwise.</returns>
		CompanyItem? LoadByPrimaryKey(Guid primaryKey);

		/// <summary>
		/// Loads company by its internal company ID.
		/// </summary>
		/// <param name="primaryKey">Guid of CompanyItem to load.</param>
		/// <param name="isQueryControlFields">if set to <c>true</c> query control fields too.</param>
		/// <returns>If database query was successful CompanyItem or CoreError otherwise.</returns>
		CompanyItem? LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		/// <summary>
		/// Saves one company and reports failure through the returned CoreErrorInfo instead of
		/// throwing.
		/// </summary>
		CoreErrorInfo Save(CompanyItem companyItem);
		/// <summary>
		/// Saves a list of companies and reports the outcome in a single CoreErrorInfo.
		/// </summary>
		CoreErrorInfo Save(IList<CompanyItem> companyItem);

		#endregion

		#endregion
	}
}
