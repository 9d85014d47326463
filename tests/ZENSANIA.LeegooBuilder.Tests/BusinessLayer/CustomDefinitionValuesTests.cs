/*
 * Defines one custom company field per data type, reads the values of a new company, saves one
 * value per field and reads them back. Before saving every value is null. Afterwards each value
 * equals the saved one, and the string form writes the boolean as 1 and the date as yyyyMMdd.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class CustomDefinitionValuesTests
{
    [Fact]
    public void A_company_without_values_reads_them_empty_and_after_saving_reads_back_what_was_saved_with_flags_as_1_0_and_dates_as_yyyyMMdd()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var company = container.Resolve<ICompaniesAndPersonsService>().SaveCompany(new SaveCompanyParameter(new CompanyItem { CompanyID = "C-1", Name1 = "Acme" }, SaveDataMode.InsertNew));
        Assert.True(company.Successful, company.ShortMessage);
        var definitions = container.Resolve<ICustomDefinitionsService>();
        var values = new Dictionary<string, object> { ["INT"] = 42, ["NVARCHAR"] = "north", ["BOOLEAN"] = true, ["DATE"] = new DateTime(2024, 5, 6) };
        // Each definition's field is CUST_ plus the type and its property is Value plus the type,
        // with length 50. The type string also serves as the lookup key in values.
        Assert.Null(definitions.Save(values.Keys.Select(type =>
        {
            var definition = definitions.NewCustomDefinitionsInfos(CustomDefinitionTableType.Company);
            (definition.CustomFieldName, definition.CustomPropertyName, definition.CustomDataType, definition.CustomFieldLength) = ("CUST_" + type, "Value" + type, type, 50);
            return definition;
        }).ToList()));
        var companyId = company.Value.InternalCompanyID;

        // The company has no stored values yet, but one info is still returned per definition.
        var empty = definitions.GetCustomDefinitionValuesInfos(CustomDefinitionTableType.Company, companyId, "de");
        Assert.Equal(values.Count, empty.Count);
        Assert.All(empty, value => Assert.Null(value.Value));
        foreach (var value in empty)
        {
            // CustomDataType is the key into values, so each field gets the value of its own type.
            value.Value = values[value.CustomDataType];
            Assert.Null(definitions.Save(value));
        }

        var loaded = definitions.GetCustomDefinitionValuesInfos(CustomDefinitionTableType.Company, companyId, "de");
        Assert.All(loaded, value => Assert.Equal(values[value.CustomDataType], value.Value));
        // The boolean true reads back as 1, and the saved date reads back in yyyyMMdd form.
        Assert.Equal(("1", "20240506"), (loaded.Single(value => value.IsBoolean).StringValue, loaded.Single(value => value.IsDate).StringValue));
    }
}
