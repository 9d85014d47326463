/*
 * Drives the element, element-class, product-group, category, attribute and text services of a
 * business-layer container against a fresh test database in each test. Most tests first log in
 * through LogIn, which grants every claim SecurityAction defines except the ones named and
 * registers the user. SaveElement and SaveClass are shortcuts that save through the services and
 * assert success. Some tests seed STAMM_ and KONFIG_ rows with raw SQL to set up class attributes,
 * stored values and configuration use that the services then read. Save calls report success by a
 * null ErrorInfo or null error, and failure by a non-null one.
 */
using System.Globalization;
using System.Reflection;
using System.Security.Claims;
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ICategoryService = ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.ICategoryService;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.Start;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

// Elements, element classes, product groups and categories.
public class ElementsServiceTests
{
    // Logs a user in holding every claim SecurityAction defines, except those named in `without` ("Resource.Action").
    internal static Guid LogIn(IContainer container, params string[] without)
    {
        // A fresh id for each login; it goes into the user-id claim, is registered as a user below
        // and is returned.
        var userId = Guid.NewGuid();
        var claims = new List<Claim> { new("http://zensania/leegoobuilder/claims/userid", userId.ToString()) };
        // Each nested type of SecurityAction is taken as a resource and each of its public static
        // properties as an action; the claim value is the pair joined by a dot, e.g.
        // Element.Create.
        foreach (var resource in typeof(SecurityAction).GetNestedTypes())
        {
            foreach (var action in resource.GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                var name = $"{resource.Name}.{action.Name}";
                // Names passed in without are skipped, so LogIn(container, "Element.Create") gives
                // every right except creating elements; a name that matches nothing withholds
                // nothing.
                if (!without.Contains(name))
                {
                    claims.Add(new Claim("http://zensania/leegoobuilder/claims/securityresourceaction", name));
                }
            }
        }

        // Login.Begin starts the session for this principal; the assertion stops the test if it
        // fails.
        Assert.True(Login.Begin(container, new ClaimsPrincipal(new ClaimsIdentity(claims, "test"))).Successful);
        // The same id is also stored as a user record; SaveLBUser returns null on success.
        Assert.Null(container.Resolve<ILBUsersService>().SaveLBUser(new LBUser { UserID = userId, LoginName = "anna" }));
        return userId;
    }

    [Fact]
    public void A_new_element_is_saved_and_found_by_its_number()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        LogIn(container);
        var elements = container.Resolve<IElementsService>();

        var element = elements.NewElement();
        element.ElementID = "E-100";
        // The three lookups by number below must all lead back to the internal id of this saved
        // element.
        var response = elements.Save(element);

