using Aspose.Words;
using Aspose.Words.Fields;
using Aspose.Words.Markup;
using Aspose.Words.Rendering;
using Aspose.Words.Saving;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Util;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using NLog;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Text.Json;
using Column = ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Util.Column;
using SaveFormat = Aspose.Words.SaveFormat;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Processing;

public class AsposeWordDocumentProcessor
{
    /// <summary>
    /// Sentinel colour value: when FormatInstruction.TextColor or HighlightColor equals it,
    /// ApplyFormatting leaves that colour as it is instead of parsing it.
    /// </summary>
    private const string KeepColorCode = "#00000000";

    private readonly ILogger _logger;

    /// <summary>
    /// Deferred work collected during one Apply call. Deletions is a set, so a node marked by
    /// several results is removed only once. Formatting and Bookmarks hold one entry per target,
    /// because Dictionary.Add throws when the same target is added a second time.
    /// </summary>
    private class PostProcessMarkers
    {
        internal HashSet<Node> Deletions { get; } = [];
        internal Dictionary<ITarget, FormatInstruction> Formatting { get; } = [];
        internal Dictionary<ITarget, string> Bookmarks { get; } = [];
    }

    public AsposeWordDocumentProcessor()
    {
        _logger = LogManager.GetCurrentClassLogger();
    }

    /// <summary>
    /// Applies every result to its target, one after another in the dictionary's enumeration order.
    /// A failing result does not stop the loop; its Error is collected and all errors are combined
    /// at the end. Returns null on success. An exception outside the per-result handling returns a
    /// single Error describing the whole document.
    /// </summary>
    public Error Apply(
        LogNode log,
        Model.Environment env,
        Scope scope,
        Document document,
        IDictionary<ITarget, ProcessingResult> results
    )
    {
        try
        {
            log = log.Info($"Applying {results.Count} substitution results");
            // Clears any revision so results are written untracked by default; only a
            // TrackedChangeResult sets a revision, and only for its wrapped result.
            scope = scope with { Revision = null };
            // A single builder serves every result; each apply step moves its cursor before
            // writing, so no step relies on where the previous one left it.
            var builder = new Aspose.Words.DocumentBuilder(document);
            var applyErrors = new List<Error>();

            // Deferred post-processing markers
            var markers = new PostProcessMarkers();

            int resultIndex = 0;
            foreach (var (target, result) in results)
            {
                // The stage label names the document title, the 1-based target number and the
                // result type, and the finally block restores the previous label even when
                // ApplyResult throws.
                LogNode itemLog = log.Info($"Applying {result.GetType().Name} at target #{++resultIndex}");
                string previousStage = itemLog.Stage;
                itemLog.Stage = $"Apply [{document.BuiltInDocumentProperties.Title}] target #{resultIndex} [{result.GetType().Name}]";
                try
                {
                    Error? resultError = ApplyResult(itemLog, env, scope, document, builder, target, result, markers);
                    if (resultError != null)
                    {
                        applyErrors.Add(resultError);
                        itemLog.Error($"Cannot apply {result.GetType().Name} at target #{resultIndex}: {resultError.ShortMessage}");
                    }
                }
                finally
                {
                    itemLog.Stage = previousStage;
                }
            }

            // Deletions wait until all results are applied. The nodes of other placeholders and
            // the tables and rows they sit in are therefore still present while their own results
            // are written. Removal follows HashSet enumeration order.
            foreach (var node in markers.Deletions)
            {
                node.Remove();
            }

            // Entries still left here belong to targets whose wrapped result did not use them up.
            // Only ApplyText and ApplyMergeField remove formatting entries, and only ApplyText
            // removes bookmark entries. These are logged as warnings, not returned as errors.
            if (markers.Formatting.Count > 0)
            {
                log.Warn($"Formatting was not applied to {markers.Formatting.Count} target(s)");
            }

            if (markers.Bookmarks.Count > 0)
            {
                log.Warn($"Bookmarks were not applied to {markers.Bookmarks.Count} target(s)");
            }

            if (applyErrors.Count > 0)
            {
                string errorMessage = $"{applyErrors.Count} errors while applying substitutions for document [{document.BuiltInDocumentProperties.Title}]";
                // The summary line is written into the log node only at Debug level or higher; the
                // returned Error carries the message at any level.
                if (log.Tree.LogLevel >= GenerationLogSeverity.Debug)
                {
                    log.Update(errorMessage);
                }
                return applyErrors.Combine(errorMessage);
            }

            if (log.Tree.LogLevel >= GenerationLogSeverity.Debug)
            {
                log.Update($"Apply phase completed for {results.Count} results. See warnings for skipped or incomplete actions.");
            }
            return null;
        }
        catch (Exception e)
        {
            // Catches failures outside the per-result loop, such as a node removal in the deletion
            // pass; the full exception text goes into the Error details.
            string errorMessage = "Error while applying substitutions for document [" + document.BuiltInDocumentProperties.Title + "]";
            _logger.Error(e, errorMessage);
            log.Error(errorMessage + ": " + e.Message);
            return new Error(errorMessage, e.ToString());
        }
    }

    public List<AsposeSubstitute> Extract(Document document, LogNode log = null)
    {
        var substitutes = new List<AsposeSubstitute>();

        var stopwatch = Stopwatch.StartNew();
        foreach (Field field in document.Range.Fields)
        {
            // Restarted for every field, so the elapsed time logged with each found substitution
            // covers only that field.
            stopwatch.Restart();

            if (field.Type != FieldType.FieldHyperlink)
            {
                continue;
            }

            var link = (FieldHyperlink)field;
            if (link.Address == null || !link.Address.StartsWith("leegoo://"))
            {
                continue;
            }

            var instructionResult = InstructionSerializer.Decode(link.Address);
            if (!instructionResult.Successful)
            {
                continue;
            }
            var instruction = instructionResult.Value!;

            var substitute = new AsposeSubstitute
            {
                Instruction = instruction,
                AsposeTarget = new AsposeTarget { Link = link }
            };
            log?.Info("Found substitution at [" + link.DisplayResult + "]", stopwatch);
            substitutes.Add(substitute);
        }

        return substitutes;
    }

    /// <summary>
    /// Generates a thumbnail image of the first page of the given document. Hidden nodes should have been removed before.
    /// </summary>
    public byte[] GenerateThumbnail(byte[] documentBytes)
    {
        // Renders the first page (PageSet index 0) to PNG, inserts that picture as a 594 by 841
        // point shape into an empty document, and renders the shape again as JPEG. The returned
        // bytes are JPEG even though the stream is called pngStream. Any failure is logged and
        // returns null.
        try
        {
            using var inStream = new MemoryStream(documentBytes);
            var document = new Document(inStream);

            // Remove comments that would show up on thumbnail
            document.GetChildNodes(NodeType.Comment, true).Clear();

            var saveFormat = new ImageSaveOptions(SaveFormat.Png)
            {
                PageSet = new PageSet(0)
            };

            var outStream = new MemoryStream();
            document.Save(outStream, saveFormat);

            var shape = new Aspose.Words.DocumentBuilder(new Document()).InsertImage(outStream);
            shape.Width = 594;
            shape.Height = 841;

            ShapeRenderer renderer = shape.GetShapeRenderer();
            var pngStream = new MemoryStream();
            renderer.Save(pngStream, new ImageSaveOptions(SaveFormat.Jpeg));
            return pngStream.ToArray();
        }
        catch (Exception e)
        {
            _logger.Error(e, "Problem while generating thumbnail");
            return null;
        }
    }

