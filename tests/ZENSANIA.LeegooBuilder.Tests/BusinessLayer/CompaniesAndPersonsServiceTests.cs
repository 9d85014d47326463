/*
 * Tests the company and person service against a fresh test database and a freshly built
 * business-layer container in every test. Each test logs in a user with a generated id, resolves
 * the service and then drives saves, loads, inits and deletes. Results are checked through their
 * Successful flag, their ShortMessage text and the returned items. Both the database and the
 * container are disposed by using declarations when a test ends, so no rows pass from one test to
 * the next. LogIn has to run before the service is used, because the creator stamp that one test
 * checks is the id of the logged-in user.
 */
using System.Security.Claims;
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Models;
using ZENSANIA.LeegooBuilder.Tests.Support;
using DeleteByPrimaryKeySettings = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.DeleteByPrimaryKeySettings;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class CompaniesAndPersonsServiceTests
{
    /// <summary>
    /// Puts a new Guid under the user-id claim, makes that principal the current user and hands the
    /// id back, so a test can compare it with the stamps on saved rows.
    /// </summary>
    private static ICompaniesAndPersonsService LogIn(IContainer container, out Guid userId)
    {
        userId = Guid.NewGuid();
        // A ClaimsIdentity only counts as authenticated when it is given a non-empty
        // authentication type, which is why "test" is passed here.
        var principal = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim("http://zensania/leegoobuilder/claims/userid", userId.ToString()) }, "test"));
        // Failing here stops the test at the login, instead of letting it fail later with a
        // message that has nothing to do with the user.
        Assert.True(container.Resolve<IIdentityService>().SetCurrentUser(principal).Successful);
        return container.Resolve<ICompaniesAndPersonsService>();
    }

    [Fact]
    public void A_saved_company_and_its_person_are_loaded_back_with_the_creator_stamped()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var service = LogIn(container, out var userId);

        var saved = service.SaveCompany(new SaveCompanyParameter(new CompanyItem { CompanyID = "C-1", Name1 = "Acme Tools", Town = "Berlin" }, SaveDataMode.InsertNew));
        Assert.True(saved.Successful, saved.ShortMessage);
        // The person is tied to the company through the InternalCompanyID that the save returned,
        // not through the company number "C-1".
        var person = service.SavePerson(new SavePersonParameter(new PersonItem { PersonID = "P-1", Name = "Meyer", InternalCompanyID = saved.Value.InternalCompanyID, IsActive = 1 }, SaveDataMode.InsertNew));
        Assert.True(person.Successful, person.ShortMessage);

        var loaded = service.LoadCompany(new LoadCompanyParameter { CompanyID = "C-1" });
        Assert.True(loaded.Successful, loaded.ShortMessage);
        Assert.Equal("Acme Tools", loaded.Value.Name1);
        // The saved company was stamped with the id of the user logged in by LogIn.
        Assert.Equal(userId, loaded.Value.CreatorID);
        // HasPersons is true because of the person saved just above.
        Assert.True(loaded.Value.HasPersons);

        // "acme" and "BERL" find "Acme Tools" in "Berlin", so the name and location filters match
        // part of the text and ignore letter case.
        var found = service.LoadCompanies(new LoadCompaniesParameter { Name = "acme", Location = "BERL" });
        Assert.Equal("C-1", Assert.Single(found.Value.Value).CompanyID);
        // The person filter takes the internal Guid in its CompanyID field, and OnlyActive keeps
        // the person because it was saved with IsActive = 1.
        var persons = service.LoadPersons(new LoadPersonsParameter { CompanyID = saved.Value.InternalCompanyID, OnlyActive = true });
        Assert.Equal("Meyer", Assert.Single(persons.Value.Value).Name);
    }

    [Fact]
    public void Insert_refuses_a_taken_company_number_and_update_finds_the_row_by_it()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var service = LogIn(container, out _);
        var first = service.SaveCompany(new SaveCompanyParameter(new CompanyItem { CompanyID = "C-1", Name1 = "Old" }, SaveDataMode.InsertNew)).Value;

        // A second insert with the same company number is refused, and the message names the
        // number that is already taken.
        var duplicate = service.SaveCompany(new SaveCompanyParameter(new CompanyItem { CompanyID = "C-1", Name1 = "Other" }, SaveDataMode.InsertNew));
        Assert.False(duplicate.Successful);
        Assert.Equal("CompanyID (C-1) already exists", duplicate.ShortMessage);

        // UpdateExisting with an unknown number fails instead of inserting a new row.
        var missing = service.SaveCompany(new SaveCompanyParameter(new CompanyItem { CompanyID = "C-9", Name1 = "New" }, SaveDataMode.UpdateExisting));
        Assert.False(missing.Successful);

        // The update item carries no InternalCompanyID, so the row is found by its company number
        // and keeps its internal id, as the next assert shows.
        var updated = service.SaveCompany(new SaveCompanyParameter(new CompanyItem { CompanyID = "C-1", Name1 = "New" }, SaveDataMode.UpdateExisting));
        Assert.True(updated.Successful, updated.ShortMessage);
        Assert.Equal(first.InternalCompanyID, updated.Value.InternalCompanyID);
        Assert.Equal("New", service.LoadCompany(new LoadCompanyParameter { InternalCompanyID = first.InternalCompanyID }).Value.Name1);
    }

    [Fact]
    public void A_person_is_only_initialised_for_an_existing_company_and_a_delete_removes_only_the_company_asked_for()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var service = LogIn(container, out _);

        // A random company Guid has no row, so no person is initialised for it.
        var orphan = service.InitPerson(new InitPersonParameter { InternalCompanyID = Guid.NewGuid() });
        Assert.False(orphan.Successful);
        Assert.Equal("Company not found", orphan.ShortMessage);

        var company = service.SaveCompany(new SaveCompanyParameter(new CompanyItem { CompanyID = "C-1", Name1 = "Acme" }, SaveDataMode.InsertNew)).Value;
        var init = service.InitPerson(new InitPersonParameter { InternalCompanyID = company.InternalCompanyID });
        Assert.True(init.Successful, init.ShortMessage);
        Assert.Equal(company.InternalCompanyID, init.Value.InternalCompanyID);
        // A freshly initialised person is active and already belongs to the company.
        Assert.True(init.Value.IsActiveB);

        // The second company shows that deleting C-1 leaves other companies in place.
        service.SaveCompany(new SaveCompanyParameter(new CompanyItem { CompanyID = "C-2", Name1 = "Other" }, SaveDataMode.InsertNew));
        Assert.Equal("Company not found", service.DeleteCompany(new DeleteCompanyParameter(new CompanyItem { CompanyID = "C-9" })).ShortMessage);
        Assert.True(service.DeleteCompany(new DeleteCompanyParameter(new CompanyItem { CompanyID = "C-1" })).Successful);
        Assert.Equal("Company not found", service.LoadCompany(new LoadCompanyParameter { CompanyID = "C-1" }).ShortMessage);
        Assert.True(service.LoadCompany(new LoadCompanyParameter { CompanyID = "C-2" }).Successful);
        // Deleting the same company a second time reports it as not found.
        Assert.Equal("Company not found", service.DeleteCompany(new DeleteCompanyParameter(new CompanyItem { CompanyID = "C-1" })).ShortMessage);
    }

    [Fact]
    public void A_new_company_and_a_new_person_get_the_ids_of_the_customers_scheme_and_are_initialised_by_their_event_scripts()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var service = LogIn(container, out _);
        // Company-id script: the new id is "K-" followed by Name1, so "Acme" gives "K-Acme".
        TestScripts.SaveEventScript(container, ProgramEventTypes.CreateNewCompanyId,
            "public override void CreateNewCompanyId(CreateNewCompanyIdArgs inputParameters, out string newCompanyId) { newCompanyId = \"K-\" + inputParameters.Instance.Name1; }");
        // Person-id script: the company's number plus "-1", so "K-Acme" gives "K-Acme-1".
        TestScripts.SaveEventScript(container, ProgramEventTypes.CreateNewPersonId,
            "public override void CreateNewPersonId(CreateNewPersonIdArgs inputParameters, out string newPersonId) { newPersonId = inputParameters.Company.CompanyID + \"-1\"; }");
        // Initialisation script: it copies the company's Name1 into the new person's Name, so the
        // person is called "Acme".
        TestScripts.SaveEventScript(container, ProgramEventTypes.InitializeNewPerson,
            "public override void InitializeNewPerson(InitializeNewPersonArgs inputParameters, out InitializeNewPersonReturnArgs initializeNewPersonReturnArgs) { inputParameters.Person.Name = inputParameters.Company.Name1; initializeNewPersonReturnArgs = new InitializeNewPersonReturnArgs(); }");

        // InitCompany runs the company-id script on the item passed in, which is where "K-Acme"
        // comes from.
        var company = service.InitCompany(new InitCompanyParameter { Company = new CompanyItem { Name1 = "Acme", Town = "Berlin" } });
        Assert.True(company.Successful, company.ShortMessage);
        Assert.Equal("K-Acme", company.Value.CompanyID);
        var saved = service.SaveCompany(new SaveCompanyParameter(company.Value, SaveDataMode.InsertNew)).Value;

        // InitPerson runs both person scripts with the saved company, which has to exist already.
        var person = service.InitPerson(new InitPersonParameter { InternalCompanyID = saved.InternalCompanyID });
        Assert.True(person.Successful, person.ShortMessage);
        Assert.Equal("K-Acme-1", person.Value.PersonID);
        Assert.Equal("Acme", person.Value.Name);
    }

    [Fact]
    public void A_company_and_a_person_deleted_by_id_are_gone()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var service = LogIn(container, out _);
        var company = service.SaveCompany(new SaveCompanyParameter(new CompanyItem { CompanyID = "C-1", Name1 = "Acme" }, SaveDataMode.InsertNew)).Value;
        var person = service.SavePerson(new SavePersonParameter(new PersonItem { PersonID = "P-1", Name = "Meyer", InternalCompanyID = company.InternalCompanyID }, SaveDataMode.InsertNew)).Value;

        // The delete overloads that take an internal id return null on success. The person is
        // deleted before its company.
        Assert.Null(service.DeletePerson(person.InternalPersonID));
        Assert.Null(service.DeleteCompany(company.InternalCompanyID, new DeleteByPrimaryKeySettings()));

        Assert.Equal("Company not found", service.LoadCompany(new LoadCompanyParameter { CompanyID = "C-1" }).ShortMessage);
        Assert.Empty(service.LoadPersons(new LoadPersonsParameter { CompanyID = company.InternalCompanyID }).Value.Value);
    }

    [Fact]
    public void A_delete_by_an_unknown_internal_id_alone_removes_no_person()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var service = LogIn(container, out _);
        var company = service.SaveCompany(new SaveCompanyParameter(new CompanyItem { CompanyID = "C-1", Name1 = "Acme" }, SaveDataMode.InsertNew)).Value;
        service.SavePerson(new SavePersonParameter(new PersonItem { PersonID = "P-1", Name = "Meyer", InternalCompanyID = company.InternalCompanyID }, SaveDataMode.InsertNew));

        // The delete item holds only an unknown internal id and no person number, so nothing
        // matches and the existing person "Meyer" stays.
        var deleted = service.DeletePerson(new DeletePersonParameter(new PersonItem { InternalPersonID = Guid.NewGuid() }));

        Assert.Equal("Person not found", deleted.ShortMessage);
        Assert.Equal("Meyer", Assert.Single(service.LoadPersons(new LoadPersonsParameter { CompanyID = company.InternalCompanyID }).Value.Value).Name);
    }
}
