/*
 * Turns one template field, for example ":LocalAttrib(Length)", into the text placed in a
 * generated document for a proposal and one configuration tree item. SubstituteConfigurationFields
 * rewrites and splits the field, strips any mode suffix and the leading colon, counts the path
 * segments and dispatches on that count: one segment for free-standing fields, two for
 * Object.Field, three or more for Object.Sub.Field. Some results are plain values. Others are
 * marker strings for page references, new pages, revision changes and specialized descriptions,
 * which a later document pass reads. Description fields go through ComputeDescriptionValue and
 * SubstituteDescription, which resolves attribute expressions one at a time. Shared state is the
 * NAppendix counter on the instance, plus the new-page counters and time span that the caller
 * passes by ref.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ExpressionEvaluation;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using TXTextControl;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Elements;
using ICheckSubstitutionFieldSyntax = ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution.ICheckSubstitutionFieldSyntax;
using ConfigurationItemHelper = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configuration.ConfigurationItemHelper;


namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    /// <summary>
    /// An instance is built once with its data access and called once per field. The helpers
    /// created in the constructor and the NAppendix counter persist between calls, so using one
    /// instance for a whole document keeps appendix numbers continuous. The other running values,
    /// the new-page counters and the text control time span, stay with the caller and come in by
    /// ref on every call.
    /// </summary>
    public class DocumentSubstituteFieldsForRepetitionAreaType_Configuration
    {
        /// <summary>
        /// Generic marker for the later document pass. ":CRUNCH" always yields it, and
        /// ":NEWPAGE[key,n]" yields it while the page threshold is not yet reached.
        /// </summary>
        private const string keychar = "<*D*>";
        /// <summary>
        /// The opening and closing markers placed around a page-reference key by the PageReference
        /// branch. They appear only when the resolved key is non-empty, so an empty target leaves
        /// no marker pair in the document.
        /// </summary>
        private const string Targetpagestart = "<|*TP*>";
        private const string Targetpageend = "<*TP*|>";
        /// <summary>
        /// The opening and closing markers of the SD block. Both description paths put this block
        /// in front of a description value when DescriptionCanBeSpecialized is true. Between the
        /// markers are the field name, component ID, both languages, culture and the value length,
        /// separated by '|'.
        /// </summary>
        private const string SpecializedDescriptionstart = "<|*SD*>";
        private const string SpecializedDescriptionend = "<*SD*|>";
        /// <summary>
        /// Revision change marks, one set per revision number one to four. The change-marking
        /// branch picks CQ for a component listed as ModifiedComponent, NC for one listed as
        /// NewComponent, and QN when the item quantity is 0. The digit is the revision whose change
        /// list matched.
        /// </summary>
        private const string FirstChangedQuantity = "<*CQ1*>";
        private const string SecondChangedQuantity = "<*CQ2*>";
        private const string ThirdChangedQuantity = "<*CQ3*>";
        private const string FoursChangedQuantity = "<*CQ4*>";
        private const string FirstQuantityNull = "<*QN1*>";
        private const string SecondQuantityNull = "<*QN2*>";
        private const string ThirdQuantityNull = "<*QN3*>";
        private const string FoursQuantityNull = "<*QN4*>";
        private const string FirstNewComponent = "<*NC1*>";
        private const string SecondNewComponent = "<*NC2*>";
        private const string ThirdNewComponent = "<*NC3*>";
        private const string FoursNewComponent = "<*NC4*>";
        /// <summary>
        /// Returned by the NewPage branch once a page counter reaches its threshold. Below the
        /// threshold the keyed form returns keychar instead.
        /// </summary>
        private const string NewPage = "<*NP*>";
        /// <summary>
        /// Counts ":APPENDIX" fields across all calls on this instance, so appendix numbers keep
        /// rising through one document. It is never reset here, so reusing an instance continues
        /// the numbering.
        /// </summary>
        public int NAppendix;
        /// <summary>
        /// Resolves ":GlobalAttrib(...)" and ":LocalAttrib(...)" fields in the one-segment branch.
        /// It is built in the constructor from the identity and sys-code services of the data
        /// access object.
        /// </summary>
        private readonly DocumentSubstituteAttributeFields _documentSubstituteAttributeFields;
        /// <summary>
        /// Produces the long text signs for the LONGTEXT, LONGTEXT2 and LONGTEXTPRESERVE fields.
        /// Every one of those branches hands the current repetition area item and the sys codes to
        /// this helper.
        /// </summary>
        private DocumentCreateLongTextAbbreviation DocumentCreateLongTextAbbreviation {get; }
        private DocumentsDataAccess DocumentsDataAccess {get; }
        private ICheckSubstitutionFieldSyntax CheckSubstitutionFieldSyntax {get; }
        /// <summary>
        /// Resolves the TEXTPRESERVE and TEXTPRESERVE2 fields. Among these helpers it is the only
        /// one that also receives the proposal and adds to the caller's text control time span.
        /// </summary>
        private DocumentSubstitutePreserveLongTextTemplateField DocumentSubstitutePreserveLongTextTemplateField
        {
            get;
        }
        /// <summary>
        /// The long title helpers write into the text control themselves. They are created with the
        /// instance, not in the constructor, so they need no data access object.
        /// </summary>
        private readonly DocumentSubstituteProposalLongTitleField _documentSubstituteProposalLongTitleField = new DocumentSubstituteProposalLongTitleField();
        private readonly DocumentSubstituteProjectLongTitleField _documentSubstituteProjectLongTitleField = new DocumentSubstituteProjectLongTitleField();
        /// <summary>
        /// Suffixes that act as modifiers, not as path levels. The test at the end of the split
        /// compares the last segment with these entries exactly and with case, so a suffix in
        /// another case counts as a normal level. The array is public and mutable, so changing its
        /// entries changes which fields end up in the one-segment branch.
        /// </summary>
        public string[] AdvancedSubstituteFields = ["ToLongSpell", "ToShortSpell", "SubDescription", "SubstitutedSubDescription", "SubstitutedSubDescriptionWithoutComment", "SubstitutedSubDescriptionWithQuantity", "SubstitutedSubDescriptionWithQuantityTotalEffective", "SubDescription2", "SubstitutedSubDescription2", "SubstitutedSubDescriptionWithoutComment2", "SubstitutedSubDescriptionWithQuantity2", "SubstitutedSubDescriptionWithQuantityTotalEffective2"];
        /// <summary>
        /// First-language description field names for two-segment "ConfigurationItem" fields. These
        /// go unchanged to ComputeDescriptionValue. HashSet uses the default string comparer here,
        /// so membership depends on case.
        /// </summary>
        private static readonly HashSet<string> ConfigItemFirstLangugageDescriptions =
            ["Description", "SubstitutedDescription", "SubstitutedDescriptionWithoutComment", "SubstitutedDescriptionWithQuantity", "SubstitutedDescriptionWithQuantityTotalEffective"];
        /// <summary>
        /// Second-language description names. Case 2 handles them in place, with the
        /// second-language lookup and an SD block that turns an empty value into a single space.
        /// </summary>
        private static readonly HashSet<string> ConfigItemSecondLangugageDescriptions =
            ["Description2", "SubstitutedDescription2", "SubstitutedDescriptionWithoutComment2", "SubstitutedDescriptionWithQuantity2", "SubstitutedDescriptionWithQuantityTotalEffective2"];
        /// <summary>
        /// The sub-description names without the "2" suffix. In the one-segment branch they are
        /// resolved for the first child of the tree item, with firstLanguage as the first language.
        /// </summary>
        private static readonly HashSet<string> ConfigItemSecondLangugageSubDescriptions =
            ["SubDescription", "SubstitutedSubDescription", "SubstitutedSubDescriptionWithoutComment", "SubstitutedSubDescriptionWithQuantity", "SubstitutedSubDescriptionWithQuantityTotalEffective"];
        /// <summary>
        /// The "2" sub-description names. ComputeDescriptionValue strips the trailing "2" again, so
        /// these share the branches of the set above but run with secondLanguage in both language
        /// slots.
        /// </summary>
        private static readonly HashSet<string> ConfigItemSecondLangugageSubDescriptions2 =
            ["SubDescription2", "SubstitutedSubDescription2", "SubstitutedSubDescriptionWithoutComment2", "SubstitutedSubDescriptionWithQuantity2", "SubstitutedSubDescriptionWithQuantityTotalEffective2"];
        /// <summary>
        /// Keeps the syntax checker and data access object. It builds the attribute, long text and
        /// text preserve helpers from the services that documentsDataAccess exposes, so
        /// documentsDataAccess must already have its IdentityService and SysCodesService.
        /// </summary>
        public DocumentSubstituteFieldsForRepetitionAreaType_Configuration(ICheckSubstitutionFieldSyntax checkSubstitutionFieldSyntax, DocumentsDataAccess documentsDataAccess)
        {
            DocumentsDataAccess = documentsDataAccess;
            CheckSubstitutionFieldSyntax = checkSubstitutionFieldSyntax;
            _documentSubstituteAttributeFields = new DocumentSubstituteAttributeFields(documentsDataAccess.IdentityService, documentsDataAccess.SysCodesService);
            DocumentCreateLongTextAbbreviation =  new DocumentCreateLongTextAbbreviation(DocumentsDataAccess);
            DocumentSubstitutePreserveLongTextTemplateField = new DocumentSubstitutePreserveLongTextTemplateField(documentsDataAccess);
        }
        /// <summary>
        /// Returns the document text for one field, or "" when no branch matches. A null
        /// configTreeItem is replaced by the configuration root when there is one. newPageCounter
        /// and newPageCounterWithCallSign keep their counts across calls because the caller owns
        /// them. textControlTimeSpan gathers time spent in text control helpers. txField is only
        /// passed on to the long title helpers. Any exception is reported to the client once and
        /// then rethrown.
        /// </summary>
        public string SubstituteConfigurationFields(
            IClientCommunicationService client,
            string field,
            Proposal proposal,
            TreeStructureItem<ConfigurationItem> configTreeItem,
            ServerTextControl tx,
            TextRepetitionAreaItem? textRepetitionAreaItem,
            DocumentSetTreeListHelperClass templateSetItem,
            HeaderFooter headerFooter,
            string formatString,
            bool pricePostFix,
            string firstLanguage,
            string secondLanguage,
            SysCodes sysCodes,
            string cultureProfile,
            ref int newPageCounter,
            ref Dictionary<string, int> newPageCounterWithCallSign,
            ref TimeSpan textControlTimeSpan,
            bool startsFromRepititionArea,
            TextField? txField = null)
        {
            // Holds the field split into path segments. Its length, less any advanced suffix,
            // selects the switch branch below.
            string[] substituteField;

            // Sys codes for the first, second and default language. The two- and three-segment
            // branches use them as their language fallbacks.
            var documentSysCodeSet = DocumentsDataAccess.GetSysCodeSet(firstLanguage, secondLanguage);
            // Handed to the proposal and project field lookups together with the sys codes.
            var languageOptions = new LanguageOptions(firstLanguage, secondLanguage, cultureProfile);
            // When no configuration exists, configTreeItem stays null. Branches that read it
            // either test it first or use the null-conditional operator.
            if (configTreeItem == null && proposal.Configuration != null)
            {
                configTreeItem = proposal.Configuration.Root.RootTreeItem;
            }

            // The field is rewritten by this helper before any test below, so every alias, split
            // and branch check sees the helper's output and never the raw template text.
            field = DocumentHelpers.ReplaceCompanyAndPerson5(field,
                                                             proposal);

            // Any field that no branch matches falls through with this empty string as its result.
            string resultValue = "";

            // Rewrites the alias to LocalAttrib before the split test below, so both spellings
            // take the non-breaking-space split and the local attribute branch.
            if (field.Contains(":AttributeValue("))
            {
                field = field.Replace(":AttributeValue(", ":LocalAttrib(");
            }

            // Arguments of these fields can hold dots (for example "#,0.00" or "A.B"), so the
            // field is split on the non-breaking space instead of on '.', which keeps it in one
            // segment.
            if (field.Contains(":PageReference[") || field.Contains(":GlobalAttrib(") || field.Contains(":LocalAttrib("))
            {
                substituteField = field.Trim().Split('\u00A0');
            }
            else
            {
                substituteField = field.Trim().Split('.');
            }

            // This default applies unless the mode helper below finds a mode in the segments.
            // Calculation result fields skip the helper, so they always keep this value.
            Enum enumSubstitutiveMode = SysCodesSubstituteModeEnums.SubstituteMode.TEXTPRESERVE;

            // Calculation result fields carry a number format such as "#,0.00" inside their
            // brackets. They are kept as one whole segment so no mode suffix is stripped and the
            // dots are not treated as separators.
            if (!(field.ToUpper().Contains(":CALCULATIONRESULTSTXTFIELD[") || field.ToUpper().Contains(":CALCULATIONRESULTSFIELD[") || field.ToUpper().Contains(":ROOTCALCULATIONRESULTSFIELD[")))
            {
                // The helper receives the segments and the mode by ref. Its returned array
                // replaces the segments, so every level count below is based on what it returns.
                substituteField = GetSysCodesSubstituteModeEnumClass.GetSysCodesSubstituteModeEnumFromProperty(substituteField,
                                                                                                               ref enumSubstitutiveMode);
            }
            else
            {
                substituteField = new[] { field };
            }

            // A signed position suffix such as "ConfigurationItem.Position(1).+" splits into [...,
            // "Position(1)", "+"]. The last two segments are joined back into "Position(1).+" so
            // the field stays at two levels.
            if (field.ToUpper().Contains("CONFIGURATIONITEM.POSITION("))
            {
                if (field.ToUpper().Contains(".+") || field.ToUpper().Contains(".-"))
                {
                    substituteField[substituteField.Length - 2] = substituteField[substituteField.Length - 2] + "." + substituteField[substituteField.Length - 1];
                    // Drops every element equal to the last segment. For the "Position(1).+"
                    // example this leaves ["ConfigurationItem", "Position(1).+"], so the level
                    // count becomes 2 and the two-segment branch gets the signed name as its field
                    // name.
                    substituteField = substituteField.Where(w => w != substituteField[substituteField.Length - 1]).ToArray();
                }
            }

            #region insert first field
            // Templates write fields as ":Name". The colon is removed only from the first segment,
            // so that segment can be compared with "Proposal", "Project" and the other names
            // below.
            if (substituteField.Any())
            {
                // The empty check comes first so that Substring(0, 1) is never called on an empty
                // segment, which would throw.
                if (substituteField[0] != "" && (substituteField[0].Substring(0, 1) == ":"))
                {
                    substituteField[0] = substituteField[0].Remove(0, 1);
                }
            }
            #endregion
            // The raw segment count. It drops by one below when the last segment is an advanced
            // suffix.
            int stringLevelInsertField = substituteField.Length;

            // An advanced suffix such as "SubDescription" or "ToLongSpell" is a modifier, not a
            // path level. Removing it from the count sends ":X.SubDescription" through the
            // one-segment branch. This check reads the last element, so an empty split result
            // would throw here.
            bool advancedSubstitutionField = Array.Exists(AdvancedSubstituteFields, element => element == substituteField[substituteField.Length - 1]);
            // Stays "" when there is no advanced suffix. The sub-description checks in case 1 test
            // for that before they use the sets.
            string advancedSubstitutionFieldName = "";

            if (advancedSubstitutionField)
            {
                // Example: ":Item.SubDescription" splits into ["Item", "SubDescription"]. The name
                // becomes "SubDescription" and the level count goes from 2 to 1, so the
                // sub-description code in case 1 handles it.
                advancedSubstitutionFieldName = substituteField[substituteField.Count() - 1];
                stringLevelInsertField -= 1;
            }

            // The syntax check rewrites field only after the segments were built. The segment
            // array keeps the earlier form, while every string test in case 1 reads the checked
            // field.
            field = CheckSubstitutionFieldSyntax.FieldSyntaxCheckMethode(field);

            // Every branch is inside this try, so a failure in any lookup reaches the one catch
            // below and is reported with the element ID.
            try
            {
                #region insert field

                // The number of path segments selects the branch. One segment means free-standing
                // fields (attributes, long texts, page markers). Two means Object.Field. Three or
                // more means Object.Sub.Field.
                switch (stringLevelInsertField)
                {

                    #region 1 insert field
                    // Each block in this case is a separate if, not an else-if. When several match
                    // the same field, the last one in source order wins, because each assigns
                    // resultValue without checking it.
                    case 1:
                        #region change marking
                        // Revision change marks are checked from the fourth revision down to the
                        // first. Each later match overwrites resultValue, so the lowest revision
                        // that lists the component decides the mark. Within one revision, quantity
                        // 0 overrides the modified and new marks.
                        if ((configTreeItem != null) && field.ToUpper().IndexOf(":COMPONENTCHANGEDSTATUS") != -1)
                        {
                            // Component changes are looked up by the item's ComponentID, so an
                            // item without a value gets no change mark.
                            if (configTreeItem!.Value!= null)
                            {
                                // These change dictionaries are read through the class name, so
                                // they are static state shared by every caller. A null dictionary
                                // means that revision has no change list and is skipped.
                                if (DocumentNewOrChangedQuantityComponentsClass.AtFoursRevisionComponentChanges != null)
                                {
                                    // enumSubstitutiveMode is reused as the out target here. After
                                    // this block it no longer holds the mode read from the field,
                                    // but the change value from the last lookup.
                                    if (DocumentNewOrChangedQuantityComponentsClass.AtFoursRevisionComponentChanges.TryGetValue(configTreeItem!.Value!.ComponentID, out enumSubstitutiveMode))
                                    {
                                        if (enumSubstitutiveMode.Equals(ProposalRevision.ComponentChange.ModifiedComponent))
                                        {
                                            resultValue = FoursChangedQuantity;
                                        }
                                        if (enumSubstitutiveMode.Equals(ProposalRevision.ComponentChange.NewComponent))
                                        {
                                            resultValue = FoursNewComponent;
                                        }
                                        // The quantity check runs after the modified and new
                                        // checks, so for a listed component quantity 0 decides the
                                        // mark even when the component is also new.
                                        if (configTreeItem.Value.Quantity == 0)
                                        {
                                            resultValue = FoursQuantityNull;
                                        }
                                    }
                                }
                                // Same pattern for the third revision. A match overwrites any
                                // fourth-revision mark set above.
                                if (DocumentNewOrChangedQuantityComponentsClass.ThirdRevisionComponentChanges != null)
                                {
                                    if (DocumentNewOrChangedQuantityComponentsClass.ThirdRevisionComponentChanges.TryGetValue(configTreeItem!.Value!.ComponentID, out enumSubstitutiveMode))
                                    {
                                        if (enumSubstitutiveMode.Equals(ProposalRevision.ComponentChange.ModifiedComponent))
                                        {
                                            resultValue = ThirdChangedQuantity;
                                        }
                                        if (enumSubstitutiveMode.Equals(ProposalRevision.ComponentChange.NewComponent))
                                        {
                                            resultValue = ThirdNewComponent;
                                        }
                                        if (configTreeItem.Value.Quantity == 0)
                                        {
                                            resultValue = ThirdQuantityNull;
                                        }
                                    }
                                }
                                // Same pattern for the second revision. Example: a component
                                // listed as new in revision three and modified in revision two
                                // ends with SecondChangedQuantity unless revision one also lists
                                // it.
                                if (DocumentNewOrChangedQuantityComponentsClass.SecondRevisionComponentChanges != null)
                                {
                                    if (DocumentNewOrChangedQuantityComponentsClass.SecondRevisionComponentChanges.TryGetValue(configTreeItem!.Value!.ComponentID, out enumSubstitutiveMode))
                                    {
                                        if (enumSubstitutiveMode.Equals(ProposalRevision.ComponentChange.ModifiedComponent))
                                        {
                                            resultValue = SecondChangedQuantity;
                                        }
                                        if (enumSubstitutiveMode.Equals(ProposalRevision.ComponentChange.NewComponent))
                                        {
                                            resultValue = SecondNewComponent;
                                        }
                                        if (configTreeItem.Value.Quantity == 0)
                                        {
                                            resultValue = SecondQuantityNull;
                                        }
                                    }
                                }
                                // The first revision is checked last, so when it lists the
                                // component its mark is the final result.
                                if (DocumentNewOrChangedQuantityComponentsClass.FirstRevisionComponentChanges != null)
                                {
                                    if (DocumentNewOrChangedQuantityComponentsClass.FirstRevisionComponentChanges.TryGetValue(configTreeItem!.Value!.ComponentID, out enumSubstitutiveMode))
                                    {
                                        if (enumSubstitutiveMode.Equals(ProposalRevision.ComponentChange.ModifiedComponent))
                                        {
                                            resultValue = FirstChangedQuantity;
                                        }
                                        if (enumSubstitutiveMode.Equals(ProposalRevision.ComponentChange.NewComponent))
                                        {
                                            resultValue = FirstNewComponent;
                                        }
                                        if (configTreeItem.Value.Quantity == 0)
                                        {
                                            resultValue = FirstQuantityNull;
                                        }
                                    }
                                }
                            }
                        }
                        #endregion 
                        #region global attribute
                        // Requires a tree item, because the attribute is read from
                        // configTreeItem.Value.
                        if (configTreeItem != null && field.ToUpper().IndexOf(":GLOBALATTRIB(") != -1)
                        {
                            // 14 is the length of ":GLOBALATTRIB(". Dropping the last character
                            // removes the closing ')'. Example: ":GlobalAttrib(Weight)" gives
                            // "Weight".
                            var textAfterGlobalattrib = field.ToUpper().IndexOf(":GLOBALATTRIB(", StringComparison.Ordinal);
                            // The index comes from the upper-cased field, but the substring is
                            // taken from field itself, so the attribute name keeps the spelling
                            // used in the template.
                            var attributeNumberString = field.Substring(textAfterGlobalattrib + 14);
                            attributeNumberString = attributeNumberString.Remove(attributeNumberString.Length - 1);
                            // The helper resolves the name against the proposal and item in the
                            // first language. Its result may be changed again by the unit checks
                            // below.
                            resultValue = _documentSubstituteAttributeFields.SubstituteGlobalAttributeField(proposal,
                                                                                                attributeNumberString,
                                                                                                configTreeItem.Value,
                                                                                                firstLanguage);
                            // "UNIT2" must be tested before "UNIT" because every name containing
                            // "UNIT2" also contains "UNIT". A non-empty value is taken as a unit
                            // code, so a non-numeric value throws in Convert.ToInt32 and reaches
                            // the catch below.
                            if (attributeNumberString.Contains("UNIT2", StringComparison.CurrentCultureIgnoreCase))
                            {
                                sysCodes.FirstOrDefault(item => item.DataGroup.Equals("Mengeneinheit2", StringComparison.CurrentCultureIgnoreCase) && item.Language == firstLanguage);
                                if (!string.IsNullOrEmpty(resultValue))
                                {
                                    // The unit code is converted to its text from the
                                    // MENGENEINHEIT2 group of the sys codes passed in. Example: a
                                    // value of "3" becomes the entry stored for code 3.
                                    resultValue = SubstituteFromSysCodes.SubstituteCodeFromSysCodes(Convert.ToInt32(resultValue),
                                                                                                    sysCodes,
                                                                                                    "MENGENEINHEIT2",
                                                                                                    true);
                                }
                            }
                            else if (attributeNumberString.Contains("UNIT", StringComparison.CurrentCultureIgnoreCase))
                            {
                                sysCodes.FirstOrDefault(item => item.DataGroup.Equals("Mengeneinheit", StringComparison.CurrentCultureIgnoreCase) && item.Language == firstLanguage);
                                if (!string.IsNullOrEmpty(resultValue))
                                {
                                    // The same conversion as above, using the MENGENEINHEIT group.
                                    resultValue = SubstituteFromSysCodes.SubstituteCodeFromSysCodes(Convert.ToInt32(resultValue),
                                                                                                    sysCodes,
                                                                                                    "MENGENEINHEIT",
                                                                                                    true);
                                }
                            }
                        }
                        #endregion
                        #region Local attribute
                        // This branch also covers fields written as ":AttributeValue(", because
                        // the method rewrote that alias at its start.
                        if ((configTreeItem != null) && (field.ToUpper().IndexOf(":LOCALATTRIB(") != -1))
                        {
                            if (configTreeItem != null)
                            {
                                if (field.ToUpper().IndexOf(":LOCALATTRIB(") != -1)
                                {
                                    var textAfterLocalattrib = field.ToUpper().IndexOf(":LOCALATTRIB(");
                                    // 13 is the length of ":LOCALATTRIB(". The closing ')' is
                                    // removed two lines down. Example: ":LocalAttrib(Length)"
                                    // gives "Length".
                                    var attributeNumberString = field.Substring(textAfterLocalattrib + 13);
                                    var searchAttributeNumber = attributeNumberString.Split('.');
                                    attributeNumberString = attributeNumberString.Remove(attributeNumberString.Length - 1);
                                    var watch = new Stopwatch();
                                    // Unlike the global attribute call, the local attribute helper
                                    // also gets the sys codes and culture profile, so any
                                    // formatting it does can follow the document culture.
                                    resultValue = _documentSubstituteAttributeFields.SubstituteLocalAttributeField(proposal, 
                                                                                                    attributeNumberString,
                                                                                                    configTreeItem.Value, 
                                                                                                    firstLanguage, 
                                                                                                    sysCodes,
                                                                                                    cultureProfile);
                                    // Same unit handling as for global attributes. The more
                                    // specific "UNIT2" check must stay first.
                                    if (attributeNumberString.Contains("UNIT2", StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        sysCodes.FirstOrDefault(item => item.DataGroup.Equals("Mengeneinheit2", StringComparison.CurrentCultureIgnoreCase) && item.Language == firstLanguage);
                                        if (!string.IsNullOrEmpty(resultValue))
                                        {
                                            // A non-numeric result throws in Convert.ToInt32. The
                                            // catch below reports that failure with the element
                                            // ID.
                                            resultValue = SubstituteFromSysCodes.SubstituteCodeFromSysCodes(Convert.ToInt32(resultValue),
                                                                                                            sysCodes,
                                                                                                            "MENGENEINHEIT2",
                                                                                                            true);
                                        }
                                    }
                                    else if (attributeNumberString.Contains("UNIT", StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        sysCodes.FirstOrDefault(item => item.DataGroup.Equals("Mengeneinheit", StringComparison.CurrentCultureIgnoreCase) && item.Language == firstLanguage);
                                        if (!string.IsNullOrEmpty(resultValue))
                                        {
                                            resultValue = SubstituteFromSysCodes.SubstituteCodeFromSysCodes(Convert.ToInt32(resultValue),
                                                                                                            sysCodes,
                                                                                                            "MENGENEINHEIT",
                                                                                                            true);
                                        }
                                    }
                                }
                            }
                        }
                        #endregion 
                        #region insert configurationItem as filed
                        // Sub-description fields describe the first child of the current tree
                        // item, not the item itself. If there is no child, the result is empty.
                        if (!string.IsNullOrEmpty(advancedSubstitutionFieldName) && ConfigItemSecondLangugageSubDescriptions.Contains(advancedSubstitutionFieldName))
                        {
                            // Only the first child is read, whatever the number of children. The
                            // description is computed for that child's item with the child's own
                            // dictionaries.
                            var firstConfigurationItemChildren = configTreeItem.Children.FirstOrDefault();
                            resultValue = firstConfigurationItemChildren == null
                                ? ""
                                : ComputeDescriptionValue(proposal,
                                                  firstConfigurationItemChildren.Value,
                                                  firstLanguage,
                                                  secondLanguage,
                                                  cultureProfile,
                                                  advancedSubstitutionFieldName);
                        }
                        // The second-language variant passes secondLanguage in both language
                        // slots. The description lookup and the substitution then use only the
                        // second language.
                        if (!string.IsNullOrEmpty(advancedSubstitutionFieldName) && ConfigItemSecondLangugageSubDescriptions2.Contains(advancedSubstitutionFieldName))
                        {
                            var firstConfigurationItemChildren = configTreeItem.Children.FirstOrDefault();
                            // Passing secondLanguage twice makes ComputeDescriptionValue look up
                            // the item and the element in the second language, and it also runs
                            // SubstituteDescription in that language.
                            resultValue = firstConfigurationItemChildren == null
                                ? ""
                                : ComputeDescriptionValue(proposal,
                                                  firstConfigurationItemChildren.Value,
                                                  secondLanguage,
                                                  secondLanguage,
                                                  cultureProfile,
                                                  advancedSubstitutionFieldName);
                        }

                        // Date and time fields are matched on the whole field, so ":CurrentDate"
                        // and its spell variants go to separate calls with the suffix written out
                        // again.
                        if (field.ToUpper() == ":CURRENTTIME")
                        {
                            // The field must equal ":CURRENTTIME" in full, ignoring case. Any
                            // extra text after it means none of these date and time blocks match.
                            resultValue = SubstituteGeneralFields.SubstituteGeneralField(substituteField[0],
                                                                                         cultureProfile,
                                                                                         firstLanguage);
                        }
                        if (field.ToUpper() == ":CURRENTDATE")
                        {
                            resultValue = SubstituteGeneralFields.SubstituteGeneralField(substituteField[0],
                                                                                         cultureProfile,
                                                                                         firstLanguage);
                        }
                        if (field.ToUpper() == ":CURRENTDATE.TOSHORTSPELL")
                        {
                            // The suffix is added in upper case because the whole field was
                            // compared in upper case. The helper receives the first segment plus
                            // that suffix.
                            resultValue = SubstituteGeneralFields.SubstituteGeneralField(substituteField[0] + ".TOSHORTSPELL",
                                                                                         cultureProfile,
                                                                                         firstLanguage);
                        }
                        if (field.ToUpper() == ":CURRENTDATE.TOLONGSPELL")
                        {
                            resultValue = SubstituteGeneralFields.SubstituteGeneralField(substituteField[0] + ".TOLONGSPELL",
                                                                                         cultureProfile,
                                                                                         firstLanguage);
                        }

                        #region LongText

                        // ":LONGTEXT2[" does not contain ":LONGTEXT[" because the bracket is
                        // preceded by '2'. So only one of the two branches matches a given field.
                        if (field.ToUpper().IndexOf(":LONGTEXT[") != -1)
                        {
                            // The whole trimmed field, brackets included, goes to the helper, so
                            // the bracket arguments reach it as the template wrote them.
                            resultValue = DocumentCreateLongTextAbbreviation.SetCertainLongTextSign(client,
                                                                                         configTreeItem,
                                                                                         field.Trim(),
                                                                                         textRepetitionAreaItem,
                                                                                         firstLanguage,
                                                                                         secondLanguage,
                                                                                         sysCodes);
                        }

                        if (field.ToUpper().IndexOf(":LONGTEXT2[") != -1)
                        {
                            // As with the other "2" variants, secondLanguage fills both language
                            // slots.
                            resultValue = DocumentCreateLongTextAbbreviation.SetCertainLongTextSign(client,
                                                                                         configTreeItem,
                                                                                         field.Trim(),
                                                                                         textRepetitionAreaItem,
                                                                                         secondLanguage,
                                                                                         secondLanguage,
                                                                                         sysCodes);
                        }

                        // The trailing space is part of the result placed into the document.
                        if (field.ToUpper() == ":LONGTEXT")
                        {
                            // This matches only the bare field. The bracketed form was handled
                            // above.
                            resultValue = DocumentCreateLongTextAbbreviation.SetLongTextSign(configTreeItem,
                                                                          textRepetitionAreaItem,
                                                                          firstLanguage,
                                                                          secondLanguage) + " ";
                        }
                        // Builds a ":LONGTEXT2[language,type]" field. The type comes from the
                        // short text of the TEXTBAUSTEINART code stored in Option4. With no
                        // Option4, the type part is left empty.
                        if (field.ToUpper() == ":LONGTEXT2")
                        {
                            var option4 = string.Empty;
                            if (textRepetitionAreaItem.Option4 != null && textRepetitionAreaItem.Option4 != string.Empty)
                            {
                                // Option4 is converted with Convert.ToInt32 inside the lookup, so
                                // a non-numeric value throws and reaches the catch. When no
                                // TEXTBAUSTEINART code matches, the short text is null and the
                                // built field ends in ",]".
                                option4 = sysCodes.FirstOrDefault(item => item.DataGroup == "TEXTBAUSTEINART" && item.Code == Convert.ToInt32(textRepetitionAreaItem.Option4))?.ShortText;
                            }
                            var longTextField = ":LONGTEXT2[" + secondLanguage + "," + option4 + "]";
                            // Unlike the ":LONGTEXT2[" branch, this call passes firstLanguage and
                            // secondLanguage in their normal slots, and the field text it passes
                            // was built above instead of taken from the template.
                            resultValue = DocumentCreateLongTextAbbreviation.SetCertainLongTextSign(client,
                                                                                         configTreeItem,
                                                                                         longTextField.Trim(),
                                                                                         textRepetitionAreaItem,
                                                                                         firstLanguage,
                                                                                         secondLanguage,
                                                                                         sysCodes);
                        }
                        #endregion LongText

                        if (field.ToUpper() == ":CRUNCH")
                        {
                            resultValue = keychar;
                        }

                        // Pre-increment: the first appendix field in a document renders "1".
                        if (field.ToUpper() == ":APPENDIX")
                        {
                            NAppendix++;
                            resultValue = NAppendix.ToString();
                        }

                        // ":LONGTEXTPRESERVE[" and ":TEXTPRESERVE[" do not overlap, because the
                        // colon must come directly before TEXTPRESERVE. Only one of these branches
                        // matches.
                        if (field.ToUpper().Contains(":LONGTEXTPRESERVE["))
                        {
                            // The helper receives the trimmed field text with its bracket
                            // arguments, the repetition area item and the sys codes for this item.
                            resultValue = DocumentCreateLongTextAbbreviation.SetLongTextPreserveSign(client,
                                                                                         field.Trim(),
                                                                                         textRepetitionAreaItem,
                                                                                         firstLanguage,
                                                                                         secondLanguage,
                                                                                         sysCodes);
                        }

                        // The begin and end messages bracket the call, so its duration shows on
                        // the client.
                        if (field.ToUpper().Contains(":TEXTPRESERVE["))
                        {
                            DocumentShowMessages.DocGenMessageAll(client, "GetTextPreserve Begin: (" + field.Trim() + ") ");

                            // The preserve helper also takes the proposal and adds the time it
                            // spends in the text control to textControlTimeSpan through ref.
                            resultValue = DocumentSubstitutePreserveLongTextTemplateField.GetTextPreserve(client,
                                                                                        proposal,
                                                                                        field.Trim(),
                                                                                        textRepetitionAreaItem,
                                                                                        firstLanguage,
                                                                                        secondLanguage,
                                                                                        sysCodes,
                                                                                        ref textControlTimeSpan);

                            DocumentShowMessages.DocGenMessageAll(client, "GetTextPreserve End: (" + field.Trim() + ") ");
                        }

                        // ":LONGTEXTPRESERVE2[" never contains ":LONGTEXTPRESERVE[" because the
                        // '2' stands before the bracket. Each field therefore reaches only one of
                        // the two branches.
                        if (field.ToUpper().Contains(":LONGTEXTPRESERVE2["))
                        {
                            resultValue = DocumentCreateLongTextAbbreviation.SetLongTextPreserveSign(client,
                                                                                         field.Trim(),
                                                                                         textRepetitionAreaItem,
                                                                                         secondLanguage,
                                                                                         secondLanguage,
                                                                                         sysCodes);
                        }

                        if (field.ToUpper().Contains(":TEXTPRESERVE2["))
                        {
                            // This second-language variant sends no begin or end message to the
                            // client, unlike the first-language call above.
                            resultValue = DocumentSubstitutePreserveLongTextTemplateField.GetTextPreserve(client,
                                                                                        proposal,
                                                                                        field.Trim(),
                                                                                        textRepetitionAreaItem,
                                                                                        secondLanguage,
                                                                                        secondLanguage,
                                                                                        sysCodes,
                                                                                        ref textControlTimeSpan);
                        }

                        // 25 is the length of ":CalculationResultsField[". Values are shown only
                        // for items at or above the price level (Level <= PriceLevel). Example:
                        // ":CalculationResultsField[Total|#,0]" reads key "Total" with format
                        // "#,0". Without '|', the default shows negatives in parentheses, e.g.
                        // -1234.5 gives "(1,234.50)" under en-US.
                        if (field.ToUpper().Contains(":CALCULATIONRESULTSFIELD[") && field.ToString().IndexOf(']') > 25 && configTreeItem.Value  != null &&
                            configTreeItem.Value.VKField != null && configTreeItem.Value.VKField.Count > 0 && (configTreeItem?.Value?.Level <= DocumentHelperClass.PriceLevel))
                        {
                            // Takes the text after index 25 up to the first ']'. This assumes the
                            // prefix starts at index 0 of field, and a format cannot contain ']'.
                            // Example: ":CalculationResultsField[Total]" has ']' at index 30 and
                            // gives key "Total". The "> 25" test above makes sure the key has at
                            // least one character.
                            var systemMem = field.ToString().Substring(25, field.ToString().IndexOf(']') - 25);
                            var NumberFormatString = "#,0.00;(#,0.00)";
                            // The test is "> 0", not ">= 0", so a '|' at position 0 is treated as
                            // part of the key.
                            if (systemMem.IndexOf("|", StringComparison.Ordinal) > 0)
                            {
                                NumberFormatString = systemMem.Substring(systemMem.IndexOf("|", StringComparison.Ordinal) + 1);
                                systemMem = systemMem.Substring(0, systemMem.IndexOf("|", StringComparison.Ordinal));
                            }
                            if (configTreeItem.Value.VKField.Dictionary.ContainsKey(systemMem))
                            {
                                if (configTreeItem.Value.VKField[systemMem] != null)
                                {
                                    // The number is formatted with the culture named by
                                    // cultureProfile. A name that .NET does not know throws
                                    // CultureNotFoundException, which the catch below reports.
                                    resultValue = configTreeItem.Value.VKField[systemMem].Value.ToString(NumberFormatString, CultureInfo.GetCultureInfo(cultureProfile));
                                }
                            }
                        }

                        // 28 is the length of ":CalculationResultsTxtField[". Text results are
                        // inserted as stored, with no format and no price-level check.
                        if (field.ToUpper().Contains(":CALCULATIONRESULTSTXTFIELD[") && field.ToString().IndexOf(']') > 28 && configTreeItem.Value != null &&
                            configTreeItem.Value.VKTextField != null && configTreeItem.Value.VKTextField.Count > 0)
                        {
                            // The same extraction with offset 28. The "> 28" test above guarantees
                            // a key of at least one character.
                            var systemMem = field.ToString().Substring(28, field.ToString().IndexOf(']') - 28);
                            if (configTreeItem.Value.VKTextField.Dictionary.ContainsKey(systemMem) && configTreeItem.Value.VKTextField[systemMem] != null)
                            {
                                resultValue = configTreeItem.Value.VKTextField[systemMem];
                            }
                        }

                        // 29 is the length of ":RootCalculationResultsField[". The value comes
                        // from the configuration root, not from the current item. The default
                        // "#,#;(#,#)" rounds to whole numbers and renders 0 as an empty string.
                        if (field.ToUpper().Contains(":ROOTCALCULATIONRESULTSFIELD[") && field.ToString().IndexOf(']') > 29)
                        {
                            // Example with the default format under en-US: 1234.6 gives "1,235",
                            // -1234.6 gives "(1,235)", and 0 gives "".
                            var systemMem = field.ToString().Substring(29, field.ToString().IndexOf(']') - 29);
                            var NumberFormatString = "#,#;(#,#)";
                            var Root = proposal.Configuration.ROOT;
                            if (systemMem.IndexOf("|", StringComparison.Ordinal) > 0)
                            {
                                NumberFormatString = systemMem.Substring(systemMem.IndexOf("|", StringComparison.Ordinal) + 1);
                                systemMem = systemMem.Substring(0, systemMem.IndexOf("|", StringComparison.Ordinal));
                            }
                            
                            // The value is read only when the configuration's ROOT is present and
                            // marked IsRoot. Otherwise resultValue keeps what earlier blocks set.
                            if (Root != null && Root.IsRoot && Root.VKField.ContainsKey(systemMem))
                            {
                                if (Root.VKField[systemMem] != null)
                                {
                                    resultValue = Root.VKField[systemMem].Value.ToString(NumberFormatString, CultureInfo.GetCultureInfo(cultureProfile));
                                }
                            }
                        }

                        // 15 is the length of ":PageReference[". The target is wrapped in TP
                        // markers for the later page-number pass. An empty target yields an empty
                        // result and no markers.
                        if (field.ToUpper().Contains(":PAGEREFERENCE["))
                        {
                            var targetPageString = string.Empty;
                            // A ']' at or before index 15 means no target between the brackets, so
                            // the field gives an empty result.
                            if (field.IndexOf(']') > 15)
                            {
                                if (field.Trim().ToUpper().Contains("]]"))
                                {
                                    // Keeps a nested field's own closing bracket. Example:
                                    // ":PageReference[:X[a]]" finds "]]" at index 19, takes 19 + 1
                                    // - 15 = 5 characters from index 15 and gets ":X[a]".
                                    targetPageString = field.Substring(15, field.IndexOf("]]", StringComparison.Ordinal) + 1 - 15);
                                }
                                else
                                {
                                    // Example: ":PageReference[Intro]" has ']' at index 20 and
                                    // gives the target "Intro".
                                    targetPageString = field.Substring(15, field.IndexOf(']') - 15);
                                }

                                var pageReferenceString = targetPageString;

                                // A target that is itself a field (starting with ':') is resolved
                                // first by a recursive call without repetition area items. Its
                                // result becomes the reference key.
                                if (!string.IsNullOrWhiteSpace(targetPageString) && targetPageString.Trim().Substring(0, 1) == ":")
                                {
                                    // The recursive call passes no repetition area item or
                                    // template set item and false for pricePostFix. It shares the
                                    // caller's ref counters, so a new-page field used as a target
                                    // advances the same counters. Errors from it carry the message
                                    // prefix and are rethrown by the outer catch without a second
                                    // report.
                                    pageReferenceString = SubstituteConfigurationFields(client,
                                                                                        targetPageString,
                                                                                        proposal,
                                                                                        configTreeItem,
                                                                                        tx,
                                                                                        null,
                                                                                        null,
                                                                                        headerFooter,
                                                                                        formatString,
                                                                                        false,
                                                                                        firstLanguage,
                                                                                        secondLanguage,
                                                                                        sysCodes,
                                                                                        cultureProfile,
                                                                                        ref newPageCounter,
                                                                                        ref newPageCounterWithCallSign,
                                                                                        ref textControlTimeSpan,
                                                                                        startsFromRepititionArea);
                                }

                                if (!string.IsNullOrEmpty(pageReferenceString))
                                {
                                    resultValue = Targetpagestart + pageReferenceString + Targetpageend;
                                }
                                else
                                {
                                    resultValue = string.Empty;
                                }
                            }
                            else
                            {
                                resultValue = string.Empty;
                            }
                        }
                        #region New Page field
                        // Without a comma, "[n]" counts every call through one shared counter and
                        // emits the new-page marker once that counter reaches n. Below n the
                        // result is left as it was. A non-numeric n parses to 0, so the marker is
                        // emitted on every call.
                        if (field.ToUpper().Contains(":NEWPAGE["))
                        {
                            // Starts as the new-page marker. Below the threshold, the keyed form
                            // replaces it with keychar and the plain form leaves resultValue
                            // unchanged.
                            var valueSearch = NewPage;
                            var searchValue = string.Empty;
                            var beginIndex = field.IndexOf('[');
                            var endIndex = field.IndexOf(']');
                            // The field starts with ':', so a found '[' is always after index 0.
                            // When either bracket is missing, the bracket value stays empty and is
                            // read as a count of 0.
                            if (beginIndex > 0 && endIndex > 0)
                            {
                                searchValue = field.Substring(beginIndex + 1, endIndex - beginIndex - 1);
                            }
                            else
                            {
                                searchValue = string.Empty;
                            }

                            if (searchValue.IndexOf(",", StringComparison.Ordinal) == -1)
                            {
                                var allPages = 0;
                                // A failed parse leaves allPages at 0. Then "newPageCounter >= 0"
                                // is always true and the marker is emitted.
                                int.TryParse(searchValue, out allPages);
                                // The counter belongs to the caller and rises for every plain
                                // NEWPAGE field in any area. Example with "[3]": the counter
                                // reaches 1 and 2 without a marker, and 3 and every later call get
                                // the marker.
                                newPageCounter++;
                                if (newPageCounter >= allPages)
                                {
                                    resultValue = valueSearch;
                                }
                            }
                            else
                            {
                                // With "key,n", each key has its own counter in the dictionary,
                                // which lives across calls through ref. Example "[Pos,3]": the
                                // first two calls give keychar and the third and later give the
                                // new-page marker. A non-numeric n throws in Convert.ToInt32.
                                var searchKeyString = searchValue.Substring(0, searchValue.IndexOf(","));
                                // Everything before the first comma is the key and everything
                                // after it is the threshold. Example: "Pos,3" gives key "Pos" and
                                // threshold 3. A value such as "Pos,3,4" gives "3,4", which throws
                                // in Convert.ToInt32.
                                var inspectedPagesString = Convert.ToInt32(searchValue.Substring(searchValue.IndexOf(",") + 1));

                                var pageCounter = 0;
                                if (newPageCounterWithCallSign.ContainsKey(searchKeyString))
                                {
                                    // Removing and re-adding the entry stores the incremented
                                    // count, so the next call with the same key sees one more.
                                    newPageCounterWithCallSign.TryGetValue(searchKeyString, out pageCounter);
                                    pageCounter++;
                                    newPageCounterWithCallSign.Remove(searchKeyString);
                                    newPageCounterWithCallSign.Add(searchKeyString, pageCounter);

                                    if (pageCounter >= inspectedPagesString)
                                    {
                                        resultValue = valueSearch;
                                    }
                                    else
                                    {
                                        resultValue = keychar;
                                    }
                                }
                                else
                                {
                                    // The first call for a new key starts its count at 1, so with
                                    // a threshold of 1 the first call already gets the new-page
                                    // marker.
                                    pageCounter++;
                                    newPageCounterWithCallSign.Add(searchKeyString, pageCounter);

                                    if (pageCounter >= inspectedPagesString)
                                    {
                                        resultValue = valueSearch;
                                    }
                                    else
                                    {
                                        resultValue = keychar;
                                    }
                                }
                            }
                        }
                        #endregion



                        #endregion
                        break;
                    #endregion
                    #region 2 insert field
                    // Handles Object.Field. The first segment picks the object, and the second is
                    // the field name passed to the lookup helpers.
                    case 2:
                        // Proposal fields are tried in order with the given codes, then the
                        // second-language codes, then the default-language codes. Each fallback
                        // runs only while the result is still null or empty.
                        if (proposal != null && substituteField[0] == "Proposal")
                        {
                            // The null-conditional ToString means a helper result of null leaves
                            // resultValue null, and that triggers the language fallbacks below
                            // just as an empty string does.
                            resultValue = SubstituteProposal.GetProposalField(substituteField[1],
                                                                              proposal,
                                                                              sysCodes,
                                                                              enumSubstitutiveMode,
                                                                              languageOptions)?.ToString();
                            if (string.IsNullOrEmpty(resultValue))
                            {
                                resultValue = SubstituteProposal.GetProposalField(substituteField[1],
                                                                                  proposal,
                                                                                  documentSysCodeSet.SecondLanguage,
                                                                                  enumSubstitutiveMode,
                                                                                  languageOptions)?.ToString();
                            }
                            if (string.IsNullOrEmpty(resultValue))
                            {
                                resultValue = SubstituteProposal.GetProposalField(substituteField[1],
                                                                                  proposal,
                                                                                  documentSysCodeSet.DefaultLanguage,
                                                                                  enumSubstitutiveMode,
                                                                                  languageOptions)?.ToString();
                            }
                        }

                        // The long title is written straight into the text control by the helper,
                        // beside any value returned in resultValue.
                        if (tx?.TextFields != null && proposal != null && substituteField[0] == "Proposal" && substituteField[1] == "LongTitle")
                        {
                            // The collection goes by ref, so the helper can work on the text
                            // control's fields while it inserts the long title.
                            var textFieldCollection = tx.TextFields;
                            _documentSubstituteProposalLongTitleField.InsertProposalLongTitle(client,
                                                                                tx,
                                                                                txField,
                                                                                proposal,
                                                                                ref textFieldCollection,
                                                                                ref textControlTimeSpan);
                        }

                        if (proposal != null && substituteField[0] == "Project")
                        {
                            // Without an InternalProjectID no project field is read, and
                            // resultValue keeps its earlier value.
                            if (proposal.InternalProjectID != null)
                            {
                                // The project is loaded on first use and stored on the proposal,
                                // so later fields of the same proposal reuse it.
                                if (proposal.Project == null)
                                {
                                    // Loads the project by its primary key through the projects
                                    // repository, using startup info from the identity service.
                                    proposal.Project = DataRepository.Repository<IProjectsRepository>(DocumentsDataAccess.IdentityService.ToCoreStartupInfo()).LoadByPrimaryKey(proposal.InternalProjectID.Value);
                                }
                                // Project fields use the same three-step fallback as proposal
                                // fields: the given sys codes, then the second language, then the
                                // default language.
                                resultValue = SubstituteProject.GetProjectField(DocumentsDataAccess.IdentityService,
                                                                                substituteField[1],
                                                                                proposal.Project,
                                                                                sysCodes,
                                                                                enumSubstitutiveMode,
                                                                                languageOptions)?.ToString();
                                if (string.IsNullOrEmpty(resultValue))
                                {
                                    resultValue = SubstituteProject.GetProjectField(DocumentsDataAccess.IdentityService,
                                                                                    substituteField[1],
                                                                                    proposal.Project,
                                                                                    documentSysCodeSet.SecondLanguage,
                                                                                    enumSubstitutiveMode,
                                                                                    languageOptions)?.ToString();
                                }
                                if (string.IsNullOrEmpty(resultValue))
                                {
                                    resultValue = SubstituteProject.GetProjectField(DocumentsDataAccess.IdentityService,
                                                                                    substituteField[1],
                                                                                    proposal.Project,
                                                                                    documentSysCodeSet.DefaultLanguage,
                                                                                    enumSubstitutiveMode,
                                                                                    languageOptions)?.ToString();
                                }

                                // Repeats the "Project" test already made by the enclosing branch.
                                // Only the LongTitle check adds a condition.
                                if (tx?.TextFields != null && substituteField[0] == "Project" && substituteField[1] == "LongTitle")
                                {
                                    var textFieldCollection = tx.TextFields;
                                    _documentSubstituteProjectLongTitleField.InsertProjectLongTitle(client,
                                                                                                     tx,
                                                                                                     txField,
                                                                                                     proposal.Project,
                                                                                                     ref textFieldCollection,
                                                                                                     ref textControlTimeSpan);
                                }
                            }
                        }
                        // "Configuration" and "ConfigurationItem" are exclusive. A
                        // configuration-level field is read from proposal.Configuration, not from
                        // the tree item.
                        if (proposal?.Configuration != null && substituteField[0] == "Configuration")
                        {
                            // A configuration field reads only the sys codes passed in. Unlike
                            // proposal and project fields it has no language fallback.
                            resultValue = SubstituteConfiguration.GetConfigurationField(substituteField[1],
                                                                                        proposal.Configuration,
                                                                                        sysCodes);
                        }
                        else if (configTreeItem?.Value != null && substituteField[0] == "ConfigurationItem")
                        {
                            // The second segment, for example "Description2", decides which of the
                            // three paths below handles the item.
                            var fieldName = substituteField[1];
                            #region config items with second language



                            if (ConfigItemSecondLangugageDescriptions.Contains(fieldName))
                            {
                                // Item and element dictionaries are loaded lazily when missing or
                                // empty, so the second-language lookup below can find entries.
                                if ((configTreeItem?.Value?.Dictionary == null) || (configTreeItem?.Value?.Dictionary.Count == 0))
                                {
                                    // Loads the component dictionary only when it is missing or
                                    // empty. Later calls for the same item find it already filled.
                                    ConfigurationItemHelper.LoadComponentDictionary(configTreeItem.Value,
                                                                                    DocumentsDataAccess.IdentityService.ToCoreStartupInfo());
                                }
                                if ((configTreeItem?.Value?.Element?.Dictionary == null) || (configTreeItem?.Value?.Element?.Dictionary.Count == 0))
                                {
                                    ElementHelper.LoadElementDictionary(configTreeItem.Value.Element,
                                                                        DocumentsDataAccess.IdentityService.ToCoreStartupInfo());
                                }
                                // The item's own second-language description is used first, then
                                // the element's description in that language.
                                var sDescription = configTreeItem?.Value?.Dictionary?.FirstOrDefault(x => x.Language == secondLanguage)?.Description ?? configTreeItem?.Value?.Element?.Dictionary?.FirstOrDefault(x => x.Language == secondLanguage)?.Description;
                                if (string.IsNullOrEmpty(sDescription))
                                {
                                    sDescription = configTreeItem?.Value?.Element?.Dictionary?.FirstOrDefault(x => x.Language == secondLanguage)?.Description;
                                }

                                // Starts from "" so a name that matches none of the cases below,
                                // or an empty description, yields an empty value before the SD
                                // block.
                                resultValue = string.Empty;

                                // Null becomes "", so the emptiness check and
                                // FixRTFIncompatibleCharacters never receive null.
                                sDescription = sDescription ?? string.Empty;

                                if (!string.IsNullOrEmpty(sDescription))
                                {
                                    // Applied to the raw description before expressions are
                                    // resolved. Values that SubstituteDescription inserts
                                    // afterwards do not pass through this helper.
                                    sDescription = DocumentHelperClass.FixRTFIncompatibleCharacters(sDescription);
                                    // This name is compared without case, and the others below by
                                    // exact equality. Since fieldName already passed the
                                    // case-sensitive set test, both compare the same way here.
                                    if (fieldName.Equals("SubstitutedDescriptionWithoutComment2", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        resultValue = SubstituteDescription(proposal,
                                                                            configTreeItem.Value,
                                                                            sDescription,
                                                                            secondLanguage,
                                                                            cultureProfile);
                                        // Everything from the first "//" is treated as a comment
                                        // and cut off, along with the whitespace before it.
                                        resultValue = resultValue.Contains("//") ? resultValue[..resultValue.IndexOf("//", StringComparison.Ordinal)].TrimEnd() : resultValue;
                                    }
                                    else if (fieldName == "SubstitutedDescription2")
                                    {
                                        resultValue = SubstituteDescription(proposal,
                                                                            configTreeItem.Value,
                                                                            sDescription,
                                                                            secondLanguage,
                                                                            cultureProfile);

                                    }
                                    else if (fieldName == "Description2")
                                    {
                                        resultValue = sDescription;
                                    }
                                    else if (fieldName == "SubstitutedDescriptionWithQuantity2")
                                    {
                                        // Starts as null so an item without a quantity passes null
                                        // to FormattedQuantity.
                                        double? lQuantity = null;

                                        if (configTreeItem.Value.Quantity != null)
                                        {
                                            lQuantity = (double)configTreeItem.Value.Quantity;
                                        }

                                        // A DifferingQuantitySource of 1 takes the differing
                                        // quantity instead of the item quantity, even when that
                                        // value is null.
                                        if (configTreeItem.Value.DifferingQuantitySource == 1)
                                        {
                                            lQuantity = configTreeItem.Value.DifferingQuantity;
                                        }

                                        // Resolves attribute expressions of the second-language
                                        // description against this item in secondLanguage.
                                        var substituteDescription = SubstituteDescription(proposal,
                                                                                          configTreeItem.Value,
                                                                                          sDescription,
                                                                                          secondLanguage,
                                                                                          cultureProfile);


                                        // Text elements carry no quantity, so only the substituted
                                        // description is shown. For other elements the quantity is
                                        // placed in front, e.g. "3 " + description.
                                        if (configTreeItem.Value.Element.IsText == true)
                                            resultValue = substituteDescription;
                                        else
                                            resultValue = DocumentHelperClass.FormattedQuantity(lQuantity) + " " + substituteDescription;

                                    }
                                    else if (fieldName == "SubstitutedDescriptionWithQuantityTotalEffective2")
                                    {
                                        var substituteDescription = SubstituteDescription(proposal,
                                                                                          configTreeItem.Value,
                                                                                          sDescription,
                                                                                          secondLanguage,
                                                                                          cultureProfile);

                                        // The quantity total effective is used as stored, and
                                        // DifferingQuantitySource is not checked in this case.
                                        if (configTreeItem.Value.Element.IsText == true)
                                            resultValue = substituteDescription;
                                        else
                                            resultValue = DocumentHelperClass.FormattedQuantity(configTreeItem.Value.QuantityTotalEffective) + " " + substituteDescription;

                                    }
                                }

                                // When descriptions can be specialized, the value is preceded by
                                // an SD block holding field, component, languages, culture and the
                                // value length. Example:
                                // "<|*SD*>ConfigurationItem.Description2|42|de|en|de-CH|5<*SD*|>Hello".
                                // An empty value becomes " " so the block always precedes a value
                                // of length at least 1.
                                if (DocumentsDataAccess.DescriptionCanBeSpecialized == true)
                                {
                                    // Only this second-language path turns an empty value into "
                                    // ". ComputeDescriptionValue keeps an empty value and records
                                    // length 0.
                                    if (string.IsNullOrEmpty(resultValue))
                                    {
                                        resultValue = " ";
                                    }
                                    resultValue = SpecializedDescriptionstart + $"ConfigurationItem.{fieldName}|{configTreeItem.Value.ComponentID}|{firstLanguage}|{secondLanguage}|{cultureProfile}|{resultValue.Length}" + SpecializedDescriptionend + $"{resultValue}";
                                }
                            }
                            else if (ConfigItemFirstLangugageDescriptions.Contains(fieldName))
                            {
                                // First-language names go to ComputeDescriptionValue unchanged. It
                                // does its own dictionary loading, fallbacks and SD block.
                                resultValue = ComputeDescriptionValue(proposal,
                                                                      configTreeItem?.Value,
                                                                      firstLanguage,
                                                                      secondLanguage,
                                                                      cultureProfile,
                                                                      fieldName);
                            }
                            else
                            {
                                // All other item fields use the generic lookup in the first
                                // language. The callback lets the lookup load custom definition
                                // values only when the field needs them.
                                var temp = SubstituteConfigurationItem.GetConfigurationItemField(substituteField[1],
                                                                                          configTreeItem.Value,
                                                                                          documentSysCodeSet.FirstLanguage,
                                                                                          LoadConfigurationItemCustomDefinitionValues,
                                                                                          startsFromRepititionArea,
                                                                                          enumSubstitutiveMode);

                                // A null result becomes "" so the comment cut below can call
                                // Contains.
                                resultValue = temp != null ? temp.ToString() : string.Empty;
                            }

                            #endregion


                            // Cuts from the first "//" for every ConfigurationItem field. It
                            // applies to the whole string, including any SD block in front.
                            resultValue = resultValue.Contains("//") ? resultValue[..resultValue.IndexOf("//")].TrimEnd() : resultValue;
                        }

                        break;
                    #endregion
                    #region greater as 2 insert field
                    // Three or more segments: Object.Sub.Field. Only segments 0 to 2 are read.
                    default:
                        // Three-segment element fields are read from the item's element, for
                        // example "ConfigurationItem.Element.X". The result's ToString is stored
                        // as the value.
                        if (configTreeItem?.Value?.Element != null && substituteField[0] == "ConfigurationItem" && substituteField[1] == "Element")
                        {
                            resultValue = SubstituteElement.GetElementField(substituteField[2],
                                                                            configTreeItem.Value.Element,
                                                                            documentSysCodeSet.FirstLanguage,
                                                                            LoadElementCustomDefinitionValues,
                                                                            out _,
                                                                            enumSubstitutiveMode,
                                                                            startsFromRepititionArea)
                                                      .ToString();
                        }
                        // Reads the third segment from the differing quantity item instead of the
                        // current item, using the same lookup and callback as the two-segment item
                        // fields.
                        if ((configTreeItem?.Value?.DifferingQuantityItem != null) && substituteField[0] == "ConfigurationItem" && substituteField[1] == "DifferingQuantityItem")
                        {
                            resultValue = SubstituteConfigurationItem.GetConfigurationItemField(substituteField[2],
                                                                                     configTreeItem.Value.DifferingQuantityItem,
                                                                                     documentSysCodeSet.FirstLanguage,
                                                                                     LoadConfigurationItemCustomDefinitionValues,
                                                                                     startsFromRepititionArea,
                                                                                     enumSubstitutiveMode)
                                                                               .ToString();
                        }

                        #region Proposal Project
                        // Same three-step language fallback as the two-segment proposal fields,
                        // with the Unicode address flags passed through.
                        if (substituteField[0] == "Proposal")
                        {
                            // Passes the second and third segments as object and field, together
                            // with the Unicode address flags read from
                            // DocumentGeneratorRepresentUniCodeAdress.
                            resultValue = SubstituteProposal.GetProposalSubField(substituteField[1],
                                                                                 substituteField[2],
                                                                                 proposal,
                                                                                 documentSysCodeSet.FirstLanguage,
                                                                                 enumSubstitutiveMode,
                                                                                 DocumentGeneratorRepresentUniCodeAdress.IsUniCodeSupplierModeCommandEnabled,
                                                                                 DocumentGeneratorRepresentUniCodeAdress.IsUniCodeCustomerModeCommandEnabled,
                                                                                 languageOptions);
                            if (string.IsNullOrEmpty(resultValue))
                            {
                                resultValue = SubstituteProposal.GetProposalSubField(substituteField[1],
                                                                                     substituteField[2],
                                                                                     proposal,
                                                                                     documentSysCodeSet.SecondLanguage,
                                                                                     enumSubstitutiveMode,
                                                                                     DocumentGeneratorRepresentUniCodeAdress.IsUniCodeSupplierModeCommandEnabled,
                                                                                     DocumentGeneratorRepresentUniCodeAdress.IsUniCodeCustomerModeCommandEnabled,
                                                                                     languageOptions);
                            }
                            if (string.IsNullOrEmpty(resultValue))
                            {
                                resultValue = SubstituteProposal.GetProposalSubField(substituteField[1],
                                                                                     substituteField[2],
                                                                                     proposal,
                                                                                     documentSysCodeSet.DefaultLanguage,
                                                                                     enumSubstitutiveMode,
                                                                                     DocumentGeneratorRepresentUniCodeAdress.IsUniCodeSupplierModeCommandEnabled,
                                                                                     DocumentGeneratorRepresentUniCodeAdress.IsUniCodeCustomerModeCommandEnabled,
                                                                                     languageOptions);
                            }
                        }
                        // Unlike the two-segment branch, this one has no proposal null check
                        // before it reads proposal.Project.
                        if (substituteField[0] == "Project")
                        {
                            // This branch expects InternalProjectID to be set whenever the project
                            // is not yet loaded, because .Value is read without a check.
                            if (proposal.Project == null)
                            {
                                proposal.Project = DataRepository.Repository<IProjectsRepository>(DocumentsDataAccess.IdentityService.ToCoreStartupInfo()).LoadByPrimaryKey(proposal.InternalProjectID.Value);
                            }
                            // The whole segment array goes to the helper, not single segments, so
                            // the helper reads the sub-object and field names itself.
                            resultValue = SubstituteProject.GetProjectSubField(DocumentsDataAccess.IdentityService,
                                                                               substituteField,
                                                                               proposal,
                                                                               documentSysCodeSet.FirstLanguage,
                                                                               enumSubstitutiveMode);
                            if (string.IsNullOrEmpty(resultValue))
                            {
                                resultValue = SubstituteProject.GetProjectSubField(DocumentsDataAccess.IdentityService,
                                                                                   substituteField,
                                                                                   proposal,
                                                                                   documentSysCodeSet.SecondLanguage,
                                                                                   enumSubstitutiveMode);
                            }
                            if (string.IsNullOrEmpty(resultValue))
                            {
                                resultValue = SubstituteProject.GetProjectSubField(DocumentsDataAccess.IdentityService,
                                                                                   substituteField,
                                                                                   proposal,
                                                                                   documentSysCodeSet.DefaultLanguage,
                                                                                   enumSubstitutiveMode);
                            }
                        }
                        #endregion
                        break;
                        #endregion
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Messages that already carry the prefix are rethrown unchanged, so nested calls
                // (such as page-reference recursion) report to the client only once. The original
                // exception is always rethrown. messageError is only shown, never attached.
                if (ex.Message.Contains("ERROR in Methode"))
                {
                    // The bare throw keeps the original stack trace of an error that an inner call
                    // has already reported.
                    throw;
                }

                // Adds the ElementID of the current item, which is blank when there is no item, in
                // front of the original message.
                var messageError = $"ERROR in Methode SubstituteConfigurationFields (ElementID: {configTreeItem?.Value?.ElementID}){Environment.NewLine}" + ex.Message;
                if (client != null)
                {
                    // Without a client the message is only built, and the exception still
                    // propagates.
                    DocumentShowMessages.DocGenMessageUserGenerate(client, messageError);
                }
                throw;
            }

            // Can be "", a plain value, or a marker string for the later document pass, depending
            // on the branch that ran last.
            return resultValue;
        }

        /// <summary>
        /// Computes first-language description fields and sub-description fields. The "2" variants
        /// come in with the suffix removed, so the same branches cover both. Returns "" for a null
        /// item without adding an SD block.
        /// </summary>
        private string ComputeDescriptionValue(Proposal? proposal,
                                               ConfigurationItem? configItem,
                                               string firstLanguage,
                                               string secondLanguage,
                                               string cultureProfile,
                                               string fieldName)
        {
            if (configItem == null)
            {
                return "";
            }

            // Example: "SubstitutedSubDescription2" becomes "SubstitutedSubDescription". The
            // comparisons below and the SD block then use the name without the "2".
            if (fieldName.EndsWith("2"))
            {
                fieldName = fieldName[..(fieldName.Length - 1)];
            }

            // Lazy load: the item dictionary is fetched only when it is missing or empty, so
            // repeated fields for one item query once.
            if ((configItem.Dictionary == null) || (configItem.Dictionary.Count == 0))
            {
                ConfigurationItemHelper.LoadComponentDictionary(configItem,
                                                                DocumentsDataAccess.IdentityService.ToCoreStartupInfo());
            }

            // Element descriptions are loaded the same way, so the element fallbacks below have
            // data to search.
            if ((configItem.Element?.Dictionary == null) || (configItem.Element.Dictionary.Count == 0))
            {
                ElementHelper.LoadElementDictionary(configItem.Element,
                                                    DocumentsDataAccess.IdentityService.ToCoreStartupInfo());
            }
            // The description is looked up in this order: the item in firstLanguage, the element
            // in firstLanguage, then the element in secondLanguage.
            var description = configItem.Dictionary?.FirstOrDefault(x => x.Language == firstLanguage)?.Description;
            if (string.IsNullOrEmpty(description))
            {
                description = configItem.Element?.Dictionary?.FirstOrDefault(x => x.Language == firstLanguage)?.Description;
            }
            if (string.IsNullOrEmpty(description))
            {
                description = configItem.Element?.Dictionary?.FirstOrDefault(x => x.Language == secondLanguage)?.Description;
            }

            var resultValue = string.Empty;

            // Null becomes "" so FixRTFIncompatibleCharacters always gets a string.
            description ??= string.Empty;

            // Runs before any expression substitution, so attribute values inserted later are not
            // passed through it.
            description = DocumentHelperClass.FixRTFIncompatibleCharacters(description);
            if (!string.IsNullOrEmpty(description))
            {
                // Matches both the description and the sub-description spelling, so one branch
                // serves the plain and the sub-field forms.
                if (fieldName.Equals("SubstitutedDescriptionWithoutComment", StringComparison.InvariantCultureIgnoreCase)
                    || fieldName.Equals("SubstitutedSubDescriptionWithoutComment", StringComparison.InvariantCultureIgnoreCase))
                {
                    resultValue = SubstituteDescription(proposal,
                                                        configItem,
                                                        description,
                                                        firstLanguage,
                                                        cultureProfile);
                    // Example: "Valve DN50 // internal" becomes "Valve DN50". The text from the
                    // first "//" and the spaces before it are removed after substitution.
                    resultValue = resultValue.Contains("//") ? resultValue[..resultValue.IndexOf("//", StringComparison.Ordinal)].TrimEnd() : resultValue;
                }
                else if (fieldName.Equals("SubstitutedDescription", StringComparison.InvariantCultureIgnoreCase) || fieldName.Equals("SubstitutedSubDescription", StringComparison.InvariantCultureIgnoreCase))
                {
                    resultValue = SubstituteDescription(proposal,
                                                        configItem,
                                                        description,
                                                        firstLanguage,
                                                        cultureProfile);

                }
                else if (fieldName.Equals("Description") || fieldName.Equals("SubDescription"))
                {
                    resultValue = description;
                }
                else if (fieldName.Equals("SubstitutedDescriptionWithQuantity") || fieldName.Equals("SubstitutedSubDescriptionWithQuantity"))
                {
                    // Null unless the item has a quantity, so FormattedQuantity receives null for
                    // items without one.
                    double? quantity = null;

                    if (configItem.Quantity != null)
                    {
                        quantity = (double)configItem.Quantity;
                    }

                    // As in the second-language branch, source 1 replaces the item quantity with
                    // the differing quantity.
                    if (configItem.DifferingQuantitySource == 1)
                    {
                        quantity = configItem.DifferingQuantity;
                    }

                    // The quantity is chosen first and the description is substituted after, and
                    // only the text element check decides whether the quantity is shown.
                    var substituteDescription = SubstituteDescription(proposal,
                        configItem,
                        description,
                        firstLanguage,
                        cultureProfile);


                    // An item without an element counts as not text here, so it gets the quantity
                    // prefix.
                    if (configItem.Element?.IsText == true)
                        resultValue = substituteDescription;
                    else
                        resultValue = DocumentHelperClass.FormattedQuantity(quantity) + " " + substituteDescription;

                }
                else if (fieldName.Equals("SubstitutedDescriptionWithQuantityTotalEffective") || fieldName.Equals("SubstitutedSubDescriptionWithQuantityTotalEffective"))
                {
                    var substituteDescription = SubstituteDescription(proposal,
                                                                      configItem,
                                                                      description,
                                                                      firstLanguage,
                                                                      cultureProfile);
                    // Uses the quantity total effective directly. DifferingQuantitySource plays no
                    // part in this variant.
                    if (configItem.Element?.IsText == true)
                        resultValue = substituteDescription;
                    else
                        resultValue = DocumentHelperClass.FormattedQuantity(configItem.QuantityTotalEffective) + " " + substituteDescription;
                }
            }

            // Builds the same SD block as the second-language branch, except that an empty value
            // stays empty. The block then records length 0.
            if (DocumentsDataAccess.DescriptionCanBeSpecialized != true)
            {
                return resultValue;
            }

            // fieldName has already lost any trailing "2". Example: "SubstitutedSubDescription2"
            // gives "ConfigurationItem.SubstitutedSubDescription" with secondLanguage in both
            // language slots.
            resultValue = SpecializedDescriptionstart + $"ConfigurationItem.{fieldName}|{configItem.ComponentID}|{firstLanguage}|{secondLanguage}|{cultureProfile}|{resultValue.Length}" + SpecializedDescriptionend + $"{resultValue}";
            return resultValue;
        }

        /// <summary>
        /// Passed as a callback so custom definition values are loaded only when a field needs
        /// them.
        /// </summary>
        private void LoadElementCustomDefinitionValues(Element element)
        {
            // The elements repository is fetched for each call with startup info from the identity
            // service, and it fills the given element in place.
            DataRepository.Repository<IElementsRepository>(DocumentsDataAccess.IdentityService.ToCoreStartupInfo()).LoadCustomDefinitionValues(element);
        }

        /// <summary>
        /// Passed as a callback so custom definition values are loaded only when a field needs
        /// them.
        /// </summary>
        private void LoadConfigurationItemCustomDefinitionValues(ConfigurationItem configurationItem)
        {
            // The configuration repository is fetched the same way and fills the given item in
            // place.
            DataRepository.Repository<IConfigurationRepository>(DocumentsDataAccess.IdentityService.ToCoreStartupInfo()).LoadCustomDefinitionValues(configurationItem);
        }

        /// <summary>
        /// Replaces the attribute expressions enclosed in &lt;| |&gt; within the description by their values.
        /// </summary>
        public string SubstituteDescription(Proposal? proposal,
                                            ConfigurationItem configurationItem,
                                            string description,
                                            string language,
                                            string culture)
        {
            // Only the first "<|" and the first "|>" are handled per pass. The loop at the end
            // repeats the call for any further expressions. Example: "Length <|Len|> mm" with Len
            // = 250 gives "Length 250 mm".
            if (!string.IsNullOrEmpty(description) && description.Contains("<|") && description.Contains("|>"))
            {
                // Example "Length <|Len|> mm": the text before the first "<|" is "Length ".
                var longTextBefore = description[..description.IndexOf("<|", StringComparison.Ordinal)];

                var indexBeginSearchString = description.IndexOf("<|", StringComparison.Ordinal);
                var indexEndSearchString = description.IndexOf("|>", StringComparison.Ordinal);

                // The expression is the text between the delimiters, "Len" in the example, without
                // the two delimiter characters on either side.
                var longTextComputedExpression = description.Substring(indexBeginSearchString + 2, indexEndSearchString - (indexBeginSearchString + 2));

                // The parser returns an object with Successful and Value. On success Value carries
                // the configurator, attribute, output mode and short-text flag that are used
                // below.
                var expressionResult = AttributeExpressionParser.Parse(longTextComputedExpression);

                // An expression that does not parse leaves the whole description unchanged. The
                // loop below then stops because nothing changed.
                if (!expressionResult.Successful)
                {
                    return description;
                }

                var expression = expressionResult.Value;

                // The text after "|>", " mm" in the example, is joined back after the resolved
                // value.
                var longTextAfter = description.Substring(indexEndSearchString + 2);

                ConfigurationItem? otherConfigurationItem = null;
                // An expression naming a configurator resolves against the first item in the
                // configuration built by that configurator, not against the current item.
                if (!string.IsNullOrEmpty(expression.Configurator))
                {
                    // Searches the configuration's InDepth sequence for the first item with a
                    // configurator of that name. When none is found, the current item is used.
                    otherConfigurationItem = proposal?.Configuration?.InDepth.FirstOrDefault(item => item.HasConfigurator && item.ConfiguratorVersionItem?.ConfiguratorItem?.Name == expression.Configurator);
                }

                // The full expression text, not only the attribute name, goes to
                // FindInheritedValue, together with the language and the units conversion from the
                // sys-code service. On success result holds the value and globalAttribute holds
                // its data type and units.
                if (((otherConfigurationItem != null ? new AttributeInheritance(DocumentsDataAccess.IdentityService, otherConfigurationItem) : new AttributeInheritance(DocumentsDataAccess.IdentityService, configurationItem)).FindInheritedValue(longTextComputedExpression, out var result, false, language, out var globalAttribute, DocumentsDataAccess.SysCodesService.GetUnitsConversion())))
                {
                    // Numbers of type "R" are converted to the target culture with up to 8
                    // decimals. Example: "2.50" gives "2.5". Zero uses "#.########", which renders
                    // 0 as an empty string.
                    if (globalAttribute.DataType == "R")
                    {
                        // For type "R" the attribute's ResultValue replaces the inherited result
                        // before it is converted to local format.
                        result = globalAttribute.ResultValue;
                        var resultNumber = 0.0;
                        result = ExpressionSubstituter.ConvertToLocalFormat(result);
                        if (result != null && !string.IsNullOrEmpty(result))
                        {
                            resultNumber = Convert.ToDouble(result);
                        }

                        var culture1 = CultureInfo.GetCultureInfo(culture);
                        // Example under de-DE: 2.5 gives "2,5", and 1/3 gives "0,33333333" because
                        // of the eight-digit limit.
                        result = resultNumber.ToString(resultNumber != 0 ? "0.########" : "#.########", culture1);
                    }

                    // Text values in yyyyMMdd form are shown as dates when the expression has an
                    // output mode. "TOSHORTTEXT" gives the short pattern ("d"); any other mode
                    // gives the long pattern ("D").
                    if (result != null && (globalAttribute.DataType == "T" && expression.OutputMode != null && DateTime.TryParseExact(result, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)))
                    {
                        // Any output mode other than TOSHORTTEXT, in any case, gives the long date
                        // pattern.
                        var formatType = expression.OutputMode.Equals("TOSHORTTEXT", StringComparison.InvariantCultureIgnoreCase) ? "d" : "D";
                        result = date.ToString(formatType, CultureInfo.GetCultureInfo(culture));
                    }

                    // Integer values of attributes with a unit are treated as unit codes and
                    // replaced by their text. Unit takes precedence over Unit2.
                    if (globalAttribute.Unit != null || globalAttribute.Unit2 != null)
                    {
                        // Only whole-number results are converted. A decimal or text value keeps
                        // its form even when the attribute has a unit.
                        if (int.TryParse(result, out var number))
                        {
                            var systemGroup = globalAttribute.Unit != null ? "MENGENEINHEIT" : "MENGENEINHEIT2";
                            // Uses the sys codes of the description's language and the
                            // expression's short-text flag. Example: result "3" with Unit set
                            // becomes the text of code 3 in MENGENEINHEIT.
                            result = SubstituteFromSysCodes.SubstituteCodeFromSysCodes(number, DocumentsDataAccess.SysCodesForLanguage(language), systemGroup, expression.ToShortText, language);
                        }
                    }

                    // The resolved value replaces only the first expression. Later ones are left
                    // for the loop below.
                    description = longTextBefore + result + longTextAfter;
                }
                else
                {
                    // Used when no inherited value is found. Local attributes of the item are
                    // loaded lazily, together with their definitions, so they can be matched by
                    // attribute name.
                    if (configurationItem.LocalAttributes == null)
                    {
                        // Loads the local attributes into the item only when none are attached
                        // yet. Later calls for the same item reuse them.
                        DataRepository.Repository<ILocalAttributesRepository>(DocumentsDataAccess.IdentityService.ToCoreStartupInfo()).LoadLocalAttributesToConfigurationitem(configurationItem);
                    }

                    var resultValue = string.Empty;
                    LocalAttribute? localAttribute = null;

                    if (configurationItem.LocalAttributes != null)
                    {
                        // Every local attribute without a definition gets one loaded by
                        // LocalAttributeID, so the name match below can read AttributeName.
                        foreach (var configAttribute in (System.Collections.Generic.IEnumerable<LocalAttribute>)configurationItem.LocalAttributes)
                        {
                            if (configAttribute.AttributeDefinitionItem == null)
                            {
                                configAttribute.AttributeDefinitionItem =
                                    DataRepository.Repository<IAttributeDefinitionsRepository>(DocumentsDataAccess.IdentityService.ToCoreStartupInfo()).LoadByPrimaryKey(configAttribute.LocalAttributeID.Value);
                            }
                        }
                        // The first local attribute whose definition name equals the expression's
                        // attribute wins.
                        localAttribute = configurationItem.LocalAttributes.FirstOrDefault(x => x.AttributeDefinitionItem.AttributeName == expression.Attribute);
                    }

                    // Element attribute definition values are used only when no local attribute
                    // matched.
                    if (localAttribute == null && configurationItem.Element != null)
                    {
                        if (configurationItem.Element?.AttributeDefinitionValues == null)
                        {
                            ElementHelper.LoadAttributeDefinitionValues(configurationItem.Element, DocumentsDataAccess.IdentityService.ToCoreStartupInfo());
                        }

                        if (configurationItem.Element?.AttributeDefinitionValues != null)
                        {
                            var attributeDefinitionValueItem =
                                configurationItem.Element?.AttributeDefinitionValues.FirstOrDefault(x => x.AttributeDefinitionItem?.AttributeName == expression.Attribute);
                            if (attributeDefinitionValueItem != null)
                            {
                                // Takes the value of the first element attribute definition with
                                // the same name. When none matches, resultValue stays "".
                                resultValue = attributeDefinitionValueItem.Value;
                            }
                        }
                    }
                    else
                    {
                        // Reached when a local attribute matched, or when no element exists. In
                        // the second case the value is null and the expression is removed below.
                        resultValue = localAttribute?.AttributeValue;
                    }
                    // When nothing is found, the expression and its delimiters are removed, so the
                    // text closes up around the gap.
                    if (!string.IsNullOrEmpty(resultValue))
                    {
                        description = longTextBefore + resultValue + longTextAfter;
                    }
                    else
                    {
                        description = longTextBefore + longTextAfter;
                    }

                }

                // Resolves any remaining expressions one at a time. The loop stops when a pass
                // changes nothing, so an expression that cannot be resolved cannot cause endless
                // repetition.
                while (description.Contains("<|") && description.Contains("|>"))
                {
                    // Each recursive call resolves one more expression and then runs this loop
                    // itself, so a single outer call works through every expression in turn.
                    var substitutedDescription = SubstituteDescription(proposal, configurationItem, description, language, culture);
                    if (substitutedDescription == description)
                    {
                        break;
                    }
                    description = substitutedDescription;
                }
            }

            // Unicode characters are converted to plain form before the result goes into the
            // document. Trailing whitespace is trimmed.
            if (DocumentHelperClass.ContainsUnicodeCharacter(description))
            {
                // The false argument is passed straight to the converter. This runs on every
                // description, whether or not it contained expressions.
                description = DocumentHelperClass.UniCodeToPlain(description, false);
            }

            // Trailing whitespace is trimmed, so callers and the comparison in the loop above see
            // trimmed text.
            return description?.TrimEnd();
        }
    }
}
