/*
 * Tests the system code service: saving and reading codes by data group and language, refusing
 * unknown data groups, creating codes for each system language, unit conversion, and mapping a
 * property path to its data group. Codes are saved as a SysCodesDataGroup of SysCodeItemDataGroup
 * entries, each holding one SysCodeItem per language in DicOfSysCodes.
 */
using System;
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class SysCodesServiceTests
{
    [Fact]
    public void Saved_codes_are_read_back_and_a_second_save_clears_the_cached_set()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var sysCodes = container.Resolve<ISysCodesService>();

        var item = new SysCodeItem { SystemTableID = Guid.NewGuid(), DataGroup = "UNITS", Language = "DE", Code = 1, SequentialNumber = 1, ShortText = "m", Text = "Meter" };
        var group = new SysCodeItemDataGroup { DataGroup = "UNITS", Code = 1 };
        group.DicOfSysCodes["DE"] = item;
        sysCodes.Save(new SysCodesDataGroup(new[] { group }));
        Assert.Equal("Meter", Assert.Single(sysCodes.GetSysCodes("UNITS", "DE")).Text);

        var loaded = sysCodes.GetSysCodesByDataGroup("UNITS");
        // The loaded group is changed in place and saved again. Reading Metre afterwards shows the
        // earlier read's result is not served again, and the lowercase units and de in that read
        // show the lookup ignores case for both keys.
        Assert.Single(loaded).DicOfSysCodes["DE"].Text = "Metre";
        sysCodes.Save(loaded);
        Assert.Equal("Metre", Assert.Single(sysCodes.GetSysCodes("units", "de")).Text);
    }

    [Fact]
    public void A_new_code_for_an_unknown_data_group_is_refused()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var sysCodes = container.Resolve<ISysCodesService>();

        // NewSysCodeItemDataGroup throws a plain Exception with this message for a data group name
        // it does not know.
        var e = Assert.Throws<Exception>(() => sysCodes.NewSysCodeItemDataGroup("NOSUCHGROUP", false, null, null));
        Assert.Equal("DataGroup name is invalid", e.Message);
    }

    [Fact]
    public void A_new_code_of_a_system_data_group_gets_a_row_for_each_system_language()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        TestUsers.LogIn(container);
        var sysCodes = container.Resolve<ISysCodesService>();

        // PRODGRP gets one entry per system language; with the test database's languages the keys
        // are de-DE and en-GB.
        var group = sysCodes.NewSysCodeItemDataGroup("PRODGRP", false, 4, null);
        Assert.Equal(new[] { "de-DE", "en-GB" }, group.DicOfSysCodes.Keys.OrderBy(x => x));
        group.DicOfSysCodes["de-DE"].Text = "Pumpen";
        group.DicOfSysCodes["en-GB"].Text = "Pumps";
        sysCodes.Save(new SysCodesDataGroup(new[] { group }));

        Assert.Equal("Pumps", Assert.Single(sysCodes.GetSysCodes("PRODGRP", "en-GB")).Text);
    }

    [Fact]
    public void A_unit_conversion_saved_after_a_read_is_used_by_the_next_read()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        TestUsers.LogIn(container);
        var sysCodes = container.Resolve<ISysCodesService>();
        // Reading while the table is still empty makes the later read show that the save did not
        // leave an empty result behind.
        Assert.Empty(sysCodes.GetUnitsConversion());

        Assert.Null(sysCodes.Save(new UnitsItem { UnitsItemID = Guid.NewGuid(), SysUnit = 1, SysUnit2 = 2, Factor = 1000 }));

        Assert.Equal(1000d, Assert.Single(sysCodes.GetUnitsConversion()).Factor);
    }

    [Fact]
    public void A_coded_property_path_names_its_data_group()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        TestUsers.LogIn(container);
        var sysCodes = container.Resolve<ISysCodesService>();

        var info = sysCodes.RepresentsSysCode("Proposal.StatusGK");

        Assert.True(info.Successful, info.ShortMessage);
        // The property path Proposal.StatusGK maps to data group STATUSGK.
        Assert.Equal("STATUSGK", info.Value?.DataGroup);
    }
}
