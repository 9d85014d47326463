/*
 * Base for evaluators of configurator special expressions such as SetAttr(A=1|B=2). It converts
 * between a semicolon-separated expression string and a list of ConfiguratorSpecialExpression
 * entries: BuildSpecialExpressionList splits attribute-assignment functions into one entry per
 * parameter, and BuildSpecialExpressionFromList joins them back into one call per function.
 * Derived classes also resolve local attributes on configuration items. Attribute definitions are
 * loaded lazily through repositories taken from the identity service and cached for the lifetime
 * of the instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ZENSANIA.LeegooBuilder.Common;
using CommonTypes = ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ExpressionEvaluation
{
  internal abstract class SpecialExpressionEvaluatorBase
  {
    /// <summary>
    /// Cache for LocalAttributeDefinitionItems; it is filled on first access and reused afterwards
    /// by this instance.
    /// </summary>
    private DataAccess.Core.AttributeDefinitions.AttributeDefinitions _localAttributeDefinitions;

    /// <summary>
    /// Loads every attribute definition once through the repository on first use, so
    /// FillLocalAttributes can look definitions up by LocalAttributeID without a repository call
    /// per attribute.
    /// </summary>
    protected IEnumerable<DataAccess.Core.AttributeDefinitions.AttributeDefinitionItem> LocalAttributeDefinitionItems =>
      _localAttributeDefinitions ??= _identityService.Repository<DataAccess.Core.AttributeDefinitions.IAttributeDefinitionsRepository>()
        .LoadAllAttributeDefinitions(false);

    private readonly CommonTypes.Interfaces.IIdentityService _identityService;

    internal SpecialExpressionEvaluatorBase(CommonTypes.Interfaces.IIdentityService identityService)
    {
      _identityService = identityService;
    }

    /// <summary>
    /// Returns the raw parameters of a single function call, or an empty list when there is no
    /// argument. GetAttr parameters are split on ";" (case-insensitive name check), all other
    /// functions on "|"; for example "A=1|B=2" gives ["A=1", "B=2"].
    /// </summary>
    protected static List<string> GetParameters(string expression)
    {
      ExpressionSubstituter.ExtractFunctionAndArgumentFromExpression(expression, out var functionName, out var arg);
      if (arg == null)
        return new List<string>();
      string[] strArray;
      if (!functionName.Equals("GetAttr", StringComparison.OrdinalIgnoreCase))
        strArray = arg.Split("|");
      else
        strArray = arg.Split(";");
      return strArray.ToList();
    }

    /// <summary>
    /// Returns the first local attribute whose definition name equals attributeName exactly
    /// (case-sensitive), or null for a null item, an empty name or no match. The fill step runs
    /// first because attributes without a resolved definition can never match.
    /// </summary>
    protected DataAccess.Core.Attributes.LocalAttribute? GetLocalAttribute(DataAccess.Core.Configuration.ConfigurationItem? configurationItem, string? attributeName)
    {
      if (configurationItem == null || string.IsNullOrEmpty(attributeName))
        return null;
      FillLocalAttributes(configurationItem);
      return configurationItem.LocalAttributes?.FirstOrDefault(item => item.AttributeDefinitionItem?.AttributeName == attributeName);
    }

    /// <summary>
    /// Loads local attributes only when they are still null, then links each attribute that has no
    /// definition yet to the cached definition with the same LocalAttributeID. Attributes without
    /// an ID are left unchanged, and when no definition matches, the assigned value is null.
    /// </summary>
    protected void FillLocalAttributes(DataAccess.Core.Configuration.ConfigurationItem? configurationItem)
    {
      if (configurationItem == null)
        return;
      if (configurationItem.LocalAttributes == null)
        _identityService.Repository<DataAccess.Core.Configuration.IConfigurationRepository>()
          .LoadLocalAttributes(configurationItem);

      if (configurationItem.LocalAttributes == null)
        return;

      foreach (DataAccess.Core.Attributes.LocalAttribute attribute in configurationItem.LocalAttributes)
      {
        if (attribute.AttributeDefinitionItem != null)
          continue;
        DataAccess.Core.AttributeDefinitions.AttributeDefinitionItem? localAttributeDefinitionItem;
        if (attribute.LocalAttributeID.HasValue)
        {
          localAttributeDefinitionItem = LocalAttributeDefinitionItems.FirstOrDefault(item => item.LocalAttributeID == attribute.LocalAttributeID);
        }
        else
        {
          continue;
        }
        attribute.AttributeDefinitionItem = localAttributeDefinitionItem;
      }
    }

    /// <summary>
    /// Both branches find the search anywhere in the name because the regex is not anchored. For
    /// example, "Col*r" becomes "Col.*r" and matches "MainColour", and "len" matches "Length".
    /// </summary>
    protected bool MatchesWithWildCard(string? attributeName, string? searchAttributeName)
    {
      // Matches a given attributeName against a given string with a wildcard
      if (attributeName == null || searchAttributeName == null)
        return false;

      // Check if the search contains a wildcard character (e.g., '*')
      if (searchAttributeName.Contains("*") || searchAttributeName.Contains("%"))
      {
        // Build a regex pattern based on the search string
        string regexPattern = searchAttributeName.Replace("*", ".*");
        regexPattern = regexPattern.Replace("%", ".*"); // Allow for SQL-style wildcards

        // Use RegexOptions.IgnoreCase to make the search case-insensitive
        return Regex.IsMatch(attributeName, regexPattern, RegexOptions.IgnoreCase);
      }
      else
      {
        // If no wildcard, perform a case-insensitive comparison
        return attributeName.Contains(searchAttributeName, StringComparison.OrdinalIgnoreCase);
      }
    }

    public static List<CommonTypes.ConfiguratorClasses.ConfiguratorSpecialExpression> BuildSpecialExpressionList(string expression)
    {
      var result = new List<CommonTypes.ConfiguratorClasses.ConfiguratorSpecialExpression>();

      if (string.IsNullOrEmpty(expression))
        return result;

      // Each ";"-separated element is handled as an independent function call.
      foreach (string expressionElement in expression.Split(";"))
      {
        // expression could look like SetAttr("<AttributeName>=<MyFirstValue>|<AttributeName>=<MySecondValue>").
        // This method converts it into a list of the following
        // [0] = new CommonTypes.ConfiguratorClasses.ConfiguratorSpecialExpression { FunctionName = "SetAttr", ParameterAssignment = ("<AttributeName>=<MyFirstValue>")},
        // [1] = new CommonTypes.ConfiguratorClasses.ConfiguratorSpecialExpression { FunctionName = "SetAttr", ParameterAssignment = ("<AttributeName>=<MySecondValue>")},

        // other functions, such as SetAO and SetQtx, are not split.
        ExpressionSubstituter.ExtractFunctionAndArgumentFromExpression(expressionElement, out var functionName, out var argument);
        var parameters = GetParameters(expressionElement);
        // A ReplaceNull parameter keeps the whole argument in a single entry, so it stays attached
        // to its assignments instead of becoming an entry of its own.
        if (CanMergeSpecialExpressionParameters(functionName, parameters))
        {
          // some functions support multiple arguments and those are separated with a "|"
          if (!parameters.Any(item => item.Equals("ReplaceNull", StringComparison.OrdinalIgnoreCase)))
          {
            foreach (string item in parameters)
            {
              result.Add(new CommonTypes.ConfiguratorClasses.ConfiguratorSpecialExpression { FunctionName = functionName, ParameterAssignment = item });
            }
            continue;
          }
        }
        // Reached for non-mergeable functions, for empty parameter lists and for arguments
        // containing ReplaceNull; the entry keeps the unsplit argument.
        result.Add(new CommonTypes.ConfiguratorClasses.ConfiguratorSpecialExpression { FunctionName = functionName, ParameterAssignment = argument });
      }
      return result;
    }
    /// <summary>
    /// Decides whether a function's parameters may be kept as separate entries and joined with "|".
    /// Only the five attribute-assignment functions qualify, and only when every parameter has
    /// exactly one "=" or is a bare ReplaceNull. For example, "A=1=2" splits into three parts and
    /// returns false, and an empty list also returns false.
    /// </summary>
    private static bool CanMergeSpecialExpressionParameters(string functionName, List<string> parameters)
    {
      if (!parameters.Any())
        return false;

      switch (functionName)
      {
        case "SetAO":
        case "SetQtx":
          // not really a parameter assignment function
          return false;

        case "SetAttr":
        case "SetBools":
        case "SetField":
        case "SetCalcData":
        case "SetInheritAttr":
          foreach (string param in parameters)
          {
            string[] fullParameterSplit = param.Split("=");
            if (fullParameterSplit.Length == 1 && fullParameterSplit[0].Equals("ReplaceNull", StringComparison.OrdinalIgnoreCase))
              continue;
            if (fullParameterSplit.Length != 2)
              return false;
          }

          return true;
        default:
          return false;
      }
    }

    /// <summary>
    /// Inverse of BuildSpecialExpressionList. For example, [SetAttr A=1, SetAO "", SetAttr B=2]
    /// yields "SetAttr(A=1|B=2);SetAO()". Entries without a function name are removed from the
    /// caller's list itself.
    /// </summary>
    public static string BuildSpecialExpressionFromList(List<CommonTypes.ConfiguratorClasses.ConfiguratorSpecialExpression> specialExpressions)
    {
      var expressions = new Dictionary<string, List<string>>();

      // Attribute assignment functions are stored with one parameter per list item, other functions keep all their parameters in a single item.
      // This function flattens the structure so that every mergeable function appears only once.
      specialExpressions.RemoveAll(item => string.IsNullOrEmpty(item.FunctionName));

      // Fill the dictionary with params for functions using multiple parameters
      foreach (CommonTypes.ConfiguratorClasses.ConfiguratorSpecialExpression specialExpression in specialExpressions.Where(item => !string.IsNullOrEmpty(item.FunctionName)))
      {
        // Collects distinct parameter assignments per function in first-seen order, so duplicates
        // appear once in the merged call.
        if (!expressions.ContainsKey(specialExpression.FunctionName!))
          expressions.Add(specialExpression.FunctionName!, new List<string>());

        List<string> funcParams = expressions[specialExpression.FunctionName!];
        if (specialExpression.ParameterAssignment != null && !funcParams.Contains(specialExpression.ParameterAssignment))
          funcParams.Add(specialExpression.ParameterAssignment);
      }

      string result = string.Empty;
      var addedFunctions = new List<string>();
      foreach (CommonTypes.ConfiguratorClasses.ConfiguratorSpecialExpression specialExpression in specialExpressions)
      {
        // A merged function is written at its first occurrence, and its later entries are skipped.
        // Non-mergeable functions are written once per entry.
        if (addedFunctions.Contains(specialExpression.FunctionName!))
          continue;

        if (!result.IsEmpty())
          result += ";";

        string? functionName = specialExpression.FunctionName;
        string? parameterAssignment = specialExpression.ParameterAssignment;

        if (expressions.ContainsKey(functionName!) && CanMergeSpecialExpressionParameters(functionName!, expressions[functionName!]))
        {
          parameterAssignment = string.Join("|", expressions[functionName!]);
          addedFunctions.Add(functionName!);
        }
        // An empty parameter gives the bare function name, except for functions listed in
        // CanSpecialExpressionHaveEmptyParameter, which keep their empty parentheses.
        if (!string.IsNullOrEmpty(parameterAssignment) || CanSpecialExpressionHaveEmptyParameter(functionName!))
          result += functionName + "(" + parameterAssignment + ")";
        else
          result += functionName;
      }

      return result;
    }

    /// <summary>
    /// Only SetAO keeps "()" when its parameter is empty.
    /// </summary>
    private static bool CanSpecialExpressionHaveEmptyParameter(string functionName)
    {
      if (functionName == "SetAO")
        return true;

      return false;
    }
  }
}
