/*
 * Runs the CRM gateway service's own logic. One test reads which CRM system is in use from rows
 * inserted into SYS_SETTINGS. Another checks how setting up a client or initialising the gateway
 * is refused, without a login or licence. A third runs a script value converter for a logged-in
 * user.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

// The CRM is a host with no stand-in: these run the gateway's own settings and checks up to the client.
public class CrmGatewayServiceTests
{
    [Fact]
    public void The_first_used_crm_system_is_read_from_the_lowest_stored_gateway_setting()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var gateway = container.Resolve<ICrmGatewayService>();
        // With no CrmGateway rows in SYS_SETTINGS, no system is known yet.
        Assert.Equal(CrmSystem.Unknown, gateway.GetFirstUsedCrmSystem());

        using (var connection = new Microsoft.Data.SqlClient.SqlConnection(database.ConnectionString))
        {
            connection.Open();
            // Two gateway settings are written straight into SYS_SETTINGS with ADO.NET, each with
            // a new ID and an empty settings element. The assertion expects the lower index, 2, to
            // be read as Salesforce.
            foreach (var parameter in new[] { "CrmGateway[3]", "CrmGateway[2]" })
            {
                using var command = new Microsoft.Data.SqlClient.SqlCommand("INSERT INTO SYS_SETTINGS (SYS_SETTINGS_ID, PARAMETER, VALUE) VALUES (@id, @parameter, '<CrmGatewaySettings />')", connection);
                command.Parameters.AddWithValue("@id", Guid.NewGuid());
                command.Parameters.AddWithValue("@parameter", parameter);
                command.ExecuteNonQuery();
            }
        }

        Assert.Equal(CrmSystem.Salesforce, gateway.GetFirstUsedCrmSystem());
    }

    [Fact]
    public void An_unknown_crm_system_is_refused_and_a_known_one_stops_at_the_licence_check()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var gateway = container.Resolve<ICrmGatewayService>();

        // Unknown is refused with its own message. Salesforce and InitializeGateway for SapC4C
        // both fail at the licence check.
        var unknown = gateway.SetCrmGatewayClient(CrmSystem.Unknown);
        var salesforce = gateway.SetCrmGatewayClient(CrmSystem.Salesforce);
        var initialize = gateway.InitializeGateway(CrmSystem.SapC4C);

        Assert.False(unknown.Successful);
        Assert.Equal("CrmSystem is unknown!", unknown.ShortMessage);
        Assert.False(salesforce.Successful);
        Assert.Equal("CrmGatewayClient feature is not licenced!", salesforce.ShortMessage);
        Assert.False(initialize.Successful);
        Assert.Equal("CrmGatewayClient feature is not licenced!", initialize.ShortMessage);
        // No client was set up, so there are no supported objects and the result is null.
        Assert.Null(gateway.GetSupportedObjects());
    }

    [Fact]
    public void A_script_value_converter_can_read_the_logged_in_user()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ProjectServiceTests.LogIn(container);
        // The script returns the input value with the logged-in user's LoginName appended. The
        // user is the one set by ProjectServiceTests.LogIn.
        var converter = new CustomScriptOneToOneValueConverter("By user")
        {
            SourceCode = "public CustomScriptOneToOneValueConverterConvertReturnArgs Convert(CustomScriptOneToOneValueConverterConvertArgs args) { return new CustomScriptOneToOneValueConverterConvertReturnArgs(args.InputValue + User.LoginName); }"
        };

        var result = container.Resolve<ICrmGatewayService>().ConvertCrmDataGatewayValue(converter, "by ", false);

        Assert.Equal("by anna", result.ResultValue);
    }
}