    /// <summary>
    /// Prepare a document just before customer receives it e.g. when rendering in LeegooPortal or exporting to csv or pdf.
    /// Removes comments authored by Leegoo (such as auto-heights, instructions that were not applied).
    /// </summary>
    public Error PrepareForExport(Document document)
    {
        // Removes only comments whose author is "LEEGOO", the author that AddInfoComment and
        // AddCommentToTextRun give their comments; comments by anyone else stay. A null document
        // is a no-op that returns null. Exceptions are returned as an Error, not thrown.
        try
        {
            if (document == null)
            {
                return null;
            }

            // Remove Leegoo comments
            foreach (var comment in document.GetChildNodes(NodeType.Comment, true).ToArray())
            {
                if (comment is Comment { Author: "LEEGOO" })
                {
                    comment.Remove();
                }
            }

            // Layout is updated after the comments are gone, in this order: table layout, fields,
            // then page layout.
            document.UpdateTableLayout();
            document.UpdateFields();
            document.UpdatePageLayout();

            return null;
        }
        catch (Exception e)
        {
            return new Error(e);
        }
    }

	/// <summary>
	/// Splits the document into one document per page and appends only pages whose first section
	/// body is not empty, so page numbers in the loop run from 1 to PageCount. On any exception the
	/// input document is returned unchanged, and the error is only logged.
	/// </summary>
	public Document RemoveEmptyPages( Document doc )
	{
		try
		{
			DocumentPageSplitter documentPageSplitter = new DocumentPageSplitter( doc );
			var result = new Document();
			// The new Document starts with a default section; removing it means the result holds
			// only appended pages, and if every page is empty it has no sections at all.
			result.RemoveAllChildren();
			
			for ( int currentPageNumber = 1; currentPageNumber <= doc.PageCount; currentPageNumber++ )
			{
				var pageDoc = documentPageSplitter.GetDocumentOfPage( currentPageNumber );
				
				if ( !pageDoc.FirstSection.Body.IsEmptyNode() )
				{
					result.DoAppendDocument( pageDoc );
				}
			}

			return result;
		}
		catch ( Exception e )
		{
			_logger.Error( e, "Cannot remove empty pages from document" );
			return doc;
		}
	}

	/// <summary>
	/// Reads the custom XML part with a fixed id, decodes it as UTF-8, and deserializes the JSON
	/// found between the first "&lt;meta&gt;" and the first "&lt;/meta&gt;", both matched without
	/// regard to case. Returns null when the part, its data or either tag is missing, and also when
	/// slicing or JSON parsing throws.
	/// </summary>
	public DocumentMetaInfo? ExtractMetaInfo( Document doc )
	{
		try
		{
			var customXmlPart = doc.CustomXmlParts.GetById( "{00000000-0000-0000-0000-000000000001}" );
			if ( customXmlPart?.Data == null )
			{
				return null;
			}
			
			var str = Encoding.UTF8.GetString( customXmlPart.Data );

			int start = str.IndexOf( "<meta>", StringComparison.OrdinalIgnoreCase );
			if ( start < 0 )
			{
				return null;
			}
			// Skips the six characters of "<meta>" itself. For "<x><meta>{}</meta>" the tag is
			// found at index 3, so the JSON starts at 9 and ends where "</meta>" begins at 11,
			// giving "{}".
			start += 6;
			int end = str.IndexOf( "</meta>", StringComparison.OrdinalIgnoreCase );
			if ( end < 0 )
			{
				return null;
			}
			
			var json = str [ start..end ];
			return JsonSerializer.Deserialize<DocumentMetaInfo>( json );
		}
		catch ( Exception e )
		{
			_logger.Error( e, "Cannot extract meta info from document" );
			return null;
		}
	}

    /// <summary>
    /// Routes a result to the matching handler. Targets that are not AsposeTarget are skipped with
    /// a warning and count as success. An ErrorResult writes nothing and returns null. Format,
    /// bookmark and tracked-change results only record their extra data and then come back here
    /// with their wrapped result. An unknown result type is the only case that creates its own
    /// Error here.
    /// </summary>
    private Error ApplyResult(
        LogNode log,
        Model.Environment env,
        Scope scope,
        Document document,
        Aspose.Words.DocumentBuilder builder,
        ITarget? someTarget,
        ProcessingResult result,
        PostProcessMarkers markers
    )
    {
        if (someTarget is not AsposeTarget target)
        {
            log.Warn("Skipped result: unsupported target type [" + someTarget.GetType().Name + "]");
            return null;
        }

        return result switch
        {
            DeleteResult delete => MarkDeletion(log, target, builder, delete, markers),
            TextResult text => ApplyText(env, scope, document, log, target, builder, text, markers),
            SubDocumentResult subDocument => ApplySubDocument(log, document, target, subDocument),
            SectionedSubDocumentResult sectionedSubDocument => ApplySectionedSubDocument(log, document, target, sectionedSubDocument),
            FormatResult format => MarkFormatting(log, env, scope, document, builder, target, format, markers),
            BookmarkResult bookmark => MarkBookmark(log, env, scope, document, builder, target, bookmark, markers),
            DummyResult => ApplyDummy(log, target),
            ErrorResult => null,
            TrackedChangeResult trackedChange => ApplyTrackedChangesResult(log, env, scope, document, builder, target, trackedChange, markers),
            MergeFieldResult mergeField => ApplyMergeField(log, target, builder, mergeField, markers),
            _ => new Error($"Unknown result type {result.GetType()}")
        };
    }

    /// <summary>
    /// Gives the wrapped result a scope with a revision naming the result's author as an added
    /// change. In this class only ApplyText reads scope.Revision, so other wrapped result types are
    /// applied untracked.
    /// </summary>
    private Error ApplyTrackedChangesResult(
        LogNode log,
        Model.Environment env,
        Scope scope,
        Document document,
        Aspose.Words.DocumentBuilder builder,
        AsposeTarget target,
        TrackedChangeResult result,
        PostProcessMarkers markers
    )
    {
        try
        {
            var newScope = scope with
            {
                Revision = new ComponentRevision
                {
                    AuthorName = result.Author,
                    Change = ProposalRevision.ComponentChange.Add
                }
            };
            return ApplyResult(log, env, newScope, document, builder, target, result.Result, markers);
        }
        catch (Exception e)
        {
            return new Error(e);
        }
    }

