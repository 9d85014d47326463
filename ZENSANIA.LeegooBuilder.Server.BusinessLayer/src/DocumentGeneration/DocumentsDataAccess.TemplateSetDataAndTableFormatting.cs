/*
 * Builds the tree of template-set headers and entries that document generation works from. It also
 * moves text and list formatting in and out of TX Text Control selections. LoadTemplateSetData
 * turns each stored header into a root node, resolves its text module from one preloaded list, and
 * hangs its sorted entries under it as numbered child nodes. DeleteNewLineAfterTable scans
 * backwards through a server text control and strips a marker string plus the spaces and line
 * breaks after it. GetSelectionTextFormatting reads font, paragraph and list settings near the end
 * of a table cell into a SelectionTextFormatting, and SetSelectionTextParagraphFormatting writes
 * such an object onto a header or footer selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;

using TXTextControl;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;

public partial class DocumentsDataAccess
{
	/// <summary>
	/// Returns one root node per header, in the order of headers. The header items passed in are
	/// changed on the way: their entries, text module item and TextModuleID are overwritten.
	/// </summary>
	private IEnumerable<DocumentSetTreeListHelperClass> LoadTemplateSetData(TemplateSetHeaders headers, string language)
	{
		List<DocumentSetTreeListHelperClass> result = new List<DocumentSetTreeListHelperClass>();

		// All text modules are loaded once up front, so each header and entry lookup below runs
		// against this list instead of the repository.
		TextModuleInfo allTextModules = _identityService
			.Repository<ITextModuleRepository>()
			.LoadByDoctypZensaniaExtensionWithoutFileData("zensania");

		// myRegionProfiles is used below only to look up the profile name of each header.
		var myRegionProfiles = LoadRegionProfiles();
		ConvertToInfoClass converter = new ConvertToInfoClass(LoadRegionProfiles());
		
		foreach (TemplateSetHeaderItem daHeader in headers)
		{
			daHeader.TemplateSetEntries = _identityService
				.Repository<ITemplateSetEntriesRepository>()
				.LoadByTemplateHeaderID(daHeader.TemplateHeaderID);

			DocumentSetTreeListHelperClass header = new DocumentSetTreeListHelperClass();

			if (daHeader.TextModuleID is not null 
			    && daHeader.TextModuleID != Guid.Empty
			    && allTextModules != null
                && allTextModules.Count > 0)
			{
				// SingleOrDefault throws if two modules share this ID. When none matches,
				// textModuleItemInfo is null and the header's TextModuleID is set to null as well.
				var textModuleItemInfo = allTextModules.SingleOrDefault(x => x.TextModuleID == daHeader.TextModuleID);

				daHeader.TextModulItem = new TextModulItem();
				daHeader.TextModulItem = converter.TextModulItemInfoToTextModulItemMapping(daHeader.TextModulItem, textModuleItemInfo);
				daHeader.TextModuleID = textModuleItemInfo?.TextModuleID;
			}

			// Only a stored value of 1 marks the header as subsequent; null and any other value
			// give false.
			header.IsSubsequent = daHeader?.IsSubsequent == null ?
				false : daHeader?.IsSubsequent == 1 ? true : false;

			header.TemplateHeaderID = daHeader.TemplateHeaderID;
			header.TextModuleID = daHeader.TextModuleID;
			// new Guid() is Guid.Empty, so root nodes carry no parent header ID.
			header.ParentTemplateHeaderID = new Guid();
			header.Parent = null;
			header.Name = daHeader.Name;
			header.Language = daHeader.Language;
			header.Description = daHeader.Description;
			header.Chg_User = daHeader.Modifier;
			header.Chg_Date = daHeader.ModifyDate;
			header.TextModulItem = daHeader.TextModulItem;
			header.Rec_Date = daHeader.CreateDate;
			header.Rec_User = daHeader.Creator;
			header.IsMultipleHeaderAllowed = daHeader.IsMultipleHeaderAllowed == 1;
			header.IsActivated = true;
			header.ProfileID = daHeader.ProfileID;
			if (daHeader.TextModulItem != null)
			{
				header.MultipleCallableFlag = daHeader.TextModulItem.MultipleCallableFlag;
			}

			header.IsActivatedForGenerating = false;
			header.Number = 0;
			header.Children = new List<DocumentSetTreeListHelperClass>();

			var profileViewModel = myRegionProfiles
				.FirstOrDefault(x => x.ProfileID == header.ProfileID);

			if (profileViewModel != null)
			{
				header.Profile = profileViewModel.Name;
			}

			// A language of "*" sends the header down the description-table path for its remark
			// instead of taking it from the text module.
			if (daHeader.Language == "*")
			{
				header.Descriptions = LoadDescriptions(daHeader.TemplateHeaderID);

				// The repository is asked for the requested language first and queried again with
				// the login language only when that call returns null. In both cases the filter
				// below still requires the requested language and a non-empty comment, so with no
				// match the remark is left unchanged.
				var hlpHeaderDescription = (_identityService
					                            .Repository<ITemplateSetDescriptionsRepository>()
					                            .LoadByTemplateHeaderID(daHeader.TemplateHeaderID, language)
				                            ??
				                            _identityService
					                            .Repository<ITemplateSetDescriptionsRepository>()
					                            .LoadByTemplateHeaderID(daHeader.TemplateHeaderID, _identityService.LoginLanguage))
				    .FirstOrDefault(x => x.TextModuleID == header.TextModulItem?.TextModuleID
				                         && x.Language == language
				                         && !string.IsNullOrEmpty(x.Comment));

				if (header.TextModulItem != null 
				    && hlpHeaderDescription != null)
				{
					header.TextModulItem.Remark = hlpHeaderDescription.Comment;
				}
			}
			else if (header.TextModulItem != null)
			{
				// This runs only when TextModulItem is set, which happens only when the header has a
				// non-empty TextModuleID that was resolved above.
				header.TextModulItem.Remark = allTextModules.FirstOrDefault(x => x.TextModuleID == daHeader.TextModuleID)?.Remark;
			}

			// Entries are processed in absolute position order, which matters for nesting: a child
			// can only be attached if its parent entry came earlier in this order and is already
			// in the tree.
			List<TemplateSetEntry> orderedEntries = DocumentHelpers.SortByAbsolutePosition(daHeader.TemplateSetEntries);

			// Running 1-based number of the entry within this header, counted for every entry
			// whether or not it has a text module; the third entry gets Number 3.
			int ebeneNo = 0;
			
			if (orderedEntries.IsNullOrEmpty())
			{
				header.Counter = 0;
				result.Add(header);
			}
			else
			{
				for (int i = 0; i < orderedEntries.Count; i++)
				{
					TemplateSetEntry daEntry = orderedEntries.ElementAt(i);
					
					if (daEntry.TextModuleID is not null
					    && daEntry.TextModuleID != Guid.Empty
					    && allTextModules != null
					    && allTextModules.Count > 0)
					{
						TextModulItemInfo textModuleItemInfo = allTextModules.SingleOrDefault(x => x.TextModuleID == daEntry.TextModuleID);

						daEntry.TextModulItem = new TextModulItem();
						daEntry.TextModulItem = converter.TextModulItemInfoToTextModulItemMapping(daEntry.TextModulItem, textModuleItemInfo);
						daEntry.TextModuleID = textModuleItemInfo?.TextModuleID;
					}

					ebeneNo = ebeneNo + 1;
					// An entry node's ParentTemplateHeaderID is its own header's ID, whereas the
					// root node has Guid.Empty there.
					DocumentSetTreeListHelperClass treeNode = new DocumentSetTreeListHelperClass()
					{
						TemplateHeaderID = daEntry.TemplateHeaderID,
						TextModuleID = daEntry.TextModuleID,
						ParentTemplateHeaderID = daEntry.TemplateHeaderID,
						Parent_TemplateID = daEntry.Parent_TemplateID,
						InternalTemplateID = daEntry.TemplateID,
					};

					// Entries without a resolved text module get no name, description or
					// activation flags; they still receive audit data and a number below.
					if (daEntry.TextModulItem != null)
					{
						treeNode.TextModulItem = daEntry.TextModulItem;
						treeNode.Descriptions = LoadDescriptions(daHeader.TemplateHeaderID, daEntry.TextModulItem.TextModuleID);
						treeNode.Name = daEntry.TextModulItem.Description;
						treeNode.IsInSummary = daEntry.IsInSummary == 1;

						// The description falls back from the requested language to the login
						// language, and then to the text module's own remark.
						var description =
							treeNode.Descriptions?.FirstOrDefault(x => x.Language == language) ??
							treeNode.Descriptions?.FirstOrDefault(x => x.Language == _identityService.LoginLanguage);

						treeNode.Description = description != null ? description.Remark : daEntry.TextModulItem.Remark;
						treeNode.IsMultipleHeaderAllowed = daHeader.IsMultipleHeaderAllowed == 1;
						treeNode.IsActivatedForGenerating = true;
						treeNode.IsActivated = true;
					}
					
					treeNode.Chg_User = daEntry.Modifier;
					treeNode.Chg_Date = daEntry.ModifyDate;
					treeNode.Rec_Date = daEntry.CreateDate;
					treeNode.Rec_User = daEntry.Creator;
					treeNode.Number = ebeneNo;

					if (daEntry.TextModulItem != null)
					{
						treeNode.MultipleCallableFlag = daEntry.TextModulItem.MultipleCallableFlag;
					}

					// Nested entries are looked up in the tree built so far for this header. If no
					// parent is found, the node is added nowhere and drops out of the result.
					if (treeNode.Parent_TemplateID is not null)
					{
						DocumentSetTreeListHelperClass parentDocumentSetTreeListHelperClass = null;
						parentDocumentSetTreeListHelperClass = SearchParentDocumentSetTreeListHelperClass(header, parentDocumentSetTreeListHelperClass, treeNode);
						if (parentDocumentSetTreeListHelperClass is not null)
						{
							treeNode.Parent = parentDocumentSetTreeListHelperClass;
							if (parentDocumentSetTreeListHelperClass.Children == null)
							{
								parentDocumentSetTreeListHelperClass.Children = new List<DocumentSetTreeListHelperClass>();
							}

							parentDocumentSetTreeListHelperClass.Children.Add(treeNode);
							// The parent's Number grows by one per attached child, so a parent
							// numbered 2 with three children ends at 5; a null Number stays null.
							parentDocumentSetTreeListHelperClass.Number = parentDocumentSetTreeListHelperClass.Number != null ? parentDocumentSetTreeListHelperClass.Number + 1 : null;
						}
					}
					else
					{
						treeNode.Parent = header;
                        // At root level only entries with a text module are kept, while nested
                        // children are attached even without one.
                        if (treeNode.TextModulItem != null)
                        {
	                        header.Children.Add(treeNode);
                        }
					}
				}

				// Counter holds only the direct children of the header, not nested descendants.
				header.Counter = header.Children.Count;
				result.Add(header);
			}
		}

		return result;
	}

	/// <summary>
	/// Works backwards from the current selection start, finding each occurrence of the flag,
	/// deleting it, then deleting the spaces and line breaks after it. The loop ends when Find
	/// returns -1 or when the text at a hit does not equal the flag.
	/// </summary>
	private static void DeleteNewLineAfterTable(IClientCommunicationService client, ConfigurationItem configItem, ServerTextControl tx, string deleteNewLineAfterTableFlag)
	{
		string warningMessage;
		int index = tx.Find(deleteNewLineAfterTableFlag, tx.Selection.Start, FindOptions.NoMessageBox | FindOptions.Reverse);
		while (index != -1)
		{
			tx.Selection.Length = 0;
			tx.Selection.Start = index;
			// The marker is taken to be six characters long. A flag of any other length never
			// passes the check below, so the method returns at the first hit.
			tx.Selection.Length = 6;
			if (tx.Selection.Length == 6 && tx.Selection.Text == deleteNewLineAfterTableFlag)
			{
				tx.Selection.Text = string.Empty;
				TextChar tChar = tx.TextChars[index];
				if (tChar != null)
				{
					// Spaces are removed one at a time at the same index, so the next character
					// moves into place; the first line break ends the cleanup for this marker.
					while (tChar.Char == ' ' || tChar.Char == '\n')
					{
						if (tChar.Char == '\n')
						{
							int lengthth = tx.Text.Length;
							tx.Selection.Length = 0;
							// Clear is called with an empty selection, and comparing text lengths
							// tells whether anything was removed. If the length is unchanged, the
							// user gets a warning naming the configuration element.
							tx.Clear();
							if (lengthth != tx.Text.Length)
							{
								break;
							}
							warningMessage = "Can not delete last Character after the nested table (ConfigurationItem.ElementID: " + configItem.ElementID + ")";
							DocumentShowMessages.DocGenMessageUserGenerate(client,warningMessage);
							break;
						}
						tx.TextChars.Remove(tChar);
						tChar = tx.TextChars[index];
					}
				}
			}
			else
			{
				return;
			}
			// The next search starts from the index of the marker just removed and continues
			// backwards.
			index = tx.Find(deleteNewLineAfterTableFlag, index, FindOptions.NoMessageBox | FindOptions.Reverse);
		}
	}

	/// <summary>
	/// Applies a SelectionTextFormatting to the header or footer's current selection, first moving
	/// the selection into the given cell if one is passed.
	/// </summary>
	private static void SetSelectionTextParagraphFormatting(TXTextControl.HeaderFooter tx, SelectionTextFormatting selectionTextFormatting, TableCell cell)
	{
		if (cell != null)
		{
			// Set selection to the own table with select last char before paragraphs
			if (cell.Length > 0)
			{
				// Walks from the cell's last character towards its start, selecting one character
				// at a time, and stops at the first one that is not a line break or a space. In a
				// cell holding only such characters, the selection ends on its first character.
				for (var i = cell.Length; i > 0; i--)
				{
					tx.Selection.Length = 1;
					tx.Selection.Start = cell.Start - 1 + i;
					if (tx.Selection.Length == 1
					    && tx.Selection.Start == cell.Start - 1 + i
					    && tx.Selection.Text != System.Environment.NewLine
					    && tx.Selection.Text != " ")
					{
						break;
					}
				}
			}
		}
		if (tx.Selection != null && tx.Selection.Text != null)
		{
			tx.Selection.ParagraphFormat = selectionTextFormatting.ParagraphFormat;
			tx.Selection.ParagraphFormat.TabTypes = selectionTextFormatting.ParagraphFormat.TabTypes;
			tx.Selection.ParagraphFormat.TabPositions = selectionTextFormatting.ParagraphFormat.TabPositions;
			tx.Selection.ParagraphFormat.LeftIndent = selectionTextFormatting.ParagraphFormat.LeftIndent;
			tx.Selection.ParagraphFormat.RightIndent = selectionTextFormatting.ParagraphFormat.RightIndent;
			tx.Selection.ParagraphFormat.HangingIndent = selectionTextFormatting.ParagraphFormat.HangingIndent;

			// Line spacing outside MinLineSpacing to MaxLineSpacing is not applied, so the
			// selection keeps its current value.
			if (selectionTextFormatting.ParagraphFormat.LineSpacing >= MinLineSpacing &&
			    selectionTextFormatting.ParagraphFormat.LineSpacing <= MaxLineSpacing)
			{
				tx.Selection.ParagraphFormat.LineSpacing = selectionTextFormatting.ParagraphFormat.LineSpacing;
			}

			tx.Selection.ParagraphFormat.Alignment = selectionTextFormatting.ParagraphFormat.Alignment;
			tx.Selection.ParagraphFormat.BottomDistance = selectionTextFormatting.ParagraphFormat.BottomDistance;
			tx.Selection.ParagraphFormat.TopDistance = selectionTextFormatting.ParagraphFormat.TopDistance;

			// Absolute line spacing is applied only when the selection's current value lies in
			// range and the new value is positive.
			if (tx.Selection.ParagraphFormat.AbsoluteLineSpacing >= MinAbsoluteLineSpacing &&
			    tx.Selection.ParagraphFormat.AbsoluteLineSpacing <= MaxAbsoluteLineSpacing &&
			    selectionTextFormatting.ParagraphFormat.AbsoluteLineSpacing > 0)
			{
				tx.Selection.ParagraphFormat.AbsoluteLineSpacing = selectionTextFormatting.ParagraphFormat.AbsoluteLineSpacing;
			}

			tx.Selection.ParagraphFormat.KeepLinesTogether = selectionTextFormatting.ParagraphFormat.KeepLinesTogether;
			tx.Selection.ParagraphFormat.KeepWithNext = selectionTextFormatting.ParagraphFormat.KeepWithNext;
			tx.Selection.ParagraphFormat.PageBreakBefore = selectionTextFormatting.ParagraphFormat.PageBreakBefore;
			tx.Selection.ParagraphFormat.WidowOrphanLines = selectionTextFormatting.ParagraphFormat.WidowOrphanLines;

			tx.Selection.FontSize = selectionTextFormatting.FontSize;
			tx.Selection.ForeColor = selectionTextFormatting.ForeColor;
			tx.Selection.FontName = selectionTextFormatting.FontName;
			tx.Selection.Baseline = selectionTextFormatting.BaseLine;

			tx.Selection.ListFormat = selectionTextFormatting.ListFormat;
			tx.Selection.ListFormat.Type = selectionTextFormatting.ListFormat.Type;

			int currentPosition = tx.Selection.Start;
			// The target is the first paragraph whose range, end included, contains the selection
			// start, so at a boundary the earlier paragraph wins.
			var curParagraph = tx.Paragraphs.ToList<Paragraph>().FirstOrDefault(item => currentPosition >= item.Start && currentPosition <= item.Start + item.Length);
			if (curParagraph != null)
			{
				curParagraph.ListFormat = selectionTextFormatting.ListFormat;
				curParagraph.ListFormat.Type = selectionTextFormatting.ListFormat.Type;
				// The detailed list settings are copied only for numbered or bulleted lists; for
				// NoNumber only the type is set.
				if (selectionTextFormatting.ListFormat.Type != TXTextControl.ListType.NoNumber)
				{
					curParagraph.ListFormat.FontName = selectionTextFormatting.ListFormat.FontName;
					curParagraph.ListFormat.Type = selectionTextFormatting.ListFormat.Type;
					curParagraph.ListFormat.BulletCharacter = selectionTextFormatting.ListFormat.BulletCharacter;
					curParagraph.ListFormat.FormatCharacter = selectionTextFormatting.ListFormat.FormatCharacter;
					curParagraph.ListFormat.Level = selectionTextFormatting.ListFormat.Level;
					curParagraph.ListFormat.BulletSize = selectionTextFormatting.ListFormat.BulletSize;
					curParagraph.ListFormat.RestartNumbering = selectionTextFormatting.ListFormat.RestartNumbering;
					curParagraph.ListFormat.NumberFormat = selectionTextFormatting.ListFormat.NumberFormat;
					curParagraph.ListFormat.CharAfterNumber = selectionTextFormatting.ListFormat.CharAfterNumber;
					curParagraph.ListFormat.CharBeforeNumber = selectionTextFormatting.ListFormat.CharBeforeNumber;
					curParagraph.ListFormat.FirstNumber = selectionTextFormatting.ListFormat.FirstNumber;

					curParagraph.ListFormat.HangingIndent = selectionTextFormatting.ListFormat.HangingIndent;
					curParagraph.ListFormat.LeftIndent = selectionTextFormatting.ListFormat.LeftIndent;

					curParagraph.ListFormat.TextAfterNumber = selectionTextFormatting.ListFormat.TextAfterNumber;
					curParagraph.ListFormat.TextBeforeNumber = selectionTextFormatting.ListFormat.TextBeforeNumber;
				}
			}
		}
	}

	/// <summary>
	/// Reads the formatting near the end of the given cell into a new SelectionTextFormatting, the
	/// same shape that SetSelectionTextParagraphFormatting writes back.
	/// </summary>
	private static SelectionTextFormatting GetSelectionTextFormatting(TXTextControl.ServerTextControl tx, TableCell cell)
	{
		SelectionTextFormatting selectionTextFormatting = new SelectionTextFormatting();
		Paragraph curParagraph;
		if (cell != null)
		{
			// Set selection to the own table with select last char before paragraphs
			if (cell.Length > 0)
			{
				// Same backward walk as when setting formatting, except that "°" and "|" are
				// skipped too.
				for (var i = cell.Length; i > 0; i--)
				{
					tx.Selection.Length = 1;
					tx.Selection.Start = cell.Start - 1 + i;
					if (tx.Selection.Length == 1 &&
					    tx.Selection.Start == cell.Start - 1 + i &&
					    tx.Selection.Text != System.Environment.NewLine &&
					    tx.Selection.Text != " " &&
					    tx.Selection.Text != "°" &&
					    tx.Selection.Text != "|")
					{
						break;
					}
				}
			}
		}
		// The paragraph is found from the input position rather than the selection start. If no
		// paragraph contains it, the object comes back with its default values.
		int currentPosition = tx.InputPosition.TextPosition;
		curParagraph = tx.Paragraphs.ToList<Paragraph>().FirstOrDefault(item => currentPosition >= item.Start && currentPosition <= item.Start + item.Length);
		if (curParagraph == null)
		{
			return selectionTextFormatting;
		}

		// Any exception while reading is swallowed, and the object is returned with only the
		// fields set before the failure.
		try
		{
			selectionTextFormatting.FontSize = tx.Selection.FontSize;
			selectionTextFormatting.ForeColor = tx.Selection.ForeColor;
			selectionTextFormatting.FontName = tx.Selection.FontName;
			selectionTextFormatting.FormattingStyle = curParagraph.FormattingStyle;
			selectionTextFormatting.ParagraphFormat = curParagraph.Format;
			selectionTextFormatting.ParagraphFormat.TabTypes = curParagraph.Format.TabTypes;

			bool noTabPosition = true;
			// Tab positions are copied only when none of the fourteen entries, indices 13 down to
			// 0, equals 32768.
			for (int j = 13; j >= 0; j--)
			{
				if (curParagraph.Format.TabPositions[j] == 32768)
				{
					noTabPosition = false;
				}
			}
			if (noTabPosition)
			{
				selectionTextFormatting.ParagraphFormat.TabPositions = curParagraph.Format.TabPositions;
			}

			selectionTextFormatting.ParagraphFormat.LeftIndent = curParagraph.Format.LeftIndent;
			selectionTextFormatting.ParagraphFormat.RightIndent = curParagraph.Format.RightIndent;
			selectionTextFormatting.ParagraphFormat.HangingIndent = curParagraph.Format.HangingIndent;
			selectionTextFormatting.ParagraphFormat.LineSpacing = curParagraph.Format.LineSpacing;
			selectionTextFormatting.ParagraphFormat.Alignment = curParagraph.Format.Alignment;
			selectionTextFormatting.ParagraphFormat.BottomDistance = curParagraph.Format.BottomDistance;
			selectionTextFormatting.ParagraphFormat.TopDistance = curParagraph.Format.TopDistance;

			// LineSpacing is copied as is, but absolute line spacing is taken only within
			// MinAbsoluteLineSpacing to MaxAbsoluteLineSpacing.
			if (curParagraph.Format.AbsoluteLineSpacing >= MinAbsoluteLineSpacing &&
			    curParagraph.Format.AbsoluteLineSpacing <= MaxAbsoluteLineSpacing)
			{
				selectionTextFormatting.ParagraphFormat.AbsoluteLineSpacing = curParagraph.Format.AbsoluteLineSpacing;
			}

			selectionTextFormatting.ParagraphFormat.KeepLinesTogether = curParagraph.Format.KeepLinesTogether;
			selectionTextFormatting.ParagraphFormat.KeepWithNext = curParagraph.Format.KeepWithNext;
			selectionTextFormatting.ParagraphFormat.PageBreakBefore = curParagraph.Format.PageBreakBefore;
			selectionTextFormatting.ParagraphFormat.WidowOrphanLines = curParagraph.Format.WidowOrphanLines;

			selectionTextFormatting.BaseLine = tx.Selection.Baseline;
			// The list font name is corrected on the paragraph's ListFormat before that format is
			// stored in the result.
			if (curParagraph.ListFormat.FontName == "Ariall")
			{
				curParagraph.ListFormat.FontName = "Arial";
			}
			selectionTextFormatting.ListFormat = curParagraph.ListFormat;
			selectionTextFormatting.ListFormat.Type = curParagraph.ListFormat.Type;
			
		}
		catch (Exception)
		{
		}

		return selectionTextFormatting;
	}
}
