/*
 * Checks the fresh dictionary entries that the dictionary service hands out for elements and data
 * groups: the owner id, a new non-empty key on each call, and the creation and change stamps.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class DictionaryServiceTests
{
    [Fact]
    public void A_new_element_entry_belongs_to_its_element_and_has_a_fresh_key_and_creation_stamp()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var dictionary = container.Resolve<IDictionaryService>();
        var elementId = Guid.NewGuid();

        var first = dictionary.NewElementDictionaryEntry(elementId);
        // A second entry for the same element must get a different key.
        var second = dictionary.NewElementDictionaryEntry(elementId);

        Assert.Equal(elementId, first.InternalElementID);
        Assert.NotEqual(Guid.Empty, first.StammDictionaryID);
        Assert.NotEqual(first.StammDictionaryID, second.StammDictionaryID);
        Assert.NotNull(first.CreateDate);
    }

    [Fact]
    public void A_new_data_group_entry_is_stamped_created_and_changed_at_the_same_moment()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var dataGroupId = Guid.NewGuid();

        var entry = container.Resolve<IDictionaryService>().NewDataGroupDictionaryEntry(dataGroupId);

        Assert.Equal(dataGroupId, entry.DataGroupID);
        Assert.NotNull(entry.CreateDate);
        // A brand-new entry counts as changed when it is created, so both stamps hold the same
        // value.
        Assert.Equal(entry.CreateDate, entry.ModifyDate);
    }
}
