using System;


namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData
{
	/// <summary>
	/// Loads and saves persons, either on their own or as part of a company.
	/// </summary>
	public interface IPersonsRepository : IBaseRepository
	{
		#region Methods

		/// <summary>
		/// Get representative person of company.
		/// </summary>
		/// <param name="company">CompanyItem object.</param>
		void LoadRepresentativepersonOfCompany(CompanyItem? company);

		/// <summary>
		/// Gets all persons of company.
		/// </summary>
		/// <param name="company">CompanyItem object.</param>
		void LoadPersonsOfCompany(CompanyItem company);

		/// <summary>
		/// Loads person by internalCompanyID.
		/// </summary>
		/// <param name="companyID">Internal company ID</param>
		Persons? LoadPersonsByCompanyID(Guid companyID);

		/// <summary>
		/// Gets all persons by company ID with filter.
		/// </summary>
		/// <param name="companyID">Guid of CompanyItem which should be loaded.</param>
		/// <param name="filterPerson">Defines the filter settings.</param>
		/// <returns>If database query was successful Persons or CoreError otherwise.</returns>
		Persons? GetPersonsByCompanyIDWithFilter(Guid companyID, FilterQuery filterPerson);

		/// <summary>
		/// Delete person by primary key.
		/// </summary>
		CoreErrorInfo DeleteByPrimaryKey(Guid primaryKeyValue);

		/// <summary>
		/// The new person is bound to the given company ID and is not persisted until Save.
		/// </summary>
		PersonItem NewPerson(Guid companyID);

		/// <summary>
		/// Indicates whether the personID already exists.
		/// </summary>
		bool PersonIDExists(string personID);

		/// <summary>
		/// Indicates whether the person is used in projects.
		/// </summary>
		bool PersonIsInUse(Guid internalPersonID);

		/// <summary>
		/// A null filter is allowed and is the default.
		/// </summary>
		Persons LoadPersonsOfAllLBUsers(FilterQuery? filterPerson = null);

		/// <summary>
		/// Returns person by external ID.
		/// </summary>
		/// <param name="externalID">The external ID.</param>
		PersonItem? GetPersonByExternalID(string externalID);

		/// <param name="loadLbuser">If true loads the LbUserData-object too</param>
		PersonItem? LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields, bool loadLbuser);

		#region BusinessObject

		/// <summary>
		/// Returns null when no row matches the key.
		/// </summary>
		PersonItem? LoadByPrimaryKey(Guid primaryKey);

		/// <summary>
		/// Also loads the control fields only when isQueryControlFields is true.
		/// </summary>
		PersonItem? LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		/// <summary>
		/// Returns a CoreErrorInfo describing the outcome of saving one person.
		/// </summary>
		CoreErrorInfo Save(PersonItem personItem);
		/// <summary>
		/// Saves the whole list and returns one CoreErrorInfo for it.
		/// </summary>
		CoreErrorInfo Save(global::System.Collections.Generic.IList<PersonItem> personItem);

		#endregion

		#endregion
	}
}
