/*
 * Resolves special placeholder instructions for dates, languages, notes and page numbers into
 * processing results. Solve dispatches on the instruction type to one private method per type.
 * Each method reads the scope's language options, the environment's proposal or the long-text
 * loader, and logs what it produced. Note instructions return a stored document either as an
 * embedded sub-document or as plain text. Page instructions return Word field names, so the
 * numbers are filled in when the document is laid out. Exceptions, including an unknown type,
 * become an ErrorResult instead of propagating.
 */
using System;
using System.Globalization;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Util;
using Environment = ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model.Environment;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Processing;

public class SpecialSolver
{
    private LongTextLoader cil;

    public SpecialSolver(LongTextLoader longTextLoader)
    {
        cil = longTextLoader;
    }

    public ProcessingResult Solve(LogNode log, Environment env, Scope scope,
        SpecialInstruction ins)
    {
        try
        {
            // The node returned by Info replaces log, so the handlers' Update calls write to this
            // instruction's entry.
            log = log.Info($"Solving special instruction [{ins.SpecialType}]");

            // Unlisted types throw here and are turned into an ErrorResult by the catch below.
            var ret = ins.SpecialType switch
            {
                SpecialInstructionType.Dummy => new DummyResult(),
                SpecialInstructionType.CurrentDate => SolveCurrentDate(log, env, scope, ins),
                SpecialInstructionType.SelectedLanguage => SolveLangauge(log, env, scope, ins),
                SpecialInstructionType.ProjectNote => SolveProjectNote(log, env, scope, ins),
                SpecialInstructionType.ProposalNote => SolveProposalNote(log, env, scope, ins),
                SpecialInstructionType.CurrentPage => SolveCurrentPage(log, env, scope, ins),
                SpecialInstructionType.TotalPages => SolveTotalPages(log, env, scope, ins),
                _ => throw new ArgumentOutOfRangeException(),
            };
            return ret;
        }
        catch (Exception e)
        {
            return new ErrorResult(new Error(e));
        }
    }

    private ProcessingResult SolveCurrentDate(LogNode log, Environment env, Scope scope, SpecialInstruction ins)
    {
        // Without a parameter, the standard short date pattern "d" is used; any other .NET date
        // format string is passed through unchanged.
        var format = ins.Parameter ?? "d";

        // Layout rules come from Culture, while day and month names are copied from the First
        // language. For example, Culture en-US, First de-DE and format "MMMM d" print March 5 as
        // "März 5". An unknown culture name throws and ends up as an ErrorResult.
        var currentCulture = new CultureInfo(scope.LanguageOptions.Culture);
        var firstCulture = new CultureInfo(scope.LanguageOptions.First);
        // Works on a clone so the culture objects themselves are not modified.
        var dateTimeFormat = (DateTimeFormatInfo)currentCulture.DateTimeFormat.Clone();
        dateTimeFormat.DayNames = firstCulture.DateTimeFormat.DayNames;
        dateTimeFormat.MonthNames = firstCulture.DateTimeFormat.MonthNames;
        dateTimeFormat.MonthGenitiveNames = firstCulture.DateTimeFormat.MonthGenitiveNames;
        dateTimeFormat.AbbreviatedDayNames = firstCulture.DateTimeFormat.AbbreviatedDayNames;
        dateTimeFormat.AbbreviatedMonthNames = firstCulture.DateTimeFormat.AbbreviatedMonthNames;
        // Date strips the time part, so any time specifiers in the format print midnight.
        var text = DateTime.Now.Date.ToString(format, dateTimeFormat);

        log.Update($"Current Date -> '{text}'");
        return new TextResult(text);
    }

    private ProcessingResult SolveLangauge(LogNode log, Environment env, Scope scope, SpecialInstruction ins)
    {
        // The parameter names which LanguageOptions property to print; null or any unrecognised
        // value falls back to First.
        var text = ins.Parameter switch
        {
            nameof(LanguageOptions.First) => scope.LanguageOptions.First,
            nameof(LanguageOptions.Second) => scope.LanguageOptions.Second,
            nameof(LanguageOptions.Culture) => scope.LanguageOptions.Culture,
            _ => scope.LanguageOptions.First,
        };
        log.Update($"Language -> '{text}'");
        return new TextResult(text);
    }

    private ProcessingResult SolveProjectNote(LogNode log, Environment env, Scope scope,
        SpecialInstruction ins)
    {
        var doc = cil.GetProjectNoteDocument(env.Proposal.Project.InternalProjectID);
        // A missing note is not an error; it yields empty text.
        if (doc == null)
        {
            log.Info("No project note available");
            return new TextResult("");
        }

        log.Update($"Project note -> '{doc.Range.Text.Truncate(30)}'");

        // Only a parameter that parses as false, in any letter case, flattens the note to plain
        // text. Null, "true" or unparsable values keep the formatted sub-document.
        if (bool.TryParse(ins.Parameter, out var par) && !par)
            return new TextResult(doc.GetTextContent());

        return new SubDocumentResult(new InteractiveAreaInfo { Type = InteractionType.ProjectNote }, doc);
    }

    private ProcessingResult SolveProposalNote(LogNode log, Environment env, Scope scope,
        SpecialInstruction ins)
    {
        // Same flow as the project note, keyed by the proposal ID instead of the project ID.
        var doc = cil.GetProposalNoteDocument(env.Proposal.InternalProposalID);
        if (doc == null)
        {
            log.Info("No proposal note available");
            return new TextResult("");
        }

        log.Update($"Proposal note -> '{doc.Range.Text.Truncate(30)}'");

        if (bool.TryParse(ins.Parameter, out var par) && !par)
            return new TextResult(doc.GetTextContent());

        return new SubDocumentResult(new InteractiveAreaInfo { Type = InteractionType.ProposalNote }, doc);
    }

    private ProcessingResult SolveCurrentPage(LogNode log, Environment env, Scope scope,
        SpecialInstruction ins)
    {
        log.Update($"Current Page -> Field 'PAGE'");
        // Emits the Word PAGE field rather than a number, because the page is only known once the
        // document is laid out.
        return new MergeFieldResult("PAGE");
    }

    private ProcessingResult SolveTotalPages(LogNode log, Environment env, Scope scope,
        SpecialInstruction ins)
    {
        log.Update($"Total Pages -> Field 'NUMPAGES'");
        return new MergeFieldResult("NUMPAGES");
    }
}
