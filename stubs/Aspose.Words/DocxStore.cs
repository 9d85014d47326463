// Stand-in for Aspose.Words loading and saving: .docx through DocumentFormat.OpenXml, plain text for SaveFormat.Text;
// PDF and images are not supported.
using System.Text;
using Aspose.Words.Fields;
using Aspose.Words.Tables;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.CustomXmlDataProperties;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Aspose.Words
{
    internal static class DocxStore
    {
        internal static void Save(Document doc, Stream stream, SaveFormat format)
        {
            switch (format)
            {
                case SaveFormat.Text:
                    var bytes = Encoding.UTF8.GetBytes(doc.ToString(SaveFormat.Text));
                    stream.Write(bytes, 0, bytes.Length);
                    return;
                // Aspose.Words can save to PDF, HTML, JPEG and PNG, but this stub throws
                // NotSupportedException for each of these formats, HTML included.
                case SaveFormat.Pdf:
                case SaveFormat.Html:
                case SaveFormat.Jpeg:
                case SaveFormat.Png:
                    throw new NotSupportedException($"The document stand-in does not write {format}.");
            }
            using var ms = new MemoryStream();
            using (var package = WordprocessingDocument.Create(ms, WordprocessingDocumentType.Document))
                new Writer(package).Write(doc);
            doc.BuiltInDocumentProperties.Bytes = (int)ms.Length;
            ms.Position = 0;
            ms.CopyTo(stream);
        }

        internal static void Read(Document doc, Stream stream)
        {
            using var ms = new MemoryStream();
            stream.CopyTo(ms);
            doc.BuiltInDocumentProperties.Bytes = (int)ms.Length;
            ms.Position = 0;
            // Aspose.Words detects formats such as DOC, RTF and HTML and loads their structure.
            // This stub reads any stream that does not start with the ZIP signature "PK" as UTF-8
            // text, giving one section with one unformatted paragraph per line.
            if (ms.Length < 2 || ms.GetBuffer()[0] != 'P' || ms.GetBuffer()[1] != 'K')
            {
                var text = Encoding.UTF8.GetString(ms.ToArray()).TrimStart('\uFEFF').Replace("\r\n", "\n");
                var body = doc.AppendChild(new Section(doc)).AppendChild(new Body(doc));
                foreach (var line in text.Split('\n')) body.AppendChild(new Paragraph(doc)).AppendChild(new Run(doc, line));
                return;
            }
            using var package = WordprocessingDocument.Open(ms, false);
            new Reader(doc, package.MainDocumentPart).Read(package);
        }

        /// <summary>
        /// Only these six field codes get a type here, and any other code, such as DATE or TOC,
        /// becomes FieldUnknown. Aspose.Words gives those fields their own FieldType values.
        /// </summary>
        private static FieldType TypeOf(string code) => (code ?? "").Trim().Split(' ').FirstOrDefault()?.ToUpperInvariant() switch
        {
            "MERGEFIELD" => FieldType.FieldMergeField,
            "DOCVARIABLE" => FieldType.FieldDocVariable,
            "HYPERLINK" => FieldType.FieldHyperlink,
            "PAGE" => FieldType.FieldPage,
            "NUMPAGES" => FieldType.FieldNumPages,
            "IF" => FieldType.FieldIf,
            _ => FieldType.FieldUnknown,
        };

        private sealed class Reader
        {
            private readonly Document doc;
            private readonly MainDocumentPart main;
            private readonly Dictionary<string, string> bookmarkNames = new Dictionary<string, string>();
            private readonly Stack<FieldType> fields = new Stack<FieldType>();
            private bool inCode;

            internal Reader(Document doc, MainDocumentPart main) { this.doc = doc; this.main = main; }

            internal void Read(WordprocessingDocument package)
            {
                doc.BuiltInDocumentProperties.Title = package.PackageProperties.Title ?? "";
                doc.BuiltInDocumentProperties.Author = package.PackageProperties.Creator ?? "";
                doc.BuiltInDocumentProperties.Subject = package.PackageProperties.Subject ?? "";
                foreach (var st in main.StyleDefinitionsPart?.Styles?.Elements<W.Style>() ?? Enumerable.Empty<W.Style>())
                {
                    var styleName = st.StyleName?.Val?.Value ?? st.StyleId?.Value ?? "";
                    if (doc.Styles[styleName] != null) continue;
                    var kind = st.Type?.Value;
                    // Every style read from the file gets StyleIdentifier.User here, built-in
                    // styles such as headings included. Aspose.Words gives built-in styles their
                    // own identifiers.
                    doc.Styles.Add(new Style
                    {
                        Name = styleName,
                        Type = kind == W.StyleValues.Character ? StyleType.Character : kind == W.StyleValues.Table ? StyleType.Table
                            : kind == W.StyleValues.Numbering ? StyleType.List : StyleType.Paragraph,
                        StyleIdentifier = StyleIdentifier.User,
                    });
                }
                foreach (var part in main.CustomXmlParts)
                {
                    using var s = part.GetStream();
                    using var data = new MemoryStream();
                    s.CopyTo(data);
                    var id = part.CustomXmlPropertiesPart?.DataStoreItem?.ItemId?.Value ?? "";
                    doc.CustomXmlParts.Add(new Markup.CustomXmlPart { Id = id, Data = data.ToArray() });
                }
                var section = new Section(doc);
                var body = section.AppendChild(new Body(doc));
                foreach (var block in main.Document?.Body?.ChildElements ?? Enumerable.Empty<OpenXmlElement>())
                {
                    if (block is W.SectionProperties last) { ReadSection(section, last); continue; }
                    ReadBlock(body, block);
                    var sectPr = (block as W.Paragraph)?.ParagraphProperties?.SectionProperties;
                    if (sectPr != null)
                    {
                        ReadSection(section, sectPr);
                        doc.AppendChild(section);
                        section = new Section(doc);
                        body = section.AppendChild(new Body(doc));
                    }
                }
                doc.AppendChild(section);
                body.EnsureMinimum();
            }

            private void ReadSection(Section section, W.SectionProperties sectPr)
            {
                foreach (var r in sectPr.Elements<W.HeaderReference>())
                    if (main.GetPartById(r.Id) is HeaderPart hp)
                        ReadStory(section.AppendChild(new HeaderFooter(doc, Kind(r.Type?.Value, true))), hp.Header);
                foreach (var r in sectPr.Elements<W.FooterReference>())
                    if (main.GetPartById(r.Id) is FooterPart fp)
                        ReadStory(section.AppendChild(new HeaderFooter(doc, Kind(r.Type?.Value, false))), fp.Footer);
                var ps = section.PageSetup;
                if (sectPr.GetFirstChild<W.PageSize>() is { } size)
                {
                    ps.PageWidth = (size.Width?.Value ?? 11906) / 20.0;
                    ps.PageHeight = (size.Height?.Value ?? 16838) / 20.0;
                    ps.Orientation = size.Orient?.Value == W.PageOrientationValues.Landscape ? Orientation.Landscape : Orientation.Portrait;
                }
                if (sectPr.GetFirstChild<W.PageMargin>() is { } m)
                {
                    ps.LeftMargin = (m.Left?.Value ?? 0) / 20.0; ps.RightMargin = (m.Right?.Value ?? 0) / 20.0;
                    ps.TopMargin = (m.Top?.Value ?? 0) / 20.0; ps.BottomMargin = (m.Bottom?.Value ?? 0) / 20.0;
                    ps.HeaderDistance = (m.Header?.Value ?? 0) / 20.0; ps.FooterDistance = (m.Footer?.Value ?? 0) / 20.0;
                    ps.Gutter = (m.Gutter?.Value ?? 0) / 20.0;
                }
                ps.DifferentFirstPageHeaderFooter = sectPr.GetFirstChild<W.TitlePage>() != null;
            }

            private static HeaderFooterType Kind(W.HeaderFooterValues? type, bool header)
            {
                if (type == W.HeaderFooterValues.First) return header ? HeaderFooterType.HeaderFirst : HeaderFooterType.FooterFirst;
                if (type == W.HeaderFooterValues.Even) return header ? HeaderFooterType.HeaderEven : HeaderFooterType.FooterEven;
                return header ? HeaderFooterType.HeaderPrimary : HeaderFooterType.FooterPrimary;
            }

            private void ReadStory(CompositeNode story, OpenXmlElement container)
            {
                if (container == null) return;
                foreach (var block in container.ChildElements) ReadBlock(story, block);
            }

            private void ReadBlock(CompositeNode parent, OpenXmlElement block)
            {
                switch (block)
                {
                    case W.Paragraph p:
                        var para = parent.AppendChild(new Paragraph(doc));
                        var style = p.ParagraphProperties?.ParagraphStyleId?.Val?.Value;
                        // This stores the style ID from the file, such as Heading1, as StyleName.
                        // Aspose.Words gives the style's display name, such as Heading 1, which is
                        // also how the styles above were added.
                        if (style != null) para.ParagraphFormat.StyleName = style;
                        ReadInline(para, p);
                        break;
                    case W.Table t:
                        var table = parent.AppendChild(new Table(doc));
                        foreach (var tr in t.Elements<W.TableRow>())
                        {
                            var row = table.AppendChild(new Row(doc));
                            row.RowFormat.HeadingFormat = tr.TableRowProperties?.GetFirstChild<W.TableHeader>() != null;
                            foreach (var tc in tr.Elements<W.TableCell>())
                            {
                                var cell = row.AppendChild(new Cell(doc));
                                foreach (var inner in tc.ChildElements) ReadBlock(cell, inner);
                                cell.EnsureMinimum();
                            }
                        }
                        break;
                    case W.SdtBlock sdt:
                        var tag = parent.AppendChild(new Markup.StructuredDocumentTag(doc, Markup.SdtType.RichText)
                        {
                            Tag = sdt.SdtProperties?.GetFirstChild<W.Tag>()?.Val?.Value ?? "",
                            Title = sdt.SdtProperties?.GetFirstChild<W.SdtAlias>()?.Val?.Value ?? "",
                        });
                        if (sdt.SdtContentBlock != null) foreach (var inner in sdt.SdtContentBlock.ChildElements) ReadBlock(tag, inner);
                        break;
                    case W.BookmarkStart or W.BookmarkEnd:
                        var target = parent.LastChild as Paragraph ?? parent.AppendChild(new Paragraph(doc));
                        ReadInlineElement(target, block);
                        break;
                }
            }

            private void ReadInline(CompositeNode para, OpenXmlElement element)
            {
                foreach (var child in element.ChildElements) ReadInlineElement(para, child);
            }

            private void ReadInlineElement(CompositeNode para, OpenXmlElement child)
            {
                switch (child)
                {
                    case W.Run run:
                        var font = ReadFont(run.RunProperties);
                        var sb = new StringBuilder();
                        void Flush() { if (sb.Length > 0) { para.AppendChild(new Run(doc, sb.ToString()) { Font = font.Clone() }); sb.Clear(); } }
                        foreach (var rc in run.ChildElements)
                        {
                            switch (rc)
                            {
                                case W.FieldChar fc when fc.FieldCharType?.Value == W.FieldCharValues.Begin:
                                    Flush(); fields.Push(FieldType.FieldUnknown); inCode = true;
                                    para.AppendChild(new FieldStart(doc, FieldType.FieldUnknown));
                                    break;
                                case W.FieldChar fc when fc.FieldCharType?.Value == W.FieldCharValues.Separate:
                                    Flush(); inCode = false;
                                    para.AppendChild(new FieldSeparator(doc, fields.Count > 0 ? fields.Peek() : FieldType.FieldUnknown));
                                    break;
                                case W.FieldChar fc when fc.FieldCharType?.Value == W.FieldCharValues.End:
                                    Flush(); inCode = false;
                                    var end = para.AppendChild(new FieldEnd(doc, fields.Count > 0 ? fields.Pop() : FieldType.FieldUnknown));
                                    var field = end.GetField();
                                    if (field != null)
                                    {
                                        var type = TypeOf(field.GetFieldCode());
                                        field.Start.FieldType = type; end.FieldType = type;
                                        if (field.Separator != null) field.Separator.FieldType = type;
                                    }
                                    break;
                                case W.FieldCode code: sb.Append(code.Text); break;
                                case W.Text t: sb.Append(t.Text); break;
                                case W.TabChar: sb.Append('\t'); break;
                                case W.Break br: sb.Append(br.Type?.Value == W.BreakValues.Page ? '\f' : '\v'); break;
                                case W.CarriageReturn: sb.Append('\v'); break;
                                // A drawing becomes an empty Shape with no picture, size or
                                // position, whereas Aspose.Words loads the image data and layout.
                                case W.Drawing drawing: Flush(); para.AppendChild(new Drawing.Shape(doc)); break;
                            }
                        }
                        Flush();
                        break;
                    case W.SimpleField sf:
                        var ftype = TypeOf(sf.Instruction?.Value);
                        para.AppendChild(new FieldStart(doc, ftype));
                        para.AppendChild(new Run(doc, sf.Instruction?.Value ?? ""));
                        para.AppendChild(new FieldSeparator(doc, ftype));
                        ReadInline(para, sf);
                        para.AppendChild(new FieldEnd(doc, ftype));
                        break;
                    case W.BookmarkStart bs:
                        bookmarkNames[bs.Id?.Value ?? ""] = bs.Name?.Value ?? "";
                        para.AppendChild(new BookmarkStart(doc, bs.Name?.Value ?? ""));
                        break;
                    case W.BookmarkEnd be:
                        if (bookmarkNames.TryGetValue(be.Id?.Value ?? "", out var name)) para.AppendChild(new BookmarkEnd(doc, name));
                        break;
                    case W.Hyperlink:
                    case W.InsertedRun:
                        ReadInline(para, child);
                        break;
                    case W.SdtRun sdt when sdt.SdtContentRun != null:
                        ReadInline(para, sdt.SdtContentRun);
                        break;
                }
            }

            private static Font ReadFont(W.RunProperties rp)
            {
                var font = new Font();
                if (rp == null) return font;
                font.Bold = rp.Bold != null && (rp.Bold.Val?.Value ?? true);
                font.Italic = rp.Italic != null && (rp.Italic.Val?.Value ?? true);
                font.Hidden = rp.Vanish != null && (rp.Vanish.Val?.Value ?? true);
                font.StrikeThrough = rp.Strike != null && (rp.Strike.Val?.Value ?? true);
                if (rp.FontSize?.Val?.Value is string sz && double.TryParse(sz, out var half)) font.Size = half / 2;
                if (rp.RunFonts?.Ascii?.Value is string f) font.Name = f;
                if (rp.Color?.Val?.Value is string c && c != "auto" && c.Length == 6) font.Color = System.Drawing.Color.FromArgb(Convert.ToInt32("FF" + c, 16));
                // Any underline value becomes Underline.Single here, double, wavy and even none
                // included. Aspose.Words keeps the underline kind.
                if (rp.Underline?.Val != null) font.Underline = Underline.Single;
                return font;
            }
        }

        private sealed class Writer
        {
            private readonly WordprocessingDocument package;
            private MainDocumentPart main;
            private int bookmarkId;
            private bool inCode;

            internal Writer(WordprocessingDocument package) { this.package = package; }

            internal void Write(Document doc)
            {
                // No styles part is written, so the definitions in doc.Styles are not saved and
                // only the style ID reference on each paragraph remains. Aspose.Words saves the
                // style definitions.
                main = package.AddMainDocumentPart();
                var body = new W.Body();
                main.Document = new W.Document(body);
                package.PackageProperties.Title = doc.BuiltInDocumentProperties.Title;
                package.PackageProperties.Creator = doc.BuiltInDocumentProperties.Author;
                package.PackageProperties.Subject = doc.BuiltInDocumentProperties.Subject;
                foreach (var part in doc.CustomXmlParts)
                {
                    var xmlPart = main.AddCustomXmlPart(CustomXmlPartType.CustomXml);
                    using (var s = xmlPart.GetStream(FileMode.Create)) s.Write(part.Data, 0, part.Data.Length);
                    var props = xmlPart.AddNewPart<CustomXmlPropertiesPart>();
                    props.DataStoreItem = new DataStoreItem { ItemId = part.Id };
                }
                var sections = doc.Sections.ToList();
                for (int i = 0; i < sections.Count; i++)
                {
                    var blocks = Blocks(sections[i].Body).ToList();
                    var sectPr = SectionProperties(sections[i]);
                    if (i + 1 < sections.Count)
                    {
                        if (blocks.LastOrDefault() is not W.Paragraph last) { last = new W.Paragraph(); blocks.Add(last); }
                        last.PrependChild(new W.ParagraphProperties(sectPr));
                        body.Append(blocks);
                    }
                    else { body.Append(blocks); body.Append(sectPr); }
                }
            }

            private W.SectionProperties SectionProperties(Section section)
            {
                var sectPr = new W.SectionProperties();
                foreach (var hf in section.HeadersFooters)
                {
                    var kind = hf.HeaderFooterType is HeaderFooterType.HeaderFirst or HeaderFooterType.FooterFirst ? W.HeaderFooterValues.First
                        : hf.HeaderFooterType is HeaderFooterType.HeaderEven or HeaderFooterType.FooterEven ? W.HeaderFooterValues.Even : W.HeaderFooterValues.Default;
                    if (hf.IsHeader)
                    {
                        var hp = main.AddNewPart<HeaderPart>();
                        hp.Header = new W.Header(Blocks(hf));
                        sectPr.Append(new W.HeaderReference { Type = kind, Id = main.GetIdOfPart(hp) });
                    }
                    else
                    {
                        var fp = main.AddNewPart<FooterPart>();
                        fp.Footer = new W.Footer(Blocks(hf));
                        sectPr.Append(new W.FooterReference { Type = kind, Id = main.GetIdOfPart(fp) });
                    }
                }
                var ps = section.PageSetup;
                sectPr.Append(new W.PageSize
                {
                    Width = (uint)(ps.PageWidth * 20), Height = (uint)(ps.PageHeight * 20),
                    Orient = ps.Orientation == Orientation.Landscape ? W.PageOrientationValues.Landscape : W.PageOrientationValues.Portrait,
                });
                sectPr.Append(new W.PageMargin
                {
                    Left = (uint)(ps.LeftMargin * 20), Right = (uint)(ps.RightMargin * 20),
                    Top = (int)(ps.TopMargin * 20), Bottom = (int)(ps.BottomMargin * 20),
                    Header = (uint)(ps.HeaderDistance * 20), Footer = (uint)(ps.FooterDistance * 20),
                    Gutter = (uint)(ps.Gutter * 20),
                });
                if (ps.DifferentFirstPageHeaderFooter || section.HeadersFooters.Any(h => h.HeaderFooterType is HeaderFooterType.HeaderFirst or HeaderFooterType.FooterFirst))
                    sectPr.Append(new W.TitlePage());
                return sectPr;
            }

            private IEnumerable<OpenXmlElement> Blocks(CompositeNode story)
            {
                if (story == null) yield break;
                foreach (var node in story.Children)
                {
                    switch (node)
                    {
                        case Paragraph p:
                            var para = new W.Paragraph();
                            if (!string.IsNullOrEmpty(p.ParagraphFormat.StyleName) && p.ParagraphFormat.StyleName != "Normal")
                                para.Append(new W.ParagraphProperties(new W.ParagraphStyleId { Val = p.ParagraphFormat.StyleName }));
                            foreach (var inline in p.Children) foreach (var e in Inline(inline)) para.Append(e);
                            yield return para;
                            break;
                        case Table t:
                            // Every table is written with single borders on all sides, whatever
                            // its own formatting. Aspose.Words saves the table's actual borders,
                            // widths and shading.
                            var tbl = new W.Table(new W.TableProperties(new W.TableBorders(
                                new W.TopBorder { Val = W.BorderValues.Single }, new W.BottomBorder { Val = W.BorderValues.Single },
                                new W.LeftBorder { Val = W.BorderValues.Single }, new W.RightBorder { Val = W.BorderValues.Single },
                                new W.InsideHorizontalBorder { Val = W.BorderValues.Single }, new W.InsideVerticalBorder { Val = W.BorderValues.Single })));
                            foreach (var row in t.Rows)
                            {
                                var tr = new W.TableRow();
                                if (row.RowFormat.HeadingFormat) tr.Append(new W.TableRowProperties(new W.TableHeader()));
                                foreach (var cell in row.Cells)
                                {
                                    var inner = Blocks(cell).ToList();
                                    if (inner.Count == 0 || inner[^1] is not W.Paragraph) inner.Add(new W.Paragraph());
                                    tr.Append(new W.TableCell(inner));
                                }
                                tbl.Append(tr);
                            }
                            yield return tbl;
                            break;
                        case Markup.StructuredDocumentTag sdt:
                            var content = new W.SdtContentBlock(Blocks(sdt));
                            yield return new W.SdtBlock(new W.SdtProperties(new W.Tag { Val = sdt.Tag }, new W.SdtAlias { Val = sdt.Title }), content);
                            break;
                    }
                }
            }

            private IEnumerable<OpenXmlElement> Inline(Node node)
            {
                switch (node)
                {
                    case Run r:
                        var run = new W.Run();
                        // Only bold, italic, strikethrough and hidden are written. Font name,
                        // size, colour and underline are read on load but dropped on save, unlike
                        // Aspose.Words.
                        var rp = new W.RunProperties();
                        if (r.Font.Bold) rp.Append(new W.Bold());
                        if (r.Font.Italic) rp.Append(new W.Italic());
                        if (r.Font.StrikeThrough) rp.Append(new W.Strike());
                        if (r.Font.Hidden) rp.Append(new W.Vanish());
                        if (rp.HasChildren) run.Append(rp);
                        var sb = new StringBuilder();
                        void Flush()
                        {
                            if (sb.Length == 0) return;
                            run.Append(inCode ? new W.FieldCode(sb.ToString()) { Space = SpaceProcessingModeValues.Preserve } : new W.Text(sb.ToString()) { Space = SpaceProcessingModeValues.Preserve });
                            sb.Clear();
                        }
                        foreach (var c in r.Text)
                        {
                            if (c == '\f') { Flush(); run.Append(new W.Break { Type = W.BreakValues.Page }); }
                            else if (c == '\v' || c == '\n' || c == '\r') { Flush(); run.Append(new W.Break()); }
                            else if (c == '\t') { Flush(); run.Append(new W.TabChar()); }
                            else sb.Append(c);
                        }
                        Flush();
                        yield return run;
                        break;
                    case FieldStart:
                        inCode = true;
                        yield return new W.Run(new W.FieldChar { FieldCharType = W.FieldCharValues.Begin });
                        break;
                    case FieldSeparator:
                        inCode = false;
                        yield return new W.Run(new W.FieldChar { FieldCharType = W.FieldCharValues.Separate });
                        break;
                    case FieldEnd:
                        inCode = false;
                        yield return new W.Run(new W.FieldChar { FieldCharType = W.FieldCharValues.End });
                        break;
                    case BookmarkStart bs:
                        yield return new W.BookmarkStart { Name = bs.Name, Id = (++bookmarkId).ToString() };
                        break;
                    case BookmarkEnd be:
                        var id = be.ParentNode?.Document is CompositeNode root
                            ? root.Descendants().OfType<BookmarkStart>().TakeWhile(b => b.Name != be.Name).Count() + 1 : bookmarkId;
                        yield return new W.BookmarkEnd { Id = Math.Min(id, bookmarkId).ToString() };
                        break;
                    case Markup.StructuredDocumentTag sdt:
                        foreach (var child in sdt.Children) foreach (var e in Inline(child)) yield return e;
                        break;
                }
            }
        }
    }
}
