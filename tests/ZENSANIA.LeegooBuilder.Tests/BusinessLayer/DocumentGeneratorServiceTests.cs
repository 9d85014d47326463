/*
 * Runs the document generator service against a test database, with a user logged in through the
 * elements test helper. The generation tests prepare and create proposal P-1, build a docx
 * template in memory with Aspose.Words and run GeneratePreview in template mode, then read the
 * generated text back. Instructions go into a template as HYPERLINK fields whose target is the
 * output of InstructionSerializer.Encode. Other tests insert rows with database.Execute or save
 * through the service. They check how documents, template sets, repetition areas and attributes
 * are listed, and how repetition area conditions are parsed.
 */
using System.IO;
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class DocumentGeneratorServiceTests
{
    [Fact]
    public void A_proposal_document_is_generated_after_the_default_generating_event_script_lets_it_go()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        ProjectAndConfigurationServiceTests.PrepareProposals(container);
        var proposal = ProjectAndConfigurationServiceTests.CreateProposal(container, "P-1");
        // The template holds plain text only, so the generated document must still contain it
        // unchanged.
        var builder = new Aspose.Words.DocumentBuilder();
        builder.Write("Dear customer");
        using var template = new MemoryStream();
        builder.Document.Save(template, Aspose.Words.SaveFormat.Docx);

        var preview = container.Resolve<IDocumentGeneratorService>().GeneratePreview(new GeneratePreviewArgs
        {
            ProposalID = proposal.InternalProposalID, Mode = GenerationMode.Template, TemplateData = template.ToArray(), LanguageOptions = new LanguageOptions("DE", "DE", "de-DE")
        });

        Assert.True(preview.Successful, preview.ShortMessage);
        Assert.Contains("Dear customer", new Aspose.Words.Document(new MemoryStream(preview.Value.DocumentData)).GetText());
    }

    [Fact]
    public void A_value_in_the_list_is_not_unequal_to_the_list_in_a_generated_document()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        ProjectAndConfigurationServiceTests.PrepareProposals(container);
        var proposal = ProjectAndConfigurationServiceTests.CreateProposal(container, "P-1");
        // "b" is one of the values in "a|b|c", so NotEqual is false and the Else text "listed" is
        // written.
        var query = new QueryInstruction
        {
            Predicate = new ConditionInstruction { Operand1 = new StaticInstruction("b"), Operator = Operator.NotEqual, Operand2 = new StaticInstruction("a|b|c") },
            Then = new StaticInstruction("outside"), Else = new StaticInstruction("listed")
        };
        var builder = new Aspose.Words.DocumentBuilder();
        // The encoded instruction is the field's target; "placeholder" is only the field's
        // displayed text.
        builder.InsertField($"HYPERLINK \"{InstructionSerializer.Encode(query)}\"", "placeholder");
        using var template = new MemoryStream();
        builder.Document.Save(template, Aspose.Words.SaveFormat.Docx);

        var preview = container.Resolve<IDocumentGeneratorService>().GeneratePreview(new GeneratePreviewArgs
        {
            ProposalID = proposal.InternalProposalID, Mode = GenerationMode.Template, TemplateData = template.ToArray(), LanguageOptions = new LanguageOptions("DE", "DE", "de-DE")
        });

        Assert.True(preview.Successful, preview.ShortMessage);
        Assert.Contains("listed", new Aspose.Words.Document(new MemoryStream(preview.Value.DocumentData)).GetText());
    }

    [Fact]
    public void The_documents_of_a_proposal_are_listed_in_the_asked_language_and_those_for_all_languages()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var proposal = Guid.NewGuid();
        // Three texts for one proposal, in DE, EN and '*'; asking for DE must return DE and the
        // '*' one, and not EN.
        database.Execute("INSERT INTO KONFIG_TEXTBELEG (KONFIG_TEXTBELEG_ID, KONFIG_BELEG_ID, POSI, SPRACHE, VORLAGETYP) VALUES (@a, @p, 1, 'DE', 'A'), (@b, @p, 2, 'EN', 'A'), (@c, @p, 3, '*', 'A')",
            ("@a", Guid.NewGuid()), ("@b", Guid.NewGuid()), ("@c", Guid.NewGuid()), ("@p", proposal));

        var documents = container.Resolve<IDocumentGeneratorService>().GetProposalDocumentsInfo(proposal, "DE", true);

        // The languages are sorted before comparing, so the order the service returns them in does
        // not matter.
        Assert.Equal(new[] { "*", "DE" }, documents.Select(d => d.Language).OrderBy(l => l));
    }

    [Fact]
    public void Template_sets_without_a_lock_flag_are_offered_with_the_unlocked_ones()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        // LOCKING is 0, 1 and NULL. The NULL row is offered like the unlocked one, and the locked
        // one is left out.
        database.Execute("INSERT INTO STAMM_DGTEMPLATEKP (STAMM_DGTEMPLATEKP_ID, SPRACHE, NAME, LOCKING) VALUES (@a, 'DE', 'Free', 0), (@b, 'DE', 'Locked', 1), (@c, 'DE', 'Open', NULL)",
            ("@a", Guid.NewGuid()), ("@b", Guid.NewGuid()), ("@c", Guid.NewGuid()));

        var headers = container.Resolve<IDocumentGeneratorService>().GetTemplateSetHeader();

        Assert.Equal(new[] { "Free", "Open" }, headers.Select(h => h.Name));
    }

    [Fact]
    public void The_text_around_a_query_condition_keeps_its_place_in_the_cell_text()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        // "Price " takes indices 0 to 5 and "{A=1;yes;no}" takes 6 to 17. The trailing " EUR"
        // therefore starts at 18 and ends at the cell length, 22.
        const string cell = "Price {A=1;yes;no} EUR";

        var parts = container.Resolve<IDocumentGeneratorService>().SolveRepetitionAreaQueryConditions(cell, out var error);

        // On success the error is an empty string, not null.
        Assert.Equal(string.Empty, error);
        var after = parts.Last();
        // Text after the last condition comes back as the final part: its Conditions hold the text
        // itself, and its Endposition is the cell length.
        Assert.Equal((" EUR", cell.IndexOf(" EUR"), cell.Length), (after.Conditions, after.Startposition, after.Endposition));
    }

    [Fact]
    public void A_template_set_without_a_text_module_is_loaded()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var header = Guid.NewGuid();
        // The header row has no text module rows under it.
        database.Execute("INSERT INTO STAMM_DGTEMPLATEKP (STAMM_DGTEMPLATEKP_ID, SPRACHE, NAME, LOCKING) VALUES (@a, 'DE', 'Plain', 0)", ("@a", header));

        var sets = container.Resolve<IDocumentGeneratorService>().LoadTemplateSetAsDocumentSetTreeListHelperClass(header);

        Assert.Equal("Plain", Assert.Single(sets).Name);
    }

    [Fact]
    public void A_page_break_placeholder_leaves_a_page_break_in_the_generated_document()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        ProjectAndConfigurationServiceTests.PrepareProposals(container);
        var proposal = ProjectAndConfigurationServiceTests.CreateProposal(container, "P-1");
        var builder = new Aspose.Words.DocumentBuilder();
        builder.Writeln("Page one");
        // The field holds a delete instruction in PageBreak mode. After generation its display
        // text "break" must be gone and a page break left in its place.
        builder.InsertField($"HYPERLINK \"{InstructionSerializer.Encode(new DeleteInstruction { DeleteMode = DeleteMode.PageBreak })}\"", "break");
        builder.Writeln();
        builder.Write("Page two");
        using var template = new MemoryStream();
        builder.Document.Save(template, Aspose.Words.SaveFormat.Docx);

        var preview = container.Resolve<IDocumentGeneratorService>().GeneratePreview(new GeneratePreviewArgs
        {
            ProposalID = proposal.InternalProposalID, Mode = GenerationMode.Template, TemplateData = template.ToArray(), LanguageOptions = new LanguageOptions("DE", "DE", "de-DE")
        });

        Assert.True(preview.Successful, preview.ShortMessage);
        var text = new Aspose.Words.Document(new MemoryStream(preview.Value.DocumentData)).GetText();
        Assert.Contains(Aspose.Words.ControlChar.PageBreak, text);
        Assert.DoesNotContain("break", text);
    }

    [Fact]
    public void Two_condition_blocks_in_a_row_are_two_branches_of_a_repetition_area_condition()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var service = container.Resolve<IDocumentGeneratorService>();

        // Each block reads {condition;then;else}. The two blocks side by side in the then position
        // of A=1 become two ThenCase entries; in the else position they become two ElseCase
        // entries.
        var then = Assert.Single(service.SolveRepetitionAreaQueryConditions("{A=1;{B=1;x;y}{C=1;z;w};e}", out _));
        var otherwise = Assert.Single(service.SolveRepetitionAreaQueryConditions("{A=1;t;{B=1;x;y}{C=1;z;w}}", out _));

        Assert.Equal(new[] { "B=1", "C=1" }, then.ThenCase.Select(c => c.Conditions));
        Assert.Equal(new[] { "B=1", "C=1" }, otherwise.ElseCase.Select(c => c.Conditions));
    }

    [Fact]
    public void A_project_document_moved_to_the_top_level_is_stored_without_its_old_parent()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var (project, folder, letter) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        var service = container.Resolve<IDocumentGeneratorService>();
        // A folder text and a letter under it, in the same project and language.
        service.SaveProjectDocument(new ProjectDocument { ProjectTextID = folder, InternalProjectID = project, SequentialNumber = 1, Language = "DE", Description = "Letters" });
        service.SaveProjectDocument(new ProjectDocument { ProjectTextID = letter, InternalProjectID = project, SequentialNumber = 1, Language = "DE", Description = "Letter", Parent = folder });
        var tree = service.GetProjectDocumentsInfoTree(project, "DE");
        // The letter's node is moved to the root's tree item between BeginInit and EndInit, then
        // the whole tree is saved.
        tree.BeginInit();
        tree.Move(tree.FindInBreadth(node => node.Value.ProjectTextID == letter), tree.Root.RootTreeItem);
        tree.EndInit();

        service.SaveProjectDocumentsInfoTree(tree);

        // Read back afresh, the letter has no Parent any more.
        Assert.Null(service.GetProjectDocumentsInfoTree(project, "DE").FindInBreadth(document => document.ProjectTextID == letter).Parent);
    }

    [Fact]
    public void A_repetition_area_without_a_description_is_left_out_of_the_repetition_area_fields()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var service = container.Resolve<IDocumentGeneratorService>();
        // Only the first item has a Description; both saves must succeed, with the error shown if
        // not.
        Assert.True(service.SaveRepetitionAreaDocument(new TextRepetitionAreaItem { TextRepetitionTypeID = Guid.NewGuid(), Description = "Positions" }.MarkAsAdded(), out var error), error);
        Assert.True(service.SaveRepetitionAreaDocument(new TextRepetitionAreaItem { TextRepetitionTypeID = Guid.NewGuid() }.MarkAsAdded(), out error), error);

        var fields = service.GetRepetitionAreaFields();

        // Only the described area appears as a key, so the one without a description is skipped.
        Assert.Equal(new[] { "Positions" }, fields.Keys);
    }

    [Fact]
    public void A_failing_set_header_fails_the_generation_of_the_set()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        ProjectAndConfigurationServiceTests.PrepareProposals(container);
        var created = ProjectAndConfigurationServiceTests.CreateProposal(container, "P-1");
        // Loaded afresh, the proposal comes without its configuration, which the set header needs.
        var proposal = container.Resolve<ZENSANIA.LeegooBuilder.Business.Contracts.Services.IProposalService>().GetProposal(created.InternalProposalID, doNotUseCache: true);
        // A set header whose text module ID names no stored module.
        var header = new DocumentSetTreeListHelperClass { Name = "Offer", TextModulItem = new TextModulItem { TextModuleID = Guid.NewGuid(), Description = "Cover" } };

        // The failure surfaces as a thrown AggregateException rather than as a result.
        Assert.Throws<AggregateException>(() => container.Resolve<IDocumentGeneratorService>().GenerateServerSetDocument(proposal, header, "DE", "DE", 0, "de-DE", out _, 0, string.Empty));
    }

    [Fact]
    public void A_global_attribute_keeps_its_description_in_each_language_asked_for()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        // The helpers provide a configurator definition and a configurator on a new kit; the
        // attribute "Width" is created under it at "01.00".
        var (maintenance, definition) = ConfiguratorMaintenanceServiceTests.WithDefinition(container);
        var configurator = ConfiguratorMaintenanceServiceTests.ConfiguratorOnNewKit(container, maintenance, definition);
        maintenance.LoadConfigurator(configurator.ConfiguratorID, Guid.Empty);
        var attribute = maintenance.CreateConfiguratorAttribute(configurator.ConfiguratorID, "01.00", out _);
        attribute.Name = "Width";
        Assert.Null(maintenance.SaveConfiguratorAttribute(attribute, null)?.Message);
        // One translated description of the attribute is saved for each language; each save must
        // report no error.
        foreach (var (language, description) in new[] { ("de-DE", "Breite"), ("en-GB", "Width") })
            Assert.Null(maintenance.SaveTranslationInfos(new[] { new ConfiguratorTranslationInfo { TranslationType = ConfiguratorTranslationType.Attribute, ReferenceObjectID = attribute.ConfiguratorAttributeID, DescriptionTargetLanguage = description } }, language)?.Message);
        var service = container.Resolve<IDocumentGeneratorService>();

        // Under the key "Hall|Width", the same attribute gives "Breite" for de-DE and "Width" for
        // en-GB.
        Assert.Equal(("Breite", "Width"), (service.GetGlobalAttributList("de-DE")["Hall|Width"].Description, service.GetGlobalAttributList("en-GB")["Hall|Width"].Description));
    }
}
