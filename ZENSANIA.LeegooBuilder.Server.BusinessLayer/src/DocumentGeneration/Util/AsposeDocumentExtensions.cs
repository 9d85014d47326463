using Aspose.Words.Bookmarks;
using Aspose.Words.Drawing;
using Aspose.Words.Markup;
using Aspose.Words.Rendering;
using Aspose.Words.Tables;
using Aspose.Words;
using Aspose.Words.Saving;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Util
{
    public static class AsposeDocumentExtensions
    {
        /// <summary>
        /// Reads and deserializes <see cref="ListStyleSettings"/> that were embedded into
        /// the CustomXmlPart with Id <c>{00000000-0000-0000-0000-000000000002}</c>.
        /// Returns <c>null</c> if the part is not present or empty.
        /// </summary>
        public static ListStyleSettings GetListStyleSettings(this Document document)
        {
            CustomXmlPart param = document.CustomXmlParts.GetById("{00000000-0000-0000-0000-000000000002}");
            if (param?.Data == null)
            {
                return null;
            }

            // The stored part is decoded as UTF-8. An empty payload is treated the same as a
            // missing part.
            string text = Encoding.UTF8.GetString(param.Data);

            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            // "<list-styles>" is 13 characters long, so the JSON starts right after the opening
            // tag.
            string json = text.Substring(text.IndexOf("<list-styles>", StringComparison.OrdinalIgnoreCase) + "<list-styles>".Length);
            // The closing tag is searched for in the remainder, so its index is also the length of
            // the JSON payload.
            json = json.Substring(0, json.IndexOf("</list-styles>", StringComparison.OrdinalIgnoreCase));
            json = json.Trim();
            return JsonSerializer.Deserialize<ListStyleSettings>(json);
        }

        /// <summary>
        /// Applies the bulleted list styles from the template's embedded
        /// <see cref="ListStyleSettings"/> onto all bulleted lists in this document,
        /// and re-embeds the settings into this document's custom XML part.
        /// </summary>
        public static void ApplyListStylesFromTemplate(this Document doc, Document template)
        {
            ListStyleSettings styleSettings = template.GetListStyleSettings();
            if (styleSettings == null)
            {
                return;
            }

            // A null or empty bullet style array leaves the lists untouched, but the settings are
            // still re-embedded below.
            if (styleSettings.BulletListStyle != null && styleSettings.BulletListStyle.Length != 0)
            {
                ApplyBulletListStyles(doc, styleSettings);
            }

            // The JSON is wrapped in <list-styles> tags, which is the format GetListStyleSettings
            // reads back.
            string text = JsonSerializer.Serialize(styleSettings);
            for (int i = 0; i < doc.CustomXmlParts.Count; i++)
            {
                if (doc.CustomXmlParts[i].Id == "{00000000-0000-0000-0000-000000000002}")
                {
                    doc.CustomXmlParts.RemoveAt(i);
                }
            }

            doc.CustomXmlParts.Add("{00000000-0000-0000-0000-000000000002}", "<list-styles>" + text + "</list-styles>")
                .Schemas.Add("http://www.w3.org/2001/XMLSchema");
        }

        /// <summary>
        /// Reads and deserializes <see cref="DocumentMergingOptions"/> that were embedded into
        /// the CustomXmlPart with Id <c>{00000000-0000-0000-0000-000000000006}</c>.
        /// Returns <c>null</c> if the part is not present, empty or lacks the expected tags.
        /// </summary>
        public static DocumentMergingOptions GetDocumentMergingOptions(this Document document)
        {
            CustomXmlPart param = document.CustomXmlParts.GetById("{00000000-0000-0000-0000-000000000006}");
            if (param?.Data == null)
            {
                return null;
            }

            string text = Encoding.UTF8.GetString(param.Data);
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            int payloadStart = text.IndexOf("<merge-options>", StringComparison.OrdinalIgnoreCase);
            if (payloadStart < 0)
            {
                return null;
            }

            // Moves past the opening tag ("<merge-options>" is 15 characters) so that payloadStart
            // points at the first character of the payload.
            payloadStart += "<merge-options>".Length;
            int closingTagIndex = text.IndexOf("</merge-options>", StringComparison.OrdinalIgnoreCase);
            // This rejects a closing tag that comes before the payload start. For example,
            // "</merge-options><merge-options>" gives closingTagIndex = 0 and payloadStart = 31.
            if (closingTagIndex < 0 || closingTagIndex <= payloadStart)
            {
                return null;
            }

            // The length is closingTagIndex minus the payload start. For
            // "<merge-options>{}</merge-options>", payloadStart = 15 and closingTagIndex = 17, giving "{}".
            string json = text.Substring(payloadStart, closingTagIndex - payloadStart).Trim();
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }

            return JsonSerializer.Deserialize<DocumentMergingOptions>(json);
        }

        /// <summary>
        /// Embeds <see cref="DocumentMergingOptions"/> into this document's CustomXmlPart
        /// with Id <c>{00000000-0000-0000-0000-000000000006}</c>.
        /// </summary>
        public static void SetDocumentMergingOptions(this Document document, DocumentMergingOptions options)
        {
            for (int i = 0; i < document.CustomXmlParts.Count; i++)
            {
                if (document.CustomXmlParts[i].Id == "{00000000-0000-0000-0000-000000000006}")
                {
                    document.CustomXmlParts.RemoveAt(i);
                }
            }

            // The JSON is wrapped in <merge-options> tags, which is the format
            // GetDocumentMergingOptions reads back.
            string text = JsonSerializer.Serialize(options);
            document.CustomXmlParts.Add(
                    "{00000000-0000-0000-0000-000000000006}",
                    "<merge-options>" + text + "</merge-options>"
                )
                .Schemas.Add("http://www.w3.org/2001/XMLSchema");
        }

        /// <summary>
        /// Copies page margins from the template's page setup of the matching orientation
        /// to every section in this document, if the template has one.
        /// </summary>
        public static void ApplyPageMarginsFromTemplate(this Document doc, Document template)
        {
            foreach (Section item in doc.Sections)
            {
                // The first template section with the same orientation is used. If there is no
                // such section, this section is left unchanged.
                PageSetup templatePageSetup = GetPageSetupFor(template, item.PageSetup.Orientation);
                if (templatePageSetup != null)
                {
                    // A preset margin value is copied as the enum. For Custom, the four individual
                    // margins are copied instead.
                    if (templatePageSetup.Margins != Margins.Custom)
                    {
                        item.PageSetup.Margins = templatePageSetup.Margins;
                        continue;
                    }

                    item.PageSetup.LeftMargin = templatePageSetup.LeftMargin;
                    item.PageSetup.RightMargin = templatePageSetup.RightMargin;
                    item.PageSetup.TopMargin = templatePageSetup.TopMargin;
                    item.PageSetup.BottomMargin = templatePageSetup.BottomMargin;
                }
            }
        }

        /// <summary>
        /// Copies the page width from the template's portrait page setup to every section
        /// whose page size differs from the template's page setup of the matching orientation.
        /// </summary>
        public static void ApplyManualPageSizeFromTemplate(this Document doc, Document template)
        {
            foreach (Section item in doc.Sections)
            {
                PageSetup templatePageSetup = GetPageSetupFor(template, item.PageSetup.Orientation);
                // Only sections whose width or height differ from the template section of the same
                // orientation are touched.
                if (templatePageSetup != null
                    && (!item.PageSetup.PageWidth.Equals(templatePageSetup.PageWidth) 
                        || !item.PageSetup.PageHeight.Equals(templatePageSetup.PageHeight)))
                {
                    // The width comes from the template's first portrait section for every
                    // orientation. The current width is kept if the template has no portrait
                    // section. Height is not changed.
                    item.PageSetup.PageWidth = GetPageSetupFor(template, Orientation.Portrait)?.PageWidth 
                        ?? item.PageSetup.PageWidth;
                }
            }
        }

        /// <summary>
        /// Copies the paper size (e.g. A4, Letter) from the template's portrait
        /// page setup to every section in this document.
        /// </summary>
        public static void ApplyPaperSizeFromTemplate(this Document doc, Document template)
        {
            foreach (Section item in doc.Sections)
            {
                // The current paper size is kept when the template has no portrait section.
                item.PageSetup.PaperSize = GetPageSetupFor(template, Orientation.Portrait)?.PaperSize 
                    ?? item.PageSetup.PaperSize;
            }
        }

        /// <summary>
        /// Resets margins, header/footer distance and gutter to zero on every section.
        /// </summary>
        public static void ClearPageSetup(this Document doc)
        {
            foreach (Section item in doc.Sections)
            {
                item.PageSetup.LeftMargin = 0.0;
                item.PageSetup.RightMargin = 0.0;
                item.PageSetup.TopMargin = 0.0;
                item.PageSetup.BottomMargin = 0.0;
                item.PageSetup.Gutter = 0.0;
                item.PageSetup.HeaderDistance = 0.0;
                item.PageSetup.FooterDistance = 0.0;
            }
        }

        /// <summary>
        /// Removes all headers and footers from every section in this document.
        /// </summary>
        public static void ClearHeadersAndFooters(this Document doc)
        {
            foreach (Section item in doc.Sections)
            {
                item.HeadersFooters.Clear();
            }
        }

        /// <summary>
        /// Appends <paramref name="other"/> to the end of this document using the destination styles,
        /// without keeping the source's numbering or smart style behavior.
        /// </summary>
        public static void DoAppendDocument(this Document doc, Document other)
        {
            // Styles with the same name take the destination's definition, and smart style
            // behavior is not used.
            doc.AppendDocument(other, ImportFormatMode.UseDestinationStyles, new ImportFormatOptions
            {
                KeepSourceNumbering = false,
                SmartStyleBehavior = false
            });
        }

        /// <summary>
        /// Appends the body content (paragraphs AND tables, in original order) of
        /// <paramref name="other"/> to the end of this document's single section body.
        /// </summary>
        public static void AppendBodyContent(this Document doc, Document other, ImportFormatMode importFormatMode, ImportFormatOptions importFormatOptions)
        {
            // This merges all existing sections into the first one before appending. Later section
            // breaks and their page settings are lost.
            EnsureSingleSectionBody(doc);

            Body destinationBody = doc.LastSection.Body;

            RemoveDefaultEmptyParagraph(destinationBody);

            ImportAllBodyNodes(destinationBody, other, doc, importFormatMode, importFormatOptions);

            CollapseEmptyParagraphAfterTable(destinationBody);
        }

        /// <summary>
        /// Appends the body content (paragraphs AND tables, in original order) of
        /// <paramref name="other"/> to the end of this document's body, preserving this
        /// document's section settings (page setup, headers/footers).
        /// </summary>
        public static void AppendBodyContentToLastSection(this Document doc, Document other, ImportFormatMode importFormatMode, ImportFormatOptions importFormatOptions)
        {
            // Unlike AppendBodyContent, existing sections are kept as they are. A section with a
            // body is created only when the document has none.
            if (doc.Sections.Count == 0)
            {
                Section section = new Section(doc);
                section.AppendChild(new Body(doc));
                doc.Sections.Add(section);
            }

            Body destinationBody = doc.LastSection.Body;

            RemoveDefaultEmptyParagraph(destinationBody);

            ImportAllBodyNodes(destinationBody, other, doc, importFormatMode, importFormatOptions);
            
            CollapseEmptyParagraphAfterTable(destinationBody);
        }

        /// <summary>
        /// Appends sections from <paramref name="other"/> to this document, skipping sections
        /// whose body and headers/footers are all empty.
        /// </summary>
        public static void AppendDocumentSections(this Document doc, Document other, ImportFormatMode importFormatMode, ImportFormatOptions importFormatOptions)
        {
            // One importer serves all sections, so every section is mapped onto this document's
            // styles and lists in the same way.
            NodeImporter nodeImporter = new NodeImporter(other, doc, importFormatMode, importFormatOptions);

            foreach (Section section in other.Sections)
            {
                // A section is skipped only when it has a body, that body is empty, and all of its
                // headers and footers are empty. Sections without a body are imported as they are.
                if (section.Body == null 
                    || section.Body.IsEmptyNode() == false 
                    || section.HasNonEmptyHeadersOrFooters())
                {
                    Section importedSection = (Section)nodeImporter.ImportNode(section, true);
                    // Unlinking keeps the imported section's own headers and footers instead of
                    // inheriting those of the preceding section in this document.
                    importedSection.HeadersFooters.LinkToPrevious(false);
                    doc.Sections.Add(importedSection);
                }
            }
        }

        /// <summary>
        /// Returns <c>true</c> when this document has more than one section or a section
        /// with non-empty headers or footers.
        /// </summary>
        public static bool IsSectionedDocument(this Document doc)
        {
            // With zero sections, Any returns false. A single section counts as sectioned only if
            // a header or footer has content.
            if (doc.Sections.Count <= 1)
            {
                return doc.Sections.OfType<Section>().Any((Section s) => s.HasNonEmptyHeadersOrFooters());
            }

            return true;
        }

        /// <summary>
        /// Returns <c>true</c> when this section has at least one header or footer
        /// containing non-empty content.
        /// </summary>
        public static bool HasNonEmptyHeadersOrFooters(this Section section)
        {
            // One non-empty header or footer is enough. A section with no headers or footers
            // returns false.
            foreach (Aspose.Words.Node item in section.HeadersFooters)
            {
                if (!(item as HeaderFooter).IsEmptyNode())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns <c>true</c> when this document has no text, tables, or drawing content.
        /// </summary>
        public static bool IsEmptyDocument(this Document doc)
        {
            return doc.IsEmptyNode();
        }

        /// <summary>
        /// Returns <c>true</c> when this node has no text, tables, or shape content.
        /// </summary>
        public static bool IsEmptyNode(this CompositeNode tag)
        {
            // Text that is only whitespace counts as empty. The structural checks below then
            // decide.
            if (!tag.ToString(Aspose.Words.SaveFormat.Text).Trim().Equals(""))
            {
                return false;
            }

            // A shape, table or cell anywhere below this node makes it non-empty even when it has
            // no text. Blank tables and images therefore count as content.
            return tag.GetChildNodes(NodeType.Shape, isDeep: true).Count == 0 
                && tag.GetChildNodes(NodeType.Table, isDeep: true).Count == 0 
                && tag.GetChildNodes(NodeType.Cell, isDeep: true).Count == 0;
        }

        /// <summary>
        /// Returns <c>true</c> when this node is <c>null</c> or has no text content.
        /// </summary>
        public static bool IsNullOrEmpty(this Aspose.Words.Node node)
        {
            // A null node counts as empty. Unlike IsEmptyNode, only text is checked here, so a
            // node holding just a shape or an empty table also counts as empty.
            if (node != null)
            {
                return node.ToString(Aspose.Words.SaveFormat.Text).Trim().Equals("");
            }

            return true;
        }

        /// <summary>
        /// Removes the custom XML parts with the given Id from this collection, if present.
        /// </summary>
        public static void RemoveById(this CustomXmlPartCollection collection, string id)
        {
            for (int i = 0; i < collection.Count; i++)
            {
                if (collection[i].Id == id)
                {
                    collection.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Saves this document to a byte array in the specified <see cref="SaveFormat"/>.
        /// PDF uses heading levels 1–9 for bookmark outline generation.
        /// </summary>
        public static byte[] ToByteArray(this Document doc, Common.CommonTypes.Documents.SaveFormat saveFormat)
        {
            // This flag is set on the caller's document and stays set after the save.
            doc.AutomaticallyUpdateStyles = false;

            using MemoryStream memoryStream = new MemoryStream();

            if (saveFormat == Common.CommonTypes.Documents.SaveFormat.Pdf)
            {
                PdfSaveOptions saveOptions = new PdfSaveOptions();
                // Headings of levels 1 to 9 become PDF bookmarks, which covers all built-in
                // heading levels.
                saveOptions.OutlineOptions.HeadingsOutlineLevels = 9;

                doc.Save(memoryStream, saveOptions);
            }
            else
            {
                // The non-PDF path relies on the common SaveFormat values matching Aspose's
                // SaveFormat values.
                doc.Save(memoryStream, (Aspose.Words.SaveFormat)saveFormat);
            }

            return memoryStream.ToArray();
        }

        /// <summary>
        /// Returns the text content of this document, excluding comments,
        /// trimmed of surrounding whitespace and form-feed characters.
        /// </summary>
        public static string GetTextContent(this Document doc)
        {
            // Comments are removed from a clone so the caller's document keeps them.
            Document document = doc.Clone();
            document.GetChildNodes(NodeType.Comment, isDeep: true).Clear();
            document.GetChildNodes(NodeType.CommentRangeStart, isDeep: true).Clear();
            document.GetChildNodes(NodeType.CommentRangeEnd, isDeep: true).Clear();
            // In Range.Text, '\r' ends paragraphs and '\f' marks section or page breaks. Only
            // these characters, '\n' and spaces are trimmed from the ends; tabs stay.
            return document.Range.Text.Trim('\r', '\n', '\f', ' ');
        }

        /// <summary>
        /// Copies formatting properties from <paramref name="source"/> to this font,
        /// including typeface style flags, size, color, and style references.
        /// </summary>
        public static void CopyFormatting(this Aspose.Words.Font target, Aspose.Words.Font source)
        {
            target.Bold = source.Bold;
            target.Italic = source.Italic;
            target.Underline = source.Underline;
            target.SmallCaps= source.SmallCaps;
            target.Subscript = source.Subscript;
            target.Superscript = source.Superscript;
            target.Size = source.Size;
            target.Color = source.Color;
            target.HighlightColor = source.HighlightColor;
            target.UnderlineColor = source.UnderlineColor;
            target.Spacing = source.Spacing;
            target.Outline = source.Outline;
            target.Shadow = source.Shadow;
            target.Name = source.Name;
            target.StyleIdentifier = source.StyleIdentifier;
            target.StyleName = source.StyleName;
            target.Style = source.Style;
        }

        /// <summary>
        /// Removes empty leading paragraphs from the first section's body (when not followed by
        /// a table) and empty trailing paragraphs from the last section's body.
        /// </summary>
        public static void Trim(this Document doc)
        {
            // The null-conditional covers documents without sections. Both helpers return early on
            // a null body.
            RemoveEmptyParagraphs(doc.FirstSection?.Body);
            RemoveTrailingEmptyParagraphs(doc.LastSection?.Body);
        }

        private static bool IsEmptyParagraph(Paragraph para)
        {
            if (para.GetChildNodes(NodeType.Shape, isDeep: true).Count > 0)
            {
                return false;
            }

            // A paragraph holding only an image is not empty. Otherwise whitespace, line breaks
            // and form feeds are ignored.
            return string.IsNullOrEmpty(para.GetText().Trim().Trim('\n', '\r', '\f'));
        }

        private static void EnsureSingleSectionBody(Document target)
        {
            if (target.Sections.Count == 0)
            {
                target.Sections.Add(new Section(target));
            }

            if (target.FirstSection.Body == null)
            {
                target.FirstSection.AppendChild(new Body(target));
            }

            Body body = target.FirstSection.Body;
            // Every section after the first is folded into the first body. Each later section is
            // dropped together with its page setup and headers and footers. Index 1 is always read
            // because removing it shifts the next section into that slot.
            while (target.Sections.Count > 1)
            {
                Section section = target.Sections[1];
                if (section.Body != null)
                {
                    foreach (Aspose.Words.Node childNode in section.Body.GetChildNodes(NodeType.Any, isDeep: false))
                    {
                        // This imports a copy of the child into the same document so it can be
                        // appended to the first body.
                        body.AppendChild(target.ImportNode(childNode, isImportChildren: true));
                    }
                }

                section.Remove();
            }
        }

        private static void RemoveDefaultEmptyParagraph(Body body)
        {
            // This removes the body only when its single child is an empty paragraph, such as the
            // one a new body or document starts with. Without this, the appended content would
            // start after a blank line.
            if (body.GetChildNodes(NodeType.Any, isDeep: false).Count == 1 
                && body.FirstChild is Paragraph para 
                && IsEmptyParagraph(para))
            {
                 body.RemoveAllChildren();
            }
        }

        private static void ImportAllBodyNodes(Body destinationBody, Document source, Document destinationDoc, ImportFormatMode importFormatMode, ImportFormatOptions importFormatOptions)
        {
            NodeImporter nodeImporter = new NodeImporter(source, destinationDoc, importFormatMode, importFormatOptions);

            // Content from all source sections goes into one destination body. The source's
            // section breaks, page setup and headers and footers are not carried over.
            foreach (Aspose.Words.Node section in source.Sections)
            {
                Body sourceBody = (section as Section)?.Body;
                if (sourceBody != null)
                {
                    foreach (Aspose.Words.Node child in sourceBody.GetChildNodes(NodeType.Any, isDeep: false))
                    {
                        Aspose.Words.Node node = nodeImporter.ImportNode(child, true);
                        destinationBody.AppendChild(node);
                    }
                }
            }
        }

        private static void CollapseEmptyParagraphAfterTable(Body body)
        {
            Aspose.Words.Node lastNode = body.LastChild;
            Paragraph? emptyParaToRemove = null;

            // Walks back over every trailing empty paragraph. Because the variable is reassigned
            // on each step, it ends up holding the empty paragraph closest to the content before
            // it. For example, a body ending Table, empty, empty loses only the first empty
            // paragraph after the table and keeps the final one. If the run of empty paragraphs
            // follows anything other than a table, nothing is removed.
            while (lastNode is Paragraph para && IsEmptyParagraph(para))
            {
                emptyParaToRemove = para;
                lastNode = para.PreviousSibling;
            }

            if (lastNode is Table && emptyParaToRemove != null)
            {
                emptyParaToRemove.Remove();
            }
        }

        private static void ApplyBulletListStyles(this Document doc, ListStyleSettings settings)
        {
            // Only lists whose first level is a bullet are changed. Levels beyond the length of
            // the settings array keep their current formatting.
            foreach (Aspose.Words.Lists.List item in doc.Lists.Where((Aspose.Words.Lists.List x) => x.ListLevels[0].NumberStyle == NumberStyle.Bullet))
            {
                for (int i = 0; i < item.ListLevels.Count; i++)
                {
                    if (settings.BulletListStyle.Length <= i)
                    {
                        break;
                    }

                    Aspose.Words.Lists.ListLevel listLevel = item.ListLevels[i];
                    ListLevelSettings listLevelSettings = settings.BulletListStyle[i];
                    listLevel.NumberFormat = listLevelSettings.NumberFormat;
                    if (!string.IsNullOrEmpty(listLevelSettings.FontName))
                    {
                        listLevel.Font.Name = listLevelSettings.FontName;
                    }

                    // Positions are stored in centimetres. For example, 1.27 cm becomes 12.7 mm,
                    // which is 36 points.
                    listLevel.TextPosition = listLevelSettings.TextPostition.CentimetersToPoints();
                    listLevel.NumberPosition = listLevelSettings.NumberPosition.CentimetersToPoints();
                }
            }
        }

        private static void ApplyNumberListStyles(this Document doc, ListStyleSettings settings)
        {
            foreach (Aspose.Words.Lists.List item in doc.Lists.Where((Aspose.Words.Lists.List x) => !x.IsMultiLevel && x.ListLevels[0].NumberStyle != NumberStyle.Bullet))
            {
                for (int i = 0; i < item.ListLevels.Count; i++)
                {
                    if (settings.NumberedListStyle.Length <= i)
                    {
                        break;
                    }

                    Aspose.Words.Lists.ListLevel listLevel = item.ListLevels[i];
                    ListLevelSettings listLevelSettings = settings.NumberedListStyle[i];
                    listLevel.NumberFormat = listLevelSettings.NumberFormat;
                    if (!string.IsNullOrEmpty(listLevelSettings.NumberingType))
                    {
                        listLevel.NumberStyle = (Enum.TryParse<NumberStyle>(listLevelSettings.NumberingType, out var result) ? result : NumberStyle.Arabic);
                    }

                    if (!string.IsNullOrEmpty(listLevelSettings.FontName))
                    {
                        listLevel.Font.Name = listLevelSettings.FontName;
                    }

                    listLevel.TextPosition = listLevelSettings.TextPostition.CentimetersToPoints();
                    listLevel.NumberPosition = listLevelSettings.NumberPosition.CentimetersToPoints();
                }
            }
        }

        private static void ApplyOutlineListStyles(this Document doc, ListStyleSettings settings)
        {
            foreach (Aspose.Words.Lists.List item in doc.Lists.Where((Aspose.Words.Lists.List x) => x.IsMultiLevel && x.ListLevels[0].NumberStyle != NumberStyle.Bullet))
            {
                for (int i = 0; i < item.ListLevels.Count; i++)
                {
                    if (settings.OutlineListStyle.Length <= i)
                    {
                        break;
                    }

                    Aspose.Words.Lists.ListLevel listLevel = item.ListLevels[i];
                    ListLevelSettings listLevelSettings = settings.OutlineListStyle[i];
                    listLevel.NumberFormat = listLevelSettings.NumberFormat;
                    if (!string.IsNullOrEmpty(listLevelSettings.NumberingType))
                    {
                        listLevel.NumberStyle = (Enum.TryParse<NumberStyle>(listLevelSettings.NumberingType, out var result) ? result : NumberStyle.Arabic);
                    }

                    if (!string.IsNullOrEmpty(listLevelSettings.FontName))
                    {
                        listLevel.Font.Name = listLevelSettings.FontName;
                    }

                    listLevel.TextPosition = listLevelSettings.TextPostition.CentimetersToPoints();
                    listLevel.NumberPosition = listLevelSettings.NumberPosition.CentimetersToPoints();
                }
            }
        }

        private static PageSetup GetPageSetupFor(this Document doc, Orientation orientation)
        {
            // The first matching section wins. Returns null when no section has this orientation,
            // including when there are no sections at all.
            Aspose.Words.Node node = doc.Sections.FirstOrDefault((Aspose.Words.Node x) => x.As<Section>().PageSetup.Orientation == orientation);
            if (node == null)
            {
                return null;
            }

            return node.As<Section>().PageSetup;
        }

        /// <summary>
        /// For example, 2.54 cm becomes 25.4 mm, which is 72 points.
        /// </summary>
        private static double CentimetersToPoints(this double cm)
        {
            return ConvertUtil.MillimeterToPoint(cm * 10.0);
        }

        internal static void RemoveEmptyParagraphs(Body body)
        {
            if (body == null)
            {
                return;
            }

            // Stops at the first non-empty paragraph or at any non-paragraph node. An empty
            // paragraph directly before a table is kept.
            while (body.FirstChild is Paragraph para && IsEmptyParagraph(para))
            {
                // if the next node is a table, stop removing paragraphs
                if (para.NextSibling is Table)
                {
                    break;
                }

                para.Remove();
            }
        }

        internal static void RemoveTrailingEmptyParagraphs(Body body)
        {
            if (body == null)
            {
                return;
            }
            // Stops at the first node from the end that is a table or a non-empty paragraph.
            while (body.LastChild is Paragraph para && IsEmptyParagraph(para))
            {
                para.Remove();
            }
        }
    }
}
