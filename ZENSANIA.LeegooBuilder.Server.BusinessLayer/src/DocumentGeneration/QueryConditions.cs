/*
 * Evaluates conditional placeholders in repetition areas of generated documents, picks the
 * then-text or else-text, and fills in the ':' fields of the chosen text. A condition is split
 * into first argument, operator, second argument, then-text and else-text by four
 * ParseQueryConditionsHelperClass steps that share one running counter. QueryCondition keeps those
 * parse results in four per-instance caches and tests the condition according to the
 * repetition-area type. It resolves an escaped nested block recursively and then lets
 * FoundSubstituteFieldInQueryCondition replace each field with a value from the substituter for
 * that area type. SolveRepetitionAreaQueryCondition parses the same syntax into a tree of nodes
 * tagged with flags and text positions, and ParseQueryCondition returns a single parse as a
 * Result. The constructor has to run before any evaluation, because it loads the field syntax
 * table that every condition is normalized with.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.DocumentGenerator;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution.Helpers;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using TXTextControl;
using Element = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.Element;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Elements;
using ICheckSubstitutionFieldSyntax = ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution.ICheckSubstitutionFieldSyntax;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    /// <summary>
    /// One instance keeps its parse caches and substituters for its whole lifetime, so reusing it
    /// across placeholders avoids parsing the same condition text twice; nothing is ever removed
    /// from the caches.
    /// </summary>
    public class QueryConditions
    {
        /// <summary>
        /// Set again at the start of every CheckQueryConditions call and read later in that same
        /// call by the ConfigurationItem and Element field lookups, so its value always belongs to
        /// the current call's first language.
        /// </summary>
        private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.SysCodes SysCodesFirstLanguage { get; set; }
        /// <summary>
        /// Used only by the HASLONGTEXT family of tests in CheckQueryConditions.
        /// </summary>
        private readonly DocumentTextQueryConditions _docTextQueryConditions = new DocumentTextQueryConditions();
        /// <summary>
        /// Marker returned in place of a ":CRUNCH" branch.
        /// </summary>
        private const string Keychar = "<*D*>";
        /// <summary>
        /// Normalizes the first argument with FieldSyntaxCheckMethode before any prefix is
        /// compared, both in CheckQueryConditions and in CheckQueryConditionsAttribute.
        /// </summary>
        private readonly ICheckSubstitutionFieldSyntax _checkSubstitutionFieldSyntax;
        /// <summary>
        /// Value source for ':' fields when the repetition area has Type 2; it receives the same
        /// syntax checker and data access as this class.
        /// </summary>
        private readonly DocumentSubstituteFieldsForRepetitionAreaType_Configuration _documentSubstituteFieldsForRepetitionAreaTypeConfiguration;
        /// <summary>
        /// Value source for ':' fields when the repetition area has Type 3.
        /// </summary>
        private readonly DocumentSubStituteFieldsForRepetitionAreaType_TableOfContent _documentSubStituteFieldsForRepetitionAreaTypeTableOfContent;
        /// <summary>
        /// Value source for ':' fields when the repetition area has Type 1; it is called once per
        /// global attribute of the item.
        /// </summary>
        private readonly DocumentSubstituteFieldsForRepetitionAreaType_Attribute _documentSubStituteFieldsForRepetitionAreaTypeAttribute;
        /// <summary>
        /// Cache for the first parse step, keyed by the inner condition text. It stores Arg1 and
        /// the counter after that step; the other properties of the stored ArgumentClass stay
        /// unset.
        /// </summary>
        private readonly Dictionary<string, ArgumentClass> _parseArgumentDictionary;
        /// <summary>
        /// Cache for the operator step; it stores Op, Arg2 and the counter as it stood after the
        /// operator was read.
        /// </summary>
        private readonly Dictionary<string, ArgumentClass> _parseArgument2AndOperandDictionary;
        /// <summary>
        /// Cache for the then-text step; its counter already includes the extra step taken when
        /// there is neither operator nor second argument.
        /// </summary>
        private readonly Dictionary<string, ArgumentClass> _parseIfConditionDictionary;
        /// <summary>
        /// Cache for the else-text step; its counter is the final position after the whole
        /// condition has been read.
        /// </summary>
        private readonly Dictionary<string, ArgumentClass> _parseElseConditionDictionary;
        /// <summary>
        /// Suffixes that change how a value is spelled; they do not add a level to the field path.
        /// </summary>
        private readonly string[] _advancedQueryFields = { "ToLongSpell", "ToShortSpell" };
        /// <summary>
        /// Needed by the two Load...CustomDefinitionValues callbacks, which reach repositories
        /// through its IdentityService.
        /// </summary>
        private readonly DocumentsDataAccess _documentsDataAccess;

        /// <summary>
        /// Both arguments are used immediately, by the substituters and by the syntax-table load,
        /// so neither can be null.
        /// </summary>
        public QueryConditions(ICheckSubstitutionFieldSyntax checkSubstitutionFieldSyntax, DocumentsDataAccess documentsDataAccess)
        {
            // The three substituters share the given data access; only the configuration
            // substituter also receives the syntax checker.
            _documentSubStituteFieldsForRepetitionAreaTypeTableOfContent = new DocumentSubStituteFieldsForRepetitionAreaType_TableOfContent(documentsDataAccess);
            _documentSubStituteFieldsForRepetitionAreaTypeAttribute = new DocumentSubstituteFieldsForRepetitionAreaType_Attribute(documentsDataAccess);
            _documentSubstituteFieldsForRepetitionAreaTypeConfiguration = new DocumentSubstituteFieldsForRepetitionAreaType_Configuration(checkSubstitutionFieldSyntax, documentsDataAccess);
            // The four caches start empty and are filled by QueryCondition on the first sight of
            // each condition text.
            _parseArgumentDictionary = new Dictionary<string, ArgumentClass>();
            _parseArgument2AndOperandDictionary = new Dictionary<string, ArgumentClass>();
            _parseIfConditionDictionary = new Dictionary<string, ArgumentClass>();
            _parseElseConditionDictionary = new Dictionary<string, ArgumentClass>();

            _checkSubstitutionFieldSyntax = checkSubstitutionFieldSyntax;
            _documentsDataAccess = documentsDataAccess;
            // The syntax check table is loaded once here, before any condition is normalized with
            // FieldSyntaxCheckMethode.
            checkSubstitutionFieldSyntax.LoadFieldSyntaxCheck();
        }

        /// <summary>
        /// Builds a tree from a "{cond;then;else}" text. The root gets the flag ifQuery, plain
        /// then-text gets 2, plain else-text 3, nested then-blocks 5 and nested else-blocks 6.
        /// Start and end positions are offsets into completeQueryString, measured with
        /// RealTextControlStringLength.
        /// </summary>
        public static DocumentQueryConditionsClass SolveRepetitionAreaQueryCondition(string condition, out string errorMessage, string completeQueryString,
                       int searchPosition, int ifQuery)
        {
            // Character sets handed to the parse helpers: both holds all comparison characters,
            // only holds the two angle brackets, and compare holds '=' and '>'.
            var both = new[] { '<', '>', '=' };
            var only = new[] { '<', '>' };
            var compare = new[] { '=', '>' };
            // Adds ';' to the comparison characters, so the first argument ends at the first
            // operator character or at the first separator.
            var parseDivider = new[] { '<', '>', '=', ';' };

            // Appends a plain then-child and stamps it with flag 2, its parent and a position span
            // whose length is the length of the child's text. Example: startPos 10 and text "abc"
            // give the span 10 to 13.
            void AddThenCase(DocumentQueryConditionsClass baseQuery,
                DocumentQueryConditionsClass branch,
                int startPos)
            {
                baseQuery.ThenCase.Add(branch);
                if (baseQuery.ThenCase.Count > 0)
                    baseQuery.ThenCase[baseQuery.ThenCase.Count - 1].Flag = 2;
                if (baseQuery.ThenCase.Count > 0)
                    baseQuery.ThenCase[baseQuery.ThenCase.Count - 1].Parent = baseQuery;
                if (baseQuery.ThenCase.Count > 0)
                    baseQuery.ThenCase[baseQuery.ThenCase.Count - 1].Startposition = startPos;
                if (baseQuery.ThenCase.Count > 0)
                    baseQuery.ThenCase[baseQuery.ThenCase.Count - 1].Endposition = startPos + ParseQueryConditionsHelperClass.RealTextControlStringLength(branch.Conditions);
            }

            // Else-side twin of AddThenCase: the child gets flag 3, the parent link, and a span
            // that begins at startPos and is as long as the child's text.
            void AddElseCase(DocumentQueryConditionsClass baseQuery,
                DocumentQueryConditionsClass branch,
                int startPos)
            {
                baseQuery.ElseCase.Add(branch);
                if (baseQuery.ElseCase.Count > 0)
                    baseQuery.ElseCase[baseQuery.ElseCase.Count - 1].Flag = 3;
                if (baseQuery.ElseCase.Count > 0)
                    baseQuery.ElseCase[baseQuery.ElseCase.Count - 1].Parent = baseQuery;
                if (baseQuery.ElseCase.Count > 0)
                    baseQuery.ElseCase[baseQuery.ElseCase.Count - 1].Startposition = startPos;
                if (baseQuery.ElseCase.Count > 0)
                    baseQuery.ElseCase[baseQuery.ElseCase.Count - 1].Endposition = startPos + ParseQueryConditionsHelperClass.RealTextControlStringLength(branch.Conditions);
            }

            // Absolute offset of this condition inside the whole text, searched from
            // searchPosition onward with ordinal comparison. If the text is not found it is -1,
            // and every position derived below uses -1 as its base.
            var intelligentBaseFlag_4 = completeQueryString.IndexOf(condition, searchPosition, StringComparison.Ordinal);

            if (string.IsNullOrEmpty(condition))
                if (condition.Substring(0, 1) == "{" || condition.Substring(0, 1) == ";")
                    intelligentBaseFlag_4 += 1;

            // Every recursive call below receives this offset, so a nested block is searched for
            // from the start of its parent onward.
            searchPosition = intelligentBaseFlag_4;
            // The root node gets its own empty then-list and else-list before any child is added.
            var baseQuery0 = new DocumentQueryConditionsClass();
            var bastThenCaseList = new List<DocumentQueryConditionsClass>();
            var bastElseCaseList = new List<DocumentQueryConditionsClass>();
            baseQuery0.ThenCase = bastThenCaseList;
            baseQuery0.ElseCase = bastElseCaseList;

            // Removes the outer braces after trimming; the condition must be at least two
            // characters long after trimming.
            var noClosing = condition.Trim().Substring(1, condition.Trim().Length - 2);

            // counter is shared by the four parse calls below; each one continues where the one
            // before it stopped.
            var argument1 = "";
            var op = "";
            var argument2 = "";
            var restThenCase = "";
            var restElseCase = "";
            var thenCaseStart = 0;
            var elseCaseStart = 0;
            var counter = 0;

            // Reads the first argument from noClosing up to the first character in parseDivider
            // and moves counter past it.
            ParseQueryConditionsHelperClass.ParseArgument1(noClosing, ref argument1, ref counter, parseDivider);

            // Reads the operator and the second argument, starting where the first argument ended.
            ParseQueryConditionsHelperClass.ParseArgument2AndOperand(noClosing, ref op, ref argument2, ref counter, both, only, compare);

            // The operator and the arguments are joined with no separator. Example: if the helpers
            // return "LEVEL", "=" and "2", Conditions is "LEVEL=2".
            baseQuery0.Conditions = argument1 + op + argument2;
            // The caller supplies the flag for this node; the recursive calls below pass 5 for
            // then-blocks and 6 for else-blocks.
            baseQuery0.Flag = ifQuery;
            baseQuery0.Parent = null;
            // The counter points past the parsed condition, so its length is subtracted to get
            // where it starts.
            baseQuery0.Startposition = intelligentBaseFlag_4 + counter - ParseQueryConditionsHelperClass.RealTextControlStringLength(baseQuery0.Conditions);
            // The end is measured with the length of the whole condition text, braces included,
            // not with the length of the parsed condition.
            baseQuery0.Endposition = baseQuery0.Startposition + ParseQueryConditionsHelperClass.RealTextControlStringLength(condition);

            // The estimate may land on a '{' or ';' separator; EstimateStartPosition moves it
            // forward past them.
            baseQuery0.Startposition = EstimateStartPosition(completeQueryString, baseQuery0.Conditions, baseQuery0.Startposition);

            // Reads the then-text after the condition, again moving the shared counter forward.
            ParseQueryConditionsHelperClass.ParseIfCondition(noClosing, ref restThenCase, ref counter);
            // counter now points past the then-text, so subtracting the length of that text gives
            // where it begins inside noClosing, and adding the base offset makes that position
            // absolute.
            thenCaseStart = intelligentBaseFlag_4 + (counter - ParseQueryConditionsHelperClass.RealTextControlStringLength(restThenCase));
            thenCaseStart = EstimateStartPosition(completeQueryString, restThenCase, thenCaseStart);

            // The else-text follows the then-text; its start is derived the same way from the
            // counter.
            ParseQueryConditionsHelperClass.ParseElseCondition(noClosing, ref restElseCase, ref counter);
            elseCaseStart = intelligentBaseFlag_4 + (counter - ParseQueryConditionsHelperClass.RealTextControlStringLength(restElseCase));
            elseCaseStart = EstimateStartPosition(completeQueryString, restElseCase, elseCaseStart);

            // Cleared before any child is parsed; a brace mismatch or a recursive call can set it
            // again further down.
            errorMessage = string.Empty;
            // Handles then-text that begins directly with a nested block.
            if ( !string.IsNullOrEmpty(restThenCase) && (restThenCase[0] == '{'))
            {
                var bracketCounter = 0;
                var baseChunkOfDocumentPart1 = string.Empty;
                // Finds the block that starts at the leading '{' by counting braces. The block
                // becomes one child, and whatever follows it is handled next.
                for (var i = 0; i <= (ParseQueryConditionsHelperClass.RealTextControlStringLength(restThenCase)); i++)
                {
                    if (restThenCase[i] == '{')
                        bracketCounter += 1;
                    if (restThenCase[i] == '}')
                        bracketCounter -= 1;
                    if (bracketCounter == 0)
                    {
                        // Example: "{a;b;c}x" reaches a count of zero at index 6, so the block is
                        // "{a;b;c}" and "x" is left for the following steps.
                        baseChunkOfDocumentPart1 = restThenCase.Substring(0, i + 1);
                        restThenCase = restThenCase.Substring(i + 1);
                        break;
                    }
                }
                // Unbalanced braces are only reported in errorMessage. Later recursive calls
                // overwrite errorMessage through their out parameter.
                if (bracketCounter != 0)
                    errorMessage = "BracketCounterError";

                // Here the block always begins with '{', because the scan started on one, so the
                // branch below that sets flag 5 is the one taken.
                if (!string.IsNullOrEmpty(baseChunkOfDocumentPart1))
                {
                    // The recursive call builds the whole subtree of the block; flag, parent and
                    // span of the returned node are then overwritten to fit this parent.
                    baseQuery0.ThenCase.Add(SolveRepetitionAreaQueryCondition(baseChunkOfDocumentPart1, out errorMessage, completeQueryString, searchPosition,
                        5));

                    if (baseChunkOfDocumentPart1.Trim()[0] == '{')
                    {
                        if (baseQuery0.ThenCase.Count > 0)
                            baseQuery0.ThenCase[baseQuery0.ThenCase.Count - 1].Flag = 5;
                    }
                    else
                    {
                        if (baseQuery0.ThenCase.Count > 0)
                            baseQuery0.ThenCase[baseQuery0.ThenCase.Count - 1].Flag = 2;
                    }
                    if (baseQuery0.ThenCase.Count > 0)
                        baseQuery0.ThenCase[baseQuery0.ThenCase.Count - 1].Parent = baseQuery0;

                    // The block's span starts at thenCaseStart and covers its full text, braces
                    // included.
                    if (baseQuery0.ThenCase.Count > 0)
                        baseQuery0.ThenCase[baseQuery0.ThenCase.Count - 1].Startposition = thenCaseStart;
                    if (baseQuery0.ThenCase.Count > 0)
                        baseQuery0.ThenCase[baseQuery0.ThenCase.Count - 1].Endposition = thenCaseStart + ParseQueryConditionsHelperClass.RealTextControlStringLength(baseChunkOfDocumentPart1);
                }

                // A second block directly after the first is parsed as one more nested child from
                // the remaining text.
                if (!string.IsNullOrEmpty(restThenCase) && (restThenCase[0] == '{'))
                {
                    baseQuery0.ThenCase.Add(SolveRepetitionAreaQueryCondition(restThenCase, out errorMessage, completeQueryString, searchPosition,
                        5));

                    if (baseQuery0.ThenCase.Count > 0)
                        baseQuery0.ThenCase[baseQuery0.ThenCase.Count - 1].Flag = 5;
                    if (baseQuery0.ThenCase.Count > 0)
                        baseQuery0.ThenCase[baseQuery0.ThenCase.Count - 1].Parent = baseQuery0;

                    // This child also receives thenCaseStart as its start; its end adds the length
                    // of the remaining text.
                    if (baseQuery0.ThenCase.Count > 0)
                        baseQuery0.ThenCase[baseQuery0.ThenCase.Count - 1].Startposition = thenCaseStart;
                    if (baseQuery0.ThenCase.Count > 0)
                        baseQuery0.ThenCase[baseQuery0.ThenCase.Count - 1].Endposition = thenCaseStart + ParseQueryConditionsHelperClass.RealTextControlStringLength(restThenCase);
                    // Clearing the rest stops the steps below from turning the same text into
                    // children again.
                    restThenCase = string.Empty;
                }
            }

            // Text in front of a nested block becomes a plain then-child, and the block itself
            // becomes a nested child.
            if (!string.IsNullOrEmpty(restThenCase) && (restThenCase.Contains('{')))
            {
                var baseContentStart = new DocumentQueryConditionsClass();
                // Example: for "ab{x;y;z}" the plain part is "ab" and the block from the '{'
                // onward becomes the next child.
                baseContentStart.Conditions = restThenCase.Substring(0, restThenCase.IndexOf("{", StringComparison.Ordinal));
                baseQuery0.ThenCase.Add(baseContentStart);

                if (baseQuery0.ThenCase.Count > 0)
                    baseQuery0.ThenCase[baseQuery0.ThenCase.Count - 1].Flag = 2;
                if (baseQuery0.ThenCase.Count > 0)
                    baseQuery0.ThenCase[baseQuery0.ThenCase.Count - 1].Parent = baseQuery0;

                if (baseQuery0.ThenCase.Count > 0)
                    baseQuery0.ThenCase[baseQuery0.ThenCase.Count - 1].Startposition = thenCaseStart;
                if (baseQuery0.ThenCase.Count > 0)
                    baseQuery0.ThenCase[baseQuery0.ThenCase.Count - 1].Endposition = thenCaseStart + ParseQueryConditionsHelperClass.RealTextControlStringLength(baseContentStart.Conditions);

                // The nested text runs from the first '{' to the end, so anything after the block
                // is part of this recursive call.
                baseQuery0.ThenCase.Add(SolveRepetitionAreaQueryCondition(restThenCase.Substring(restThenCase.IndexOf("{", StringComparison.Ordinal)), out errorMessage, completeQueryString, searchPosition,
                    5));

                if (baseQuery0.ThenCase.Count > 0)
                    baseQuery0.ThenCase[baseQuery0.ThenCase.Count - 1].Flag = 5;
                if (baseQuery0.ThenCase.Count > 0)
                    baseQuery0.ThenCase[baseQuery0.ThenCase.Count - 1].Parent = baseQuery0;

                // The nested block starts one character after the plain text, which skips the
                // opening '{'.
                if (baseQuery0.ThenCase.Count > 0)
                    baseQuery0.ThenCase[baseQuery0.ThenCase.Count - 1].Startposition = (thenCaseStart + ParseQueryConditionsHelperClass.RealTextControlStringLength(baseContentStart.Conditions) + 1);
                if (baseQuery0.ThenCase.Count > 0)
                    baseQuery0.ThenCase[baseQuery0.ThenCase.Count - 1].Endposition = thenCaseStart + ParseQueryConditionsHelperClass.RealTextControlStringLength(restThenCase);

                // All then-text has been turned into children here, so the fallback below adds
                // nothing for it.
                restThenCase = string.Empty;

            }

            // Else-side twin of the then-block handling, using flag 6 for nested blocks.
            // Whitespace-only else-text is skipped here by IsNullOrWhiteSpace.
            if (!string.IsNullOrWhiteSpace(restElseCase) && (restElseCase[0] == '{'))
            {
                var bracketCounter = 0;
                var baseChunkOfDocumentPart2 = string.Empty;
                for (var i = 0; i <= (ParseQueryConditionsHelperClass.RealTextControlStringLength(restElseCase)); i++)
                {
                    if (restElseCase[i] == '{')
                        bracketCounter += 1;
                    if (restElseCase[i] == '}')
                        bracketCounter -= 1;

                    if (bracketCounter == 0)
                    {
                        // Same brace count as on the then-side: the block ends at the character
                        // where the count comes back to zero.
                        baseChunkOfDocumentPart2 = restElseCase.Substring(0, i + 1);
                        restElseCase = restElseCase.Substring(i + 1);
                        break;
                    }
                }
                if (bracketCounter != 0)
                    errorMessage = "BracketCounterError";

                if (!string.IsNullOrEmpty(baseChunkOfDocumentPart2))
                {
                    // Unlike the then-side, the parent link is set before the flag; the result is
                    // the same because both are only assignments.
                    baseQuery0.ElseCase.Add(SolveRepetitionAreaQueryCondition(baseChunkOfDocumentPart2, out errorMessage, completeQueryString, searchPosition,
                        6));

                    if (baseQuery0.ElseCase.Count > 0)
                        baseQuery0.ElseCase[baseQuery0.ElseCase.Count - 1].Parent = baseQuery0;

                    if (baseChunkOfDocumentPart2.Trim()[0] == '{')
                    {
                        if (baseQuery0.ElseCase.Count > 0)
                            baseQuery0.ElseCase[baseQuery0.ElseCase.Count - 1].Flag = 6;
                    }
                    else
                    {
                        if (baseQuery0.ElseCase.Count > 0)
                            baseQuery0.ElseCase[baseQuery0.ElseCase.Count - 1].Flag = 3;
                    }

                    // The else-block's span starts at elseCaseStart and covers its full text.
                    if (baseQuery0.ElseCase.Count > 0)
                        baseQuery0.ElseCase[baseQuery0.ElseCase.Count - 1].Startposition = elseCaseStart;
                    if (baseQuery0.ElseCase.Count > 0)
                        baseQuery0.ElseCase[baseQuery0.ElseCase.Count - 1].Endposition = elseCaseStart + ParseQueryConditionsHelperClass.RealTextControlStringLength(baseChunkOfDocumentPart2);
                }

                if (!string.IsNullOrEmpty(restElseCase) && (restElseCase[0] == '{'))
                {
                    // A second else-block right after the first becomes another nested child
                    // starting at elseCaseStart.
                    baseQuery0.ElseCase.Add(SolveRepetitionAreaQueryCondition(restElseCase, out errorMessage, completeQueryString, searchPosition,
                        6));

                    if (baseQuery0.ElseCase.Count > 0)
                        baseQuery0.ElseCase[baseQuery0.ElseCase.Count - 1].Flag = 6;
                    if (baseQuery0.ElseCase.Count > 0)
                        baseQuery0.ElseCase[baseQuery0.ElseCase.Count - 1].Parent = baseQuery0;

                    if (baseQuery0.ElseCase.Count > 0)
                        baseQuery0.ElseCase[baseQuery0.ElseCase.Count - 1].Startposition = elseCaseStart;
                    if (baseQuery0.ElseCase.Count > 0)
                        baseQuery0.ElseCase[baseQuery0.ElseCase.Count - 1].Endposition = elseCaseStart + ParseQueryConditionsHelperClass.RealTextControlStringLength(restElseCase);
                    // Cleared so the plain-text fallback below adds nothing more.
                    restElseCase = string.Empty;
                }
            }

            // Plain else-text in front of a nested block: the text becomes a flag-3 child and the
            // block becomes a flag-6 child.
            if ((!string.IsNullOrEmpty(restElseCase)) && (restElseCase.Contains( '{')))
            {
                var baseContentStart = new DocumentQueryConditionsClass();
                baseContentStart.Conditions = restElseCase.Substring(0, restElseCase.IndexOf("{"));
                baseQuery0.ElseCase.Add(baseContentStart);

                if (baseQuery0.ElseCase.Count > 0)
                    baseQuery0.ElseCase[baseQuery0.ElseCase.Count - 1].Flag = 3;
                if (baseQuery0.ElseCase.Count > 0)
                    baseQuery0.ElseCase[baseQuery0.ElseCase.Count - 1].Parent = baseQuery0;

                if (baseQuery0.ElseCase.Count > 0)
                    baseQuery0.ElseCase[baseQuery0.ElseCase.Count - 1].Startposition = elseCaseStart;
                if (baseQuery0.ElseCase.Count > 0)
                    baseQuery0.ElseCase[baseQuery0.ElseCase.Count - 1].Endposition = elseCaseStart + ParseQueryConditionsHelperClass.RealTextControlStringLength(baseContentStart.Conditions);

                baseQuery0.ElseCase.Add(SolveRepetitionAreaQueryCondition(restElseCase.Substring(restElseCase.IndexOf("{")), out errorMessage, completeQueryString, searchPosition,
                    6));

                if (baseQuery0.ElseCase.Count > 0)
                    baseQuery0.ElseCase[baseQuery0.ElseCase.Count - 1].Flag = 6;
                if (baseQuery0.ElseCase.Count > 0)
                    baseQuery0.ElseCase[baseQuery0.ElseCase.Count - 1].Parent = baseQuery0;

                // The nested block starts one character after the plain text, skipping the '{'.
                if (baseQuery0.ElseCase.Count > 0)
                    baseQuery0.ElseCase[baseQuery0.ElseCase.Count - 1].Startposition = (elseCaseStart + ParseQueryConditionsHelperClass.RealTextControlStringLength(baseContentStart.Conditions) + 1);
                if (baseQuery0.ElseCase.Count > 0)
                    baseQuery0.ElseCase[baseQuery0.ElseCase.Count - 1].Endposition = elseCaseStart + ParseQueryConditionsHelperClass.RealTextControlStringLength(restElseCase);

                // All else-text has been turned into children at this point.
                restElseCase = string.Empty;

            }

            // Without nested blocks, the then-text is split at a literal "Then" into the part
            // before it and the part starting with it. Empty parts are dropped.
            if (baseQuery0.ThenCase?.Count == 0)
            {
                // Example: "abThen x" gives "ab" at thenCaseStart and "Then x" at thenCaseStart +
                // 2. If "Then" is at index 0, the first part is empty and is dropped.
                if (restThenCase.Contains("Then", StringComparison.CurrentCulture))
                {

                    var baseCase01 = new DocumentQueryConditionsClass();
                    baseCase01.Conditions = restThenCase.Substring(0, restThenCase.IndexOf("Then", 0));
                    // Keeps the text of the first part so its length can offset the start of the
                    // second part, even when that first part is not added.
                    var baseCase01Flag = baseCase01.Conditions;
                    if (!string.IsNullOrEmpty(baseCase01.Conditions))
                        AddThenCase(baseQuery0, baseCase01, thenCaseStart);

                    var baseCase02 = new DocumentQueryConditionsClass();
                    baseCase02.Conditions = restThenCase.Substring(restThenCase.IndexOf("Then", 0));
                    if (!string.IsNullOrEmpty(baseCase02.Conditions))
                        AddThenCase(baseQuery0, baseCase02,
                        thenCaseStart + ParseQueryConditionsHelperClass.RealTextControlStringLength(baseCase01Flag));
                }
                else
                {
                    // Without "Then", the whole then-text becomes one child. AddThenCase is called
                    // even when the text is empty, so the root always ends up with at least one
                    // then-child.
                    var thenCase01 = new DocumentQueryConditionsClass();
                    thenCase01.Conditions = restThenCase;

                    AddThenCase(baseQuery0, thenCase01, thenCaseStart);
                }

            }

            // Else-side split on a literal "Else", with the same offsets as the "Then" split.
            if (baseQuery0.ElseCase?.Count == 0)
            {
                if (restElseCase.Contains("Else", StringComparison.CurrentCulture))
                {
                    var elseCase01 = new DocumentQueryConditionsClass();
                    elseCase01.Conditions = restElseCase.Substring(0, restElseCase.IndexOf("Else", 0));
                    var elseCase01Flag = elseCase01.Conditions;
                    if (!string.IsNullOrEmpty(elseCase01.Conditions))
                        AddElseCase(baseQuery0, elseCase01, elseCaseStart);

                    var elseCase02 = new DocumentQueryConditionsClass();
                    elseCase02.Conditions = restElseCase.Substring(restElseCase.IndexOf("Else", 0));
                    if (!string.IsNullOrEmpty(elseCase02.Conditions))
                        AddElseCase(baseQuery0, elseCase02,
                        elseCaseStart + ParseQueryConditionsHelperClass.RealTextControlStringLength(elseCase01Flag));
                }
                else
                {
                    // As on the then-side, the remaining else-text becomes one child even when it
                    // is empty.
                    var elseCase01 = new DocumentQueryConditionsClass();
                    elseCase01.Conditions = restElseCase;

                    AddElseCase(baseQuery0, elseCase01, elseCaseStart);
                }
            }

            // The root's Parent is null and its flag is the value passed in; every child points
            // back to the node that created it.
            return baseQuery0;
        }

        /// <summary>
        /// Moves startPosition forward past any run of '{' and ';'. It stops at the end of the
        /// string, and an empty argument leaves the position unchanged.
        /// </summary>
        private static int EstimateStartPosition(string completeQueryString, string argument, int startPosition)
        {
            // Example: "{;x" with start 0 moves to 1 past '{' and to 2 past ';', then stops at
            // 'x', so the result is 2.
            if (!string.IsNullOrEmpty(argument))
                while (!string.IsNullOrEmpty(completeQueryString)
                       && (completeQueryString.Length > startPosition)
                       && (completeQueryString.Substring(startPosition, 1) == "{"
                           || completeQueryString.Substring(startPosition, 1) == ";".ToString()))
                {
                    if (!string.IsNullOrEmpty(completeQueryString))
                        if (completeQueryString.Substring(startPosition, 1) == "{"
                            || completeQueryString.Substring(startPosition, 1) == ";".ToString())
                            startPosition += 1;
                }

            return startPosition;
        }

        /// <summary>
        /// Parses a condition into operands, operator and branch texts; any exception is returned
        /// as an Error result instead of being thrown.
        /// </summary>
        public static Result<ArgumentClass> ParseQueryCondition(string queryConditon)
        {
            try
            {
                // Same character sets as in the tree builder, so both parse a condition the same
                // way.
                var parseDivider = new[] { '<', '>', '=',';' };
                var both = new[] { '<', '>', '=' };
                var only = new[] { '<', '>' };
                var compare = new[] { '=', '>' };

                var argument1 = "";
                var op = "";
                var argument2 = "";
                var restThenCase = "";
                var restElseCase = "";
                var counter = 0;

                // Runs the four parse steps in order on the raw text, with no caching and no brace
                // removal.
                ParseQueryConditionsHelperClass.ParseArgument1(queryConditon, ref argument1, ref counter, parseDivider);

                ParseQueryConditionsHelperClass.ParseArgument2AndOperand(queryConditon, ref op, ref argument2, ref counter, both, only, compare);

                // With no operator and no second argument, counter is moved one step further
                // before the then-text is read, the same step that QueryCondition takes.
                if (op == string.Empty && argument2 == string.Empty)
                {
                    counter += 1;
                }
                ParseQueryConditionsHelperClass.ParseIfCondition(queryConditon, ref restThenCase, ref counter);

                ParseQueryConditionsHelperClass.ParseElseCondition(queryConditon, ref restElseCase, ref counter);

                // Counter in the result is the position after the else-text, that is, how much of
                // the input was used.
                return new Ok<ArgumentClass>(new ArgumentClass
                {
                    Op = op,
                    Arg1 = argument1,
                    Arg2 = argument2,
                    IfErg = restThenCase,
                    ElseErg = restElseCase,
                    Counter = counter
                });
            }
            catch (Exception e)
            {
                // Any failure in the parse helpers ends here, so the caller has to check for Error
                // instead of catching an exception.
                return new Error<ArgumentClass>(e);
            }
        }

        public bool CheckQueryConditionsAttribute(DocumentsDataAccess docDataAccess, TextRepetitionAreaItem textRepetitionAreaItem, DocumentSetTreeListHelperClass templateSetItem, string Argument1, string Operand,
          string Argument2, string firstLanguage, string secondLanguage, SysCodes sysCodes)
        {
            // Normalized before the prefix tests, so the tests below see the checked spelling of
            // the field.
            Argument1 = _checkSubstitutionFieldSyntax.FieldSyntaxCheckMethode(Argument1);

            // The level is compared as text. Only TEMPLATESETENTRY.LEVEL and .NAME are recognized;
            // anything else is false.
            if (Argument1.StartsWith("TEMPLATESETENTRY.LEVEL", StringComparison.InvariantCultureIgnoreCase))
            {
                // Example: an item two steps below the root has level "2", and that text is
                // compared with Argument2 under the given operator.
                return DocumentSubstituteHelperClass.CheckConditions(GetLevel(templateSetItem), Argument1, Argument1, Operand, Argument2, "");
            }

            if (Argument1.Length >= "TEMPLATESETENTRY.NAME".Length && Argument1.StartsWith("TEMPLATESETENTRY.NAME", StringComparison.InvariantCultureIgnoreCase))
            {
                // Compares the description of the item's text module; TextModulItem has to be set
                // on the template set item.
                return DocumentSubstituteHelperClass.CheckConditions(templateSetItem.TextModulItem.Description, Argument1, Argument1, Operand, Argument2, "");
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Evaluates one placeholder and returns the chosen branch with its fields substituted.
        /// SolveCondition receives a "cond / then / else" summary for messages.
        /// </summary>
        public string QueryCondition(IClientCommunicationService client, DocumentsDataAccess docDataAccess, ServerTextControl tx, Proposal dokuProposal, string condition, TreeStructureItem<ConfigurationItem> configTreeItem, HeaderFooter headerFooter, string formatString,
            bool pricePostFix, TextRepetitionAreaItem textRepetitionAreaItem, DocumentSetTreeListHelperClass templateSetItem, DocumentSetTreeListHelperClass currentTemplateSetDocument, string firstLanguage, string secondLanguage, SysCodes sysCodes,
            string cultureProfile, DocumentConfigurationDictionariesList documentConfigurationDictionariesList,
            ref int newPageCounter, ref Dictionary<string, int> newPageCounterWithCallSign, ref TimeSpan textControlTimeSpan, out string SolveCondition)
        {
            // configTreeItem and its Value are read for this message, so both must be set when
            // QueryCondition is called.
            DocumentShowMessages.CreateDocumentGeneratorMessages(client, "QueryCondition A: (ElementID:" + configTreeItem.Value.ElementID + ") ", DocumentGeneratorOfDetailMessagesEnums.OfDetails.DokumentGeneratorDetails);
            // Drops two characters from each end of the placeholder, so the condition must be at
            // least four characters long or Substring throws.
            String queryCondition = condition.Substring(2, condition.Length - 4);

            string argument1 = "";
            string op = "";
            string argument2 = "";
            string restThenCase = "";
            string restElseCase = "";
            var counter = 0;
            var k = 0;
            // These working strings are passed by ref to the field scanner; ergebnis stays empty
            // unless the substituted text is not empty.
            string feldhead = "", feld = "", feldfoot = "", ergebnis = "";


            // Delimiter sets for the field scanner: decimalDivider ends general fields,
            // blankDivider ends position fields, and bigDivider ends bracketed preserve and
            // page-reference fields.
            var decimalDivider = new[] { ';', '\\' };
            var blankDivider = new[] { ' ', ';', '\\' };
            var bigDivider = new[] { ']', ';', '\\' };
            // Condition character sets for the operator parse step; parseDivider also ends the
            // first argument at ';'.
            char[] bothCondition = { '<', '>', '=' };
            char[] onlyCondition = { '<', '>' };
            char[] compareCondition = { '=', '>' };
            char[] parseDivider = { '<', '>', '=', ';' };

            ArgumentClass resultArgumentClass;
            // The parse results are cached per condition text for the life of this instance; each
            // of the four caches holds only its own fields. Counter is overwritten by every cache
            // hit, so the value left over is the one from the last step, as if parsed fresh.
            _parseArgumentDictionary.TryGetValue(queryCondition, out resultArgumentClass);
            if (resultArgumentClass != null)
            {
                argument1 = resultArgumentClass.Arg1;
                counter = resultArgumentClass.Counter;
            }
            else
            {
                ParseQueryConditionsHelperClass.ParseArgument1(queryCondition, ref argument1, ref counter, parseDivider);
                resultArgumentClass = new ArgumentClass();
                resultArgumentClass.Arg1 = argument1;
                resultArgumentClass.Counter = counter;
                _parseArgumentDictionary.Add(queryCondition, resultArgumentClass);
            }

            // The caches are keyed only by the condition text, so identical text in different
            // items reuses the parse, while the evaluation below still runs for each item.
            _parseArgument2AndOperandDictionary.TryGetValue(queryCondition, out resultArgumentClass);
            if (resultArgumentClass != null)
            {
                argument2 = resultArgumentClass.Arg2;
                op = resultArgumentClass.Op;
                counter = resultArgumentClass.Counter;
            }
            else
            {
                ParseQueryConditionsHelperClass.ParseArgument2AndOperand(queryCondition, ref op, ref argument2, ref counter, bothCondition, onlyCondition, compareCondition);
                resultArgumentClass = new ArgumentClass();
                resultArgumentClass.Arg2 = argument2;
                resultArgumentClass.Op = op;
                resultArgumentClass.Counter = counter;
                _parseArgument2AndOperandDictionary.Add(queryCondition, resultArgumentClass);
            }
            // With no operand and no second argument, the counter moves past the divider before
            // the then-part is read. This bump also runs on cache hits, but the if-cache stores
            // the counter from after it, so the result stays consistent.
            if (op == string.Empty && argument2 == string.Empty)
            {
                counter += 1;
            }
            _parseIfConditionDictionary.TryGetValue(queryCondition, out resultArgumentClass);
            if (resultArgumentClass != null)
            {
                restThenCase = resultArgumentClass.IfErg;
                counter = resultArgumentClass.Counter;
            }
            else
            {
                ParseQueryConditionsHelperClass.ParseIfCondition(queryCondition, ref restThenCase, ref counter);
                resultArgumentClass = new ArgumentClass();
                resultArgumentClass.IfErg = restThenCase;
                resultArgumentClass.Counter = counter;
                _parseIfConditionDictionary.Add(queryCondition, resultArgumentClass);
            }

            _parseElseConditionDictionary.TryGetValue(queryCondition, out resultArgumentClass);
            if (resultArgumentClass != null)
            {
                restElseCase = resultArgumentClass.ElseErg;
                counter = resultArgumentClass.Counter;
            }
            else
            {
                ParseQueryConditionsHelperClass.ParseElseCondition(queryCondition, ref restElseCase, ref counter);
                resultArgumentClass = new ArgumentClass();
                resultArgumentClass.ElseErg = restElseCase;
                resultArgumentClass.Counter = counter;
                _parseElseConditionDictionary.Add(queryCondition, resultArgumentClass);
            }

            DocumentShowMessages.DocGenMessageRepetitionArea(client, "QueryCondition B: (ElementID:" + configTreeItem.Value.ElementID + ") ");
            // Example: first argument "LEVEL", operator "=", second argument "1", then-text "yes"
            // and else-text "no" give "LEVEL=1 / yes / no".
            SolveCondition = argument1 + op + argument2 + " / " + restThenCase + " / " + restElseCase;
            // Stays false for any area type other than 1, 2 or 3, so such areas always get the
            // else-text.
            var returnValue = false;

            // Type 2 tests the configuration item through ResolveQueryConditions; the value and
            // source arguments are passed as empty strings.
            if (textRepetitionAreaItem.Type == 2)
            {
                returnValue = ResolveQueryConditions(client, docDataAccess, textRepetitionAreaItem, dokuProposal, configTreeItem, "",
                    argument1, "", op, argument2, firstLanguage, secondLanguage, sysCodes, documentConfigurationDictionariesList);
                DocumentShowMessages.CreateDocumentGeneratorMessages(client, "QueryCondition C: (ElementID:" + configTreeItem.Value.ElementID + ") ", DocumentGeneratorOfDetailMessagesEnums.OfDetails.DokumentGeneratorDetails);
            }


            // For Type 3 CheckQueryConditionsTableOfContent returns true without looking at its
            // arguments, so the then-text is always chosen.
            if (textRepetitionAreaItem.Type == 3)
            {
                returnValue = CheckQueryConditionsTableOfContent(docDataAccess, textRepetitionAreaItem, templateSetItem, argument1, op, argument2, firstLanguage, secondLanguage, sysCodes);
            }

            // Type 1 only understands the template set level and name fields; any other field
            // gives the else-text.
            if (textRepetitionAreaItem.Type == 1)
            {
                returnValue = CheckQueryConditionsAttribute(docDataAccess, textRepetitionAreaItem, templateSetItem, argument1, op, argument2, firstLanguage, secondLanguage, sysCodes);
            }

            // Picks the then-text when the condition held and the else-text otherwise; only the
            // chosen branch is resolved further.
            var baseBookmarkDetection = returnValue ? restThenCase : restElseCase;
            // An escaped "\{" in the chosen branch starts a nested condition. Text before it is
            // kept, the nested block is evaluated recursively, and the text after the block is
            // appended.
            if (baseBookmarkDetection != "" && (baseBookmarkDetection.Contains("\\{")))
            {
                // Example: "pre\{...}post" yields "pre" as the first chunk, and the second chunk
                // starts at the backslash.
                var baseChunkOne = baseBookmarkDetection.Substring(0, baseBookmarkDetection.IndexOf("\\{", StringComparison.Ordinal));
                var baseChunkTwo = baseBookmarkDetection.Substring(baseBookmarkDetection.IndexOf("\\{", StringComparison.Ordinal));

                // Cuts the escaped block up to its balancing '}'; the recursive QueryCondition
                // call then strips its own two characters from each end.
                var basebaseChunkTwo2 = InvestigatingQueryCondition(baseChunkTwo);
                // The rest after the block is appended as it stands, so only the first escaped
                // block at this level is evaluated here.
                baseChunkTwo = baseChunkTwo.Substring(basebaseChunkTwo2.Length);

                // Receives the nested summary, which is not used afterward.
                var tempQueryCondition = string.Empty;
                baseBookmarkDetection = baseChunkOne + QueryCondition(client, docDataAccess, tx, dokuProposal, basebaseChunkTwo2, configTreeItem, headerFooter, formatString,
            pricePostFix, textRepetitionAreaItem, templateSetItem, currentTemplateSetDocument, firstLanguage, secondLanguage, sysCodes,
            cultureProfile, documentConfigurationDictionariesList,
            ref newPageCounter, ref newPageCounterWithCallSign, ref textControlTimeSpan, out tempQueryCondition) + baseChunkTwo;

                DocumentShowMessages.DocGenMessageRepetitionArea(client, "QueryCondition D: (ElementID:" + configTreeItem.Value.ElementID + ") ");
            }

            // Index of the first ':' in the chosen text; with no ':' it is -1 and the substitution
            // loop does not run at all.
            var posi = baseBookmarkDetection.IndexOf(':');
            // Collects, as strings, the indexes of ':' characters that the scanner masked with
            // '#', so they can be put back afterward.
            TStringList undoList = new TStringList();

            FoundSubstituteFieldInQueryCondition(client, docDataAccess, tx, dokuProposal, configTreeItem, headerFooter, formatString,
            pricePostFix, textRepetitionAreaItem, templateSetItem, currentTemplateSetDocument, ref k, ref feldhead, ref feld, ref feldfoot, decimalDivider, blankDivider, bigDivider,
                ref baseBookmarkDetection, ref posi, undoList, firstLanguage, secondLanguage, sysCodes, cultureProfile,
                ref newPageCounter, ref newPageCounterWithCallSign, ref textControlTimeSpan);

            DocumentShowMessages.CreateDocumentGeneratorMessages(client, "QueryCondition E: (ElementID:" + configTreeItem.Value.ElementID + ") ", DocumentGeneratorOfDetailMessagesEnums.OfDetails.DokumentGeneratorDetails);
            // An empty text after substitution returns ergebnis, which is still the empty string
            // at this point.
            if (baseBookmarkDetection == "")
                return ergebnis;

            // Puts back every ':' that was masked with '#' during substitution, using the indexes
            // collected in undoList. The string length never changes, so the indexes stay valid.
            for (k = 0; k <= (undoList.Count - 1); k++)
            {
                // Example: undoList holding "1" and the text "a#b" give "a:b" again.
                var llkb = Convert.ToInt32(undoList[k]);
                baseBookmarkDetection = InsertCharToString(baseBookmarkDetection, llkb, ':');
            }

            ergebnis = baseBookmarkDetection;
            return ergebnis;
        }

        /// <summary>
        /// Passes everything through to CheckQueryConditions unchanged.
        /// </summary>
        private bool ResolveQueryConditions(IClientCommunicationService client, DocumentsDataAccess docDataAccess, TextRepetitionAreaItem textRepetitionAreaItem, Proposal docuProposal, TreeStructureItem<ConfigurationItem> configTreeItem, string sValue, string Argument1, string sSource,
                     string Operand, string Argument2, string firstLanguage, string secondLanguage, SysCodes sysCodes, DocumentConfigurationDictionariesList documentConfigurationDictionariesList)
        {
            return CheckQueryConditions(client, docDataAccess, textRepetitionAreaItem, docuProposal, configTreeItem, sValue, Argument1, sSource, Operand, Argument2, firstLanguage, secondLanguage, sysCodes, documentConfigurationDictionariesList);
        }

        /// <summary>
        /// True only if the argument names this source (ignoring case) and the flag is set.
        /// </summary>
        private static bool CheckIfQueryTrueOrExists(string argument1, string sSource, bool bResult)
        {
            // Example: argument1 "issubdescription" with source "ISSUBDESCRIPTION" and the flag
            // set gives true; "ISSUBDESCRIPTIONX" gives false.
            var value = false;

            if (string.Equals(argument1, sSource, StringComparison.CurrentCultureIgnoreCase) && bResult)
            {
                value = true;
            }

            return value;
        }


        /// <summary>
        /// Counts the steps up to the root of the template set; the root itself is level "0".
        /// </summary>
        private static string GetLevel(DocumentSetTreeListHelperClass templateSetItem)
        {
            // Example: an item whose parent is the root gives "1". A null item gives "0", because
            // the null-conditional ends the loop at once.
            var counter = 0;
            var currentTemplate = templateSetItem;

            while (currentTemplate?.Parent != null)
            {
                counter++;
                currentTemplate = currentTemplate.Parent;
            }

            return counter.ToString();
        }

        /// <summary>
        /// Ignores every argument; table-of-contents areas always take their then-text.
        /// </summary>
        private bool CheckQueryConditionsTableOfContent(DocumentsDataAccess docDataAccess, TextRepetitionAreaItem textRepetitionAreaItem, DocumentSetTreeListHelperClass templateSetItem, string Argument1, string Operand,
            string Argument2, string firstLanguage, string secondLanguage, SysCodes sysCodes)
        {
            return true;
        }

        /// <summary>
        /// Tests one condition against the configuration item, the proposal or the languages. The
        /// number of path segments selects the group of tests, and inside a group the tests are
        /// separate ifs in sequence, so a later test that also matches overwrites an earlier
        /// result.
        /// </summary>
        private bool CheckQueryConditions(IClientCommunicationService client, DocumentsDataAccess docDataAccess, TextRepetitionAreaItem textRepetitionAreaItem, Proposal docuProposal, TreeStructureItem<ConfigurationItem> configTreeItem, string sValue, string argument1, string
            sSource,
            string operand, string argument2, string firstLanguage, string secondLanguage, SysCodes sysCodes, DocumentConfigurationDictionariesList documentConfigurationDictionariesList)
        {
            // The first-language SysCodes are loaded anew on every call and stored in the property
            // for the lookups further down.
            SysCodesFirstLanguage = DocumentHelperClass.LoadSysCodesFirstLanguage(firstLanguage);

            var returnValue = false;

            argument1 = _checkSubstitutionFieldSyntax.FieldSyntaxCheckMethode(argument1);

            // GETATTRIBUTE arguments are not split on '.', because the bracket contents may
            // contain dots.
            var queryField = argument1.StartsWith("GETATTRIBUTE[", StringComparison.InvariantCultureIgnoreCase)
                ? new[] { argument1 } : argument1.Trim().Split('.');
            // Default mode for the lookups below; the next line can change it to a mode carried by
            // the field path.
            var sysCodesSubstituteMode = (Enum)SysCodesSubstituteModeEnums.SubstituteMode.FormularUnicode;

            // The helper returns the segment array used from here on and can change the mode
            // through its ref parameter.
            queryField = GetSysCodesSubstituteModeEnumClass.GetSysCodesSubstituteModeEnumFromProperty(queryField, ref sysCodesSubstituteMode);


            if (argument1.ToUpper().Contains("CONFIGURATIONITEM.POSITION("))
            {
                // A position offset written as ".+n" or ".-n" was split off by the '.' split, so
                // it is joined back onto the previous segment. The Where then removes every
                // segment equal to the last one.
                if (argument1.ToUpper().Contains(".+") || argument1.ToUpper().Contains(".-"))
                {
                    queryField[queryField.Length - 2] += "." + queryField[queryField.Length - 1];
                    queryField = queryField.Where(w => w != queryField[queryField.Length - 1]).ToArray();
                }

            }
            // Trailing spelling modifiers such as ToLongSpell do not count as a path level.
            // Example: "Proposal.Total.ToLongSpell" has 3 parts but is handled as anzQuery 2.
            var anzQuery = queryField.Length;
            // The suffix test is an exact, case-sensitive comparison against ToLongSpell and
            // ToShortSpell.
            if (_advancedQueryFields.Contains(queryField[queryField.Length - 1]))
            {
                anzQuery -= 1;
            }

            try
            {
                // Single-segment keywords; most of them are matched by prefix while ignoring case,
                // and some, such as POSNO and AOSELECT, by containment.
                if (anzQuery == 1)
                {
                    // This prefix test is case-sensitive, unlike most of the other keyword tests;
                    // a null item gives false.
                    if (argument1.StartsWith("HASCHILDCOMPONENTS")) // Auf Elementebene prüfen ob Unterkomponenten existieren
                    {
                        returnValue = (configTreeItem != null) ? configTreeItem.Children.Any() : false;
                    }

                    // GETATTRIBUTE was kept as a single segment earlier, so it always arrives in
                    // this group.
                    if (argument1.StartsWith("GETATTRIBUTE[", StringComparison.InvariantCultureIgnoreCase)) // Auf Elementebene prüfen, wenn  argument = GETATTRIBUTE[DISCOUNT]
                    {
                        returnValue = HandleGetAttribute(docDataAccess, docuProposal, configTreeItem, argument1, sSource, operand, argument2);
                    }

                    if (argument1.StartsWith("ANCESTOROF", StringComparison.InvariantCultureIgnoreCase)) //ANCESTOROF
                    {
                        // Only "=" and "<>" are handled; for a root item with no parent, both
                        // leave returnValue false.
                        switch (operand)
                        {
                            case "=":
                                if (configTreeItem?.Value?.Parent != null)
                                {
                                    if (IsAncestorOf(configTreeItem, argument2))
                                        returnValue = true;
                                    else
                                    {
                                        returnValue = false;
                                    }
                                }

                                break; //=
                            case "<>":
                                if (configTreeItem?.Value?.Parent != null)
                                {
                                    // "<>" is the negation of the ancestor search: true when no
                                    // ancestor has the given element ID.
                                    returnValue = !IsAncestorOf(configTreeItem, argument2);
                                }

                                break;// <>
                        }
                    } // ANCESTOR OF


                    if (argument1.StartsWith("LEVEL", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Example: an item at depth 2 with argument2 "2" returns true at once and
                        // skips every test after this one.
                        var checkString = configTreeItem.Depth.ToString();
                        // The depth is compared as an integer. A non-numeric argument2 throws and
                        // ends in the catch block with false. Only a match returns at once;
                        // otherwise evaluation continues.
                        if (Convert.ToInt32(argument2) == Convert.ToInt32(checkString))
                        {
                            return true;
                        }
                    }


                    // The walk starts at the configuration item's own parent link, not at the tree
                    // parent.
                    if (configTreeItem.Parent != null && configTreeItem.Value != null && argument1.StartsWith("ROOTGROUPCHARACTERISTICS", StringComparison.InvariantCultureIgnoreCase)) //ROOTGROUPCHARACTERISTICS
                    {
                        var treeItem = configTreeItem.Value.Parent; // Root.Component Auf ElementEbene
                        // Walks up the ancestors from the parent and stops at the first one that
                        // satisfies the test.
                        while ((returnValue == false) && (treeItem != null))
                        {
                            if (operand == "=")
                            {
                                // GroupCharacteristics is a string of '0'/'1' flags addressed
                                // 1-based. Example: argument2 "3" tests character index 2.
                                if (treeItem.GroupCharacteristics != null && Convert.ToInt32(argument2) - 1 >= 0 && treeItem.GroupCharacteristics.Length > Convert.ToInt32(argument2) - 1)
                                {
                                    // Example: flags "0101" and argument2 "2" test index 1, which
                                    // is '1', so the result is true and the walk stops.
                                    if (treeItem.GroupCharacteristics[Convert.ToInt32(argument2) - 1] == '1')
                                    {
                                        returnValue = true;
                                    }
                                }
                            }
                            else
                            {
                                if (operand == "<>")
                                {
                                    // For "<>", the flag counts as not set when the string is
                                    // missing or too short to reach that position.
                                    if (Convert.ToInt32(argument2) - 1 >= 0)
                                    {
                                        // Example: flags "01" and argument2 "3" reach past the end
                                        // of the string, so "<>" is true for that ancestor.
                                        if (treeItem.GroupCharacteristics == null || treeItem.GroupCharacteristics.Length <= Convert.ToInt32(argument2) - 1 || (treeItem.GroupCharacteristics.Length > Convert.ToInt32(argument2) - 1 && treeItem.GroupCharacteristics[Convert.ToInt32(argument2) - 1] != '1'))
                                        {
                                            returnValue = true;
                                        }
                                    }
                                }
                            }
                            treeItem = treeItem.Parent;
                        }
                    }
                    // Matches POSNO anywhere in the argument, ignoring case, and hands the item's
                    // Posno to the numbering check.
                    if (argument1.ToUpper().Contains("POSNO") && configTreeItem.Value != null)
                    {
                        returnValue = DocumentCheckForPosnoQueries.CheckForPosnoNumbering(configTreeItem, argument1, operand, configTreeItem.Value.Posno, documentConfigurationDictionariesList);
                    }

                    // Matches AOSELECT anywhere in the argument, ignoring case; the whole
                    // comparison is delegated.
                    if (argument1.ToUpper().Contains("AOSELECT") && configTreeItem != null)
                    {
                        returnValue = DocumentCheckForAOSelectQueries.CheckForAOSelect(configTreeItem, operand, argument1, argument2);
                    }
                    // The language tests compare exact, case-sensitive codes and override any
                    // earlier result in this block.
                    if (argument1.ToUpper().Contains("FIRSTLANGUAGE"))
                    {
                        // Example: argument2 "de" matches only when firstLanguage is exactly "de".
                        returnValue = (argument2 == firstLanguage);
                    }
                    if (argument1.ToUpper().Contains("SECONDLANGUAGE"))
                    {
                        returnValue = (argument2 == secondLanguage);
                    }

                    // StartsWith admits text after the keyword, but CheckIfQueryTrueOrExists then
                    // needs the whole argument to equal ISSUBDESCRIPTION, so any extra text gives
                    // false.
                    if (argument1.StartsWith("ISSUBDESCRIPTION", StringComparison.InvariantCultureIgnoreCase) && configTreeItem != null)
                    {
                        //ISSUBDESCRIPTION
                        if (configTreeItem.Value?.Element?.Flags != null && configTreeItem.Value != null && configTreeItem.Value != null)
                        {
                            returnValue = CheckIfQueryTrueOrExists(argument1, "ISSUBDESCRIPTION", configTreeItem.Value.Element.Flag3_SubDescription);
                        }
                    }

                    if (configTreeItem.Value != null && argument1.StartsWith("ROOTCALCULATIONRESULTSFIELD[", StringComparison.InvariantCultureIgnoreCase))
                    {
                        //ROOTCALCULATIONRESULTSFIELD[
                        var field = argument1?.Substring(28, argument1.IndexOf(']') - 28);

                        // The loop only requires a root to exist in the configuration. The value
                        // is read from the current item's VKField, and a missing key compares as
                        // an empty string.
                        foreach (var item in docuProposal.Configuration.InDepth)
                        {
                            if (item != null && item.IsRoot)
                            {
                                if (configTreeItem.Value.VKField.ContainsKey(field))
                                {
                                    var value = configTreeItem.Value.VKField[field];
                                    // Unlike the non-root variant, a null value is passed on as
                                    // null rather than as "0".
                                    returnValue = DocumentSubstituteHelperClass.CheckConditions((
                                                value.HasValue ? value.Value.ToString() : null), argument1,
                                            "ROOTCALCULATIONRESULTSFIELD[", operand, argument2);
                                }
                                else
                                {
                                    returnValue = DocumentSubstituteHelperClass.CheckConditions(string.Empty, argument1,
                                            "ROOTCALCULATIONRESULTSFIELD[", operand, argument2);
                                }

                                break;
                            }
                        }
                    }

                    if (configTreeItem.Value != null && argument1.StartsWith("CALCULATIONRESULTSFIELD[", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // 24 is the length of "CALCULATIONRESULTSFIELD[". A missing key throws,
                        // and the catch block turns that into false; a null value compares as "0".
                        var field = argument1?.Substring(24, argument1.IndexOf(']') - 24);

                        var value = configTreeItem.Value.VKField[field];
                        returnValue = DocumentSubstituteHelperClass.CheckConditions((value.HasValue ? value.Value.ToString() : null) ?? "0", argument1,
                                "CALCULATIONRESULTSFIELD[", operand, argument2);
                    }

                    if (configTreeItem.Value != null && argument1.StartsWith("CALCULATIONRESULTSTXTFIELD[", StringComparison.InvariantCultureIgnoreCase))
                    {
                        //CALCULATIONRESULTSTXTFIELD[
                        if (configTreeItem.Value?.VKTextField != null && configTreeItem.Value.VKTextField.Count > 0)
                        {
                            // 27 is the length of "CALCULATIONRESULTSTXTFIELD["; a missing key
                            // compares as an empty string.
                            var field = argument1?.Substring(27, argument1.ToString().IndexOf(']') - 27);
                            returnValue = DocumentSubstituteHelperClass.CheckConditions(
                                (configTreeItem.Value.VKTextField.ContainsKey(field)) ? configTreeItem.Value.VKTextField[field] : string.Empty
                                    , argument1,
                                    "CALCULATIONRESULTSTXTFIELD[", operand, argument2);
                        }
                    }

                    //{:ConfigurationItem.HasLongText[<*D*>1<*D*>]<*D*><>gefunden<*D*>Kommentar gefunden[<*D*>en]}
                    if (argument1.StartsWith("HASLONGTEXT2[", StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (configTreeItem.Value != null)
                            returnValue = _docTextQueryConditions.CheckSpecializedDefinedLongtextForElement(docDataAccess,
                            configTreeItem.Value, secondLanguage, argument1);

                    }
                    else if (argument1.StartsWith("HASLONGTEXT2", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Option4 of the repetition area is converted to an integer and passed to
                        // the long-text check; text that is not a number throws and ends as false
                        // in the catch block.
                        if (configTreeItem.Value != null)
                            returnValue = _docTextQueryConditions.CheckLongtextForElement(docDataAccess,
                            configTreeItem.Value, Convert.ToInt32(textRepetitionAreaItem.Option4), secondLanguage);

                    }
                    else if (argument1.StartsWith("HASLONGTEXT[", StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (configTreeItem.Value != null)
                            returnValue = _docTextQueryConditions.CheckSpecializedDefinedLongtextForElement(docDataAccess, configTreeItem.Value, firstLanguage, argument1);
                    }
                    else if (argument1.StartsWith("HASLONGTEXT", StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (configTreeItem.Value != null)
                            returnValue = _docTextQueryConditions.CheckLongtextForElement(docDataAccess, configTreeItem.Value, Convert.ToInt32(textRepetitionAreaItem.Option4), firstLanguage);
                    }

                } // anzQuery == 1
                else if (anzQuery == 2)
                {
                    // The object names in this group are compared exactly and case-sensitively,
                    // unlike the keyword tests above.
                    if (docuProposal != null && queryField[0] == "Proposal")
                    {
                        returnValue = DocumentSubstituteHelperClass.CheckConditions(SubstituteProposal.GetProposalField(queryField[1], docuProposal, sysCodes, sysCodesSubstituteMode)
                           ?.ToString(), argument1, argument1, operand, argument2);
                    }

                    // A Project test needs a proposal that has a project; otherwise returnValue is
                    // left unchanged.
                    if ((docuProposal != null) && docuProposal.Project != null && queryField[0] == "Project")
                    {
                        returnValue = DocumentSubstituteHelperClass.CheckConditions(
                            SubstituteProject.GetProjectField(docDataAccess.IdentityService, queryField[1], docuProposal.Project, sysCodes,
                                sysCodesSubstituteMode)?.ToString(), argument1, argument1, operand, argument2);
                    }

                    if ((docuProposal != null) && docuProposal.Configuration != null && queryField[0] == "Configuration")
                    {
                        returnValue = DocumentSubstituteHelperClass.CheckConditions(
                            SubstituteConfiguration.GetConfigurationField(queryField[1], docuProposal.Configuration, sysCodes), argument1, argument1,
                            operand, argument2);
                    }

                    var resultType = typeof(string);
                    // With no operand and no second argument, the field is a plain truth test: any
                    // non-empty value other than "FALSE" (any case) counts as true.
                    if (configTreeItem.Value != null && queryField[0] == "ConfigurationItem" && string.IsNullOrEmpty(operand) && string.IsNullOrEmpty(argument2))
                    {
                        var result = SubstituteConfigurationItem.GetConfigurationItemField(queryField[1], configTreeItem.Value, sysCodes,
                                   LoadConfigurationItemCustomDefinitionValues, out resultType, sysCodesSubstituteMode, true) ?? string.Empty;
                        // Example: a value of "False" gives false, while "0" or "no" gives true,
                        // because only an empty value or FALSE counts as false.
                        returnValue = result.ToString()?.ToUpper() != "FALSE" && result.ToString() != string.Empty;
                    }
                    else
                    {
                        if (configTreeItem.Value != null && queryField[0] == "ConfigurationItem")
                        {
                            var basemessage = "GetConfigurationItemField Begin: " + argument1 + "/" + operand + "/" + argument2 + " (ElementID: " + configTreeItem.Value.ElementID + ")";
                            DocumentShowMessages.DocGenMessageRepetitionArea(client, basemessage);
                            // Flag tests on the item itself, with the same 1-based indexing as the
                            // root-group test above.
                            if (configTreeItem.Value != null && (argument1.ToUpper().Contains("GROUPCHARACTERISTICS")))
                            {
                                if (operand == "=")
                                {
                                    if (configTreeItem.Value.GroupCharacteristics != null &&
                                    Convert.ToInt32(argument2) - 1 >= 0 && configTreeItem.Value.GroupCharacteristics.Length > Convert.ToInt32(argument2) - 1)
                                    {
                                        if (configTreeItem.Value.GroupCharacteristics[Convert.ToInt32(argument2) - 1] == '1')
                                        {
                                            returnValue = true;
                                        }
                                    }
                                }
                                else
                                {
                                    if (operand == "<>")
                                    {
                                        // "<>" is true when the flag string is missing, shorter
                                        // than the 1-based position, or has no '1' there.
                                        if (Convert.ToInt32(argument2) > 0)
                                        {
                                            // Example: flags "10" and argument2 "2" find '0' at
                                            // index 1, so "<>" is true.
                                            if (configTreeItem.Value.GroupCharacteristics == null ||
                                            configTreeItem.Value.GroupCharacteristics.Length < Convert.ToInt32(argument2) || configTreeItem.Value.GroupCharacteristics[Convert.ToInt32(argument2) - 1] != '1')
                                            {
                                                returnValue = true;
                                            }
                                        }
                                    }
                                }
                            }

                            // The position is read from the item, the part selected in the
                            // argument is cut out, and the offset is applied before comparing. An
                            // empty result leaves returnValue unchanged.
                            if (argument1.StartsWith("CONFIGURATIONITEM.POSITION(", StringComparison.InvariantCultureIgnoreCase))
                            {
                                var sqlPosi = SubstituteConfigurationItem.GetConfigurationItemField("Position", configTreeItem.Value, sysCodes,
                                    LoadConfigurationItemCustomDefinitionValues, false, sysCodesSubstituteMode)?.ToString();
                                int carPosi, carLenh;
                                DocumentSubstituteHelperClass.SetGetCrunchPosi(argument1, out carPosi, out carLenh);

                                var argument3 = DocumentSubstituteHelperClass.SetCopyPosi(
                                    sqlPosi, carPosi, carLenh);
                                argument3 = DocumentSubstituteHelperClass.SetPositionOffSet(argument1, argument3);

                                if (argument3 != "")
                                {
                                    returnValue = DocumentSubstituteHelperClass.CheckConditions(argument3, argument1,
                                        argument1, operand, argument2);
                                }
                            }
                            else if (!(argument1.ToUpper().Contains("GROUPCHARACTERISTICS") && (operand == "=" || operand == "<>")))
                            {
                                // This lookup uses the first-language SysCodes loaded at the top
                                // of the method rather than the sysCodes argument.
                                returnValue = DocumentSubstituteHelperClass.CheckConditions(
                                    (SubstituteConfigurationItem.GetConfigurationItemField(queryField[1], configTreeItem.Value,
                                            SysCodesFirstLanguage, LoadConfigurationItemCustomDefinitionValues, false, sysCodesSubstituteMode)
                                        ?.ToString()), argument1, argument1, operand, argument2);
                            }
                            basemessage = "GetConfigurationItemField End: " + argument1 + "/" + operand + "/" + argument2 + " (ElementID: " + configTreeItem.Value.ElementID + ")";
                            DocumentShowMessages.DocGenMessageRepetitionArea(client, basemessage);
                        }
                    }
                } // anzQuery == 2
                else if (anzQuery >= 3)
                {
                    // Only the third segment is used as the field name; any deeper segments are
                    // ignored.
                    Type resultType = null;
                    if (configTreeItem.Value?.Element != null && queryField[0] == "ConfigurationItem" && queryField[1] == "Element")
                    {
                        // Element fields are read with the first-language SysCodes, while the
                        // DifferingQuantityItem lookup below uses the sysCodes argument.
                        returnValue = DocumentSubstituteHelperClass.CheckConditions(
                            SubstituteElement.GetElementField(queryField[2], configTreeItem.Value.Element, SysCodesFirstLanguage, LoadElementCustomDefinitionValues, out resultType, sysCodesSubstituteMode, true)?.ToString(), argument1, argument1,
                            operand, argument2);
                    }

                    if (configTreeItem.Value?.DifferingQuantityItem != null && queryField[0] == "ConfigurationItem" && queryField[1] == "DifferingQuantityItem")
                    {
                        returnValue = DocumentSubstituteHelperClass.CheckConditions(
                            SubstituteConfigurationItem.GetConfigurationItemField(queryField[2], configTreeItem.Value.DifferingQuantityItem, sysCodes,
                                LoadConfigurationItemCustomDefinitionValues, out resultType, sysCodesSubstituteMode, true)?.ToString(), argument1, argument1,
                            operand, argument2);
                    }

                    // Company1 is read in supplier Unicode mode and the other companies in
                    // customer mode; the company lookups always use ShowRefIds instead of the mode
                    // taken from the path.
                    if (docuProposal?.Company1 != null && queryField[0] == "Proposal" && queryField[1] == "Company1")
                    {
                        returnValue = DocumentSubstituteHelperClass.CheckConditions(
                            SubstituteCompany.GetCompanyField(queryField[2], docuProposal.Company1, sysCodes, docuProposal,
                                DocumentGeneratorRepresentUniCodeAdress.IsUniCodeSupplierModeCommandEnabled,
                                SysCodesSubstituteModeEnums.SubstituteMode.ShowRefIds)?.ToString(), argument1, argument1, operand,
                            argument2);
                    }

                    if (docuProposal?.Company2 != null && queryField[0] == "Proposal" && queryField[1] == "Company2")
                    {
                        returnValue = DocumentSubstituteHelperClass.CheckConditions(
                            SubstituteCompany.GetCompanyField(queryField[2], docuProposal.Company2, sysCodes, docuProposal,
                                DocumentGeneratorRepresentUniCodeAdress.IsUniCodeCustomerModeCommandEnabled,
                                SysCodesSubstituteModeEnums.SubstituteMode.ShowRefIds)?.ToString(), argument1, argument1, operand,
                            argument2);
                    }

                    if (docuProposal?.Company3 != null && queryField[0] == "Proposal" && queryField[1] == "Company3")
                    {
                        returnValue = DocumentSubstituteHelperClass.CheckConditions(
                            SubstituteCompany.GetCompanyField(queryField[2], docuProposal.Company3, sysCodes, docuProposal,
                                DocumentGeneratorRepresentUniCodeAdress.IsUniCodeCustomerModeCommandEnabled,
                                SysCodesSubstituteModeEnums.SubstituteMode.ShowRefIds)?.ToString(), argument1, argument1, operand,
                            argument2);
                    }

                    if (docuProposal?.Company4 != null && queryField[0] == "Proposal" && queryField[1] == "Company4")
                    {
                        returnValue = DocumentSubstituteHelperClass.CheckConditions(
                            SubstituteCompany.GetCompanyField(queryField[2], docuProposal.Company4, sysCodes, docuProposal,
                                DocumentGeneratorRepresentUniCodeAdress.IsUniCodeCustomerModeCommandEnabled,
                                SysCodesSubstituteModeEnums.SubstituteMode.ShowRefIds)?.ToString(), argument1, argument1, operand,
                            argument2);
                    }

                    if (docuProposal?.RepresentativeCompany != null && queryField[0] == "Proposal" && queryField[1] == "RepresentativeCompany")
                    {
                        returnValue = DocumentSubstituteHelperClass.CheckConditions(
                            SubstituteCompany.GetCompanyField(queryField[2], docuProposal.RepresentativeCompany, sysCodes, docuProposal,
                                DocumentGeneratorRepresentUniCodeAdress.IsUniCodeCustomerModeCommandEnabled,
                                SysCodesSubstituteModeEnums.SubstituteMode.ShowRefIds)?.ToString(), argument1, argument1, operand,
                            argument2);
                    }

                    // Person1 and both signature persons use the supplier Unicode flag; Person2 to
                    // Person4 and the representative person use the customer flag.
                    if (docuProposal?.Person1 != null && queryField[0] == "Proposal" && queryField[1] == "Person1")
                    {
                        returnValue = DocumentSubstituteHelperClass.CheckConditions(
                            SubstitutePerson.GetPersonField(queryField[2], docuProposal.Person1, sysCodes,
                                DocumentGeneratorRepresentUniCodeAdress.IsUniCodeSupplierModeCommandEnabled, sysCodesSubstituteMode)
                                ?.ToString(), argument1, argument1, operand, argument2);
                    }

                    if (docuProposal?.Person2 != null && queryField[0] == "Proposal" && queryField[1] == "Person2")
                    {
                        returnValue = DocumentSubstituteHelperClass.CheckConditions(
                            SubstitutePerson.GetPersonField(queryField[2], docuProposal.Person2, sysCodes,
                                DocumentGeneratorRepresentUniCodeAdress.IsUniCodeCustomerModeCommandEnabled, sysCodesSubstituteMode)
                                ?.ToString(), argument1, argument1, operand, argument2);
                    }

                    if (docuProposal?.Person3 != null && queryField[0] == "Proposal" && queryField[1] == "Person3")
                    {
                        returnValue = DocumentSubstituteHelperClass.CheckConditions(
                            SubstitutePerson.GetPersonField(queryField[2], docuProposal.Person3, sysCodes,
                                DocumentGeneratorRepresentUniCodeAdress.IsUniCodeCustomerModeCommandEnabled, sysCodesSubstituteMode)
                                ?.ToString(), argument1, argument1, operand, argument2);
                    }

                    if (docuProposal?.Person4 != null && queryField[0] == "Proposal" && queryField[1] == "Person4")
                    {
                        returnValue = DocumentSubstituteHelperClass.CheckConditions(
                            SubstitutePerson.GetPersonField(queryField[2], docuProposal.Person4, sysCodes,
                                DocumentGeneratorRepresentUniCodeAdress.IsUniCodeCustomerModeCommandEnabled, sysCodesSubstituteMode)
                                ?.ToString(), argument1, argument1, operand, argument2);
                    }

                    // Owners are read as users with the supplier flag; the result is passed to the
                    // comparison without a ToString call.
                    if (docuProposal?.Owner1 != null && queryField[0] == "Proposal" && queryField[1] == "Owner1")
                    {
                        returnValue = DocumentSubstituteHelperClass.CheckConditions(
                            SubstitutePerson.GetLBUserField(queryField[2], docuProposal.Owner1, sysCodes, DocumentGeneratorRepresentUniCodeAdress.IsUniCodeSupplierModeCommandEnabled, sysCodesSubstituteMode), argument1, argument1,
                            operand, argument2);
                    }

                    if (docuProposal?.Owner2 != null && queryField[0] == "Proposal" && queryField[1] == "Owner2")
                    {
                        returnValue = DocumentSubstituteHelperClass.CheckConditions(
                            SubstitutePerson.GetLBUserField(queryField[2], docuProposal.Owner2, sysCodes, DocumentGeneratorRepresentUniCodeAdress.IsUniCodeSupplierModeCommandEnabled, sysCodesSubstituteMode), argument1, argument1,
                            operand, argument2);
                    }

                    if (docuProposal?.Owner3 != null && queryField[0] == "Proposal" && queryField[1] == "Owner3")
                    {
                        returnValue = DocumentSubstituteHelperClass.CheckConditions(
                            SubstitutePerson.GetLBUserField(queryField[2], docuProposal.Owner3, sysCodes, DocumentGeneratorRepresentUniCodeAdress.IsUniCodeSupplierModeCommandEnabled, sysCodesSubstituteMode), argument1, argument1,
                            operand, argument2);
                    }

                    if (docuProposal?.PersonSignature1 != null && queryField[0] == "Proposal" && queryField[1] == "PersonSignature1")
                    {
                        returnValue = DocumentSubstituteHelperClass.CheckConditions(
                            SubstitutePerson.GetPersonField(queryField[2], docuProposal.PersonSignature1, sysCodes,
                                DocumentGeneratorRepresentUniCodeAdress.IsUniCodeSupplierModeCommandEnabled, sysCodesSubstituteMode)
                                ?.ToString(), argument1, argument1, operand, argument2);
                    }

                    if (docuProposal?.PersonSignature2 != null && queryField[0] == "Proposal" && queryField[1] == "PersonSignature2")
                    {
                        returnValue = DocumentSubstituteHelperClass.CheckConditions(
                            SubstitutePerson.GetPersonField(queryField[2], docuProposal.PersonSignature2, sysCodes,
                                DocumentGeneratorRepresentUniCodeAdress.IsUniCodeSupplierModeCommandEnabled, sysCodesSubstituteMode)
                                ?.ToString(), argument1, argument1, operand, argument2);
                    }

                    if (docuProposal?.RepresentativePerson != null && queryField[0] == "Proposal" && queryField[1] == "RepresentativePerson")
                    {
                        returnValue = DocumentSubstituteHelperClass.CheckConditions(
                            SubstitutePerson.GetPersonField(queryField[2], docuProposal.RepresentativePerson, sysCodes,
                                DocumentGeneratorRepresentUniCodeAdress.IsUniCodeCustomerModeCommandEnabled, sysCodesSubstituteMode)
                                ?.ToString(), argument1, argument1, operand, argument2);
                    }
                } // anzQuery >= 3
            }
            catch (Exception e)
            {
                // Only NotSupportedException aborts document generation; it is reported to the
                // client and rethrown. Any other error makes the condition false.
                if (e is NotSupportedException)
                {
                    // The element ID may be null here, and then the message simply shows nothing
                    // after "ElementID:".
                    var docGenElementId = configTreeItem?.Value?.ElementID;
                    var exceptionMessage = "ERROR in Methode CheckQueryConditions " + e.Message + " (ElementID: " + docGenElementId + ")";
                    DocumentShowMessages.DocGenMessageUserGenerate(client, exceptionMessage);
                    throw new DocumentGeneratingException(exceptionMessage);
                }
                else
                {
                    returnValue = false;
                }
            }


            return returnValue;
        }

        #region private Methods

        /// <summary>
        /// Resolves GETATTRIBUTE[attr], GETATTRIBUTE[elementId|attr] or
        /// GETATTRIBUTE[elementId|attr|default] and compares the value case-insensitively.
        /// </summary>
        private static bool HandleGetAttribute(DocumentsDataAccess dataAccess, Proposal proposal, TreeStructureItem<ConfigurationItem> treeItem, string argument1, string sSource,
            string operand, string argument2)
        {
            // treeItem itself is dereferenced, so it must not be null; only a missing Value is
            // turned into false.
            if (treeItem.Value == null)
                return false;

            // Example: "GETATTRIBUTE[PROJECT|DISCOUNT|0]" becomes "PROJECT|DISCOUNT|0" and splits
            // into three parts. Without a ']', Substring throws, and CheckQueryConditions turns
            // that into false.
            var argumentPart1 = argument1.Substring("GETATTRIBUTE[".Length);
            argumentPart1 = argumentPart1.Substring(0, argumentPart1.IndexOf("]", StringComparison.Ordinal));
            var parts = argumentPart1.Split("|");

            var attribute = string.Empty;

            if (parts.Length == 1)
            {
                // case: GetAttribute[DISCOUNT]
                attribute = parts[0];
            }

            var useAncestor = false;
            ConfigurationItem ancestor = null;

            if (parts.Length > 1)
            {
                // case: GetAttribute[PROJECT|DISCOUNT]
                //  or : GetAttribute[PROJECT|DISCOUNT|DEFAULT]
                useAncestor = true;

                // The first part is matched exactly against ElementID when the ancestor is
                // searched.
                var elementID = parts[0];

                attribute = parts[1];

                if (parts.Length > 2)
                {
                    // A third part replaces argument1, so it acts as the default value and also as
                    // the first comparison operand below.
                    argument1 = parts[2];
                }

                // The ancestor is searched breadth-first by element ID across the whole
                // configuration, not only among the item's parents.
                ancestor = proposal.Configuration.FindInBreadth(x => x.ElementID == elementID);
            }

            var substituteAttribute = new DocumentSubstituteAttributeFields(dataAccess.IdentityService, dataAccess.SysCodesService);
            // The lookup always uses the data access default language, not the first or second
            // language of the document.
            var language = dataAccess.GetDefaultLanguage();

            string result;
            // If the named element is not found, the value is read from the current item instead.
            if (useAncestor && ancestor != null)
            {
                result = substituteAttribute.SubstituteGlobalAttributeField(proposal, attribute, ancestor, language);
            }
            else
            {
                result = substituteAttribute.SubstituteGlobalAttributeField(proposal, attribute, treeItem.Value, language);
            }

            // With no ancestor and an empty value, argument1 becomes the result, so the
            // local-attribute fallback below is skipped. The comment on that line gives the
            // intent.
            if (ancestor == null && result == "")
            {
                // Example: with no element named X, "GETATTRIBUTE[X|DISCOUNT|5]" and an empty
                // value give the result "5", which is also the new argument1.
                result = argument1; // otherwise the next condition would have no chance to return true
            }


            // Falls back first to the item's local attributes and then to the element's default
            // attribute values.
            if (result == string.Empty) //wenn kein Wert gefunden wird, Wert aus LocalAttribute lesen
            {
                var attributeValue = string.Empty;

                LocalAttribute localAttribute = null;
                if (treeItem.Value?.LocalAttributes != null)
                {
                    foreach (var item in treeItem.Value?.LocalAttributes)
                    {
                        if (item.AttributeDefinitionItem == null)
                        {
                            // Attribute definitions are loaded on demand, because the name match
                            // below needs them on every item.
                            item.AttributeDefinitionItem = DataRepository.Repository<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions.IAttributeDefinitionsRepository>(dataAccess.IdentityService.ToCoreStartupInfo())
                            .LoadByPrimaryKey(item.LocalAttributeID.Value);
                        }
                    }

                    // The name match is exact and case-sensitive; no match leaves localAttribute
                    // null, and the element defaults are tried next.
                    localAttribute = treeItem.Value?.LocalAttributes.FirstOrDefault(x => x.AttributeDefinitionItem.AttributeName == attribute);
                }

                //nach vor konfigurierten AttributDefault-Werten suchen
                if (localAttribute == null && treeItem.Value?.Element != null)
                {
                    if (treeItem.Value?.Element?.AttributeDefinitionValues == null)
                    {
                        // Loads the element's default attribute values into the element when they
                        // are absent, so later calls find them already loaded.
                        ElementHelper.LoadAttributeDefinitionValues(treeItem.Value?.Element, dataAccess.IdentityService.ToCoreStartupInfo());
                    }

                    var avd = treeItem.Value?.Element?.AttributeDefinitionValues?.FirstOrDefault(x => x.AttributeDefinitionItem.AttributeName == attribute);
                    if (avd != null)
                        attributeValue = avd.Value;
                }
                else
                {
                    // The local attribute's value may be null; the null-conditional ToUpper below
                    // then passes null to the comparison.
                    attributeValue = localAttribute?.AttributeValue;
                }
                result = attributeValue;
            }
            // Value, first argument and second argument are upper-cased, so the comparison ignores
            // case.
            return DocumentSubstituteHelperClass.CheckConditions(result?.ToUpper(), argument1?.ToUpper(), sSource,
                operand, argument2?.ToUpper());
        }

        /// <summary>
        /// Walks up the tree and matches argument2 against each parent's ElementID. It ends with
        /// false at an item with no parent.
        /// </summary>
        private static bool IsAncestorOf(TreeStructureItem<ConfigurationItem> configTreeItem, string Argument2)
        {
            // Compares the configuration item's parent, then recurses on the tree parent. Example:
            // for a chain A, B, C with C current, B is checked first and then A.
            if (configTreeItem.Value.Parent == null)
                return false;
            if (Argument2 == configTreeItem.Value.Parent.ElementID)
            {
                return true;
            }

            if (configTreeItem.Value.Parent == null)
                return false;

            return IsAncestorOf(configTreeItem.Parent, Argument2);
        }

        /// <summary>
        /// Callback for the element lookups, used to load custom definition values on demand
        /// through the elements repository.
        /// </summary>
        private void LoadElementCustomDefinitionValues(Element element)
        {
            IdentityServiceExtensions.Repository<IElementsRepository>(_documentsDataAccess.IdentityService)
                .LoadCustomDefinitionValues(element);
        }

        /// <summary>
        /// Callback for the configuration item lookups, used to load custom definition values on
        /// demand through the configuration repository.
        /// </summary>
        private void LoadConfigurationItemCustomDefinitionValues(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem configurationItem)
        {
            IdentityServiceExtensions.Repository<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.IConfigurationRepository>(_documentsDataAccess.IdentityService).LoadCustomDefinitionValues(configurationItem);
        }

        /// <summary>
        /// Returns the prefix up to and including the '}' that balances the first '{'. Scanning
        /// starts at index 1, so a leading backslash is skipped. Example: "\{a{b}c}rest" gives
        /// "\{a{b}c}". If the braces never balance, the whole input is returned.
        /// </summary>
        private string InvestigatingQueryCondition(string queryCondition)
        {
            var intBracketCounter = 0;
            var blnBracketCounterComplied = false;

            // Scanning starts at index 1, so a leading backslash is not counted; a string of
            // length 1 or less is returned unchanged.
            for (var i = 1; i <= queryCondition.Length - 1; i++)
            {
                if (queryCondition.Substring(i, 1) == "{")
                    intBracketCounter += 1;

                if (queryCondition.Substring(i, 1) == "}")
                {
                    intBracketCounter -= 1;
                    if (intBracketCounter == 0)
                    {
                        blnBracketCounterComplied = true;
                    }
                }
                if (blnBracketCounterComplied)
                {
                    return queryCondition.Substring(0, i + 1);
                }

            }
            return queryCondition;
        }

        #endregion

        /// <summary>
        /// Rewrites ergebnis in place by replacing each ':' field with its value; k, feldhead,
        /// feld, feldfoot and posi are scratch state shared with the caller through ref.
        /// </summary>
        private void FoundSubstituteFieldInQueryCondition(IClientCommunicationService client, DocumentsDataAccess docDataAccess, ServerTextControl tx, Proposal proposal, TreeStructureItem<ConfigurationItem> configTreeItem, HeaderFooter headerFooter, string formatString, bool pricePostFix,
            TextRepetitionAreaItem textRepetitionAreaItem, DocumentSetTreeListHelperClass templateSetItem, DocumentSetTreeListHelperClass currentTemplateSetDocument,
            ref int k, ref string feldhead, ref string feld, ref string feldfoot, char[] SemicolonBackslashCondition, char[] EmptySemicolonBackslashCondition, char[] ClosebracketSemicolonBackslashCondition, ref string ergebnis, ref int posi, TStringList undoList, string firstLanguage, string secondLanguage, SysCodes sysCodes,
        string cultureProfile,
        ref int newPageCounter, ref Dictionary<string, int> newPageCounterWithCallSign, ref TimeSpan textControlTimeSpan)
        {
            // A branch that is just ":CRUNCH" (any case) is replaced by the Keychar marker and no
            // fields are substituted.
            if (ergebnis.ToUpper() == ":CRUNCH")
            {
                ergebnis = Keychar;
                return;
            }


            // posi is the index of the first ':'; each pass substitutes one field and looks again.
            // The loop ends when no ':' is left, or when the result becomes empty.
            while (posi != (-1))
            {
                feldhead = "";
                feld = "";
                feldfoot = "";

                // Each pass scans again from the beginning, so a substituted value that itself
                // contains ':' is handled as a new field on the next pass.
                k = 0;

                // Everything before the first ':' is kept unchanged as feldhead. This loop relies
                // on posi not being -1, so a ':' is known to exist.
                while (ergebnis[k] != ':')
                {
                    feldhead += ergebnis[k];
                    k += 1;
                }

                // For a configuration position in a repetition area of type 2, the field runs up
                // to the next blank, ';' or '\', so arguments such as offsets stay part of the
                // field.
                if (ergebnis.ToUpper().IndexOf(":CONFIGURATIONITEM.POSITION") > -1 && textRepetitionAreaItem.Type == 2) // :CONFIGURATIONITEM.POSITION live über Configurator ermitteln.
                {
                    // Example: "x:ConfigurationItem.Position(2) y" collects up to the blank, so
                    // feld is ":ConfigurationItem.Position(2)".
                    while (!(k >= ergebnis.Length || EmptySemicolonBackslashCondition.Contains(ergebnis[k])))
                    // wenn nicht Blank oder SemicolonBackslash dann Loop
                    {
                        feld = feld + ergebnis[k];
                        k += 1;
                    }

                }
                else if (ergebnis.Length - k >= 14 && ergebnis.ToUpper().Substring(k, 14) == ":TEXTPRESERVE[")
                {
                    // Preserve and page-reference fields run to the closing ']' (or ';' or '\'),
                    // and the ']' is appended so the bracket argument is complete. k is then moved
                    // past the terminator.
                    while (!(ClosebracketSemicolonBackslashCondition.Contains(ergebnis[k]) || k - 1 == ergebnis.Length))
                    // wenn nicht Blank oder SemicolonBackslash dann Loop
                    {
                        feld = feld + ergebnis[k];
                        k += 1;

                        if (ergebnis[k] == ']')
                            feld = feld + ergebnis[k];
                    }
                    k += 1;
                }
                else if (ergebnis.Length - k >= 15 && ergebnis.ToUpper().Substring(k, 15) == ":TEXTPRESERVE[")
                {
                    while (!(ClosebracketSemicolonBackslashCondition.Contains(ergebnis[k]) || k - 1 == ergebnis.Length))
                    // wenn nicht Blank oder SemicolonBackslash dann Loop"
                    {
                        feld = feld + ergebnis[k];
                        k += 1;

                        if (ergebnis[k] == ']')
                            feld = feld + ergebnis[k];
                    }
                    k += 1;
                }
                else if (ergebnis.Length - k >= 18 && ergebnis.ToUpper().Substring(k, 18) == ":LONGTEXTPRESERVE[")
                {
                    while (!(ClosebracketSemicolonBackslashCondition.Contains(ergebnis[k]) || k - 1 == ergebnis.Length))
                    // wenn nicht SemicolonBackslash dann Loop"
                    {
                        feld = feld + ergebnis[k];
                        k += 1;

                        if (ergebnis[k] == ']')
                            feld = feld + ergebnis[k];
                    }
                    k += 1;
                }
                else if (ergebnis.Length - k >= 15 && ergebnis.ToUpper().Substring(k, 15) == ":PAGEREFERENCE[") // PageReference blocks -------------
                {
                    while (!(ClosebracketSemicolonBackslashCondition.Contains(ergebnis[k]) || k - 1 == ergebnis.Length))
                    // wenn nicht Blank oder SemicolonBackslash dann Loop"
                    {
                        feld = feld + ergebnis[k];
                        k += 1;

                        if (ergebnis[k] == ']')
                            feld = feld + ergebnis[k];
                    }
                    k += 1;
                }
                else if (ergebnis.Length - k >= 19 && ergebnis.ToUpper().Substring(k, 19) == ":LONGTEXTPRESERVE2[") // LongTextPreserve2 Blöcke ---------------------------
                {
                    while (!(ClosebracketSemicolonBackslashCondition.Contains(ergebnis[k]) || k - 1 == ergebnis.Length))
                    // wenn nicht Blank oder SemicolonBackslash dann Loop"
                    {
                        feld = feld + ergebnis[k];
                        k += 1;

                        if (ergebnis[k] == ']')
                            feld = feld + ergebnis[k];
                    }
                    k += 1;
                }
                else
                {
                    // A general field ends at ';', '\', a blank, or '-'. Once '(' or '[' has been
                    // seen, the end character becomes the matching closer, so blanks and '-'
                    // inside the brackets stay in the field.
                    char enddichtung = ' ';
                    char startdichtung = '-';

                    // Example: "a:Name b" gives feld ":Name" and feldfoot " b". A '-' always ends
                    // the field, because startdichtung never changes. When the text contains
                    // ":INSERTPICTURE", a ')' ends the field even without a '(' before it.
                    while (k < ergebnis.Length &&
                        (((ergebnis.ToUpper().IndexOf(":INSERTPICTURE") == -1 || ergebnis[k] != ')') && ergebnis[k] != ']' ||
                          ergebnis.ToUpper().IndexOf(":INSERTPICTURE") == -1 && (SemicolonBackslashCondition.Contains(ergebnis[k]) || k - 1 == ergebnis.Length)) &&
                         (!SemicolonBackslashCondition.Contains(ergebnis[k]) && (ergebnis[k] != enddichtung && ergebnis[k] != startdichtung))))
                    {
                        if ((ergebnis[k] == '(') && (enddichtung == ' '))
                        {
                            enddichtung = ')';
                        }

                        if ((ergebnis[k] == '[') && (enddichtung == ' '))
                        {
                            enddichtung = ']';
                        }

                        feld = feld + ergebnis[k];
                        k += 1;
                    }

                    //Ende der Feldkodierung ) oder ] suchen, sonst gibt es Änderungen bei Feldern, bei ? und = und 
                    if ((k < ergebnis.Length) && (ergebnis[k] != ' ') && ergebnis[k] == ')')
                    {
                        feld = feld + ")";
                        k += 1;
                    }

                    if ((k < ergebnis.Length) && (ergebnis[k] != ' ') && ergebnis[k] == ']')
                    {
                        feld = feld + "]";
                        k += 1;
                    }

                }

                // Whatever follows the field becomes feldfoot; at the end of the string it stays
                // empty.
                if (k <= ergebnis.Length - 1)
                {
                    feldfoot = ergebnis.Substring(k, ergebnis.Length - k);
                }

                var feldwert = string.Empty;
                // Type selects the value source: 2 is the configuration item, 3 is the table of
                // contents, 1 is global attributes.
                if (textRepetitionAreaItem.Type == 2)
                    feldwert = _documentSubstituteFieldsForRepetitionAreaTypeConfiguration.SubstituteConfigurationFields(client, feld, proposal, configTreeItem, tx, textRepetitionAreaItem, templateSetItem, headerFooter, formatString,
        pricePostFix, firstLanguage, secondLanguage, sysCodes, cultureProfile,
        ref newPageCounter, ref newPageCounterWithCallSign, ref textControlTimeSpan, true);
                else if (textRepetitionAreaItem.Type == 3)
                    feldwert = _documentSubStituteFieldsForRepetitionAreaTypeTableOfContent.SubstituteTableOfContentFields(client, feld, tx, textRepetitionAreaItem, templateSetItem,
                        currentTemplateSetDocument, formatString, firstLanguage, secondLanguage, sysCodes);
                else if (textRepetitionAreaItem.Type == 1)
                {

                    IEnumerable<GlobalAttribute> globalAttributeList = null;

                    // Without an attribute group in Option2, all global attributes of the
                    // component are used; otherwise only those in that group. Attributes are
                    // loaded and cached on the item the first time they are needed.
                    if (string.IsNullOrEmpty(textRepetitionAreaItem.Option2)) // Falls kein Attributegroup vergeben, dann sollen alle Attribute dargestellt werden
                    {
                        if (configTreeItem.Value.GlobalAttributes != null)
                        {
                            globalAttributeList = configTreeItem.Value.GlobalAttributes;
                        }
                        else
                        {
                            // The loaded list is stored on the item, so later fields of the same
                            // item use it without loading again.
                            configTreeItem.Value.GlobalAttributes = DataRepository.Repository<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes.IGlobalAttributesRepository>(docDataAccess.IdentityService.ToCoreStartupInfo())
                                 .LoadGlobalAttributes(configTreeItem.Value.ComponentID);
                            globalAttributeList = configTreeItem.Value.GlobalAttributes;
                        }
                    }
                    else // Falls Attributegroup vergeben soll nur diese dargestellt werden
                    {
                        if (configTreeItem.Value.GlobalAttributes != null)
                        {
                            // The filtered sequence is lazy, so the group filter runs again each
                            // time it is enumerated, by Count and then by foreach.
                            globalAttributeList = configTreeItem.Value.GlobalAttributes.Where(x => x.ConfiguratorAttribute.AttributeGroupName == textRepetitionAreaItem.Option2);
                        }
                        else
                        {
                            configTreeItem.Value.GlobalAttributes = DataRepository.Repository<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes.IGlobalAttributesRepository>(docDataAccess.IdentityService.ToCoreStartupInfo())
                                 .LoadGlobalAttributes(configTreeItem.Value.ComponentID);
                            globalAttributeList = configTreeItem.Value.GlobalAttributes.Where(x => x.ConfiguratorAttribute.AttributeGroupName == textRepetitionAreaItem.Option2);
                        }

                    }

                    // With no attributes, or none in the chosen group, feldwert stays empty.
                    if ((globalAttributeList != null) && globalAttributeList.Count() > 0)
                    {
                        // Each attribute overwrites feldwert, so only the value from the last
                        // attribute in the list remains.
                        foreach (var item in globalAttributeList)
                        {
                            feldwert = _documentSubStituteFieldsForRepetitionAreaTypeAttribute.substituteAttributeFields(client, feld, tx, item, configTreeItem, textRepetitionAreaItem, templateSetItem, currentTemplateSetDocument, formatString, firstLanguage, secondLanguage, sysCodes);
                        }
                    }
                }
                if (DocumentHelperClass.ContainsUnicodeCharacter(feldwert))
                {
                    // Values that contain Unicode characters are converted to plain text before
                    // they are spliced into the result.
                    feldwert = DocumentHelperClass.UniCodeToPlain(feldwert);
                }
                // If the field, the text before it and the text after it are all empty, the result
                // is cleared. IndexOf on an empty string then gives -1, which ends the loop, and
                // the caller returns "".
                if (feldwert == "" && feldhead == "" && feldfoot == "")
                {
                    ergebnis = "";
                }
                else
                {
                    // Splices the value between the text before and after the field; the length
                    // can change, so posi is recomputed below.
                    ergebnis = feldhead + feldwert + feldfoot;
                }

                // If the first ':' is still where it was, the substitution left it in place. It is
                // masked with '#' and its index recorded so the loop moves on to the next ':'
                // instead of spinning. Example: "a:b" with no value for b keeps ':' at 1, so it
                // becomes "a#b" and "1" goes into undoList.
                var nposi = ergebnis.IndexOf(':');
                if (nposi == posi)
                {
                    ergebnis = InsertCharToString(ergebnis, nposi, '#');
                    undoList.Add(nposi.ToString());
                    posi = ergebnis.IndexOf(':');
                }
                else
                {
                    posi = nposi;
                }

            }
        }

        /// <summary>
        /// Overwrites the character at nPosition in place; nothing is inserted and the length stays
        /// the same. If nPosition is outside the string, an unchanged copy is returned.
        /// </summary>
        private string InsertCharToString(string sString, int nPosition, char sChar)
        {
            // Example: "a:b" with position 1 and '#' gives "a#b"; a position of -1 returns the
            // same text unchanged.
            var fertig = new char[sString.Length];
            for (var i = 0; i < sString.Length; i++)
            {
                if (nPosition == i)
                {
                    fertig[i] = sChar;
                }
                else
                {
                    fertig[i] = sString[i];
                }
            }

            return new string(fertig);
        }

        /// <summary>
        /// Holds the results of one parse. In the caches each entry fills only the properties of
        /// its own step, while ParseQueryCondition fills all of them.
        /// </summary>
        public class ArgumentClass
        {
            public string Op { get; set; }
            public string Arg1 { get; set; }
            public string Arg2 { get; set; }
            /// <summary>
            /// Position in the condition text after the step that produced this entry.
            /// </summary>
            public int Counter { get; set; }
            /// <summary>
            /// Then-text, taken when the condition holds.
            /// </summary>
            public string IfErg { get; set; }
            /// <summary>
            /// Else-text, taken when the condition does not hold.
            /// </summary>
            public string ElseErg { get; set; }
        }
    }
}
