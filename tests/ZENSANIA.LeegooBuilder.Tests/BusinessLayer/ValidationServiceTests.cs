/*
 * Tests validation rules: login name uniqueness and mail server configuration through
 * IValidationService, and the prerequisites for checkout and script deletion through
 * IServerValidator. Each rule answers with a list of error texts, or with a false result plus an
 * out message. The tests seed their data either through services or with direct inserts before the
 * container is built.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class ValidationServiceTests
{
    [Fact]
    public void A_taken_login_name_is_reported_except_for_its_own_user()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var anna = new LBUser { UserID = Guid.NewGuid(), LoginName = "anna" };
        Assert.Null(container.Resolve<ILBUsersService>().SaveLBUser(anna));
        var validation = container.Resolve<IValidationService>();

        Assert.Equal(new[] { "UserNameExists" }, validation.IsValidLbUserName("anna").Value.Errors);
        Assert.Equal(new[] { "UserNameExists" }, validation.IsValidLbUserName("anna", Guid.NewGuid()).Value.Errors);
        // Passing the owning user's id excludes that user, while any other id still counts as a
        // clash.
        Assert.Empty(validation.IsValidLbUserName("anna", anna.UserID).Value.Errors);
        Assert.Empty(validation.IsValidLbUserName("ben").Value.Errors);
    }

    [Fact]
    public void The_mail_server_counts_as_configured_once_host_and_sender_are_set_and_the_port_is_positive()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        CustomTablesServiceTests.LogIn(container);
        var settings = container.Resolve<ISysSettingsService>();
        var validation = container.Resolve<IValidationService>();

        // With nothing saved, exactly the host and sender errors are listed, and there is no port
        // error.
        Assert.Equal(new[] { "No STMP server URL set", "No sender address set" }, validation.IsMailServerConfigured().Value.Errors);

        settings.SaveParameterValue(SysSettingsParameter.LeegooBuilder_MailServerHost, "localhost");
        settings.SaveParameterValue(SysSettingsParameter.LeegooBuilder_SenderAddress, "offers@example.com");
        // Port 0 is not positive, so once host and sender exist it is the only error reported.
        // Saving 25 then clears that last error.
        settings.SaveParameterValue(SysSettingsParameter.LeegooBuilder_MailServerPort, "0");
        Assert.Equal(new[] { "No STMP server port set" }, validation.IsMailServerConfigured().Value.Errors);

        settings.SaveParameterValue(SysSettingsParameter.LeegooBuilder_MailServerPort, "25");
        Assert.Empty(validation.IsMailServerConfigured().Value.Errors);
    }

    [Fact]
    public void A_component_cannot_be_checked_out_while_its_parent_or_one_of_its_children_is()
    {
        using var database = new TestDatabase();
        var proposal = Guid.NewGuid();
        var (root, middle, leaf) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        // Builds the chain root, middle and leaf through PAREN, all under one proposal id, with no
        // parent for the root.
        foreach (var (component, parent) in new[] { (root, (Guid?)null), (middle, root), (leaf, middle) })
        {
            database.Execute("INSERT INTO KONFIG_BASE (KONFIG_BASE_ID, PAREN, KONFIG_BELEG_ID) VALUES (@id, @parent, @proposal)",
                ("@id", component), ("@parent", (object)parent ?? DBNull.Value), ("@proposal", proposal));
        }
        // An entry with STATUS 1 for the middle component, made by some other user, marks that
        // component as checked out. It is the only checkout seeded.
        database.Execute("INSERT INTO KONFIG_ENTRY (KONFIG_ENTRY_ID, KONFIG_BASE_ID, SYS_BENUTZER_ID, STATUS) VALUES (@id, @component, @user, 1)",
            ("@id", Guid.NewGuid()), ("@component", middle), ("@user", Guid.NewGuid()));
        using var container = BusinessLayerContainer.Build();
        var validator = container.Resolve<IServerValidator>();

        // Each position gets its own message: the checked-out component itself, a component below
        // it, and a component above it.
        Assert.False(validator.ValidatePrerequisitesCheckoutComponent(proposal, middle, out var self));
        Assert.Equal("ComponentIsAlreadyCheckedout", self);
        Assert.False(validator.ValidatePrerequisitesCheckoutComponent(proposal, leaf, out var parentMessage));
        Assert.Equal("ParentComponentIsAlreadyCheckedout", parentMessage);
        Assert.False(validator.ValidatePrerequisitesCheckoutComponent(proposal, root, out var childMessage));
        Assert.Equal("AtLeastOneChildComponentIsAlreadyCheckedOut", childMessage);
        // Under another proposal id the same component is free, so the check passes and the
        // message is null.
        Assert.True(validator.ValidatePrerequisitesCheckoutComponent(Guid.NewGuid(), root, out var free));
        Assert.Null(free);
    }

    [Fact]
    public void A_script_used_by_an_element_is_not_deleted_when_more_than_ten_elements_have_a_script()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var elements = container.Resolve<IElementsService>();
        var script = Guid.NewGuid();
        // Eleven elements get scripts, and only the last one gets the script to delete. Each Save
        // must report no ErrorInfo.
        for (var i = 0; i < 11; i++)
        {
            var element = elements.NewElement();
            element.ElementID = "E" + i;
            element.ScriptID = i == 10 ? script : Guid.NewGuid();
            Assert.Null(elements.Save(element).ErrorInfo);
        }
        var validator = container.Resolve<IServerValidator>();

        Assert.False(validator.ValidatePrerequisitesDeleteCustomScriptVersion(
            new CustomScriptDto { Type = CustomScriptType.Element, ScriptVersionId = script }, "de", out var error, out var usedBy));
        Assert.Equal("CannotDeleteScriptDueItIsInUse", error);
        // The usedBy text lists the users of the script line by line. Only one element uses it, so
        // exactly one non-empty line remains.
        Assert.Single(usedBy.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
    }
}