    /// <summary>
    /// Replaces the placeholder with plain text, reusing the first run of the hyperlink's display
    /// result so that run's formatting carries over. A detached field or a missing run is skipped
    /// with a warning. Exceptions are also only logged and return null, so text failures never add
    /// to Apply's error count.
    /// </summary>
    private Error ApplyText(
        Model.Environment env,
        Scope scope,
        Document document,
        LogNode log,
        AsposeTarget target,
        Aspose.Words.DocumentBuilder builder,
        TextResult result,
        PostProcessMarkers markers
    )
    {
        try
        {
            if (target.Link.Start?.ParentNode == null)
            {
                log.Warn("Skipped text replacement: field is detached or misplaced");
                return null;
            }
            // Reduces the display result to a single run (adding an empty one if there is none),
            // so the FindFirstTextRun call below always has a run to find when the field has a
            // separator.
            EnsureLinkIsCleaned(log, target.Link);
            var textRun = FindFirstTextRun(target.Link);
            if (textRun == null)
            {
                log.Warn("Skipped text replacement: no valid text run");
                return null;
            }
            // Unlink turns the hyperlink field into its plain display content; the text run found
            // above stays in the paragraph and is edited afterwards.
            target.Link.Unlink();

            // Emptying the text before tracking starts keeps the old placeholder text out of the
            // revision, so only the new text is recorded as an insertion by the revision's author.
            if (scope.Revision != null)
            {
                textRun.Text = "";
                document.StartTrackRevisions(scope.Revision.AuthorName);
            }
            // A null text becomes an empty run rather than an error.
            textRun.Text = result.Text ?? "";
            if (scope.Revision != null)
            {
                document.StopTrackRevisions();
            }
            
            // Formatting recorded by an enclosing FormatResult is applied to the new text and then
            // removed from the markers, so Apply does not report it as unused.
            if (markers.Formatting.TryGetValue(target, out var format))
            {
                ApplyFormatting(log, textRun, builder, format);
                markers.Formatting.Remove(target);
            }

            // The bookmark starts before the text run. It ends before the run's next sibling, or
            // at the end of the run's paragraph when the run is the last child, so the bookmark
            // encloses just the replaced text.
            if (markers.Bookmarks.TryGetValue(target, out var bm))
            {
                builder.MoveTo(textRun);
                builder.StartBookmark(bm);

                var next = textRun.NextSibling;
                if (next != null)
                {
                    builder.MoveTo(next);
                }
                else
                {
                    builder.MoveTo(textRun.ParentNode);
                }
                builder.EndBookmark(bm);
                markers.Bookmarks.Remove(target);
            }

            // Interaction results also get a LEEGOO comment with their info as JSON around the
            // run; PrepareForExport removes these comments later.
            if (result is InteractionResult interaction)
            {
                AddCommentToTextRun(log, interaction.Info, textRun);
            }

            return null;
        }
        catch (Exception e)
        {
            _logger.Error(e);
            log.Warn("Text replacement or its formatting/metadata was incomplete: " + e.Message);
            return null;
        }
    }

    /// <summary>
    /// Inserts the body content of another document in place of the placeholder. A result without a
    /// Document is an Error, a detached field is skipped, and an empty source document deletes the
    /// placeholder range at once instead of deferring it. After insertion the hyperlink field is
    /// removed, a comment is added over the inserted nodes when the info type allows user action,
    /// and the source's merging options, if any, are stored on the target document.
    /// </summary>
    private Error ApplySubDocument(LogNode log, Document document, AsposeTarget target, SubDocumentResult result)
    {
        try
        {
            if (result.Document is not Document sourceDoc)
            {
                return new Error("CannotInsertSubDocument", "Cannot insert sub document: result is not a document");
            }

            if (target.Link.Start?.ParentNode == null)
            {
                log.Warn("Skipped subdocument insertion: field is detached or misplaced");
                return null;
            }

            if (sourceDoc.IsEmptyNode())
            {
                log.Info("Empty subdocument: deleting the placeholder range");
                DeleteMarkedRange(log, target.Link);
                return null;
            }

            var options = sourceDoc.GetDocumentMergingOptions();
            // Numbering is kept from the source only when the source document's merging options
            // say so; without options the destination numbering is used.
            var keepSourceNumbering = options?.KeepSourceNumbering ?? false;
            var (firstNode, lastNode) =
            DoInsertDocument(log, target.Link.Start.ParentNode, sourceDoc, target.Link, keepSourceNumbering);

            // Remove drops the whole field. With the inline merge in MergeFirstNode, the imported
            // runs were placed before the field start, so they remain.
            target.Link.Remove();

            if (result.Info.Type.AllowsUserAction() && firstNode != null && lastNode != null)
            {
                AddInfoComment(log, result.Info, firstNode, lastNode);
            }

            if (options != null)
            {
                document.SetDocumentMergingOptions(options);
            }

            return null;
        }
        catch (Exception e)
        {
            _logger.Error(e, "Cannot insert subdocument");
            return new Error("Cannot insert sub document into [" + document.BuiltInDocumentProperties.Title + "]", e.ToString());
        }
    }

