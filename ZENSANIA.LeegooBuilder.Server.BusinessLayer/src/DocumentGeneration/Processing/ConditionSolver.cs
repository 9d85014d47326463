/*
 * Evaluates condition instructions to a boolean EvaluationResult during document generation. Solve
 * copies the scope with IsEvaluation set and dispatches by instruction type. Simple conditions
 * solve each operand through the lazily resolved InstructionProcessor, turn the results into text
 * and compare them with the operator. Multi conditions recurse through Solve and combine their
 * parts with AND or OR. Text checks and other instructions are solved directly, and their result
 * is mapped to a boolean. Two configuration item properties skip operand solving and are answered
 * from the substitution service or the item's element group.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.SubstitutionService;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model;
using PrismCompatibility.ServiceLocator;
using Environment = ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model.Environment;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Processing;

public class ConditionSolver
{
    /// <summary>
    /// Both dependencies are read through Value only at the point a branch needs them.
    /// </summary>
    private readonly LazyResolve<ISubstitutionService> _substitutionService;
    private readonly LazyResolve<InstructionProcessor> _instructionProcessor;

    /// <summary>
    /// Splits list values: lists in operand 2, group characteristic names, element group ids, and
    /// operand 1 inside IsContained.
    /// </summary>
    private const char CollectionSeparator = '|';
    private const string ComponentGroupCharacteristics = "ConfigurationItem.GroupCharacteristics";
    private const string ElementGroup = "ConfigurationItem.ElementGroup";

    /// <summary>
    /// SolveCondition sends a condition here when operand 1 is a PropertyInstruction whose Data
    /// matches one of these names exactly; CheckEdgeCase then answers it without solving operand 1.
    /// </summary>
    private readonly HashSet<string> _edgeCaseProperties = new()
    {
        ComponentGroupCharacteristics,
        ElementGroup
    };


    public ConditionSolver(LazyResolve<InstructionProcessor> instructionProcessor, LazyResolve<ISubstitutionService> substitutionService)
    {
        _instructionProcessor = instructionProcessor;
        _substitutionService = substitutionService;
    }
    
    public ProcessingResult Solve(LogNode log, Environment env, Scope scope, Instruction ins)
    {
        // The with expression creates a new scope value, so setting IsEvaluation here does not
        // change the caller's scope.
        var localScope = scope with{ IsEvaluation = true};
        return ins switch
        {
            ConditionInstruction condition => SolveCondition(log, env, localScope, condition),
            MultiConditionInstruction multiCondition => SolveMultiCondition(log, env, localScope, multiCondition),
            TextCheckInstruction textCheck => SolveTextCheck(log, env, localScope, textCheck),
            _ => SolveGeneric(log, env, localScope, ins)
        };
    }
    
    /// <summary>
    /// CAREFUL: This runs the query ignoring the condition operator.
    /// If the query is a text check then the query result is inherently a boolean
    /// </summary>
    /// <param name="scope">Scope of the expression being evaluated. Required for building configuration item substitutions</param>
    private ProcessingResult SolveGeneric(LogNode log, Environment env, Scope scope, Instruction ins)
    {
        // Used for instructions that are not conditions, so the solved value itself must be turned
        // into a truth value.
        var queryResult = _instructionProcessor.Value.SolveInstruction(log, env, scope, ins);

        // Errors and booleans pass through unchanged, deletions count as false and sub documents
        // count as true.
        switch (queryResult)
        {
            case ErrorResult res:
                return res;
            case EvaluationResult res:
                return res;
            case DeleteResult:
                return new EvaluationResult(false, "Deletion");
            case SubDocumentResult:
                return new EvaluationResult(true, "Sub Document");
            case TextResult res:
                if (bool.TryParse(res.Text, out bool boolResult)) return new EvaluationResult(boolResult, "Textual Boolean");
                // Numbers are parsed with the scope's culture, so "0" gives false and any other
                // number, such as "-3", gives true.
                if (double.TryParse(res.Text, CultureInfo.GetCultureInfo(scope.LanguageOptions.Culture), out double doubleResult)) return new EvaluationResult(doubleResult != 0, "Textual Number");
                // Only the empty string and a single space count as empty; text of two spaces
                // falls through to true.
                if (res.Text.IsNullOrEmpty() || res.Text == " ") return new EvaluationResult(false, "Empty Text");
                return new EvaluationResult(true, "Non-Empty Text");
        }

        // Any other result type throws instead of returning an ErrorResult, so the caller has to
        // handle the exception.
        throw new Exception($"Cannot process result of type {queryResult.GetType()} in a query");
    }
    /// <summary>
    /// Runs the left operand. Then runs the right operand. Compares them using the operator. 
    /// </summary>
    private ProcessingResult SolveCondition(LogNode log, Environment env, Scope scope, ConditionInstruction ins)
    {
        try
        {
            Stopwatch sw = Stopwatch.StartNew();
            log.Info($"Checking condition...").Info(ins.ToString());
            CultureInfo format = CultureInfo.GetCultureInfo(scope.LanguageOptions.Culture);

            // Checked before operand 1 is solved, so these properties are never run through the
            // instruction processor.
            if (ins.Operand1 is PropertyInstruction {Data: var propertyName} && _edgeCaseProperties.Contains(propertyName))
            {
                return CheckEdgeCase(log, env, scope, ins);
            }

            var solveLogOne = log.Info("Solving Operand 1");
            var operandOne = _instructionProcessor.Value.SolveInstruction(log, env, scope, ins.Operand1);

            if (operandOne is ErrorResult error) return error;
            // A boolean becomes "True" or "False". The later checks ignore case, so it still
            // compares equal to "true" and parses as a boolean in IsTrue.
            if (operandOne is EvaluationResult evalToTextRes) operandOne = new TextResult(evalToTextRes.Value.ToString());
            if (operandOne is not TextResult textRes1)
                return new ErrorResult(new Error($"Operand 1 did not produce a text result. Found {operandOne.GetType()}"));
            solveLogOne.Update($"OP 1: [{ins.Operand1}] -> {textRes1.Text}");
            
            // Single operator condition: no right operator needed
            if (InstructionRules.IsSingleOperandConditon(ins.Operator))
            {
                log.Info($"'{ins.Operator}' single operand condition");
                // Single-operand operators (True, False, Null, NotNull) return without solving
                // operand 2.
                bool singleOpResult = Eval(format, ins.Operator, textRes1.Text);
                log.Info($"Check produced result {singleOpResult}");
                return new EvaluationResult(singleOpResult, $"'{ins.Operator}' {textRes1.Text}");
            }

            // The rest of the comparisons need 2 operands

            var solveLogTwo = log.Info("Solving Operand 2");
            var operandTwo = _instructionProcessor.Value.SolveInstruction(solveLogTwo, env, scope, ins.Operand2);

            if (operandTwo is ErrorResult error2) return error2;
            if (operandTwo is EvaluationResult evalToTextRes2) operandTwo = new TextResult(evalToTextRes2.Value.ToString());

            if (operandTwo is not TextResult textRes2)
                return new ErrorResult(new Error($"Operand 2 did not produce a text result. Found {operandTwo.GetType()}"));
            solveLogTwo.Update($"OP 2: [{ins.Operand2}] -> {textRes2.Text}");

            // If operand 2 is a list, check the operator for each item in it
            if (textRes2.Text?.Contains(CollectionSeparator) ?? false)
            {
                var strings = textRes2.Text.Split(CollectionSeparator);

                log.Info($"OP 2 is list ({strings.Length}). Matching...");
                // For negated operators one failing item decides false, and for the rest one
                // passing item decides true. With operand 1 "b" and operand 2 "a|b|c", Equal is
                // true at "b" and NotEqual is false at "b".
                bool negated = ins.Operator is Operator.NotEqual or Operator.NotContained;
                foreach (var item in strings)
                {
                    var itemRes = Eval(format, ins.Operator, textRes1.Text, item);
                    log.Info($"'{item}' = '{itemRes}'");

                    if (negated && !itemRes) return new EvaluationResult(false, $"{textRes1.Text} {ins.Operator} {textRes2.Text}");
                    if (!negated && itemRes) return new EvaluationResult(true, $"{textRes1.Text} {ins.Operator} {textRes2.Text}");
                }

                // All items passed the negated check, so operand 1 matched none of them.
                if (negated) return new EvaluationResult(true, $"{textRes1.Text} {ins.Operator} {textRes2.Text}");
                return new EvaluationResult(false, $"'{ins.Operator}' '{textRes1.Text}'. No matches.");
            }

            // Single value based comparison

            var comparison = Eval(format, ins.Operator, textRes1.Text, textRes2.Text);
            log.Info($"Check produced result {comparison}");
            // Only this path writes the elapsed time to the log.
            log.Update($"Condition -> '{comparison}'", sw);
            return new EvaluationResult(comparison, $"{textRes1.Text} {ins.Operator} {textRes2.Text}");
        }
        catch (Exception ex)
        {
            // Exceptions from solving, parsing or the edge case check come back as an ErrorResult.
            return new ErrorResult(new Error(ex));
        }
    }
    
    private ProcessingResult SolveMultiCondition(LogNode log, Environment env, Scope scope, MultiConditionInstruction ins)
    {
        try
        {
            Stopwatch sw = Stopwatch.StartNew();
            log.Info($"Checking multi condition...").Info(ins.ToString());
            List<bool> checkList = new();

            // An empty list is true whether the parts are AND or OR connected.
            if (ins.Conditions.Count == 0)
            {
                log.Update($"[Multi condition] Empty -> 'true'", sw);
                return new EvaluationResult(true, $"No conditions to check");
            }

            foreach (var instruction in ins.Conditions)
            {
                var log2 = log.Info("Solving partial condition...");
                // Each part goes back through Solve, so nested multi conditions and text checks
                // are handled recursively. Every part is solved before they are combined.
                ProcessingResult queryResult = Solve(log2, env, scope, instruction);
                // An ErrorResult from a part is replaced here by this general message, and the
                // first non-boolean stops the loop.
                if (queryResult is not EvaluationResult boolRes)
                {
                    log.Error("Query did not produce a boolean result");
                    return new ErrorResult(new Error("Query did not produce a boolean result"));
                }
                checkList.Add(boolRes.Value);
            }

            // AND needs every part to be true.
            if (ins.IsAndConnected)
            {
                if (checkList.All(x => x))
                {
                    log.Update($"[Multi condition] And connected -> 'true'", sw);
                    return new EvaluationResult(
                        true, $"All conditions are met");
                }

                log.Update($"[Multi condition] And connected -> 'false'", sw);
                return new EvaluationResult(false, $"Not all conditions are met");
            }

            // OR needs at least one true part.
            if (checkList.Contains(true))
            {
                log.Update($"[Multi condition] Or connected -> 'true'", sw);
                return new EvaluationResult(true, $"At least one condition is met");
            }

            log.Update($"[Multi condition] Or connected -> 'false'", sw);
            return new EvaluationResult(false, $"No condition is met");
        }
        catch (Exception ex)
        {
            return new ErrorResult(new Error(ex));
        }
    }
    
    private ProcessingResult SolveTextCheck(LogNode log, Environment env, Scope scope, TextCheckInstruction ins)
    {
        // The whole text check goes to the processor, which must return a boolean or an error.
        var queryResult = _instructionProcessor.Value.SolveInstruction(log, env, scope, ins);

        switch (queryResult)
        {
            case ErrorResult error:
                return error;
            case EvaluationResult boolRes:
                return boolRes;
        }

        log.Error("Query did not produce a boolean result");
        return new ErrorResult(new Error("Query did not produce a boolean result"));
    }
    
    /// <summary>
    /// Currently checks if a componentItem is of a certain group
    /// </summary>
    private ProcessingResult CheckEdgeCase(LogNode log, Environment env, Scope scope, ConditionInstruction ins)
    {
        // Guards against direct calls; SolveCondition only comes here when operand 1 is a
        // PropertyInstruction.
        if (ins.Operand1 is not PropertyInstruction propertyCheck)
        {
            return new EvaluationResult(false, $"Edge cases only implemented for PropertyInstructions. Found {ins.Operand1.Type}");
        }
        switch (propertyCheck.Data)
        {
            // The property name is tested with Contains, but SolveCondition only lets exact names
            // through.
            case var s when s.Contains(ComponentGroupCharacteristics):
            {
                var operandLog = log.Info("Solving Group Characteristics");
                    
                if (ins.Operand2 is not StaticInstruction ins2)
                {
                    return new ErrorResult(new Error($"Operand 2 of a Contained Check must be a static value. Found {ins.Operand2.Type}"));
                }

                // Variables in the static operand are resolved before the value is split into
                // characteristic names.
                string characteristics = ((StaticInstruction)ins2.ResolveVariables(scope.Variables)).Content;
                var acs = characteristics.Split(CollectionSeparator);

                foreach (var ac in acs)
                {
                    // Empty entries, such as those from "a||b" or a trailing separator, are
                    // skipped.
                    if (ac.IsNullOrEmpty()) continue;
                    
                        
                    // Each characteristic is looked up as the path
                    // ConfigurationItem.GroupCharacteristics.<name>, with the current item,
                    // proposal and project as start objects, and parsed as a bool.
                    SubstitutionParseParameters param = new(
                        new SubstitutionStartObjects()
                        {
                            ConfigurationItem = scope.ConfigurationItem,
                            Proposal = env.Proposal,
                            Project = env.Proposal.Project
                        },
                        ComponentGroupCharacteristics + "." + ac);
                    param.LanguageOptions = scope.LanguageOptions;
                        
                    var subRes = _substitutionService.Value.TryParse<bool>( param);
                    // A characteristic that is not a valid bool stops the whole check with an
                    // error, unless an earlier characteristic has already decided the result.
                    if (!subRes.OperationResult.Successful)
                    {
                        string problem = $"Group characteristic {ac} is not a boolean value on component {scope.ConfigurationItem.Position}: {scope.ConfigurationItem.GroupCharacteristics}";
                        operandLog.Error(problem);
                        return new ErrorResult(new Error(problem));
                    }

                    var result = subRes.ResultValue;

                    // The first characteristic that is true decides the result: true for Equal or
                    // Contained, false for NotEqual or NotContained. For other operators the loop
                    // never returns.
                    if (ins.Operator is Operator.Equal or Operator.Contained)
                    {
                        if (result) return new EvaluationResult(true, $"Item has group characteristic " + ac);
                    }
                    if (ins.Operator is Operator.NotEqual or Operator.NotContained)
                    {
                        if (result) return new EvaluationResult(false, $"Item has group characteristic " + ac);
                    }
                }
                        
                // No listed characteristic is true. Equal and Contained give false, and every
                // other operator gives true.
                if (ins.Operator is Operator.Equal or Operator.Contained)
                {
                    return new EvaluationResult(false, $"Item does not have any of the group characteristics " + ins2.Content);
                }
                return new EvaluationResult(true, $"Item does not have any of the group characteristics " + ins2.Content);
            }
            case var s when s.Contains(ElementGroup):
            {
                log.Info("Solving Element Group");
                if (ins.Operand2 is not StaticInstruction ins2)
                {
                    return new ErrorResult(new Error($"Operand 2 of a check must be a static value. Found {ins.Operand2.Type}"));
                }

                // Unlike the characteristic list, this content is split as written, without
                // resolving variables.
                var chars = ins2.Content.Split(CollectionSeparator);
                foreach (var ch in chars)
                {
                    // Entries that are not integers are ignored. With content "3|7", an item in
                    // group 7 makes Equal true and NotEqual false.
                    if (int.TryParse(ch, out int id) && id == scope.ConfigurationItem.ElementGroup)
                    {
                        if (ins.Operator is Operator.Equal or Operator.Contained)
                        {
                            return new EvaluationResult(true, $"Component {scope.ConfigurationItem.Position} is in group {id}");
                        }
                        if (ins.Operator is Operator.NotEqual or Operator.NotContained)
                        {
                            return new EvaluationResult(false, $"Component {scope.ConfigurationItem.Position} is in group {id}");
                        }
                    }
                }
                        
                if (ins.Operator is Operator.Equal or Operator.Contained)
                    return new EvaluationResult(false, $"Component " + scope.ConfigurationItem.Position + $" is not in any of the groups " + ins2.Content);
                if (ins.Operator is Operator.NotEqual or Operator.NotContained)
                    return new EvaluationResult(true, $"Component " + scope.ConfigurationItem.Position + $" is not in any of the groups " + ins2.Content);

                // Reached only for operators other than the four equality and containment
                // operators.
                return new EvaluationResult(false, "CheckType case " + propertyCheck.Data + " not implemented yet");
            }
            default:
                return new EvaluationResult(false, $"Edge case {propertyCheck.Data} not implemented yet");
        }
    }

    /// <summary>
    /// True and False parse the value with IsTrue, Null and NotNull test for a null reference, and
    /// any other operator gives false.
    /// </summary>
    private static bool Eval(IFormatProvider format, Operator op, string value)
    {
        return op switch
        {
            Operator.True => IsTrue(format, value),
            Operator.False => !IsTrue(format, value),
            Operator.Null => value == null,
            Operator.NotNull => value != null,
            _ => false
        };
    }
    
    /// <summary>
    /// The OrEqual operators fall back to IsEqual, which compares as text when parsing fails, so
    /// "abc" &gt;= "ABC" is true.
    /// </summary>
    private static bool Eval(IFormatProvider format, Operator op, string first, string second)
    {
        return op switch
        {
            Operator.Equal => IsEqual(format, first, second),
            Operator.NotEqual => !IsEqual(format, first, second),
            Operator.Greater => IsGreater(format, first, second),
            Operator.Lesser => IsLesser(format, first, second),
            Operator.GreaterOrEqual => IsGreater(format, first, second) || IsEqual(format, first, second),
            Operator.LesserOrEqual => IsLesser(format, first, second) || IsEqual(format, first, second),
            Operator.Contained => IsContained(first, second),
            Operator.NotContained => !IsContained(first, second),
            _ => false
        };
    }

    /// <summary>
    /// Tries a boolean first, then a number, then non-empty text. "false", "0" and "" give false. A
    /// null value gives true because null is not equal to "".
    /// </summary>
    private static bool IsTrue(IFormatProvider format, string value)
    {
        if(bool.TryParse(value, out bool result)) return result;
        if(double.TryParse(value, format, out double doubleResult)) return doubleResult != 0;

        return value != "";
    }
    
    /// <summary>
    /// Null counts as empty text. If both sides parse as numbers they are compared as numbers, so
    /// "1.50" equals "1.5" in a culture that uses a point as the decimal separator. Otherwise they
    /// are compared as text, ignoring case.
    /// </summary>
    private static bool IsEqual(IFormatProvider format, string first, string? second)
    {
        first ??= "";
        second ??= "";
        
        if(double.TryParse(first, format, out double res1) && double.TryParse(second, format, out double res2))
        {
            return res1.Equals(res2);
        }
        
        return first.Equals(second, StringComparison.InvariantCultureIgnoreCase);
    }

    private static bool IsGreater(IFormatProvider format, string first, string? second)
    {
        // Empty operand 1 counts as zero, so "" > "-1" is true. A second operand that is empty,
        // null or not a number makes the result false.
        if (string.IsNullOrEmpty(first))
        {
            first = "0";
        }
        if (double.TryParse(first, format, out double res1) && double.TryParse(second, format, out double res2))
        {
            return res1 > res2;
        }
        return false;
    }
    private static bool IsLesser(IFormatProvider format, string first, string? second)
    {
        // Same rules as IsGreater, with the comparison reversed: "" < "2" is true.
        if (string.IsNullOrEmpty(first))
        {
            first = "0";
        }
        if (double.TryParse(first, format, out double res1) && double.TryParse(second, format, out double res2))
        {
            return res1 < res2;
        }
        return false;
    }
    
    private static bool IsContained(string first, string? second)
    {
        if (first == null) return false;
        // Operand 1 is split into entries, and operand 2 must equal one whole entry, ignoring
        // case. "a|b" contains "B", but "ab" does not contain "a".
        return first.Split(CollectionSeparator).ToList().Contains(second, StringComparer.InvariantCultureIgnoreCase);
    }
}
