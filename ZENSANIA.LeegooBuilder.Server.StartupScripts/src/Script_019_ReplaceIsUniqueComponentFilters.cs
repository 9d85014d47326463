using System;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.StartupScripts.Interface;

namespace ZENSANIA.LeegooBuilder.Server.StartupScripts.Scripts
{
  /// <summary>
  /// Strips the uniqueness conditions (data type index 22) out of the serial print component filters
  /// and, for every filter that carried one, sets the "all components unique" switch instead.
  /// </summary>
  public class Script_019_ReplaceIsUniqueComponentFilters : IStartupScript
  {
    private const int IsUniqueTypeIndex = 22;
    private const string ConditionsKey = "cons";

    public OperationResult Migrate(ZENSANIA.LeegooBuilder.Server.Entities.Entity context)
    {
      try
      {
        var filteredPrints = context.SerialPrint
          .Where(item => item.ComponentFilter != null && item.ComponentFilter != "")
          .ToList();

        bool changed = false;

        foreach (var print in filteredPrints)
        {
          if (TryStripIsUnique(print.ComponentFilter, out string cleanedFilter))
          {
            print.ComponentFilter = cleanedFilter;
            // When the filter already carries the UniqueComponents switch, AllComponentsUnique is
            // left unset, so only one of the two uniqueness switches is added.
            if (!print.Switches.HasFlag(SerialPrintSwitch.UniqueComponents))
              print.Switches |= SerialPrintSwitch.AllComponentsUnique;

            changed = true;
          }
        }

        // Nothing is saved unless a filter was rewritten, so a second run with no uniqueness
        // conditions left writes nothing.
        if (changed)
          context.SaveChanges();

        return new Ok();
      }
      catch (Exception exception)
      {
        return new Error(exception);
      }
    }

    private enum StripResult
    {
      Unchanged,
      Changed,
      /// The node maps to an empty result and should be removed from its parent.
      Remove
    }

    /// <summary>
    /// Removes every uniqueness condition from the JSON condition tree.
    /// </summary>
    /// <returns>True when the input was a valid JSON object and carried one or more uniqueness conditions.</returns>
    public static bool TryStripIsUnique(string input, out string output)
    {
      // Every false return leaves the filter untouched: null, blank, invalid JSON or a non-object
      // root.
      output = input;

      if (string.IsNullOrWhiteSpace(input))
        return false;

      JsonNode root;
      try
      {
        root = JsonNode.Parse(input);
      }
      catch (JsonException)
      {
        return false;
      }

      if (root is not JsonObject rootObject)
        return false;

      switch (Strip(rootObject))
      {
        case StripResult.Unchanged:
          return false;
        // The root is Remove only when the root itself is a uniqueness condition.
        case StripResult.Remove:
          // The filter consisted of the uniqueness condition alone -> nothing is filtered anymore.
          output = null;
          return true;
        default:
          output = rootObject.ToJsonString();
          return true;
      }
    }

    /// <summary>
    /// A uniqueness condition carries the data type index 22 in its "$idx" property.
    /// </summary>
    private static bool IsUnique(JsonObject obj)
    {
      return obj.TryGetPropertyValue("$idx", out JsonNode indexNode)
             && indexNode is JsonValue indexValue
             && indexValue.TryGetValue<int>(out int index)
             && index == IsUniqueTypeIndex;
    }

    /// <summary>
    /// Counts as empty only when a condition list survived the stripping as an empty list - a node
    /// that never had the "cons" property (for example the filter root) is a different case.
    /// </summary>
    private static bool IsEmptyConditionList(JsonObject obj)
    {
      return obj.TryGetPropertyValue(ConditionsKey, out JsonNode list)
             && list is JsonArray array
             && array.Count == 0;
    }

    private static StripResult Strip(JsonNode node)
    {
      switch (node)
      {
        case JsonObject obj:
        {
          if (IsUnique(obj))
            return StripResult.Remove;

          bool anyChange = false;

          // The keys are copied first because removing a property while enumerating the object
          // would invalidate the enumeration.
          foreach (string property in obj.Select(property => property.Key).ToList())
          {
            JsonNode child = obj[property];

            if (child is null)
              continue;

            switch (Strip(child))
            {
              case StripResult.Changed:
                anyChange = true;
                break;
              case StripResult.Remove:
                obj.Remove(property);
                anyChange = true;
                break;
            }
          }

          // A condition list emptied by the stripping removes its group too, so the parent drops
          // it instead of keeping an empty group; an empty list present from the start stays.
          if (anyChange && IsEmptyConditionList(obj))
            return StripResult.Remove;

          return anyChange ? StripResult.Changed : StripResult.Unchanged;
        }

        case JsonArray array:
        {
          bool anyChange = false;

          // Walking backwards keeps the remaining indices valid after RemoveAt.
          for (int i = array.Count - 1; i >= 0; i--)
          {
            JsonNode child = array[i];

            if (child is null)
              continue;

            switch (Strip(child))
            {
              case StripResult.Changed:
                anyChange = true;
                break;
              case StripResult.Remove:
                array.RemoveAt(i);
                anyChange = true;
                break;
            }
          }

          // An array never reports Remove itself; an emptied list is caught by its owning object.
          return anyChange ? StripResult.Changed : StripResult.Unchanged;
        }

        default:
          return StripResult.Unchanged;
      }
    }
  }
}