    /// <summary>
    /// Inserts a sub document that contains also different headers or footers. They will be kept.
    /// </summary>
    private Error ApplySectionedSubDocument(
        LogNode log,
        Document document,
        AsposeTarget target,
        SectionedSubDocumentResult result
    )
    {
        try
        {
            if (result.Document is not Document sourceDoc)
            {
                return new Error("CannotInsertSubDocument", "Cannot insert sectioned sub document: result is not a document");
            }

            if (target.Link.Start?.ParentNode == null)
            {
                log.Warn("Skipped sectioned subdocument insertion: field is detached or misplaced");
                return null;
            }

            // A source that is empty but still carries sections with headers or footers is still
            // inserted, so its section layout survives.
            if (sourceDoc.IsEmptyDocument() && !sourceDoc.IsSectionedDocument())
            {
                log.Info("Empty sectioned subdocument: deleting the placeholder range");
                DeleteMarkedRange(log, target.Link);
                return null;
            }

            var destination = target.Link.Start.ParentNode;
            if (destination.NodeType != NodeType.Paragraph && destination.NodeType != NodeType.Table)
            {
                throw new ArgumentException("The destination node should be either a paragraph or table.");
            }

            // The cast is checked by the null-coalescing throw, so hostSection is never null
            // below.
            var hostSection = (Section?)destination.GetAncestor(NodeType.Section)
                ?? throw new InvalidOperationException("Destination is not inside a section.");

            var options = sourceDoc.GetDocumentMergingOptions();
            var keepSourceNumbering = options?.KeepSourceNumbering ?? false;

            var importer = new NodeImporter(sourceDoc, document, ImportFormatMode.UseDestinationStyles,
                new ImportFormatOptions
                {
                    SmartStyleBehavior = false,
                    KeepSourceNumbering = keepSourceNumbering
                });

            // Inline nodes after the field end are detached now so they can be put back after the
            // inserted content; this applies only to a paragraph destination.
            List<Node>? trailingContent = null;
            if (destination is Paragraph destinationParagraph)
            {
                trailingContent = ExtractTrailingContent(log, destinationParagraph, target.Link);
            }

            // Every block after the destination in its body, such as later paragraphs and tables,
            // is detached for the same reason; they must end up after any sections inserted below.
            var trailingBlocks = ExtractTrailingBlockNodes(destination);

            // A paragraph holding only the placeholder and whitespace, with nothing after the
            // field, is removed together with the field so no empty line remains; otherwise only
            // the field goes.
            if (destination is Paragraph destParagraph && IsPlaceholderOnlyContent(destParagraph, target.Link)
            && (trailingContent == null || trailingContent.Count == 0))
            {
                target.Link.Remove();
                destination.Remove();
            }
            else
            {
                target.Link.Remove();
            }

            Node? firstNode = null;
            Node? lastNode = null;
            // current is the section that receives plain body content, and lastInsertedSection is
            // the anchor for the next section insertion. Example: host H and source sections A
            // (plain), B (headers), C (plain) give A's body in H, then B after H, then a new
            // resume section R after B holding C's body.
            var current = hostSection;
            var lastInsertedSection = hostSection;

            foreach (Section sourceSection in sourceDoc.Sections)
            {
                if (sourceSection.HasNonEmptyHeadersOrFooters())
                {
                    var importedSection = (Section)importer.ImportNode(sourceSection, true)!;

                    importedSection.HeadersFooters.LinkToPrevious(false);
                    document.InsertAfter(importedSection, lastInsertedSection);

                    TrackSectionBodyNodes(importedSection, ref firstNode, ref lastNode);

                    lastInsertedSection = importedSection;
                    // Setting current to null forces the next plain content into a fresh resume
                    // section, so it does not pick up the headers of the section just inserted.
                    current = null;
                }
                else if (sourceSection.Body != null && !sourceSection.Body.IsEmptyNode())
                {
                    if (current == null)
                    {
                        current = CreateResumeSection(document, hostSection);
                        document.InsertAfter(current, lastInsertedSection);
                        lastInsertedSection = current;
                    }

                    ImportSectionBody(importer, sourceSection, current, ref firstNode, ref lastNode);
                }
            }

            if (trailingBlocks.Count > 0 || (trailingContent != null && trailingContent.Count > 0))
            {
                if (current == null)
                {
                    current = CreateResumeSection(document, hostSection);
                    document.InsertAfter(current, lastInsertedSection);
                    lastInsertedSection = current;
                }
                AppendTrailingBlocks(current, trailingBlocks);

                if (trailingContent != null && trailingContent.Count > 0)
                {
                    // Inline trailing content is joined to the last block of the section; if that
                    // block is a paragraph the content goes into it, otherwise into a new
                    // paragraph after it.
                    AppendTrailingContent(log, trailingContent, current.Body.LastChild ?? current.Body.FirstChild);
                }
            }

            // When the host section was left with only blank paragraphs and another section
            // follows, it is dropped to avoid an empty page. The ParentNode check skips a host
            // that is already detached.
            if (hostSection.ParentNode != null
                && IsBodyEffectivelyEmpty(hostSection.Body)
                && hostSection.NextSibling is Section)
            {
                hostSection.Remove();
            }

            if (result.Info.Type.AllowsUserAction() && firstNode != null && lastNode != null)
            {
                AddInfoComment(log, result.Info, firstNode, lastNode);
            }

            var hostOptions = sourceDoc.GetDocumentMergingOptions();
            if (hostOptions != null)
            {
                document.SetDocumentMergingOptions(hostOptions);
            }

            return null;
        }
        catch (Exception e)
        {
            _logger.Error(e, "Cannot insert sectioned subdocument");
            return new Error("Cannot insert sectioned sub document into [" + document.BuiltInDocumentProperties.Title + "]", e.ToString());
        }
    }

    /// <summary>
    /// Creates a section that continues the host's layout: a deep clone keeps the host's page setup
    /// and headers and footers, the body is reduced to one empty paragraph so it remains valid,
    /// headers are unlinked from the previous section, and the section starts on a new page.
    /// </summary>
    private static Section CreateResumeSection(Document document, Section hostTemplate)
    {
        var section = (Section)hostTemplate.Clone(true);
        section.Body.RemoveAllChildren();
        section.Body.AppendChild(new Paragraph(document));

        section.HeadersFooters.LinkToPrevious(false);
        section.PageSetup.SectionStart = SectionStart.NewPage;

        return section;
    }

    /// <summary>
    /// Detaches and returns every sibling that follows the destination, in document order. The next
    /// sibling is read before Remove, because a removed node no longer leads to its old neighbours.
    /// </summary>
    private static List<Node> ExtractTrailingBlockNodes(Node destination)
    {
        var result = new List<Node>();
        var next = destination.NextSibling;
        while (next != null)
        {
            var following = next.NextSibling;
            result.Add(next);
            next.Remove();
            next = following;
        }
        return result;
    }

    /// <summary>
    /// Appends each body child of the source section, imported through the shared importer, to the
    /// destination body and widens the firstNode/lastNode span. A body that holds just one blank
    /// paragraph, such as a fresh resume section's, is cleared first so imported content does not
    /// follow an empty line. Empty end-of-section paragraphs in the source are skipped.
    /// </summary>
    private static void ImportSectionBody(
        NodeImporter importer,
        Section sourceSection,
        Section destinationSection,
        ref Node? firstNode,
        ref Node? lastNode
    )
    {
        var body = destinationSection.Body;

        if (body.GetChildNodes(NodeType.Any, false).Count == 1)
        {
            if (body.FirstChild is Paragraph { } firstParagraph && string.IsNullOrWhiteSpace(firstParagraph.GetText().Trim('\n', '\r', '\f')))
            {
                body.RemoveAllChildren();
            }
        }

        foreach (Node child in sourceSection.Body.GetChildNodes(NodeType.Any, false))
        {
            if (child is Paragraph { IsEndOfSection: true } endMarker && !endMarker.HasChildNodes)
            {
                continue;
            }

            var imported = importer.ImportNode(child, true);
            body.AppendChild(imported);

            firstNode ??= imported;
            lastNode = imported;
        }
    }

    /// <summary>
    /// Widens the firstNode/lastNode span over a section that has already been inserted, using the
    /// same skip rule for empty end-of-section paragraphs as ImportSectionBody.
    /// </summary>
    private static void TrackSectionBodyNodes(Section section, ref Node? firstNode, ref Node? lastNode)
    {
        foreach (Node child in section.Body.GetChildNodes(NodeType.Any, false))
        {
            if (child is Paragraph { IsEndOfSection: true } endMarker && !endMarker.HasChildNodes)
            {
                continue;
            }

            firstNode ??= child;
            lastNode = child;
        }
    }

    /// <summary>
    /// Moves the previously detached blocks into the section in their original order, first
    /// clearing a body that holds only a single blank paragraph.
    /// </summary>
    private static void AppendTrailingBlocks(Section section, List<Node> trailingBlocks)
    {
        var body = section.Body;

        if (body.GetChildNodes(NodeType.Any, false).Count == 1)
        {
            if (body.FirstChild is Paragraph { } firstParagraph && string.IsNullOrWhiteSpace(firstParagraph.GetText().Trim('\n', '\r', '\f')))
            {
                body.RemoveAllChildren();
            }
        }

        foreach (Node node in trailingBlocks)
        {
            body.AppendChild(node);
        }
    }

