/*
 * Splits a dotted attribute expression into up to four parts (configurator, attribute, property
 * and output mode) and returns them in a Result. An expression with more than four parts returns
 * an error instead. A part counts as an output mode when it matches one of OutputControls
 * case-insensitively, and that match decides how two- and three-part expressions are read.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;

public static class AttributeExpressionParser
{
    /// <summary>
    /// Holds uppercase output mode names. Parse upper-cases the candidate part before the lookup,
    /// so "ToNumber" also matches.
    /// </summary>
    public static readonly HashSet<string> OutputControls = ["TONUMBER", "TOSHORTTEXT", "TOLONGTEXT"];

    public const string ToNumber = "TONUMBER";
    public const string ToShortText = "TOSHORTTEXT";
    public const string ToLongText = "TOLONGTEXT";
    public static Result<AttributeExpression> Parse(string expression)
    {
        List<string> split = expression.Split('.').ToList();

        // Split always yields at least one part, so only five or more parts fail here. An empty
        // expression parses to an empty Attribute.
        if (!split.Count.EqualsAny(1, 2, 3, 4))
        {
            return new Error<AttributeExpression>("InvalidAttributeExpression", "The number of expression components must be either 1, 2, 3 or 4");
        }

        AttributeExpression attributeExpression = new AttributeExpression();

        switch (split.Count)
        {
            case 1:
                attributeExpression.Attribute = split[0];
                break;

            case 2:
                // Example: "Width.TONUMBER" gives Attribute Width, Property VALUE and OutputMode
                // TONUMBER in its original casing. "Width.UNIT" gives only Attribute and Property.
                if (OutputControls.Contains(split[1].ToUpperInvariant()))
                {
                    attributeExpression.Attribute = split[0];
                    attributeExpression.Property = "VALUE";
                    attributeExpression.OutputMode = split[1];
                }
                else
                {
                    attributeExpression.Attribute = split[0];
                    attributeExpression.Property = split[1];
                }
                break;

            case 3:
                // Example: "Width.UNIT.tonumber" gives Attribute, Property and OutputMode.
                // "Cfg.Width.UNIT" gives Configurator, Attribute and Property.
                if (OutputControls.Contains(split[2].ToUpperInvariant()))
                {
                    attributeExpression.Attribute = split[0];
                    attributeExpression.Property = split[1];
                    attributeExpression.OutputMode = split[2];
                }
                else
                {
                    attributeExpression.Configurator = split[0];
                    attributeExpression.Attribute = split[1];
                    attributeExpression.Property = split[2];
                }
                break;

            // With four parts, the last part becomes OutputMode without being checked against
            // OutputControls.
            default:
                attributeExpression.Configurator = split[0];
                attributeExpression.Attribute = split[1];
                attributeExpression.Property = split[2];
                attributeExpression.OutputMode = split[3];
                break;
        }

        return new Ok<AttributeExpression>(attributeExpression);
    }

    public static readonly HashSet<string> PropertyNames = new()
    {
        "VALUE",
        "SPECIALREQUIREMENT",
        "DESCRIPTION",
        "GROUP",
        "QUANTITY",
        "UNIT",
        "VALUE2",
        "UNIT2",
        "VALUEC",
        "INFORMATION",
    };
}
