/*
 * Reads a semicolon-separated condition string one character at a time. Each method appends to a
 * ref string and moves the shared ref index j, so a caller can run them one after another over the
 * same string. The if and else parsers count curly brackets, so semicolons inside a {...} block
 * stay part of the result. Lengths for argument parsing treat a platform newline as one character.
 */
using System;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;

public static class ParseQueryConditionsHelperClass
{
    /// <summary>
    /// Clears elseerg, skips a leading semicolon or steps once when j is already at or past the
    /// end, then collects up to the next semicolon outside brackets. Unlike the if parser, it
    /// leaves j on the terminating semicolon.
    /// </summary>
    public static void ParseElseCondition(string bed, ref string elseerg, ref int j)
    {
        elseerg = "";
        var curlyBracketCounter = 0;
        
        if (bed.Length <= j || bed[j] == ';')
        {
            j = j + 1;
        }

        while (j < bed.Length
               && (curlyBracketCounter > 0 || bed[j] != ';'))
        {
            elseerg += bed[j];

            if (bed[j] == '{')
            {
                curlyBracketCounter++;
            }

            if (bed[j] == '}')
            {
                curlyBracketCounter--;
            }

            j = j + 1;
        }
    }

    public static void ParseIfCondition(string bed, ref string iferg, ref int j)
    {
        iferg = "";
        var curlyBracketCounter = 0;
        
        // Skips one character only when the first semicolon in the whole string is at j. For
        // "A>1;{x;y};z" with j at 4, no skip happens and iferg becomes "{x;y}", with j ending at
        // 10 past the semicolon.
        if (bed.IndexOf(";") == j)
        {
            j = j + 1;
        }

        while (j < bed.Length
               && (curlyBracketCounter > 0 || bed[j] != ';'))
        {
            iferg += bed[j];

            if (bed[j] == '{')
            {
                curlyBracketCounter++;
            }

            if (bed[j] == '}')
            {
                curlyBracketCounter--;
            }

            j = j + 1;
        }

        j = j + 1;
    }

    /// <summary>
    /// Nothing changes when the character at j is not an operator character. A second character
    /// joins the operator only when the first is in LessGreaterCondition and the next is in
    /// EqualGreaterCondition. arg2 is appended to, so the caller must pass it empty.
    /// </summary>
    public static void ParseArgument2AndOperand(string bed, ref string op, ref string arg2, ref int j,
        char[] LessGreaterEqualCondition, char[] LessGreaterCondition, char[] EqualGreaterCondition)
    {
        if (bed.Length - 1 >= j && LessGreaterEqualCondition.Contains(bed[j]))
        {
            op = bed[j].ToString();
            j = j + 1;

            if (LessGreaterCondition.Contains(bed[j - 1])
                && EqualGreaterCondition.Contains(bed[j]))
            {
                op = op + bed[j];
                j = j + 1;
            }

            if (bed[j] != ';')
            {
                do
                {
                    arg2 = arg2 + bed[j];
                    j = j + 1;
                } while (bed.Length - 1 > j && bed[j] != ';' && j <= RealTextControlStringLength(bed));
            }

            // Steps past the semicolon that ends argument 2, so j points at the if result.
            j = j + 1;
        }
    }
    
    /// <summary>
    /// The do-while always takes the character at j, so j must be inside the string. Collection
    /// stops at an operator or semicolon character, or at the newline-adjusted length. arg1 is
    /// appended to, not reset.
    /// </summary>
    public static void ParseArgument1(string bed, ref string arg1, ref int j, char[] LessGreaterEqualSemicolonCondition)
    {
        do
        {
            arg1 = arg1 + bed[j];
            j = j + 1;
        } while (j != RealTextControlStringLength(bed) &&
                 !LessGreaterEqualSemicolonCondition.Contains(bed[j]) &&
                 j <= RealTextControlStringLength(bed));
    }

    /// <summary>
    /// Each Environment.NewLine becomes a single "\n". Where the newline is CR LF, "a", CR LF, "b"
    /// counts as 3 rather than 4.
    /// </summary>
    public static int RealTextControlStringLength(string value)
    {
        var newString = value.Replace(Environment.NewLine, "\n");
        return newString.Length;
    }
}