    /// <summary>
    /// True for a null or empty body, or when every direct child is a paragraph without shapes
    /// whose text is only whitespace and paragraph, line or page break characters. Any table or
    /// other non-paragraph block counts as content.
    /// </summary>
    private static bool IsBodyEffectivelyEmpty(Body body)
    {
        if (body == null)
        {
            return true;
        }
        if (body.IsEmptyNode())
        {
            return true;
        }

        foreach (Node child in body.GetChildNodes(NodeType.Any, false))
        {
            if (child is not Paragraph paragraph)
            {
                return false;
            }

            // Paragraphs with drawings count as content
            if (paragraph.GetChildNodes(NodeType.Shape, true).Count > 0)
            {
                return false;
            }

            if (string.IsNullOrEmpty(paragraph.GetText().Trim().Trim('\n', '\r', '\f')))
            {
                continue;
            }

            return false;
        }

        return true;
    }

    /// <summary>
    /// Applies an instruction recursively: a composite node passes it on to each direct child, a
    /// run gets every font property that is not null, and the paragraph that directly contains the
    /// target gets the named paragraph style. Colours are parsed as HTML colour strings such as
    /// "#FF0000" unless they equal KeepColorCode. Exceptions are logged and rethrown to the caller.
    /// </summary>
    private void ApplyFormatting(LogNode log, Node target, Aspose.Words.DocumentBuilder builder, FormatInstruction format)
    {
        try
        {
            if (target is CompositeNode cn)
            {
                foreach (Node child in cn.GetChildNodes(NodeType.Any, false))
                {
                    ApplyFormatting(log, child, builder, format);
                }
            }
            if (target is Run run)
            {
                if (format.FontFamily != null)
                {
                    run.Font.Name = format.FontFamily;
                }
                if (format.FontSize != null)
                {
                    run.Font.Size = format.FontSize.ToDouble();
                }
                if (format.Bold != null)
                {
                    run.Font.Bold = format.Bold.Value;
                }
                if (format.Underline != null)
                {
                    run.Font.Underline = format.Underline.Value ? Underline.Single : Underline.None;
                }
                if (format.Strikeout != null)
                {
                    run.Font.StrikeThrough = format.Strikeout.Value;
                }
                if (format.Italic != null)
                {
                    run.Font.Italic = format.Italic.Value;
                }
                if (format.TextColor != null && format.TextColor != KeepColorCode)
                {
                    run.Font.Color = ColorTranslator.FromHtml(format.TextColor);
                }
                if (format.HighlightColor != null && format.HighlightColor != KeepColorCode)
                {
                    run.Font.HighlightColor = ColorTranslator.FromHtml(format.HighlightColor);
                }
            }
            if (format.ParagraphStyle != null)
            {
                // The style is set on the target's parent paragraph, so with a run target it lands
                // on the run's paragraph. With a paragraph target it comes from the recursion into
                // its runs, because the paragraph's own parent is not a paragraph.
                if (target.ParentNode is Paragraph paragraph)
                {
                    paragraph.ParagraphFormat.Style = paragraph.Document.Styles.FirstOrDefault(
                        x => x.Type == StyleType.Paragraph && x.Name == format.ParagraphStyle
                    );
                }
            }
        }
        catch (Exception e)
        {
            _logger.Error(e, "Problem while applying formatting");
            throw;
        }
    }

    /// <summary>
    /// Replaces the hyperlink placeholder with a real field built from result.FieldCode with the
    /// MERGEFORMAT switch, showing "«»" until it is updated. Recorded formatting is applied to
    /// every node from the new field's start through its end, and the hyperlink is then unlinked.
    /// Exceptions are returned as an Error.
    /// </summary>
    private Error ApplyMergeField(LogNode log, AsposeTarget target, Aspose.Words.DocumentBuilder builder, MergeFieldResult result, PostProcessMarkers markers)
    {
        try
        {
            // https://answers.microsoft.com/en-us/msoffice/forum/all/is-it-possible-for-a-field-to-be-formatted-in-a/87874ac5-ad08-4ec8-900f-7b6e1e019652

            target.Link.Result = " "; // triggers an empty result

            // This is the node three siblings after the hyperlink's field start: field code,
            // separator, then result. With a single-run code and the one-space result set above,
            // that is the result run where the new field is inserted.
            var runForDoubleBeginChars = target.Link.Start.NextSibling?.NextSibling?.NextSibling;

            builder.MoveTo(runForDoubleBeginChars);
            var field = builder.InsertField(result.FieldCode + " \\*MERGEFORMAT", "«»");

            if (markers.Formatting.TryGetValue(target, out var format))
            {
                for (Node node = field.Start; node != null; node = node.NextSibling)
                {
                    ApplyFormatting(log, node, builder, format);
                    if (node == field.End)
                    {
                        break;
                    }
                }

                markers.Formatting.Remove(target);
            }

            target.Link.Unlink();

            // The one-space result left behind by the unlinked hyperlink is cleared, so only the
            // merge field remains visible.
            if (runForDoubleBeginChars is Run runContainingDoubleBeginChar)
            {
                runContainingDoubleBeginChar.Text = "";
            }

            return null;
        }
        catch (Exception e)
        {
            return new Error(e);
        }
    }

    /// <summary>
    /// Keeps the placeholder's current display content and only removes the hyperlink around it.
    /// </summary>
    private Error ApplyDummy(LogNode log, AsposeTarget target)
    {
        try
        {
            log.Info("Applying dummy result, keeping existing content");
            target.Link.Unlink();
            return null;
        }
        catch (Exception e)
        {
            return new Error(e);
        }
    }

    /// <summary>
    /// Records the instruction for this target before applying the wrapped body, so an ApplyText or
    /// ApplyMergeField reached through the recursion can find and use it.
    /// </summary>
    private Error MarkFormatting(
        LogNode log,
        Model.Environment env,
        Scope scope,
        Document document,
        Aspose.Words.DocumentBuilder builder,
        AsposeTarget target,
        FormatResult result,
        PostProcessMarkers markers
    )
    {
        markers.Formatting.Add(target, result.Instruction);
        return ApplyResult(log, env, scope, document, builder, target, result.Body, markers);
    }

    /// <summary>
    /// Records the bookmark name before applying the wrapped body; only ApplyText later turns it
    /// into a bookmark around the new text.
    /// </summary>
    private Error MarkBookmark(
        LogNode log,
        Model.Environment env,
        Scope scope,
        Document document,
        Aspose.Words.DocumentBuilder builder,
        AsposeTarget target,
        BookmarkResult result,
        PostProcessMarkers markers
    )
    {
        markers.Bookmarks.Add(target, result.Name);
        return ApplyResult(log, env, scope, document, builder, target, result.Body, markers);
    }

    /// <summary>
    /// Maps the delete mode to a marker. Every mode except PageBreak only records nodes for the
    /// deferred pass in Apply. PageBreak inserts its break immediately and defers only the removal
    /// of the placeholder's paragraph.
    /// </summary>
    private Error MarkDeletion(LogNode log, AsposeTarget target, Aspose.Words.DocumentBuilder builder, DeleteResult result, PostProcessMarkers markers)
    {
        log.Info($"Marking deletion [{result.Mode}]");
        return result.Mode switch
        {
            DeleteMode.Range => MarkRangeForDeletion(log, target.Link, markers),
            DeleteMode.Paragraph => MarkParagraphForDeletion(log, target.Link, markers),
            DeleteMode.TableRow => MarkTableRowForDeletion(log, target.Link, markers),
            DeleteMode.Table => MarkTableForDeletion(log, target.Link, markers),
            DeleteMode.TableColumn => MarkTableColumnForDeletion(log, target.Link, markers),
            DeleteMode.TableCellContent => MarkTableCellContentForDeletion(log, target.Link, markers),
            DeleteMode.PageBreak => InsertPageBreak(log, target.Link, builder, markers),
            _ => new Error($"Unknown delete mode {result.Mode}")
        };
    }

