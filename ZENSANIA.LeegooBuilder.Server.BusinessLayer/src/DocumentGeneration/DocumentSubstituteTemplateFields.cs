/*
 * Replaces the placeholder text fields of a TX Text Control document, either in the body or in one
 * header/footer, with values from a proposal, its project, its configuration tree and language
 * settings. SubstituePlaceHolder swaps CURRENTPAGE and TOTALPAGES fields in a header/footer for
 * page number fields. SubstituteTemplateFields runs several passes over the chosen field
 * collection. Long-text-preserve fields go first, then every other field, then crunch sections are
 * deleted, and finally marker-named template fields go through attribute substitution. The first
 * two passes go through SubstituteTextFieldCollection, which needs the preserve helper that
 * SubstituteTemplateFields creates on each call. Time spent writing field text is added to the
 * caller's textControlTimeSpan.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using TXTextControl;
using ICheckSubstitutionFieldSyntax = ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution.ICheckSubstitutionFieldSyntax;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
	/// <summary>
	/// DocumentSubstituteTemplateFields
	/// </summary>
	internal class DocumentSubstituteTemplateFields
	{
		/// <summary>
		/// These marker strings are internal constants, so other classes in this assembly can refer
		/// to the same literal values.
		/// </summary>
		internal const string AttribKeychar = "€¤€";
		internal const string ParagraphKeychar = "<*DP*>";
		internal const string AllKeychar = "<*DA*>";
		internal const string RowKeychar = "<*DR*>";
		internal const string CellTextKeychar = "<*DC*>";
		internal const string CellKeychar = "<*DZ*>";
		internal const string DeleteLineFeed = "<*LF*>";
		internal const string CrunchAttribute = "?$?";
		internal const string Keychar = "<*D*>";

		/// <summary>
		/// Assigned at the start of SubstituteTextFieldCollection from its parameter, and
		/// SubstituteTemplateFields passes this same field as that argument.
		/// </summary>
		private ICachingService _cachingService;

		private DocumentsDataAccess _documentsDataAccess;

		/// <summary>
		/// Built once in the constructor and reused for every field that
		/// SubstituteTextFieldCollection hands to configuration substitution.
		/// </summary>
		private DocumentSubstituteFieldsForRepetitionAreaType_Configuration documentSubstituteFieldsForRepetitionAreaTypeConfiguration;
		private readonly ICheckSubstitutionFieldSyntax checkSubstitutionFieldSyntax;
		/// <summary>
		/// The long-title helpers are created with the instance and reused across all calls.
		/// </summary>
		private DocumentSubstituteProposalLongTitleField documentSubstituteProposalLongTitleField = new DocumentSubstituteProposalLongTitleField();
		private DocumentSubstituteProjectLongTitleField documentSubstituteProjectLongTitleField = new DocumentSubstituteProjectLongTitleField();

		/// <summary>
		/// Re-created at the start of each SubstituteTemplateFields call, so
		/// SubstituteTextFieldCollection only works after that assignment has run.
		/// </summary>
		private DocumentSubstitutePreserveLongTextTemplateField documentSubstitutePreserveLongTextTemplateField;

		/// <summary>
		/// The repetition-area configuration substituter receives the same syntax checker and data
		/// access as this instance.
		/// </summary>
		public DocumentSubstituteTemplateFields(ICheckSubstitutionFieldSyntax checkSubstitutionFieldSyntax, DocumentsDataAccess documentsDataAccess)
		{
			_documentsDataAccess = documentsDataAccess;
			this.checkSubstitutionFieldSyntax = checkSubstitutionFieldSyntax;
			documentSubstituteFieldsForRepetitionAreaTypeConfiguration = new DocumentSubstituteFieldsForRepetitionAreaType_Configuration(checkSubstitutionFieldSyntax, documentsDataAccess);
		}

		
		
		/// <summary>
		/// Only headerFooter is read or changed. When it or its TextFields is null, nothing
		/// happens.
		/// </summary>
		public void SubstituePlaceHolder(IClientCommunicationService Client, ServerTextControl tx, HeaderFooter headerFooter)
		{
			// Get placeholders PAGES and CURRENT from header/footer and substitute the Autotext fields (ans color them)
			if (headerFooter?.TextFields != null)
			{
				// The list is a snapshot, so removing fields inside the loop does not disturb the
				// enumeration. The descending Start order means that replacing a later field never
				// shifts the start of a field still to be visited.
				foreach (TextField textField in headerFooter?.TextFields.ToList<TextField>().OrderByDescending(x => x.Start))
				{
					// The match is case-insensitive and uses Contains, so any field text with
					// CURRENTPAGE anywhere in it qualifies, for example "Page CurrentPage".
					if (textField.Text.ToUpper().Contains("CURRENTPAGE") && headerFooter != null)
					{
						// The caret is placed where the field began before the field is removed,
						// so the page number field added below lands at the same position.
						headerFooter.Selection.Start = textField.Start;
						headerFooter.TextFields.Remove(textField);
						// Farbe anpassen
						if (headerFooter != null && DocumentGeneratorProperties.ChangeFieldColor)
						{
							// With ChangeFieldColor set the inserted number is black; otherwise it
							// is purple.
							headerFooter.Selection.ForeColor = Color.Black;
						}
						else
						{
							headerFooter.Selection.ForeColor = Color.Purple;
						}

						// A zero-length selection makes the following Add insert at the caret
						// rather than replace selected text.
						headerFooter.Selection.Length = 0;
						// The new field is editable and added at the caret. Without
						// ShowNumberOfPages it shows the current page number.
						var page = new PageNumberField();
						page.Editable = true;
						page.DoubledInputPosition = true;
						headerFooter.PageNumberFields.Add(page);
					}

					// Same replacement as above, but for TOTALPAGES.
					if (textField.Text.ToUpper().Contains("TOTALPAGES") && headerFooter != null)
					{
						headerFooter.Selection.Start = textField.Start;
						headerFooter.TextFields.Remove(textField);
						// Farbe anpassen
						if (headerFooter != null && DocumentGeneratorProperties.ChangeFieldColor)
						{
							headerFooter.Selection.ForeColor = Color.Black;
						}
						else
						{
							headerFooter.Selection.ForeColor = Color.Purple;
						}

						// Collapses the selection so the field is inserted, not written over text.
						headerFooter.Selection.Length = 0;
						var page = new PageNumberField();
						page.Editable = true;
						page.DoubledInputPosition = true;
						// This flag makes the field display the total page count instead of the
						// current page.
						page.ShowNumberOfPages = true;
						headerFooter.PageNumberFields.Add(page);
					}
				}
			}
		}

		public void SubstituteTemplateFields(IClientCommunicationService client, DocumentSubstituteFields docSubstituteFields
			, Proposal proposal, TreeStructureItem<ConfigurationItem> configTreeItem, ServerTextControl tx, HeaderFooter headerFooter, string formatString, bool pricePostFix,
			string firstLanguage, string secondLanguage, SysCodes sysCodes, string cultureProfile, ref TimeSpan textControlTimeSpan,
			ConfigurationItem multipleCallableConfigItem)
		{
			// Get SysCodes for first language (only once for all fields)
			var sysCodesFirstLanguage = DocumentHelperClass.LoadSysCodesFirstLanguage(firstLanguage);

			// Created per call and used only in the final attribute pass below.
			var documentSubstituteAttributeFields = new DocumentSubstituteAttributeFields(_documentsDataAccess.IdentityService, _documentsDataAccess.SysCodesService);

			// Must be set before either SubstituteTextFieldCollection call, because that method
			// reads this field for TEXTPRESERVE and LONGTEXTPRESERVE handling.
			documentSubstitutePreserveLongTextTemplateField = new DocumentSubstitutePreserveLongTextTemplateField(_documentsDataAccess);

			// Never started in this method itself. It is handed to the attribute substitution, and
			// its elapsed time is added to textControlTimeSpan at the end.
			var readTimer = new Stopwatch();
			// The header/footer fields are used when headerFooter is given; otherwise the body
			// fields are used.
			TextFieldCollection textFieldCollection = null;
			if (headerFooter != null)
			{
				// Text mindestens 2 Zeichen lang: Bei TextPreserve wird aus irgendeinem Grund ein \r gehängt...
				if (tx.Pages <= 1)
				{
					// Putting the caret at the end with zero length makes the next assignment
					// append a line break instead of replacing text.
					tx.Selection.Start = tx.Text.Length;
					tx.Selection.Length = 0;
					tx.Selection.Text = Environment.NewLine;
				}

				// The header/footer is activated before its TextFields are read. The matching
				// Deactivate comes at the end of this method.
				headerFooter.Activate();
				textFieldCollection = headerFooter.TextFields;
			}
			else
			{
				textFieldCollection = tx.TextFields;
			}

			// Substitute LongTextPreserves first, because they can contain substitutionfields
			var TextFieldListTextPreserv = new Dictionary<string, TextField>();
			// Running counters make the dictionary keys unique. Two fields both reading
			// "LongTextPreserve[A]" become keys "LongTextPreserve[A]_1" and
			// "LongTextPreserve[A]_2", so Add does not throw on duplicates.
			int i = 0;
			var TextFieldListNormalFields = new Dictionary<string, TextField>();
			int i2 = 0;

			if (textFieldCollection != null)
			{
				foreach (TextField textField in textFieldCollection)
				{
					// Fields whose Name carries the document-module, repetition-area or table-cell
					// marker are coloured here, whatever their text.
					if (textField != null
					    && (textField.Name.Contains("$" + (int)EnumTemplateMarker.TemplateMarkerDocBaustein)
					        || textField.Name.Contains("$" + (int)EnumTemplateMarker.TemplateMarkerRepBereich)
					        || textField.Name.Contains("$" + (int)EnumTemplateMarker.TemplateMarkerTblCell)))
					{
						// Color the fields
						if (headerFooter != null)
						{
							DocumentSetTextFieldColor.SetTextFieldColor(headerFooter, textField, DocumentGeneratorProperties.ChangeFieldColor);
						}
						else
						{
							DocumentSetTextFieldColor.SetTextFieldColor(tx, textField, DocumentGeneratorProperties.ChangeFieldColor);
						}
					}

					// Empty fields are skipped, and so are fields whose whole text is the crunch
					// start or end marker character.
					if (textField != null && textField.Text != "" && textField.Text != Convert.ToString(DocumentHelperClass.ReplacementCrunchFieldStart) && textField.Text != Convert.ToString(DocumentHelperClass.ReplacementCrunchFieldEnd))
					{
						// The uppercase Contains test makes the preserve check case-insensitive.
						// Only these fields join the first pass.
						if (textField.Text.ToUpper().Contains("LONGTEXTPRESERVE[") || textField.Text.ToUpper().Contains("LONGTEXTPRESERVE2["))
						{
							// Get long text fields from collection
							i++;
							TextFieldListTextPreserv.Add(textField.Text + "_" + i.ToString(), textField);
						}

					}
				}
			}

			// Substitute long text fields and all fields that were marked before
			if (TextFieldListTextPreserv.Count > 0)
			{
				// The first pass uses a non-breaking space as repChar and '»' / '«' as crunch
				// start and end. Fields whose text begins with repChar or '»' are left alone
				// inside.
				SubstituteTextFieldCollection(client, _documentsDataAccess, _cachingService, proposal, configTreeItem, tx, formatString, pricePostFix, firstLanguage, secondLanguage, sysCodes, textFieldCollection, TextFieldListTextPreserv, '\u00A0', '»', '«', headerFooter, cultureProfile, ref textControlTimeSpan, multipleCallableConfigItem);
			}

			//work with NormalFields
			if (textFieldCollection != null)
			{
				// The collection is enumerated again after the first pass, so fields inserted by
				// the substituted long texts are picked up here as normal fields.
				foreach (TextField textField in textFieldCollection)
				{
					if (textField != null && textField.Text != "" && textField.Text != Convert.ToString(DocumentHelperClass.ReplacementCrunchFieldStart) && textField.Text != Convert.ToString(DocumentHelperClass.ReplacementCrunchFieldEnd))
					{
						if (!textField.Text.ToUpper().Contains("LONGTEXTPRESERVE[") && !textField.Text.ToUpper().Contains("LONGTEXTPRESERVE2["))
						{
							i2++;
							// Same unique-key scheme as above, with its own counter.
							TextFieldListNormalFields.Add(textField.Text + "_" + i2.ToString(), textField);
						}

					}
				}
			}

			if (TextFieldListNormalFields.Count > 0)
			{
				//and normal fields
				SubstituteTextFieldCollection(client, _documentsDataAccess, _cachingService, proposal, configTreeItem, tx, formatString, pricePostFix, firstLanguage, secondLanguage, sysCodes, textFieldCollection, TextFieldListNormalFields, '\u00A0', '»', '«', headerFooter, cultureProfile, ref textControlTimeSpan, multipleCallableConfigItem);
			}


			// Runs after both substitution passes, so crunch markers produced while substituting
			// are already in the text when their sections are removed.
			DocumentHelperClass.DeleteCrunchFieldSections(tx, textFieldCollection, DocumentHelperClass.ReplacementCrunchFieldStart, DocumentHelperClass.ReplacementCrunchFieldEnd);

			/*
			 Attribute fields without asterisk-subst-codes (<*SE3001*>), which are hit as free text fields at this point
			 Are contained and substituted in DocSubstituteLocalAttribFields already, but do not recognize the values from
			 the body items, so we have to do this here
			 */

			// Remove template fields from collection.
			// Create copy to not change the collection while enumerating it (no enumeration changes possible)
			var templateFieldsCollection= new Dictionary<string, TextField>();

			int i1 = 0;
			if (textFieldCollection != null)
			{
				foreach (TextField textField in textFieldCollection)
				{
					// If it is a template field...
					if (textField != null && textField.Text != "")
					{
						// Only fields whose Name contains the document-module or repetition-area
						// marker, "$2" or "$3" are kept. All other fields are skipped.
						if (!textField.Name.Contains("$" + (int)EnumTemplateMarker.TemplateMarkerDocBaustein)
						    && !textField.Name.Contains("$" + (int)EnumTemplateMarker.TemplateMarkerRepBereich)
						    && !textField.Name.Contains("$2")
						    && !textField.Name.Contains("$3"))
						{
							continue;
						}

						// ... cut it from the collection and later substitute the value(s)
						// Otherwise the Enumeration leaves the loop after the first remove
						i1++;
						// A key of text plus counter keeps repeated field texts distinct, for
						// example "Price_1" and "Price_2".
						templateFieldsCollection.Add(textField.Text + "_" + i1, textField);
					}
				}
			}

			// Substitute attribute fields (those removed before), one field may contain more than one attribute
			// Problem: The value of free attribute fields (attributes which are not local) cannot be found here,
			// because nothing transmitted from the Programmer. These must be in the template. The ones which are not there
			// have got mistakes. Thats is a mass-market document principle - should be reviewed, because CompanyValues aren't up-to-date at this
			// point and cannot be retrieved easily. The ApplicationValues are up-to-date, but don't contain global attributes!
			if (textFieldCollection != null)
			{
				// Enumerates the copied dictionary, so the attribute substitution may change
				// textFieldCollection without breaking this loop.
				foreach (var keyValuePair in templateFieldsCollection)
				{
					var textField = keyValuePair.Value;
					i++;

					// If it is a template field...
					if (textField != null && textField.Text != "")
					{
						string outputTxt;
						// Substitute EVERYTHING its a local attribute field, if not a remuk directly from the tx-command. Bool is OutPara
						// We do not have the parameters "FormatString" and "PricePostFix" here, the user transmits them in the document

						// Ersatz für this.FormatProvider.DigitsAfterDecimalPoint CurrencySymbol PricePostFix
						documentSubstituteAttributeFields.SubstituteLocalAndGlobalAttributeFields(client, _documentsDataAccess, tx,
								proposal, formatString, configTreeItem, firstLanguage, secondLanguage, sysCodesFirstLanguage, textField, "", readTimer, textFieldCollection,
								cultureProfile, out outputTxt, headerFooter);
					}

				}
			}

			// Close band

			if (headerFooter != null)
			{
				// Closes the header/footer opened at the start.
				headerFooter.Deactivate();
			}

			// Adds whatever time the attribute substitution measured on readTimer.
			textControlTimeSpan = textControlTimeSpan.Add(readTimer.Elapsed);


		}

		/// <summary>
		/// Substitutes each field in textFieldList in dictionary order. Preserve fields insert text
		/// in place and may change textFieldCollection through ref. All other fields get a
		/// replacement string, and a field whose text changed is turned into plain text.
		/// </summary>
		private void SubstituteTextFieldCollection(IClientCommunicationService client, DocumentsDataAccess documentsDataAccess, ICachingService cachingService, Proposal proposal,
						TreeStructureItem<ConfigurationItem> configTreeItem, ServerTextControl tx, string formatString, bool pricePostFix,
						string firstLanguage, string secondLanguage, SysCodes sysCodes, TextFieldCollection textFieldCollection, Dictionary<string, TextField> textFieldList, char repChar, char crunchfieldstart, char crunchfieldend, HeaderFooter headerFooter, string cultureProfile, ref TimeSpan textControlTimeSpan, ConfigurationItem multipleCallableConfigItem)
		{
			// Stores the passed caching service on the instance.
			this._cachingService = cachingService;

			if (headerFooter != null)
			{
				// Paired with the Deactivate at the end of this method.
				headerFooter.Activate();
			}

			// These settings are passed to long-text insertion. The LONGTEXTPRESERVE2 branch uses
			// a variant with First replaced by the second language.
			LangSetting langSettings = default(LangSetting);
			langSettings.First = firstLanguage;
			langSettings.Second = secondLanguage;
			langSettings.Profile = cultureProfile;

			// Colouring here scans every field of the whole document via tx, not just
			// textFieldCollection, and only when ChangeFieldColor is set.
			if (tx.GetTextFields(TextFieldType.All) != null && DocumentGeneratorProperties.ChangeFieldColor)
			{
				// Farbe der Textbausteine, die kein Platzhalter sind wird hier geändert

				foreach (TextField textField1 in tx.GetTextFields(TextFieldType.All))
				{
					if (textField1 != null)
					{
						// Marker-named fields are skipped, so the colouring above only reaches
						// fields without these name markers.
						if (textField1.Name.Contains("$" + (int)EnumTemplateMarker.TemplateMarkerDocBaustein)
						    || textField1.Name.Contains("$" + (int)EnumTemplateMarker.TemplateMarkerRepBereich)
						    || textField1.Name.Contains("$3")
						    || textField1.Name.Contains("$2")
						    || textField1.Name.Contains("$" + (int)EnumTemplateMarker.TemplateMarkerTblCell))
						{
							continue;
						}

						if (headerFooter != null)
						{
							DocumentSetTextFieldColor.SetTextFieldColor(headerFooter, textField1, DocumentGeneratorProperties.ChangeFieldColor);
						}
						else
						{
							DocumentSetTextFieldColor.SetTextFieldColor(tx, textField1, DocumentGeneratorProperties.ChangeFieldColor);
						}
					}
				}
			}

			// Measures only the writes into field text. Its total is added to textControlTimeSpan
			// at the end.
			var readTimer = new Stopwatch();

			if (textFieldCollection != null)
			{
				foreach (var textFieldList1 in textFieldList)
				{
					var textField = textFieldList1.Value;

					if (textField != null && textField.Text != "")
					{
						// The field is unlocked first, so its text can be replaced and the field
						// removed below.
						textField.Editable = true;
						textField.Deleteable = true;

						// Fields that start with repChar or crunchfieldstart are not substituted,
						// and neither are fields whose Name contains "$2" or "$3".
						if (textField.Text[0] != repChar && textField.Text[0] != crunchfieldstart && textField.Text[0] != crunchfieldstart && !textField.Name.Contains("$2") && !textField.Name.Contains("$3"))
						{
							var content = textField.Text.Trim();

							// "TEXTPRESERVE" is exactly 12 characters, so shorter content can
							// never match one of these prefixes. Preserve fields stay uncoloured
							// and every other field is coloured.
							if (content.Length >= 12 && (content.StartsWith("TEXTPRESERVE", StringComparison.InvariantCultureIgnoreCase)
							                             || content.StartsWith("LONGTEXTPRESERVE", StringComparison.InvariantCultureIgnoreCase)
							                             || content.StartsWith("TEXTPRESERVE2", StringComparison.InvariantCultureIgnoreCase)
							                             || content.StartsWith("LONGTEXTPRESERVE2", StringComparison.InvariantCultureIgnoreCase)))
							{
								//nothing
							}
							else //Markierung PlatzhalterFelder
							{
								// Coloring template fields...
								if (headerFooter != null)
								{
									DocumentSetTextFieldColor.SetTextFieldColor(headerFooter, textField, DocumentGeneratorProperties.ChangeFieldColor);
								}
								else
								{
									DocumentSetTextFieldColor.SetTextFieldColor(tx, textField, DocumentGeneratorProperties.ChangeFieldColor);
								}
							}


							//Attribute translation for templates
							//124606: For the attributes with culture

							content = DocumentHelpers.ReplaceCompanyAndPerson5(content, proposal);
							// text keeps the original trimmed field text for the change test
							// further down. textToCopy starts equal to it, so a field no branch
							// handles counts as unchanged.
							string text = textField.Text.Trim();
							string textToCopy = textField.Text.Trim();
							// Verbose message naming the field and the current thread's name.
							DocumentShowMessages.CreateDocumentGeneratorMessages(client, "Substitute field " + content + "  (Repetition area:" + Thread.CurrentThread?.Name + ")", 
								DocumentGeneratorOfDetailMessagesEnums.OfDetails.verbose);

							// The "2[" form selects the second language, and any other match uses
							// the first.
							if (content.ToUpper().Contains("TERMSOFPAYMENTASLONGTEXT[") || content.ToUpper().Contains("TERMSOFPAYMENTASLONGTEXT2["))
							{
								var documentSubstituteTermOfPaymentAsLongText = new DocumentSubstituteTermOfPaymentAsLongtext(_documentsDataAccess);
								string language = firstLanguage;
								if (content.ToUpper().Contains("TERMSOFPAYMENTASLONGTEXT2["))
								{
									language = secondLanguage;
								}
								// The long text is inserted once for each sys code in the
								// TEXTBAUSTEINART data group, using that code as an Id.
								var textbausteinarten = sysCodes.Where(y => y.DataGroup == "TEXTBAUSTEINART");
								// The proposal's TermsOfPayment value is read in IDA mode. When it
								// is null the code stays empty and nothing is inserted.
								object proposalTOPCode = SubstituteProposal.GetProposalField("TermsOfPayment", proposal, sysCodes, SysCodesSubstituteModeEnums.SubstituteMode.IDA);
								string TermsOfPaymentCode = string.Empty;
								if (proposalTOPCode != null)
								{
									TermsOfPaymentCode = proposalTOPCode.ToString();
								}

								if (TermsOfPaymentCode != string.Empty)
								{
									// The numeric code is mapped through the ZAHLUNGSBEDINGUNG sys
									// codes to an element id, whose text is then loaded. An empty
									// text skips insertion.
									string OLE = SubstituteFromSysCodes.SubstituteCodeFromSysCodes(Convert.ToInt32(TermsOfPaymentCode), sysCodes, "ZAHLUNGSBEDINGUNG", true, null);
									string oleText = _documentsDataAccess.LoadElementForElementId(OLE);
									if (!string.IsNullOrEmpty(oleText))
									{
										foreach (var sysCodeItem in textbausteinarten)
										{
											int Id = Convert.ToInt32(sysCodeItem.Code);
											documentSubstituteTermOfPaymentAsLongText.InsertTermOfPaymentAsLongtext(client, oleText, Id, tx, textField, ref textFieldCollection, language, ref textControlTimeSpan);
										}
									}
								}
							}

							//-----------------
							if (content.StartsWith("LONGTEXTPRESERVE[", StringComparison.InvariantCultureIgnoreCase))
							{
								// The long text is inserted straight into the document. Because
								// textFieldCollection is passed by ref, it may be changed.
								documentSubstitutePreserveLongTextTemplateField.InsertPreserveLongTextForTemplate(client, tx, textField, proposal, configTreeItem, ref textFieldCollection, langSettings, sysCodes, ref textControlTimeSpan, headerFooter);
							}

							if (content.StartsWith("TEXTPRESERVE[", StringComparison.InvariantCultureIgnoreCase))
							{
								// Unlike the long variant, this returns a string that becomes the
								// field's replacement text.
								textToCopy = documentSubstitutePreserveLongTextTemplateField.GetTextPreserve(client, proposal, textField.Text.Trim(), null, firstLanguage, secondLanguage, sysCodes, ref textControlTimeSpan);
							}

							//-------------
							if (content.StartsWith("LONGTEXTPRESERVE2[", StringComparison.InvariantCultureIgnoreCase))
							{
								// Both settings keep the same profile; only First is swapped, so
								// the long text is taken in the second language.
								var secondLangSettings = langSettings;
								secondLangSettings.First = langSettings.Second;
								documentSubstitutePreserveLongTextTemplateField.InsertPreserveLongTextForTemplate(client, tx, textField, proposal, configTreeItem, ref textFieldCollection, secondLangSettings, sysCodes, ref textControlTimeSpan, headerFooter);
							}


							if (content.StartsWith("TEXTPRESERVE2[", StringComparison.InvariantCultureIgnoreCase))
							{
								// Both language arguments are the second language, so the lookup
								// is done only in that language.
								textToCopy = documentSubstitutePreserveLongTextTemplateField.GetTextPreserve(client, proposal, textField.Text.Trim(), null, langSettings.Second, langSettings.Second, sysCodes, ref textControlTimeSpan);
							}

							//Proposal Längstitel
							if (content.ToUpper() == "PROPOSAL.LONGTITLE")
							{
								// Exact, case-insensitive match. The title is inserted by the
								// helper instead of through textToCopy.
								documentSubstituteProposalLongTitleField.InsertProposalLongTitle(client, tx, textField, proposal, ref textFieldCollection, ref textControlTimeSpan);
							}
							//Project Längstitel
							else if (content.ToUpper() == "PROJECT.LONGTITLE")
							{
								// The project is loaded by its internal id only when it is
								// missing, and stored on the proposal so later fields reuse it.
								if (proposal.Project == null && proposal.InternalProjectID != null)
								{
									proposal.Project = DataRepository.Repository<IProjectsRepository>(documentsDataAccess.IdentityService.ToCoreStartupInfo()).LoadByPrimaryKey((Guid)proposal.InternalProjectID);
								}
								// Called even when no project was loaded or found.
								documentSubstituteProjectLongTitleField.InsertProjectLongTitle(client, tx, textField, proposal.Project, ref textFieldCollection, ref textControlTimeSpan);
							}
							//All fields which are not longtextpreserve or texpreserve
							else if (!content.ToUpper().Contains("LONGTEXTPRESERVE[") && !content.ToUpper().Contains("TEXTPRESERVE[") && !content.ToUpper().Contains("LONGTEXTPRESERVE2[") && !content.ToUpper().Contains("TEXTPRESERVE2["))
							{
								// These parameter outputs are required by the call but not read
								// afterwards.
								int paramsLength = 0;
								var paramDelimiterPositions = new Dictionary<string, int>();
								// The content is prefixed with ":" before it goes to configuration
								// substitution. Later branches can still overwrite textToCopy for
								// the special field names below.
								textToCopy = documentSubstituteFieldsForRepetitionAreaTypeConfiguration.SubstituteConfigurationFields(client, ":" + content, proposal, configTreeItem, tx, null, null, headerFooter, formatString, pricePostFix, firstLanguage, secondLanguage, sysCodes, cultureProfile, ref paramsLength, ref paramDelimiterPositions, ref textControlTimeSpan, false);
							}
							if (content.ToUpper() == "CURRENTDATE" ||
							    content.ToUpper() == "CURRENTDATE.TOLONGSPELL" ||
							    content.ToUpper() == "CURRENTTIME")
							{
								// The date and time fields write directly into the field text, not
								// into textToCopy, and only when the result is non-empty.
								var textToCopyWithoutComment = SubstituteGeneralFields.SubstituteGeneralField(content.ToUpper(), cultureProfile, firstLanguage);
								if (!string.IsNullOrEmpty(textToCopyWithoutComment))
								{
									textField.Text = textToCopyWithoutComment;
								}
							}

							//---------------------
							if (content.ToUpper() == "MULTIPLECALLABLEENTRYPOINTDESCRIPTION")
							{
								// With no multipleCallableConfigItem, or an empty description,
								// textToCopy keeps the value set earlier.
								string textToCopyWithoutComment = string.Empty;
								if (multipleCallableConfigItem != null)
								{
									textToCopyWithoutComment = multipleCallableConfigItem.SubstitutedDescriptionWithoutComment;
								}
								if (!string.IsNullOrEmpty(textToCopyWithoutComment))
								{
									textToCopy = textToCopyWithoutComment;
								}
							}
							//----------------
							if (content.ToUpper().Contains("MULTIPLECALLABLEENTRYPOINTPOSITION(") && multipleCallableConfigItem != null)
							{
								// Get CrunchPosition
								int startPos = 0;
								// The start and end read from content by SetGetCrunchPosi are
								// passed to SetCopyPosi together with the item's Position, and
								// SetPositionOffSet builds textToCopy from that result.
								int endPos = 0;
								DocumentSubstituteHelperClass.SetGetCrunchPosi(content, out startPos, out endPos);

								// Build OffSet String
								string position = DocumentSubstituteHelperClass.SetCopyPosi(multipleCallableConfigItem.Position, startPos, endPos);

								// Get CrunchOffSet
								textToCopy = DocumentSubstituteHelperClass.SetPositionOffSet(content, position);

							}

							//-------------

							if (content.ToUpper().Contains("MULTIPLECALLABLEENTRYPOINTCALCULATIONRESULTSTXTFIELD[") && multipleCallableConfigItem != null)
							{
								// The key is taken from just after the prefix up to the first ']',
								// which assumes the prefix opens content. The prefix is 53
								// characters, so "…TXTFIELD[Net]" has ']' at 56 and gives key
								// "Net", while "…TXTFIELD[]" has ']' at 53 and is skipped.
								if (content.ToString().IndexOf(']') > "MULTIPLECALLABLEENTRYPOINTCALCULATIONRESULTSTXTFIELD[".Length)
								{
									if (multipleCallableConfigItem?.VKTextField != null && multipleCallableConfigItem.VKTextField.Count > 0)
									{
										string keyToFind = content.ToString().Substring("MULTIPLECALLABLEENTRYPOINTCALCULATIONRESULTSTXTFIELD[".Length, content.ToString().IndexOf(']') - "MULTIPLECALLABLEENTRYPOINTCALCULATIONRESULTSTXTFIELD[".Length);
										// A missing key or a null value leaves textToCopy
										// unchanged.
										if (multipleCallableConfigItem.VKTextField.Dictionary.ContainsKey(keyToFind))
										{
											if (multipleCallableConfigItem.VKTextField[keyToFind] != null)
											{
												textToCopy = multipleCallableConfigItem.VKTextField[keyToFind];
											}
										}
									}
								}
							}

							// textToCopy.ToUpper () != "PROPOSAL.LONGTITLE" in dieser Kombination nicht möglich
							// liefert immer 'true'
							if (content.ToUpper() != "PROPOSAL.LONGTITLE" || content.ToUpper() != "PROJECT.LONGTITLE")
							{
								// Only changed fields are rewritten. Clearing the text first and
								// then assigning replaces the whole field content.
								if (text != textToCopy)
								{
									readTimer.Start();
									textField.Text = "";

									if (headerFooter != null)
									{
										readTimer.Start();
										// For fields named with the global-attribute marker, an
										// empty result puts back the original text instead of
										// blanking the field.
										if (string.IsNullOrEmpty(textToCopy)
										    && textField.Name.StartsWith("$" + (int)EnumTemplateMarker.TemplateMarkerAttrGlobal))
										{
											textField.Text = text;
										}
										else
										{
											textField.Text = textToCopy;
										}
										readTimer.Stop();
									}
									else
									{
										// The body branch applies the same rule as the
										// header/footer branch above.
										readTimer.Start();
										if (string.IsNullOrEmpty(textToCopy)
										    && textField.Name.StartsWith("$" + (int)EnumTemplateMarker.TemplateMarkerAttrGlobal))
										{
											textField.Text = text;
										}
										else
										{
											textField.Text = textToCopy;
										}
										readTimer.Stop();
									}
									try
									{
										// Removing with true keeps the substituted text in the
										// document and drops only the field wrapper. Any exception
										// from the removal is ignored.
										textFieldCollection.Remove(textField, true);
									}
									catch (Exception)
									{
										//nothing
									}
									readTimer.Stop();
								}
								else
								{
									// An unchanged field stays a field. A selection is set around
									// it, starting one position earlier, and the field is locked
									// against editing and deletion.
									tx.Selection.Length = textField.Length;
									tx.Selection.Start = textField.Start - 1;
									textField.Deleteable = false;
									textField.Editable = false;
								}
							}
						}
					}
					readTimer.Start();
					readTimer.Stop();
				}


				// Verbose message marking the end of the list for the current thread.
				DocumentShowMessages.CreateDocumentGeneratorMessages(client, "(Repetition area:" + Thread.CurrentThread?.Name + ")", DocumentGeneratorOfDetailMessagesEnums.OfDetails.verbose);
			}

			// Close band
			if (headerFooter != null)
			{
				// Closes the header/footer that was activated at the start.
				headerFooter.Deactivate();
			}

			// Adds the time measured for the field text writes to the caller's total.
			textControlTimeSpan = textControlTimeSpan.Add(readTimer.Elapsed);
		}
	}
}
