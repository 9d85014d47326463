/*
 * Extension helpers that classify operators and output modes and resolve the language names
 * "First" and "Second" against a LanguageOptions record.
 */
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents
{
  public static class InstructionRules
  {
    public static bool IsSingleOperandConditon(this Operator op)
    {
      return op switch
      {
        Operator.True or Operator.False or
        Operator.NotNull or Operator.Null => true,
        _ => false,
      };
    }

    /// <summary>
    /// Returns null for ToNumber and false only for ToLongText; ToShortText and every other mode
    /// give true.
    /// </summary>
    public static bool? IsToShortText(this AttributeInstruction instruction)
    {
      return instruction.OutputMode switch
      {
        OutputMode.ToNumber => default(bool?),
        OutputMode.ToShortText => true,
        OutputMode.ToLongText => false,
        _ => true,
      };
    }

    /// <summary>
    /// Returns a copy with First replaced. "Second" copies Second into First, null or "First" keeps
    /// First, and any other string is used as is, e.g. "de" gives First = "de".
    /// </summary>
    public static LanguageOptions WithFirstLanguage(this LanguageOptions options, string language)
    {
      return options with
      {
        First = language switch
        {
          null or "First" => options.First,
          "Second" => options.Second,
          _ => language
        }
      };
    }

    /// <summary>
    /// Unlike WithFirstLanguage, a null language yields null here rather than options.First.
    /// </summary>
    public static string SelectLanguage(this LanguageOptions options, string language)
    {
      return language switch
      {
        null => null,
        "First" => options.First,
        "Second" => options.Second,
        _ => language
      };
    }
  }
}