    /// <summary>
    /// The page break is inserted in a new paragraph before the placeholder's paragraph. The placeholder's enclosing paragraph is then
    /// marked for deferred deletion, while the break itself was inserted immediately.
    /// </summary>
    private Error InsertPageBreak(LogNode log, FieldHyperlink target, Aspose.Words.DocumentBuilder builder, PostProcessMarkers markers)
    {
        // The placeholder's paragraph is the parent of the field start; the new paragraph goes in
        // front of it within the same parent.
        var paragraph = target.Start.ParentNode;
        var breakParagraph = new Paragraph(paragraph.Document);
        paragraph.ParentNode.InsertBefore(breakParagraph, paragraph);
        builder.MoveTo(breakParagraph);
        builder.InsertBreak(BreakType.PageBreak);

        return MarkParagraphForDeletion(log, target, markers);
    }

    /// <summary>
    /// Marks every node from the field start through the field end for removal, leaving the rest of
    /// the paragraph.
    /// </summary>
    private Error MarkRangeForDeletion(LogNode log, FieldHyperlink target, PostProcessMarkers markers)
    {
        var range = GetMarkedSection(log, target);
        range.ForEach(x => markers.Deletions.Add(x));
        return null;
    }

    /// <summary>
    /// Marks the first node of the range if it is itself a paragraph, otherwise its nearest
    /// paragraph ancestor. When there is neither, nothing is marked and no warning is logged.
    /// </summary>
    private Error MarkParagraphForDeletion(LogNode log, FieldHyperlink target, PostProcessMarkers markers)
    {
        var node = GetMarkedSection(log, target).FirstOrDefault();
        if (node is Paragraph directPara)
        {
            markers.Deletions.Add(directPara);
            return null;
        }

        var current = node?.ParentNode;
        while (current != null && current is not Paragraph)
        {
            current = current.ParentNode;
        }

        if (current is Paragraph ancestorPara)
        {
            markers.Deletions.Add(ancestorPara);
        }
        return null;
    }

    /// <summary>
    /// Finds the nearest row that contains the placeholder. Example: in a three-row table only that
    /// row is marked, while in a one-row table the whole table is marked instead.
    /// </summary>
    private Error MarkTableRowForDeletion(LogNode log, FieldHyperlink target, PostProcessMarkers markers)
    {
        var node = GetMarkedSection(log, target).FirstOrDefault();
        if (node == null)
        {
            return null;
        }

        evalRow(node);
        void evalRow(Node n)
        {
            Aspose.Words.Tables.Row? row = null;
            if (n is Aspose.Words.Tables.Row directRow)
            {
                row = directRow;
            }
            else
            {
                var current = n.ParentNode;
                while (current != null && current is not Aspose.Words.Tables.Row)
                {
                    current = current.ParentNode;
                }
                if (current is Aspose.Words.Tables.Row ancestorRow)
                {
                    row = ancestorRow;
                }
            }

            if (row == null)
            {
                log.Warn("Skipped row deletion: target is not inside a table row");
                return;
            }

            // Delete the table if the last row is removed, because Word cannot have zero-row tables
            var table = row.ParentTable;
            if ((table?.Rows)?.Count == 1)
            {
                markers.Deletions.Add(row.ParentTable);
            }
            else
            {
                markers.Deletions.Add(row);
            }
        }
        return null;
    }

    /// <summary>
    /// Marks the nearest table that contains the placeholder, or the first node itself when that is
    /// a table; outside a table it only warns.
    /// </summary>
    private Error MarkTableForDeletion(LogNode log, FieldHyperlink target, PostProcessMarkers markers)
    {
        var node = GetMarkedSection(log, target).FirstOrDefault();
        if (node == null)
        {
            return null;
        }

        evalTable(node);
        void evalTable(Node n)
        {
            Aspose.Words.Tables.Table? table = null;
            if (n is Aspose.Words.Tables.Table directTable)
            {
                table = directTable;
            }
            else
            {
                var current = n.ParentNode;
                while (current != null && current is not Aspose.Words.Tables.Table)
                {
                    current = current.ParentNode;
                }
                if (current is Aspose.Words.Tables.Table ancestorTable)
                {
                    table = ancestorTable;
                }
            }

            if (table == null)
            {
                log.Warn("Skipped table deletion: target is not inside a table");
                return;
            }

            markers.Deletions.Add(table);
        }
        return null;
    }

    /// <summary>
    /// Takes the placeholder's cell position within its own row and marks every cell that
    /// Column.FromIndex returns for that index in the table. Example: a placeholder in the second
    /// cell marks the cells of index 1.
    /// </summary>
    private Error MarkTableColumnForDeletion(LogNode log, FieldHyperlink target, PostProcessMarkers markers)
    {
        var node = GetMarkedSection(log, target).FirstOrDefault();
        if (node == null)
        {
            return null;
        }

        evalCell(node);
        void evalCell(Node n)
        {
            Aspose.Words.Tables.Cell? cell = null;
            var current = n.ParentNode;
            while (current != null && current is not Aspose.Words.Tables.Cell)
            {
                current = current.ParentNode;
            }
            if (current is Aspose.Words.Tables.Cell c)
            {
                cell = c;
            }

            if (cell == null)
            {
                log.Warn("Skipped column deletion: target is not inside a table cell");
                return;
            }

            var row = cell.ParentRow;
            var table = row.ParentTable;
            var cellColumnIndex = row.Cells.IndexOf(cell);

            Column.FromIndex(table, cellColumnIndex).Cells.ForEach(x => markers.Deletions.Add(x));
        }
        return null;
    }

    /// <summary>
    /// Marks the direct children of the containing cell, so the cell's content goes while the cell
    /// itself stays.
    /// </summary>
    private Error MarkTableCellContentForDeletion(LogNode log, FieldHyperlink target, PostProcessMarkers markers)
    {
        var node = GetMarkedSection(log, target).FirstOrDefault();
        if (node == null)
        {
            return null;
        }

        if (node is Aspose.Words.Tables.Cell directCell)
        {
            foreach (Node child in directCell.GetChildNodes(NodeType.Any, false))
            {
                markers.Deletions.Add(child);
            }
            return null;
        }

        var current = node.ParentNode;
        while (current != null && current is not Aspose.Words.Tables.Cell)
        {
            current = current.ParentNode;
        }

        if (current is not Aspose.Words.Tables.Cell ancestorCell)
        {
            log.Warn("Skipped cell-content deletion: target is not inside a table cell");
            return null;
        }

        foreach (Node child in ancestorCell.GetChildNodes(NodeType.Any, false))
        {
            markers.Deletions.Add(child);
        }
        return null;
    }

