/*
 * Runs the construction kit service against a fresh test database. Each test builds its own
 * TestDatabase and Autofac container, logs in through the elements test helper and resolves
 * IConstructionKitService. SaveKit and SaveElement set up a kit and its elements. Items reloads a
 * header and flattens its kit, so the tests can count and inspect items after each save, copy or
 * delete. The database and container are disposed at the end of each test through using
 * declarations.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

// Construction kits. A new header is allowed by the default CreateNewProductConstructionKit script of a fresh
// database, then saved through the service.
public class ConstructionKitServiceTests
{
    [Fact]
    public void A_new_kit_header_is_saved_listed_its_name_is_taken_case_insensitively_and_it_is_deleted_again()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var kits = container.Resolve<IConstructionKitService>();

        // The header comes back through the out parameter, and the result's ShortMessage explains
        // a refusal.
        var created = kits.NewConstructionKitHeader(out var header);
        Assert.True(created.Successful, created.ShortMessage);
        header.Name = "Hall kit";
        header.TypeOfMasterStructure = (int)MasterStructureType.MaxVariantStructure;
        // Save returns null on success and an error object otherwise, so the check is for null and
        // its Message is shown on failure.
        var saved = kits.Save(header, new SaveConstructionKitHeaderSettings());
        Assert.True(saved == null, saved?.Message);

        // With only this header in the database, LoadKitHeaders("de") must return exactly it.
        Assert.Equal("Hall kit", Assert.Single(kits.LoadKitHeaders("de")).Name);
        // Guid.Empty excludes no header, so the upper-case name matches "Hall kit". Passing the
        // kit's own ID excludes it, and the same name then counts as free.
        Assert.True(kits.IsNameExists("HALL KIT", Guid.Empty));
        Assert.False(kits.IsNameExists("HALL KIT", header.MasterStructureID));
        // The kit was saved as a MaxVariantStructure, so it is listed under that type and not
        // under ProductPriceList.
        Assert.Single(kits.LoadKitHeadersByType("de", MasterStructureType.MaxVariantStructure));
        Assert.Empty(kits.LoadKitHeadersByType("de", MasterStructureType.ProductPriceList));

        // DeleteByPrimaryKey also signals success with null, after which no header is left.
        var deleted = kits.DeleteByPrimaryKey(header.MasterStructureID);
        Assert.True(deleted == null, deleted?.Message);
        Assert.Empty(kits.LoadKitHeaders("de"));
    }

    /// <summary>
    /// Takes the header from the repository instead of the service's NewConstructionKitHeader and
    /// saves it as a ProductPriceList. NewRootInternalElementID names the element that the saved
    /// kit gets as its root item. The same header object is returned, so callers can use its
    /// MasterStructureID.
    /// </summary>
    private static ConstructionKitHeader SaveKit(IContainer container, string name, Guid root)
    {
        var header = container.Resolve<IIdentityService>().Repository<IConstructionKitHeadersRepository>().NewConstructionKitHeader();
        header.Name = name;
        header.TypeOfMasterStructure = (int)MasterStructureType.ProductPriceList;
        var saved = container.Resolve<IConstructionKitService>().Save(header, new SaveConstructionKitHeaderSettings { NewRootInternalElementID = root });
        Assert.True(saved == null, saved?.Message);
        return header;
    }

    /// <summary>
    /// Saves a new element under the given ElementID and returns its InternalElementID, the key
    /// that kit roots and items point at; any ErrorInfo fails the test.
    /// </summary>
    private static Guid SaveElement(IContainer container, string number)
    {
        var elements = container.Resolve<IElementsService>();
        var element = elements.NewElement();
        element.ElementID = number;
        Assert.Null(elements.Save(element).ErrorInfo);
        return element.InternalElementID;
    }

    /// <summary>
    /// Finds the header by ID among the "de" headers (Single throws if it is missing), loads its
    /// kit into it and returns the items of InDepth as a list.
    /// </summary>
    private static List<ConstructionKitItem> Items(IConstructionKitService kits, Guid headerId)
    {
        var header = kits.LoadKitHeaders("de").Single(x => x.MasterStructureID == headerId);
        kits.LoadConstructionKit(header);
        return header.ConstructionKit.InDepth.ToList();
    }

    [Fact]
    public void A_price_list_saved_with_a_root_element_gets_its_root_item_and_a_kit_item_without_rules_is_deleted()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var kits = container.Resolve<IConstructionKitService>();
        var root = SaveElement(container, "E-ROOT");
        var header = SaveKit(container, "Price list", root);

        // The root given on save yields exactly one item, which points at that element. The
        // element itself is stamped with the kit's MasterStructureID.
        var rootItem = Assert.Single(Items(kits, header.MasterStructureID));
        Assert.Equal(root, rootItem.InternalElementID);
        Assert.Equal(header.MasterStructureID, container.Resolve<IElementsService>().LoadByElementID("E-ROOT").MasterStructureID);

        // A child under the root item; saving a batch of items returns null on success, and the
        // kit then has two items.
        var child = kits.NewConstructionKitItem();
        child.MasterStructureID = header.MasterStructureID;
        child.ParentItemID = rootItem.MasterStructureItemID;
        child.InternalElementID = SaveElement(container, "E-CHILD");
        child.SequentialNumber = 1;
        Assert.Null(kits.Save(new[] { child }));
        Assert.Equal(2, Items(kits, header.MasterStructureID).Count);

        // Deleting the child leaves only the root item, checked by its MasterStructureItemID.
        var deleted = kits.DeleteByPrimaryKey(child.MasterStructureItemID, true, Array.Empty<ConstructionKitItem>());
        Assert.True(deleted == null, deleted?.Message);
        Assert.Equal(rootItem.MasterStructureItemID, Assert.Single(Items(kits, header.MasterStructureID)).MasterStructureItemID);
    }

    [Fact]
    public void A_copied_kit_gets_the_new_name_and_root_element_and_its_own_copies_of_the_items_and_a_taken_name_is_refused()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var kits = container.Resolve<IConstructionKitService>();
        var header = SaveKit(container, "Price list", SaveElement(container, "E-ROOT"));
        var rootItem = Assert.Single(Items(kits, header.MasterStructureID));
        var child = kits.NewConstructionKitItem();
        child.MasterStructureID = header.MasterStructureID;
        child.ParentItemID = rootItem.MasterStructureItemID;
        child.InternalElementID = SaveElement(container, "E-CHILD");
        child.SequentialNumber = 1;
        Assert.Null(kits.Save(new[] { child }));
        var newRoot = SaveElement(container, "E-ROOT2");

        // Copies the kit under a new name and type, with newRoot in place of E-ROOT as root
        // element.
        var response = kits.Copy(header.MasterStructureID, "Copy", (int)MasterStructureType.ProductPriceList, newRoot);

        Assert.True(response.ErrorInfo == null, response.ErrorInfo?.Message);
        var copy = Assert.Single(response.ObjectData);
        Assert.Equal("Copy", copy.Name);
        var items = Items(kits, copy.MasterStructureID);
        // The copy's root is its only item with no parent, and it points at newRoot.
        var copiedRoot = Assert.Single(items, x => x.ParentItemID == null);
        Assert.Equal(newRoot, copiedRoot.InternalElementID);
        // The child is copied under the new root with the same element but a new item ID, so the
        // copy does not share item rows with the source.
        var copiedChild = Assert.Single(items, x => x.ParentItemID == copiedRoot.MasterStructureItemID);
        Assert.Equal(child.InternalElementID, copiedChild.InternalElementID);
        Assert.NotEqual(child.MasterStructureItemID, copiedChild.MasterStructureItemID);
        // A taken name, in any case, is refused by the batch; the service then reads the missing copy, so the refusal is read from its repository.
        var headers = container.Resolve<IIdentityService>().Repository<IConstructionKitHeadersRepository>();
        Assert.NotNull(headers.Copy(header.MasterStructureID, "COPY", (int)MasterStructureType.ProductPriceList, SaveElement(container, "E-ROOT3")).ErrorInfo);
    }

    // A repository asked for without startup info is made with its parameterless constructor.
    [Fact]
    public void The_kit_custom_values_repository_is_made_without_startup_info()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();

        Assert.NotNull(DataRepository.Repository<IConstructionKitCustomDefinitionValuesRepository>());
    }
}
