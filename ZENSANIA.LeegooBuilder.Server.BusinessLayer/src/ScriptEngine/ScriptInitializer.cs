/*
 * Fills a new custom script with generated starter source code and resets its version metadata.
 * GenerateInitialSourceCode builds the text: a comment header with purpose, parameters, creator
 * and date, an optional attribute-name constant, then an entry signature and body chosen by script
 * type unless the caller supplies them. Initialize stores that text on the DTO and sets a fresh
 * version id, timestamps and cleared test state. InitializeProgramEvent first looks up the
 * signature, descriptions and body lines of a program event and then delegates to Initialize.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine;

public class ScriptInitializer
{
    public CustomScriptDto InitializeProgramEvent(CustomScriptDto customScript, ProgramEventTypes programEventType)
    {
        // The descriptive values and the starter body come from ProgramEvents, so program-event
        // scripts start from the event's own signature instead of the type-based defaults.
        var entryMethodSignature = ProgramEvents.GetEntryMethodSignature(programEventType, false, out var description, out var inputParameterDescriptions, 
            out var outputParameterDescriptions, out var noOperationSourceCodesLines, out var category);

        // No person is passed, so the header names "System" as creator.
        return Initialize(customScript, null, entryMethodSignature, description, inputParameterDescriptions, outputParameterDescriptions, noOperationSourceCodesLines, category);
    }

    public static string GenerateInitialSourceCode(CustomScriptDto customScript, PersonItem person, string entryMethodSignature = null, string functionDescription = null,
                                            List<string> inputParameterDescriptions = null, List<string> outputParameterDescriptions = null, List<string> noOperationSourceCodesLines = null,
                                            string category = null)
    {
        var sourceCode = new StringBuilder();
        sourceCode.AppendLine(@"//************************************************************************************************************************************************************");
        sourceCode.AppendLine(@"// Purpose         : " + functionDescription);
        sourceCode.AppendLine(@"//");
        // Each parameter gets its own line; only the first carries the label, and later ones get
        // blank padding. For example, ["a", "b"] gives "// Input parameter : a" and then "//
        // b".
        if (inputParameterDescriptions is not null && inputParameterDescriptions.Count > 0)
        {
            var line = @"// Input parameter : ";
            for (int j = 0; j < inputParameterDescriptions.Count; j++)
            {
                // The line is reassigned instead of appended to, so earlier descriptions never
                // pile up on later lines.
                if (j > 0)
                    line = @"//                  ";
                line = line + inputParameterDescriptions[j];
                sourceCode.AppendLine(line);
            }

            sourceCode.AppendLine(@"//");
        }

        if (outputParameterDescriptions is not null && outputParameterDescriptions.Count > 0)
        {
            var line = @"// Output parameter: ";
            for (int j = 0; j < outputParameterDescriptions.Count; j++)
            {
                if (j > 0)
                    line = @"//                  ";
                line = line + outputParameterDescriptions[j];
                sourceCode.AppendLine(line);
            }

            sourceCode.AppendLine(@"//");
        }

        var user = person != null ? person.Displayname : @"System";
        sourceCode.AppendLine(@"// Effect          : ");
        sourceCode.AppendLine(@"//");
        // The header date is the local day; in .NET the "/" in this format is the current
        // culture's date separator, so the printed separator can differ by culture.
        sourceCode.AppendLine(@"// Creation date   : " + string.Format("{0:yyyy/MM/dd}, {1}", DateTime.Today, user));
        sourceCode.AppendLine(@"// Change date     : ");
        sourceCode.AppendLine(@"//************************************************************************************************************************************************************");
        sourceCode.AppendLine();

        // Attribute-changed scripts get an empty InputAttributeNames constant, which the author is
        // expected to fill in.
        if (customScript.Type == CustomScriptType.ConfiguratorAttributeChanged)
        {
            sourceCode.AppendLine(@"// Specification of names of the required configurator attributes const string");
            sourceCode.AppendLine(@"const string InputAttributeNames = """";");
            sourceCode.AppendLine();
        }

        string signature;
        // A supplied signature always wins. Otherwise, a rule body becomes a private void method
        // named after the script, a data-exchange script becomes a public class of that name, and
        // every other type overrides Main.
        if (entryMethodSignature == null)
        {
            if (customScript.Type == CustomScriptType.RuleBody)
            {
                signature = @"private void " + customScript.Name + @"()";
            }
            else
            if (customScript.Type == CustomScriptType.DataExchangeScript)
            {
                signature = @"public class " + customScript.Name;
            }
            else
            {
                signature = @"public override object? Main(CustomScriptArgs args)";
            }
        }
        else
            signature = entryMethodSignature;

        // This XML doc block is written above whichever signature was chosen.
        sourceCode.AppendLine(@"/// <summary>");
        sourceCode.AppendLine(@"///   ");
        sourceCode.AppendLine(@"/// </summary>");
        sourceCode.AppendLine(@"/// <param name=""args"">CustomScriptArgs - contains leading objects like project, proposal, configuration</param>");
        sourceCode.AppendLine(@"/// <returns>a nullable object - could be used from a calling script</returns>");
        sourceCode.AppendLine(signature);
        sourceCode.AppendLine(@"{");
        // Without supplied body lines, only Main-style scripts get a NotImplementedException stub;
        // rule bodies and data-exchange classes start empty.
        if (noOperationSourceCodesLines == null)
        {
            if (customScript.Type != CustomScriptType.RuleBody && customScript.Type != CustomScriptType.DataExchangeScript)
                sourceCode.AppendLine(@"    throw new NotImplementedException();");
        }
        else
        {
            for (int i = 0; i < noOperationSourceCodesLines.Count; i++)
            {
                // Each supplied line is indented with a tab.
                sourceCode.AppendLine("\t" + noOperationSourceCodesLines[i]);
            }
        }
        sourceCode.AppendLine(@"}");
        sourceCode.AppendLine();

        return sourceCode.ToString();
    }
    public CustomScriptDto Initialize(CustomScriptDto customScript,
        PersonItem person, string entryMethodSignature = null, string functionDescription = null, 
            List<string> inputParameterDescriptions = null, List<string> outputParameterDescriptions = null, List<string> noOperationSourceCodesLines = null, 
            string category = null)
    {
        // Each initialization gets a new version id from the data repository, so re-initializing a
        // script also changes its version.
        var scriptVersionId = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();

        // The passed DTO is modified in place and the same instance is returned.
        customScript.SourceCode = GenerateInitialSourceCode(customScript, person, entryMethodSignature, functionDescription, 
            inputParameterDescriptions, outputParameterDescriptions, noOperationSourceCodesLines, category);
        customScript.ScriptVersionId = scriptVersionId;
        customScript.Category = category;
        // Both stored timestamps are UTC, while the header date above uses the local day.
        customScript.CreationDate = DateTime.UtcNow;
        customScript.ModificationDate = DateTime.UtcNow;
        customScript.IsInTestModeByCurrentUser = false;
        // Test mode and environment settings are reset, so nothing carries over from a DTO that is
        // being reused.
        customScript.EnvironmentSettings = null;

        return customScript;
    }
}