    /// <summary>
    /// Removes the placeholder range immediately rather than deferring it; the sub document
    /// handlers use this when there is nothing to insert.
    /// </summary>
    private void DeleteMarkedRange(LogNode log, FieldHyperlink target)
    {
        var range = GetMarkedSection(log, target);
        range.ForEach(x => x.Remove());
    }

    /// <summary>
    /// Collects the field start and its following siblings up to and including the first FieldEnd.
    /// The walk stays among the start's siblings, so the range never leaves the start's parent.
    /// Without an end it returns all following siblings and warns. On an exception it returns an
    /// empty list, so callers then mark or remove nothing.
    /// </summary>
    private List<Node> GetMarkedSection(LogNode log, FieldHyperlink link)
    {
        try
        {
            var list = new List<Node>();
            Node node = link.Start;
            while (node is not FieldEnd && node != null)
            {
                list.Add(node);
                node = node.NextSibling;
            }
            if (node != null)
            {
                list.Add(node);
            }
            else
            {
                log.Warn("Placeholder range is incomplete: no field end");
            }
            if (list.Count == 0)
            {
                log.Warn("Skipped placeholder operation: no marked range");
            }
            return list;
        }
        catch (Exception e)
        {
            _logger.Error(e, "Cannot retrieve placeholder range");
            log.Warn("Cannot retrieve placeholder range; no nodes selected: " + e.Message);
            return [];
        }
    }

    /// <summary>
    /// Imports the source's body blocks and places them at the destination paragraph or table.
    /// Inline content after the placeholder is detached only when more than one block is inserted,
    /// since a single block is merged inline or replaces the paragraph. Example: "Price: [link]
    /// EUR" with source paragraphs "10" and "Note" gives "Price: 10[link]" followed by "Note EUR"
    /// before the caller removes the field.
    /// </summary>
    private (Node? FirstInserted, Node? LastInserted) DoInsertDocument(
        LogNode log,
        Node destination,
        Document srcDoc,
        FieldHyperlink target,
        bool keepSourceNumbering = false
    )
    {
        if (destination.NodeType != NodeType.Paragraph && destination.NodeType != NodeType.Table)
        {
            throw new ArgumentException("The destination node should be either a paragraph or table.");
        }

        var nodesToImport = CollectImportableNodes(srcDoc, destination.Document, keepSourceNumbering);

        List<Node> trailingContent = null;
        if (nodesToImport.Count > 1 && destination is Paragraph destinationParagraph)
        {
            trailingContent = ExtractTrailingContent(log, destinationParagraph, target);
        }

        var (firstNode, lastNode) = InsertImportedNodes(nodesToImport, destination, target);

        AppendTrailingContent(log, trailingContent, lastNode);

        return (firstNode, lastNode);
    }

    /// <summary>
    /// Imports the body children of every source section with destination styles and no smart style
    /// behaviour. Headers and footers are not taken, and empty end-of-section paragraphs are
    /// skipped.
    /// </summary>
    private List<Node> CollectImportableNodes(Document srcDoc, DocumentBase destDoc, bool keepSourceNumbering)
    {
        var importer = new NodeImporter(
            srcDoc,
            destDoc,
            ImportFormatMode.UseDestinationStyles,
            new ImportFormatOptions
            {
                SmartStyleBehavior = false,
                KeepSourceNumbering = keepSourceNumbering
            }
        );

        var result = new List<Node>();
        foreach (Section section in srcDoc.Sections.OfType<Section>())
        {
            foreach (Node child in section.Body)
            {
                if (child is Paragraph { IsEndOfSection: true } endMarker && !endMarker.HasChildNodes)
                {
                    continue;
                }
                result.Add(importer.ImportNode(child, true));
            }
        }
        return result;
    }

    private (Node FirstInserted, Node LastInserted) InsertImportedNodes(
        List<Node> nodesToImport,
        Node destination,
        FieldHyperlink target
    )
    {
        // A destination without a parent falls back to itself as the container, when it is a
        // composite node.
        var parent = destination.ParentNode ?? destination as CompositeNode;

        Node firstInserted = null;
        Node lastInserted = null;

        foreach (var newNode in nodesToImport)
        {
            if (firstInserted == null)
            {
                var mergeResult = MergeFirstNode(newNode, destination, target, parent);
                firstInserted = mergeResult.First;
                lastInserted = mergeResult.Last;
                destination = mergeResult.Destination;
            }
            else
            {
                // Each later node goes after the previous one, so the imported order is kept.
                parent?.InsertAfter(newNode, destination);
                destination = newNode;
                lastInserted = newNode;
            }
        }

        return (firstInserted, lastInserted);
    }

    /// <summary>
    /// Handles the first imported node in three ways. A paragraph holding only the placeholder is
    /// replaced by the node. An imported paragraph in a paragraph destination has its children
    /// moved in front of the field start, so the text appears where the placeholder was. Anything
    /// else is inserted after the destination. The returned Destination is where following nodes
    /// are inserted after.
    /// </summary>
    private (Node First, Node Last, Node Destination) MergeFirstNode(
        Node newNode,
        Node destination,
        FieldHyperlink target,
        CompositeNode? parent
    )
    {
        if (destination is Paragraph destinationParagraph && IsPlaceholderOnlyContent(destinationParagraph, target))
        {
            parent?.InsertAfter(newNode, destination);
            destination.Remove();
            return (newNode, newNode, newNode);
        }

        if (destination is Paragraph targetParagraph && newNode is Paragraph newParagraph)
        {
            var fieldStart = target.Start;

            // Children are taken from the front one at a time and each is put before the field
            // start, so their order is kept.
            while (newParagraph.HasChildNodes)
            {
                var child = newParagraph.FirstChild;
                newParagraph.RemoveChild(child);
                targetParagraph.InsertBefore(child, fieldStart);
            }
            return (targetParagraph, targetParagraph, destination);
        }

        parent?.InsertAfter(newNode, destination);
        return (newNode, newNode, newNode);
    }

