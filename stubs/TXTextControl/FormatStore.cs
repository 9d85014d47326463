// Stand-in for TX Text Control's file formats: the binary and Word formats are stored as .docx
// (DocumentFormat.OpenXml); RTF, HTML and plain text as text; PDF is not supported.
using System.Text;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace TXTextControl
{
    internal static class FormatStore
    {
        internal const int PlainText = (int)BinaryStreamType.TextFormat;

        /// <summary>
        /// RTF, HTML and text stream types all map to plain text, so a document saved as RTF or
        /// HTML comes out as bare characters, whereas TX Text Control writes real RTF and HTML
        /// markup.
        /// </summary>
        internal static int FromStreamType(StreamType type) => type switch
        {
            StreamType.RichTextFormat or StreamType.HTMLFormat or StreamType.AnsiText or StreamType.PlainText => PlainText,
            StreamType.AdobePDF => (int)BinaryStreamType.AdobePDF,
            StreamType.AdobePDFA => (int)BinaryStreamType.AdobePDFA,
            _ => (int)BinaryStreamType.WordprocessingML,
        };

        private static bool IsText(int format) => format == (int)BinaryStreamType.TextFormat || format == (int)BinaryStreamType.RichTextFormat;

        internal static DocumentPart Read(byte[] data, int format)
        {
            data ??= new byte[0];
            if (data.Length >= 2 && data[0] == 'P' && data[1] == 'K') return DocxReader.Read(data);
            var text = Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
            // Only RTF is recognised and reduced to its text; HTML and other data that is not
            // .docx is kept as raw characters, tags included, whereas TX Text Control parses the
            // markup and keeps its formatting.
            if (text.StartsWith("{\\rtf")) text = FromRtf(text);
            var part = new DocumentPart();
            part.Content.Append(text.Replace("\r\n", "\n").Replace('\r', '\n'));
            return part;
        }

        internal static byte[] Write(TextPart part, int format)
        {
            // PDF export is refused, whereas TX Text Control can save documents as PDF and PDF/A.
            if (format == (int)BinaryStreamType.AdobePDF || format == (int)BinaryStreamType.AdobePDFA)
                throw new NotSupportedException("The text control stand-in does not write PDF.");
            if (IsText(format)) return Encoding.UTF8.GetBytes(part.Text);
            // The internal and Word formats all become .docx holding only text, fields, tables,
            // sections, page setup and headers and footers; character and paragraph formatting and
            // images are not written, whereas TX Text Control keeps them and stores its internal
            // formats in its own binary layout.
            return DocxWriter.Write(part);
        }

        // Keeps the text of an RTF document: paragraph marks become line ends, control words and groups go.
        private static string FromRtf(string rtf)
        {
            var s = Regex.Replace(rtf, @"\{\\\*[^{}]*\}", "");
            s = Regex.Replace(s, @"\\(par|line)\b ?", "\n");
            s = Regex.Replace(s, @"\\tab\b ?", "\t");
            s = Regex.Replace(s, @"\\'([0-9a-fA-F]{2})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
            s = Regex.Replace(s, @"\\([{}\\])", "\u0001$1");
            s = Regex.Replace(s, @"\\[a-zA-Z]+-?\d* ?", "");
            s = s.Replace("{", "").Replace("}", "").Replace("\r", "").Replace("\u0001", "");
            return s.Trim('\n');
        }
    }

    internal static class DocxWriter
    {
        internal static byte[] Write(TextPart part)
        {
            using var ms = new MemoryStream();
            using (var doc = WordprocessingDocument.Create(ms, WordprocessingDocumentType.Document))
            {
                var main = doc.AddMainDocumentPart();
                var body = new W.Body();
                main.Document = new W.Document(body);
                if (part is ServerTextControl tx)
                {
                    var sections = tx.SectionList;
                    sections[0].Span.Pos = 0;
                    for (int i = 0; i < sections.Count; i++)
                    {
                        int start = sections[i].Span.Pos;
                        int end = i + 1 < sections.Count ? sections[i + 1].Span.Pos : tx.Content.Length;
                        var blocks = Blocks(tx, start, end).ToList();
                        var sectPr = SectionProperties(main, sections[i]);
                        if (i + 1 < sections.Count)
                        {
                            var last = blocks.LastOrDefault() as W.Paragraph;
                            if (last == null) { last = new W.Paragraph(); blocks.Add(last); }
                            last.PrependChild(new W.ParagraphProperties(sectPr));
                        }
                        body.Append(blocks);
                        if (i + 1 == sections.Count) body.Append(sectPr);
                    }
                }
                else body.Append(Blocks(part, 0, part.Content.Length));
            }
            return ms.ToArray();
        }

        private static W.SectionProperties SectionProperties(MainDocumentPart main, Section section)
        {
            var sectPr = new W.SectionProperties();
            foreach (var hf in section.HeadersAndFooters)
            {
                bool first = hf.Type == HeaderFooterType.FirstHeader || hf.Type == HeaderFooterType.FirstFooter;
                var kind = first ? W.HeaderFooterValues.First : W.HeaderFooterValues.Default;
                if (hf.Type == HeaderFooterType.Header || hf.Type == HeaderFooterType.FirstHeader)
                {
                    var hp = main.AddNewPart<HeaderPart>();
                    hp.Header = new W.Header(Blocks(hf, 0, hf.Content.Length));
                    sectPr.Append(new W.HeaderReference { Type = kind, Id = main.GetIdOfPart(hp) });
                }
                else
                {
                    var fp = main.AddNewPart<FooterPart>();
                    fp.Footer = new W.Footer(Blocks(hf, 0, hf.Content.Length));
                    sectPr.Append(new W.FooterReference { Type = kind, Id = main.GetIdOfPart(fp) });
                }
            }
            var f = section.Format;
            sectPr.Append(new W.PageSize
            {
                Width = (uint)Math.Max(0, f.PageSize.Width * 20 / 1.44),
                Height = (uint)Math.Max(0, f.PageSize.Height * 20 / 1.44),
                Orient = f.Landscape ? W.PageOrientationValues.Landscape : W.PageOrientationValues.Portrait,
            });
            sectPr.Append(new W.PageMargin
            {
                Left = (uint)Math.Max(0, f.PageMargins.Left), Right = (uint)Math.Max(0, f.PageMargins.Right),
                Top = (int)f.PageMargins.Top, Bottom = (int)f.PageMargins.Bottom,
                Header = (uint)Math.Max(0, section.HeadersAndFooters.GetItem(HeaderFooterType.Header)?.Distance ?? 0),
                Footer = (uint)Math.Max(0, section.HeadersAndFooters.GetItem(HeaderFooterType.Footer)?.Distance ?? 0),
            });
            if (section.HeadersAndFooters.Any(h => h.Type == HeaderFooterType.FirstHeader || h.Type == HeaderFooterType.FirstFooter))
                sectPr.Append(new W.TitlePage());
            return sectPr;
        }

        // Paragraphs and tables of [start, end).
        internal static IEnumerable<OpenXmlElement> Blocks(TextPart part, int start, int end)
        {
            int pos = start;
            while (pos < end)
            {
                var table = part.TableList.FirstOrDefault(t => t.StartPos == pos && t.RowList.Count > 0);
                if (table != null && table.EndPos <= end)
                {
                    // Every table gets single borders on all sides and no other table formatting,
                    // whereas TX Text Control writes each table's own border and cell settings.
                    var tbl = new W.Table(new W.TableProperties(new W.TableBorders(
                        new W.TopBorder { Val = W.BorderValues.Single }, new W.BottomBorder { Val = W.BorderValues.Single },
                        new W.LeftBorder { Val = W.BorderValues.Single }, new W.RightBorder { Val = W.BorderValues.Single },
                        new W.InsideHorizontalBorder { Val = W.BorderValues.Single }, new W.InsideVerticalBorder { Val = W.BorderValues.Single })));
                    foreach (var row in table.RowList)
                    {
                        var tr = new W.TableRow();
                        if (row.IsHeader) tr.Append(new W.TableRowProperties(new W.TableHeader()));
                        foreach (var cell in row.CellList)
                        {
                            var tc = new W.TableCell(new W.TableCellProperties(new W.TableCellWidth { Width = cell.Width.ToString(), Type = W.TableWidthUnitValues.Dxa }));
                            var inner = Blocks(part, cell.Span.Pos, cell.Span.End).ToList();
                            if (inner.Count == 0 || inner[^1] is not W.Paragraph) inner.Add(new W.Paragraph());
                            tc.Append(inner);
                            tr.Append(tc);
                        }
                        tbl.Append(tr);
                    }
                    yield return tbl;
                    pos = table.EndPos;
                    continue;
                }
                int next = part.Content.ToString(pos, end - pos).IndexOf('\n');
                int stop = next < 0 ? end : pos + next;
                var nextTable = part.TableList.Where(t => t.StartPos > pos && t.StartPos < stop).Select(t => t.StartPos).DefaultIfEmpty(-1).Min();
                if (nextTable > 0) stop = nextTable;
                yield return Paragraph(part, pos, stop);
                pos = stop < end && part.Content[stop] == '\n' ? stop + 1 : stop;
            }
        }

        private static W.Paragraph Paragraph(TextPart part, int start, int end)
        {
            var p = new W.Paragraph();
            int pos = start;
            while (pos < end)
            {
                var field = part.FieldList.FirstOrDefault(f => f.Span.Pos == pos && f.Span.End <= end && f.Span.Len > 0);
                var app = part.AppFieldList.FirstOrDefault(f => f.Span.Pos == pos && f.Span.End <= end);
                if (field != null)
                {
                    var props = new W.SdtProperties(new W.Tag { Val = field.Name }, new W.SdtAlias { Val = field.Name }, new W.SdtId { Val = field.ID });
                    if (!field.Editable) props.Append(new W.Lock { Val = W.LockingValues.SdtContentLocked });
                    p.Append(new W.SdtRun(props, new W.SdtContentRun(Runs(part.Content.ToString(pos, field.Span.Len)))));
                    pos = field.Span.End;
                    continue;
                }
                if (app != null)
                {
                    var instr = (app.TypeName + " " + string.Join(" ", app.Parameters)).Trim();
                    p.Append(new W.SimpleField(Runs(part.Content.ToString(pos, app.Span.Len))) { Instruction = " " + instr + " " });
                    pos = app.Span.End;
                    if (app.Span.Len > 0) continue;
                }
                int stop = end;
                foreach (var f in part.FieldList) if (f.Span.Pos > pos && f.Span.Pos < stop && f.Span.Len > 0) stop = f.Span.Pos;
                foreach (var f in part.AppFieldList) if (f.Span.Pos > pos && f.Span.Pos < stop) stop = f.Span.Pos;
                if (stop > pos) p.Append(Runs(part.Content.ToString(pos, stop - pos)));
                pos = Math.Max(stop, pos + (stop > pos ? 0 : 1));
            }
            return p;
        }

        private static IEnumerable<W.Run> Runs(string text)
        {
            var run = new W.Run();
            var sb = new StringBuilder();
            void Flush() { if (sb.Length > 0) { run.Append(new W.Text(sb.ToString()) { Space = SpaceProcessingModeValues.Preserve }); sb.Clear(); } }
            foreach (var c in text)
            {
                if (c == '\f') { Flush(); run.Append(new W.Break { Type = W.BreakValues.Page }); }
                else if (c == '\t') { Flush(); run.Append(new W.TabChar()); }
                else if (c == '\v' || c == '\n') { Flush(); run.Append(new W.Break()); }
                else sb.Append(c);
            }
            Flush();
            yield return run;
        }
    }

    internal static class DocxReader
    {
        /// <summary>
        /// Keeps only text, tabs, breaks, text fields, Word fields, tables, sections, page size,
        /// margins and headers and footers; run and paragraph formatting, list numbering and images
        /// are dropped, whereas TX Text Control loads them.
        /// </summary>
        internal static DocumentPart Read(byte[] data)
        {
            using var ms = new MemoryStream(data);
            using var doc = WordprocessingDocument.Open(ms, false);
            var main = doc.MainDocumentPart;
            var part = new DocumentPart();
            var body = main?.Document?.Body;
            if (body == null) return part;
            var section = new SectionData();
            foreach (var block in body.ChildElements)
            {
                if (block is W.SectionProperties last) { ReadSection(main, last, section); continue; }
                ReadBlock(part, block);
                var sectPr = (block as W.Paragraph)?.ParagraphProperties?.SectionProperties;
                if (sectPr != null)
                {
                    ReadSection(main, sectPr, section);
                    part.Sections.Add(section);
                    section = new SectionData { Pos = part.Content.Length };
                }
            }
            part.Sections.Add(section);
            if (part.Content.Length > 0 && part.Content[^1] == '\n' && part.TableList.All(t => t.EndPos < part.Content.Length))
                part.Content.Length--;
            return part;
        }

        private static void ReadSection(MainDocumentPart main, W.SectionProperties sectPr, SectionData section)
        {
            foreach (var r in sectPr.Elements<W.HeaderReference>())
                if (main.GetPartById(r.Id) is HeaderPart hp)
                    section.HeadersFooters[r.Type?.Value == W.HeaderFooterValues.First ? HeaderFooterType.FirstHeader : HeaderFooterType.Header] = ReadContainer(hp.Header);
            foreach (var r in sectPr.Elements<W.FooterReference>())
                if (main.GetPartById(r.Id) is FooterPart fp)
                    section.HeadersFooters[r.Type?.Value == W.HeaderFooterValues.First ? HeaderFooterType.FirstFooter : HeaderFooterType.Footer] = ReadContainer(fp.Footer);
            var size = sectPr.GetFirstChild<W.PageSize>();
            if (size != null)
            {
                section.Format.PageSize = new PageSize((size.Width?.Value ?? 11906) * 1.44 / 20, (size.Height?.Value ?? 16838) * 1.44 / 20);
                section.Format.Landscape = size.Orient?.Value == W.PageOrientationValues.Landscape;
            }
            var margin = sectPr.GetFirstChild<W.PageMargin>();
            if (margin != null)
            {
                section.Format.PageMargins = new PageMargins(margin.Left?.Value ?? 0, margin.Top?.Value ?? 0, margin.Right?.Value ?? 0, margin.Bottom?.Value ?? 0);
                section.Distances[HeaderFooterType.Header] = section.Distances[HeaderFooterType.FirstHeader] = (int)(margin.Header?.Value ?? 0);
                section.Distances[HeaderFooterType.Footer] = section.Distances[HeaderFooterType.FirstFooter] = (int)(margin.Footer?.Value ?? 0);
            }
        }

        private static DocumentPart ReadContainer(OpenXmlElement container)
        {
            var part = new DocumentPart();
            if (container == null) return part;
            foreach (var block in container.ChildElements) ReadBlock(part, block);
            if (part.Content.Length > 0 && part.Content[^1] == '\n' && part.TableList.All(t => t.EndPos < part.Content.Length))
                part.Content.Length--;
            return part;
        }

        private static void ReadBlock(DocumentPart part, OpenXmlElement block)
        {
            if (block is W.Paragraph p) { ReadInline(part, p); part.Content.Append('\n'); }
            else if (block is W.Table tbl)
            {
                var table = new Table(part);
                foreach (var tr in tbl.Elements<W.TableRow>())
                {
                    var row = new TableRow(table) { IsHeader = tr.TableRowProperties?.GetFirstChild<W.TableHeader>() != null };
                    foreach (var tc in tr.Elements<W.TableCell>())
                    {
                        var cell = new TableCell(row);
                        var w = tc.TableCellProperties?.TableCellWidth?.Width?.Value;
                        if (int.TryParse(w, out var width)) cell.Width = width;
                        cell.Span.Pos = part.Content.Length;
                        foreach (var inner in tc.ChildElements) ReadBlock(part, inner);
                        if (part.Content.Length > cell.Span.Pos && part.Content[^1] == '\n') part.Content.Length--;
                        cell.Span.Len = part.Content.Length - cell.Span.Pos;
                        part.Content.Append('\n');
                        row.CellList.Add(cell);
                    }
                    if (row.CellList.Count > 0) table.RowList.Add(row);
                }
                if (table.RowList.Count > 0) part.TableList.Add(table);
            }
            else if (block is W.SdtBlock sdt && sdt.SdtContentBlock != null)
                foreach (var inner in sdt.SdtContentBlock.ChildElements) ReadBlock(part, inner);
        }

        private static void ReadInline(DocumentPart part, OpenXmlElement element)
        {
            string fieldInstr = null;
            int fieldStart = 0;
            bool inResult = false;
            foreach (var child in element.ChildElements)
            {
                switch (child)
                {
                    case W.Run run:
                        foreach (var rc in run.ChildElements)
                        {
                            if (rc is W.FieldChar fc)
                            {
                                if (fc.FieldCharType?.Value == W.FieldCharValues.Begin) { fieldInstr = ""; inResult = false; }
                                else if (fc.FieldCharType?.Value == W.FieldCharValues.Separate) { inResult = true; fieldStart = part.Content.Length; }
                                else if (fc.FieldCharType?.Value == W.FieldCharValues.End && fieldInstr != null)
                                {
                                    if (!inResult) fieldStart = part.Content.Length;
                                    AddAppField(part, fieldInstr, fieldStart);
                                    fieldInstr = null;
                                }
                            }
                            else if (rc is W.FieldCode code && fieldInstr != null && !inResult) fieldInstr += code.Text;
                            else if (fieldInstr != null && !inResult) { }
                            else if (rc is W.Text t) part.Content.Append(t.Text);
                            else if (rc is W.TabChar) part.Content.Append('\t');
                            else if (rc is W.Break br) part.Content.Append(br.Type?.Value == W.BreakValues.Page ? '\f' : '\v');
                            else if (rc is W.CarriageReturn) part.Content.Append('\v');
                        }
                        break;
                    case W.SimpleField sf:
                        int start = part.Content.Length;
                        ReadInline(part, sf);
                        AddAppField(part, sf.Instruction?.Value ?? "", start);
                        break;
                    case W.SdtRun sdt:
                        int s = part.Content.Length;
                        if (sdt.SdtContentRun != null) ReadInline(part, sdt.SdtContentRun);
                        var pr = sdt.SdtProperties;
                        var field = new TextField
                        {
                            Name = pr?.GetFirstChild<W.Tag>()?.Val?.Value ?? pr?.GetFirstChild<W.SdtAlias>()?.Val?.Value ?? "",
                            ID = pr?.GetFirstChild<W.SdtId>()?.Val?.Value ?? 0,
                            Editable = pr?.GetFirstChild<W.Lock>() == null,
                            Owner = part,
                        };
                        field.Span.Pos = s;
                        field.Span.Len = part.Content.Length - s;
                        part.FieldList.Add(field);
                        break;
                    case W.Hyperlink:
                    case W.InsertedRun:
                        ReadInline(part, child);
                        break;
                }
            }
        }

        private static void AddAppField(DocumentPart part, string instr, int start)
        {
            var words = instr.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var field = new ApplicationField(ApplicationFieldFormat.MSWord, words.FirstOrDefault() ?? "", "", words.Skip(1).ToArray()) { Owner = part };
            field.Span.Pos = start;
            field.Span.Len = part.Content.Length - start;
            part.AppFieldList.Add(field);
        }
    }
}