        // A null ErrorInfo marks a successful save.
        Assert.Null(response.ErrorInfo);
        Assert.True(elements.ElementIDExists("E-100"));
        Assert.Equal(element.InternalElementID, elements.LoadByElementID("E-100").InternalElementID);
        Assert.Equal(element.InternalElementID, elements.LoadInternalElementIDForElementID("E-100"));
    }

    [Fact]
    public void The_descriptions_saved_with_an_element_load_back()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        LogIn(container);
        var elements = container.Resolve<IElementsService>();
        var element = elements.NewElement();
        element.ElementID = "E-100";
        // The new element may come without a dictionary, so one is created when it is null.
        element.Dictionary ??= new ElementDictionaryEntries();
        // The entry carries its own new key and the element's internal id, so it is saved together
        // with the element.
        element.Dictionary.Add(new ElementDictionaryEntry { StammDictionaryID = Guid.NewGuid(), InternalElementID = element.InternalElementID, Language = "de-DE", Description = "Pumpe" });

        Assert.Null(elements.Save(element).ErrorInfo);

        Assert.Equal("Pumpe", Assert.Single(elements.LoadDictionary(element.InternalElementID)).Description);
        // The description is also present on the dictionary of an element loaded by its number.
        Assert.Equal("Pumpe", elements.LoadByElementID("E-100").Dictionary.Single(x => x.Language == "de-DE").Description);
    }

    [Fact]
    public void A_taken_element_number_is_refused_and_kept_when_no_script_offers_another()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        LogIn(container);
        var elements = container.Resolve<IElementsService>();
        var first = elements.NewElement();
        first.ElementID = "E-100";
        Assert.Null(elements.Save(first).ErrorInfo);

        var second = elements.NewElement();
        second.ElementID = "E-100";
        // The second element takes the number that is already saved.
        var response = elements.Save(second);

        Assert.NotNull(response.ErrorInfo);
        // The failure names ElementIDAlreadyExists in its message.
        Assert.Contains("ElementIDAlreadyExists", response.ErrorInfo.Message);
        // No event script proposes a replacement, so the refused element keeps the number it was
        // given.
        Assert.Equal("E-100", second.ElementID);
        // The number still leads to the first element.
        Assert.Equal(first.InternalElementID, elements.LoadByElementID("E-100").InternalElementID);
    }

    [Fact]
    public void A_user_without_the_create_claim_cannot_save_a_new_element()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        // Every claim except Element.Create.
        LogIn(container, "Element.Create");
        var elements = container.Resolve<IElementsService>();
        var element = elements.NewElement();
        element.ElementID = "E-100";

        var response = elements.Save(element);

        Assert.NotNull(response.ErrorInfo);
        // The refused save left nothing behind under that number.
        Assert.False(elements.ElementIDExists("E-100"));
    }

    [Fact]
    public void A_saved_element_class_is_listed_although_the_list_was_cached_before()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        LogIn(container);
        var classes = container.Resolve<IElementClassesService>();
        // This first load fills the element-class list before anything is saved, and the class is
        // not in it yet.
        Assert.Empty(classes.LoadElementClasses().InDepth.Where(x => x.LFDNR == "K1"));

        var item = new ElementClassItem { InternalClassificationID = Guid.NewGuid(), LFDNR = "K1", SequentialNumber = 1, Dictionary = new ElementClassDictionary() };
        // Save for a single class returns null on success.
        Assert.Null(classes.Save(item));

        // Loading again after the save must show the new class, so the earlier load must not be
        // served again unchanged.
        Assert.Contains(classes.LoadElementClasses().InDepth, x => x.InternalClassificationID == item.InternalClassificationID);
    }

    [Fact]
    public void Element_classes_loaded_with_their_attribute_definitions_have_them_although_the_list_was_cached_without()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        LogIn(container);
        var classes = container.Resolve<IElementClassesService>();
        var item = SaveClass(classes, "K1", 1);
        // An attribute definition tied to the saved class by its id.
        var width = new AttributeDefinitionItem { LocalAttributeID = Guid.NewGuid(), InternalClassificationID = item.InternalClassificationID, SequentialNumber = 1, AttributeName = "WIDTH", AttributeType = "N" };
        // Save with the whole tree and a list of attribute definitions stores the definitions as
        // well.
        Assert.Null(classes.Save(classes.LoadElementClasses(), new List<AttributeDefinitionItem> { width }));
        // A plain load without extended loading is made after the save, so the list has just been
        // loaded without definitions.
        classes.LoadElementClasses();

        // Extended loading must still return the class with its definition instead of reusing the
        // earlier plain result.
        var loaded = classes.LoadElementClasses(extendedLoading: true).InDepth.Single(x => x.InternalClassificationID == item.InternalClassificationID);

        Assert.Equal("WIDTH", Assert.Single(loaded.AttributeDefinitions).AttributeName);
    }

    [Fact]
    public void Product_groups_given_taken_numbers_are_renumbered_on_save_and_a_new_one_is_allowed_by_its_default_event_script()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        LogIn(container);
        var groups = container.Resolve<IProductGroupsService>();
        // Builds an unsaved product group with number 0 and one PRODGRP text entry with code 0;
        // both groups are made this way, so both start with the same taken number.
        ExtendedProductGroupItem Group(string text)
        {
            var group = new ExtendedProductGroupItem { ProductGroupID = Guid.NewGuid(), ProductGroup = 0, SequentialNumber = 0 };
            group.SysCodes.Add(new SysCodeItem { SystemTableID = Guid.NewGuid(), DataGroup = "PRODGRP", Language = "DE", Code = 0, SequentialNumber = 0, Text = text });
            return group;
        }

        var first = Group("Pumpen");
        var second = Group("Ventile");

        Assert.Null(groups.SaveProductGroup(first).ErrorInfo);
        Assert.Null(groups.SaveProductGroup(second).ErrorInfo);

        // Saving writes the new numbers back into the objects: the two groups, saved in this
        // order, end up as 1 and 2.
        Assert.Equal(new int?[] { 1, 2 }, new[] { first.ProductGroup, second.ProductGroup });

        // No event script has been saved, so only the default one runs; it allows the group and
        // hands out the new item.
        var allowed = groups.NewProductGroup(out var created);
        Assert.True(allowed.Successful, allowed.ShortMessage);
        Assert.NotNull(created);
    }

    [Fact]
    public void A_new_element_gets_its_number_from_the_customers_scheme_and_a_new_element_and_element_class_are_allowed_by_their_default_event_scripts()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        LogIn(container);
        // Saves an event script whose CreateNewElementId sets the number to "E-" + 100, which
        // evaluates to E-100.
        TestScripts.SaveEventScript(container, ProgramEventTypes.CreateNewElementId,
            "public override void CreateNewElementId(CreateNewElementIdArgs inputParameters, out string newElementId) { newElementId = \"E-\" + 100; }");
        var elements = container.Resolve<IElementsService>();

        // NewElement(true) asks the saved script for the number.
        var element = elements.NewElement(true);
        Assert.Equal("E-100", element.ElementID);
        // No scripts exist for creating an element or an element class, so the default ones decide
        // and both allow it.
        Assert.True(elements.FireOnCreateNewElement(element).Successful);
        Assert.True(container.Resolve<IElementClassesService>().NewElementClassItem(out var elementClass).Successful);
        Assert.NotNull(elementClass);
    }

    [Fact]
    public void Removing_a_category_keeps_its_children_or_removes_them_with_it()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        // The category calls in this test and the next run without a logged-in user.
        var categories = container.Resolve<ICategoryService>();
        // The same single German name is used for all four categories.
        var names = new Dictionary<CultureInfo, string> { [new CultureInfo("de-DE")] = "Pumpen" };
        // A null parent makes a top-level category; the others are chained as root, middle, and
        // two children of middle.
        var root = categories.NewCategory(names, null, CategoryType.Image);
        var middle = categories.NewCategory(names, root, CategoryType.Image);
        var leaf = categories.NewCategory(names, middle, CategoryType.Image);
        var other = categories.NewCategory(names, middle, CategoryType.Image);
        Assert.Equal("Pumpen", Assert.Single(categories.GetCategoryById(leaf).Descriptions).Text);
        Assert.Equal(new[] { leaf, other }.OrderBy(x => x), categories.GetSubCategories(middle).OrderBy(x => x));

        // Without removeChildren only this category goes; it had no children, and middle keeps the
        // leaf.
        categories.RemoveCategory(other, removeChildren: false);
        Assert.Null(categories.GetCategoryById(other));
        Assert.Equal(new[] { leaf }, categories.GetSubCategories(middle));

        // With removeChildren, the whole subtree under root goes, middle and leaf included.
        categories.RemoveCategory(root, removeChildren: true);
        Assert.Null(categories.GetCategoryById(root));
        Assert.Null(categories.GetCategoryById(middle));
        Assert.Null(categories.GetCategoryById(leaf));
    }

    [Fact]
    public void Saving_a_category_stores_a_newly_added_language()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var categories = container.Resolve<ICategoryService>();
        var id = categories.NewCategory(new Dictionary<CultureInfo, string> { [new CultureInfo("de-DE")] = "Pumpen" }, null, CategoryType.Image);
        var category = categories.GetCategoryById(id);
        // The category is created in German only; English is added to the loaded object before it
        // is saved.
        category.Descriptions.Add(new ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CategoryTranslation { Language = "en-US", Text = "Pumps" });

        Assert.True(categories.SaveCategory(category).Successful);

        // The reload shows exactly one English description, holding the added text.
        Assert.Equal("Pumps", Assert.Single(categories.GetCategoryById(id).Descriptions, x => x.Language == "en-US").Text);
    }

    /// <summary>
    /// Saves a class with a fresh id, the given number and position and an optional parent, asserts
    /// success, and returns the saved item.
    /// </summary>
    private static ElementClassItem SaveClass(IElementClassesService classes, string number, int position, Guid? parent = null)
    {
        var item = new ElementClassItem
        {
            InternalClassificationID = Guid.NewGuid(), ParentInternalClassificationID = parent, LFDNR = number, SequentialNumber = position, Dictionary = new ElementClassDictionary()
        };
        Assert.Null(classes.Save(item));
        return item;
    }

    [Fact]
    public void A_sub_class_with_elements_is_in_use_so_its_parent_is_kept_while_the_sub_class_goes_with_its_elements_moved_up()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        LogIn(container);
        var classes = container.Resolve<IElementClassesService>();
        var elements = container.Resolve<IElementsService>();
        var parent = SaveClass(classes, "K1", 1);
        var child = SaveClass(classes, "K1.1", 2, parent.InternalClassificationID);
        SaveElement(elements, "E-100", child.InternalClassificationID);

        // Asked about the parent, the service lists the sub class as in use and flags it as used
        // by elements.
        var inUse = Assert.Single(classes.GetElementClassesInUse(parent.InternalClassificationID, "de"));
        Assert.Equal(child.InternalClassificationID, inUse.InternalClassificationID);
        Assert.True(inUse.IsUsedByElements);
        // With default settings, deleting the parent is refused and a non-null error comes back.
        Assert.NotNull(classes.DeleteElementClass(parent.InternalClassificationID, new DeleteByPrimaryKeySettings()));

        // These settings move the deleted class's elements to the parent class.
        var settings = new DeleteByPrimaryKeySettings { EnabledMoveElement = true, MoveToForElement = parent.InternalClassificationID };
        // A null message means the deletion went through; ?. keeps the check from throwing when
        // the whole result is null.
        Assert.Null(classes.DeleteElementClass(child.InternalClassificationID, settings)?.Message);
        // The element now belongs to the parent class, and the next line shows the sub class gone
        // from the list.
        Assert.Equal(parent.InternalClassificationID, elements.LoadByElementID("E-100").InternalClassificationID);
        Assert.DoesNotContain(classes.LoadElementClasses().InDepth, x => x.InternalClassificationID == child.InternalClassificationID);
    }

    [Fact]
    public void A_copied_element_class_is_a_sibling_behind_its_original_with_the_new_text_and_copies_of_its_attribute_definitions()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        LogIn(container);
        var classes = container.Resolve<IElementClassesService>();
        var root = SaveClass(classes, "K1", 1);
        var original = SaveClass(classes, "K1.1", 2, root.InternalClassificationID);
        // Root sits at position 1 and holds the original at 2; the top-level class other sits at
        // 3.
        var other = SaveClass(classes, "K2", 3);
        var width = new AttributeDefinitionItem { LocalAttributeID = Guid.NewGuid(), InternalClassificationID = original.InternalClassificationID, SequentialNumber = 1, AttributeName = "WIDTH", AttributeType = "N" };
        var tree = classes.LoadElementClasses();
        // The width definition is saved against the original, so the copy has a definition to take
        // along.
        Assert.Null(classes.Save(tree, new List<AttributeDefinitionItem> { width }));

        // Copies the original with the given text in language de.
        var response = classes.Copy(original.InternalClassificationID, "Kopie", "de");

        Assert.Null(response.ErrorInfo);
        // ObjectData carries a list of classes whose first item is the copy.
        var items = (List<ElementClassItem>)response.ObjectData;
        var copy = items[0];
        Assert.Equal(root.InternalClassificationID, copy.ParentInternalClassificationID);
        // The original is at 2, so the copy takes 3, right behind it under the same parent.
        Assert.Equal(3, copy.SequentialNumber);
        Assert.Equal("Kopie", copy.Description("de"));
        // The only other item returned is the class that held position 3 before the copy.
        Assert.Equal(other.InternalClassificationID, Assert.Single(items.Skip(1)).InternalClassificationID);
        var copied = Assert.Single(container.Resolve<IAttributeDefinitionsService>().GetAttributeDefinitionByClassificationID(copy.InternalClassificationID));
        Assert.Equal("WIDTH", copied.AttributeName);
        // The definition is copied under a new id rather than shared.
        Assert.NotEqual(width.LocalAttributeID, copied.LocalAttributeID);
    }

    [Fact]
    public void A_sub_class_moved_to_the_top_of_the_class_tree_is_stored_without_a_parent()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        LogIn(container);
        var classes = container.Resolve<IElementClassesService>();
        var parent = SaveClass(classes, "K1", 1);
        var child = SaveClass(classes, "K1.1", 2, parent.InternalClassificationID);
        var tree = classes.LoadElementClasses();

        // The sub class's tree item is added to the root's children; Value is read with ?. so that
        // a tree item without a value doesn't throw during the search.
        tree.Root.RootTreeItem.Children.Add(tree.FindInDepth((TreeStructureItem<ElementClassItem> item) => item.Value?.InternalClassificationID == child.InternalClassificationID));
        // Saving the tree with an empty definition list stores the class's new place.
        Assert.Null(classes.Save(tree, new List<AttributeDefinitionItem>()));

        Assert.Null(Assert.Single(classes.LoadElementClasses().InDepth, x => x.InternalClassificationID == child.InternalClassificationID).ParentInternalClassificationID);
    }

    /// <summary>
    /// Saves a new element under the given number, assigns a class only when one is passed, asserts
    /// success and returns the internal element id.
    /// </summary>
    internal static Guid SaveElement(IElementsService elements, string number, Guid? classId = null)
    {
        var element = elements.NewElement();
        element.ElementID = number;
        if (classId != null)
        {
            element.InternalClassificationID = classId;
        }

        Assert.Null(elements.Save(element).ErrorInfo);
        return element.InternalElementID;
    }

    [Fact]
    public void All_saved_elements_are_listed()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        LogIn(container);
        var elements = container.Resolve<IElementsService>();
        foreach (var number in new[] { "E-1", "E-2" })
        {
            SaveElement(elements, number);
        }

        // Sorted before comparing, since the listing order is not what this test checks.
        Assert.Equal(new[] { "E-1", "E-2" }, elements.GetElements().Select(element => element.ElementID).OrderBy(id => id));
    }

    [Fact]
    public void An_elements_attribute_values_list_its_class_attributes_with_the_stored_values_and_by_name_only_those_named()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        LogIn(container);
        var (classId, widthId, heightId) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        // Raw SQL seeds a class with two attributes, WIDTH at position 1 and HEIGHT at 2, without
        // going through the services.
        database.Execute("INSERT INTO STAMM_CLASSIFICATION (STAMM_CLASSIFICATION_ID) VALUES (@id)", ("@id", classId));
        database.Execute("INSERT INTO STAMM_ATTRDEF (STAMM_ATTRDEF_ID, STAMM_CLASSIFICATION_ID, NAME, DATTYP, LFD) VALUES (@w, @c, 'WIDTH', 'N', 1), (@h, @c, 'HEIGHT', 'N', 2)",
            ("@w", widthId), ("@h", heightId), ("@c", classId));
        var elements = container.Resolve<IElementsService>();
        var elementId = SaveElement(elements, "E-1", classId);
        // Only WIDTH gets a stored value for the element: 100.
        database.Execute("INSERT INTO STAMM_ATTRVAL (STAMM_ATTRVAL_ID, STAMM_BASE_ID, STAMM_ATTRDEF_ID, MWERT) VALUES (@id, @e, @w, '100')",
            ("@id", Guid.NewGuid()), ("@e", elementId), ("@w", widthId));

        var values = elements.GetElementAttributeValues(elementId, "de");

        // All attributes of the element's class are listed: HEIGHT has no stored value and comes
        // back null, WIDTH comes back as 100; sorting by name fixes the order.
        Assert.Equal(new[] { ("HEIGHT", null), ("WIDTH", "100") }, values.OrderBy(x => x.AttributeName).Select(x => (x.AttributeName, x.Value?.ToString())));
        // With a name list, only the named attribute comes back.
        var named = elements.GetElementAttributeValues(elementId, "de", new List<string> { "WIDTH" });
        Assert.Equal("100", Assert.Single(named).Value.ToString());
    }

    [Fact]
    public void The_attribute_values_of_a_proposals_configuration_items_are_read_per_component()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        LogIn(container);
        var (classId, widthId) = (Guid.NewGuid(), Guid.NewGuid());
        database.Execute("INSERT INTO STAMM_CLASSIFICATION (STAMM_CLASSIFICATION_ID) VALUES (@id)", ("@id", classId));
        database.Execute("INSERT INTO STAMM_ATTRDEF (STAMM_ATTRDEF_ID, STAMM_CLASSIFICATION_ID, NAME, DATTYP, LFD) VALUES (@w, @c, 'WIDTH', 'N', 1)", ("@w", widthId), ("@c", classId));
        var elements = container.Resolve<IElementsService>();
        var elementId = SaveElement(elements, "E-1", classId);
        database.Execute("INSERT INTO STAMM_ATTRVAL (STAMM_ATTRVAL_ID, STAMM_BASE_ID, STAMM_ATTRDEF_ID, MWERT) VALUES (@id, @e, @w, '100')",
            ("@id", Guid.NewGuid()), ("@e", elementId), ("@w", widthId));
        var (proposal, component) = (Guid.NewGuid(), Guid.NewGuid());
        // A configuration row for the proposal that uses the element; its own id is the component
        // key expected below.
        database.Execute("INSERT INTO KONFIG_BASE (KONFIG_BASE_ID, KONFIG_BELEG_ID, STAMM_BASE_ID) VALUES (@c, @p, @e)", ("@c", component), ("@p", proposal), ("@e", elementId));

        var infos = elements.GetElementBaseLocalAttributeInfosByProposal(proposal, "de", "de");

        // The result is keyed by component; this component's entry holds exactly the WIDTH
        // attribute, with the value stored for the element.
        var width = Assert.Single(Assert.Single(infos, x => x.Key == component).Value);
        Assert.Equal(("WIDTH", "100"), (width.AttributeName, width.BaseDataValue?.ToString()));
    }

    [Fact]
    public void Of_the_elements_in_an_xml_filter_only_those_no_configuration_uses_are_listed_as_unused()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        LogIn(container);
        var elements = container.Resolve<IElementsService>();
        // Three elements; the SQL row below makes a configuration use E-2.
        var ids = new[] { "E-1", "E-2", "E-3" }.Select(number => SaveElement(elements, number)).ToList();
        database.Execute("INSERT INTO KONFIG_BASE (KONFIG_BASE_ID, STAMM_BASE_ID) VALUES (@id, @e)", ("@id", Guid.NewGuid()), ("@e", ids[1]));
        // The filter takes an XML list of element ids and names only E-1 and E-2, so E-3 is out of
        // scope.
        var filter = new FilterElement
        {
            FilterMode = ElementsFilterMode.XMLQueryWantedTable,
            XmlWhere = $"<STAMM_BASEs><STAMM_BASE STAMM_BASE_ID=\"{ids[0]}\"/><STAMM_BASE STAMM_BASE_ID=\"{ids[1]}\"/></STAMM_BASEs>"
        };

        // Of the two filtered elements, E-2 is used, so only E-1 is listed as unused.
        Assert.Equal("E-1", Assert.Single(elements.GetUnusedInfoFiltered(filter, "de")).ElementID);
    }

    [Fact]
    public void Deleting_elements_by_id_removes_only_those()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        LogIn(container);
        var elements = container.Resolve<IElementsService>();
        var ids = new[] { "E-1", "E-2", "E-3" }.Select(number => SaveElement(elements, number)).ToList();

        // Deletes the first and third by internal id; null means success.
        Assert.Null(elements.DeleteElements(new[] { ids[0], ids[2] }));

        Assert.Equal("E-2", Assert.Single(elements.GetElements()).ElementID);
    }

    [Fact]
    public void The_description_flags_per_system_language_mark_the_languages_with_a_description_and_by_list_only_the_elements_missing_one()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        LogIn(container);
        var elements = container.Resolve<IElementsService>();
        // E-1 gets a German description only, E-2 German and English; each description is the
        // number followed by the language, e.g. E-1de-DE.
        foreach (var (number, languages) in new[] { ("E-1", new[] { "de-DE" }), ("E-2", new[] { "de-DE", "en-GB" }) })
        {
            var element = elements.NewElement();
            element.ElementID = number;
            element.Dictionary ??= new ElementDictionaryEntries();
            foreach (var language in languages)
            {
                element.Dictionary.Add(new ElementDictionaryEntry { StammDictionaryID = Guid.NewGuid(), InternalElementID = element.InternalElementID, Language = language, Description = number + language });
            }

            Assert.Null(elements.Save(element).ErrorInfo);
        }

        // Every element is listed, with its description in the language passed.
        var all = elements.GetWithoutDescriptionInfoAll("de-DE").OrderBy(x => x.ElementID).ToList();
        Assert.Equal(new[] { "E-1", "E-2" }, all.Select(x => x.ElementID));
        Assert.Equal("E-1de-DE", all[0].Description);
        // In this form true marks a language that has a description: E-1 has de-DE but not en-GB,
        // and E-2 has both.
        Assert.Equal(new Dictionary<string, bool> { ["de-DE"] = true, ["en-GB"] = false }, all[0].WithoutDescription);
        Assert.Equal(new Dictionary<string, bool> { ["de-DE"] = true, ["en-GB"] = true }, all[1].WithoutDescription);
        // With a language list, only elements lacking a description in one of those languages come
        // back; E-2 has both, so only E-1 is returned.
        var missing = Assert.Single(elements.GetWithoutDescriptionInfoAll("de-DE", new List<string> { "de-DE", "en-GB" }));
        Assert.Equal("E-1", missing.ElementID);
        // In this form the flags mark what is missing: de-DE false, en-GB true.
        Assert.Equal(new Dictionary<string, bool> { ["de-DE"] = false, ["en-GB"] = true }, missing.WithoutDescription);
    }

    [Fact]
    public void A_text_search_finds_the_element_whose_text_holds_the_searched_characters_as_written()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        LogIn(container);
        // Sets the document generator mode parameter before any text is saved; SaveParameterValue
        // returns null on success.
        Assert.Null(container.Resolve<ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.ISysSettingsService>().SaveParameterValue(SysSettingsParameter.DocumentGeneratorMode, "RTDDebug"));
        var elements = container.Resolve<IElementsService>();
        var compiler = SaveElement(elements, "E-1");
        SaveElement(elements, "E-2");
        // Builds a Word text containing C++ in memory for E-1; E-2 gets no text.
        var builder = new Aspose.Words.DocumentBuilder();
        builder.Write("Compiler for C++ sources");
        using var text = new System.IO.MemoryStream();
        builder.Document.Save(text, Aspose.Words.SaveFormat.Docx);
        // Stored as an element text of type 1 in language de, which the filter below searches.
        var saved = container.Resolve<ITextService>().SaveElementText(new ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SaveElementTextArgs
        {
            ElementText = new ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ElementText { ElementID = compiler, Language = "de", TextType = 1 }, DocumentData = text.ToArray()
        });
        Assert.True(saved.Successful, saved.ShortMessage);

        // Searches type 1 texts in de for C++; only E-1's text contains it, so the single hit
        // shows the plus signs are matched as written.
        var found = elements.GetElementsWithFilter(new FilterElement { FilterMode = ElementsFilterMode.FilterQueryWithOuterJoin, TextSearch = "C++", Language = "de", TextElementType = 1 });

        Assert.Equal("E-1", Assert.Single(found.ObjectData).ElementID);
    }
}