    /// <summary>
    /// True when every direct child either belongs to the placeholder field or is a whitespace-only
    /// run; a paragraph with no children is true as well. Any other node, for example a bookmark
    /// start, makes it false.
    /// </summary>
    private static bool IsPlaceholderOnlyContent(Paragraph paragraph, FieldHyperlink target)
    {
        foreach (Node child in paragraph.GetChildNodes(NodeType.Any, false))
        {
            if (IsPartOfHyperlinkField(child, target))
            {
                continue;
            }
            if (child is not Run run || !string.IsNullOrWhiteSpace(run.Text))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Checks membership by walking the siblings from the field start through the first FieldEnd,
    /// the same span GetMarkedSection collects.
    /// </summary>
    private static bool IsPartOfHyperlinkField(Node node, FieldHyperlink target)
    {
        for (Node current = target.Start; current != null; current = current.NextSibling)
        {
            if (current == node)
            {
                return true;
            }
            if (current is FieldEnd)
            {
                break;
            }
        }
        return false;
    }

    /// <summary>
    /// Puts detached inline content back after the last inserted node: into it when it is a
    /// paragraph, or into a new paragraph after it when it is a table. A null or empty list does
    /// nothing, and failures are only logged as warnings.
    /// </summary>
    private void AppendTrailingContent(LogNode log, List<Node> trailingContent, Node lastNode)
    {
        try
        {
            if (trailingContent == null || trailingContent.Count <= 0)
            {
                return;
            }
            if (lastNode == null)
            {
                log.Warn("Skipped trailing-content restoration: no insertion destination");
                return;
            }

            if (lastNode is Paragraph lastParagraph)
            {
                foreach (var node in trailingContent)
                {
                    lastParagraph.AppendChild(node);
                }
                return;
            }

            var parent = lastNode.ParentNode;
            if (parent == null)
            {
                log.Warn("Skipped trailing-content restoration: destination has no parent");
                return;
            }

            var paragraph = new Paragraph(lastNode.Document);
            parent.InsertAfter(paragraph, lastNode);

            foreach (var node in trailingContent)
            {
                paragraph.AppendChild(node);
            }
        }
        catch (Exception e)
        {
            log.Warn("Error while appending trailing content: " + e.Message);
        }
    }

    /// <summary>
    /// Detaches every sibling after the field end from the paragraph and returns them in order. The
    /// next sibling is read before removal. A missing field end or an exception gives an empty
    /// list.
    /// </summary>
    private List<Node> ExtractTrailingContent(LogNode log, Paragraph paragraph, FieldHyperlink target)
    {
        try
        {
            var removed = new List<Node>();

            var fieldEnd = target.End;
            if (fieldEnd == null)
            {
                log.Warn("Skipped trailing-content extraction: placeholder has no field end");
                return removed;
            }

            var nextSibling = fieldEnd.NextSibling;

            while (nextSibling != null)
            {
                var next = nextSibling.NextSibling;
                removed.Add(nextSibling);
                paragraph.RemoveChild(nextSibling);

                nextSibling = next;
            }

            return removed;
        }
        catch (Exception e)
        {
            log.Warn("Trailing-content extraction was incomplete: " + e.Message);
            return [];
        }
    }

    /// <summary>
    /// Wraps the inserted range in a LEEGOO comment whose text is the info serialized to JSON. The
    /// range starts before the first child of firstNode and ends after the last child of lastNode,
    /// and the comment itself follows the end marker. Boundary nodes that are not composite skip
    /// the comment, and failures only produce warnings, since the insertion itself already
    /// succeeded.
    /// </summary>
    private void AddInfoComment(LogNode log, InteractiveAreaInfo info, Node firstNode, Node lastNode)
    {
        try
        {
            var json = JsonSerializer.Serialize(info, JsonSerializerOptions.Default);

            var document = firstNode.Document;

            var comment = new Comment(document, "LEEGOO", "LB", DateTime.UtcNow);
            comment.Paragraphs.Add(new Paragraph(document));
            comment.FirstParagraph.Runs.Add(new Run(document, json));

            var commentRangeStart = new CommentRangeStart(document, comment.Id);
            var commentRangeEnd = new CommentRangeEnd(document, comment.Id);

            var insertionFirst = firstNode as CompositeNode;
            var insertionLast = lastNode as CompositeNode;
            if (insertionFirst == null || insertionLast == null)
            {
                log.Warn("Skipped interaction comment: inserted range has no supported boundary nodes");
                return;
            }

            // For a table boundary the marker is placed inside the first or last cell's content
            // instead of directly under the table node.
            if (insertionFirst is Aspose.Words.Tables.Table table && table.FirstRow?.FirstCell.FirstChild is CompositeNode firstCellParagraph)
            {
                insertionFirst = firstCellParagraph;
            }
            if (insertionLast is Aspose.Words.Tables.Table lastTable && lastTable.LastRow?.LastCell.LastChild is CompositeNode lastCellParagraph)
            {
                insertionLast = lastCellParagraph;
            }

            insertionFirst.InsertBefore(commentRangeStart, insertionFirst.FirstChild);
            insertionLast.InsertAfter(commentRangeEnd, insertionLast.LastChild);
            insertionLast.InsertAfter(comment, commentRangeEnd);
        }
        catch (Exception e)
        {
            _logger.Warn(e, "Error while adding info comment for component document");
            log.Warn("Subdocument insertion completed without its interaction comment: " + e.Message);
        }
    }

    /// <summary>
    /// Brackets the single replaced run with a LEEGOO comment holding the info as JSON; a run
    /// outside a paragraph is skipped with a warning.
    /// </summary>
    private void AddCommentToTextRun(LogNode log, InteractiveAreaInfo info, Run target)
    {
        try
        {
            var document = target.Document;

            var comment = new Comment(document, "LEEGOO", "LB", DateTime.UtcNow);
            comment.Paragraphs.Add(new Paragraph(document));
            var json = JsonSerializer.Serialize(info);
            comment.FirstParagraph.Runs.Add(new Run(document, json));

            var commentRangeStart = new CommentRangeStart(document, comment.Id);
            var commentRangeEnd = new CommentRangeEnd(document, comment.Id);

            if (target.ParentNode is not Paragraph paragraph)
            {
                log.Warn("Skipped interaction comment: text is not inside a paragraph");
                return;
            }
            paragraph.InsertBefore(commentRangeStart, target);
            paragraph.InsertAfter(commentRangeEnd, target);
            paragraph.InsertAfter(comment, commentRangeEnd);
        }
        catch (Exception e)
        {
            _logger.Warn(e, "Error while adding interaction info for text result");
            log.Warn("Text replacement completed without its interaction comment: " + e.Message);
        }
    }

    /// <summary>
    /// Reduces the hyperlink's display result, the nodes between its separator and the first
    /// FieldEnd, to one run: shapes are removed, and only the first run is kept. Example: runs
    /// "Pla", "ce", "holder" leave just "Pla", which ApplyText then overwrites. The node list is
    /// collected before any removal so the walk is not disturbed.
    /// </summary>
    private void EnsureLinkIsCleaned(LogNode log, FieldHyperlink link)
    {
        var nodes = new List<Node>();
        var n = link.Separator.NextSibling;
        while (n != null && n is not FieldEnd)
        {
            nodes.Add(n);
            n = n.NextSibling;
        }
        foreach (var node in nodes.Where(x => x is Aspose.Words.Drawing.Shape))
        {
            node.Remove();
        }
        foreach (var node in nodes.Where(x => x is Run).ToList().Skip(1))
        {
            node.Remove();
        }
        if (nodes.Any(x => x is Run))
        {
            return;
        }

        log.Info("Placeholder has no text run: creating an empty run before replacement");
        var run = new Run(link.Start.Document, "");
        // An empty run directly after the separator gives ApplyText a run to receive the new text
        // and FindFirstTextRun something to find.
        link.Separator.ParentNode.InsertAfter(run, link.Separator);
    }

    /// <summary>
    /// Walks from the separator up to the first FieldEnd and returns the first run, or null when
    /// there is none.
    /// </summary>
    private Run? FindFirstTextRun(FieldHyperlink link)
    {
        Node? n = link.Separator;
        while (n != null && n is not FieldEnd)
        {
            if (n is Run run)
            {
                return run;
            }
            n = n.NextSibling;
        }
        return null;
    }
}
