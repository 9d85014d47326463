/*
 * Static helpers for the dotted position strings and query conditions of document fields.
 * SetGetCrunchPosi reads a start and a length from the parenthesised part of a position,
 * SetCopyPosi cuts a run of dot-separated segments from a position, and SetPositionOffSet shifts
 * the first segment by an offset taken from a field name. CheckConditions tests a field value
 * against a comparison value and operand. Before comparing, it pads numbers to one fixed width, so
 * its string comparisons order non-negative numbers numerically.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;

/// <summary>
/// Funktionen der Dokumentenerstellung für Ersetzung und Abfrage.
/// </summary>
public static class DocumentSubstituteHelperClass
{
    /// <summary>
    /// Aufsplitten des posistr zur Verrechnung - posistr gibt an, wo das Feld im Konfigurator zu finden ist.
    /// </summary>
    /// <param name="sPosi"></param>
    /// <param name="crunchposi"></param>
    /// <param name="crunchlen"></param>
    public static void SetGetCrunchPosi(string sPosi, out int crunchposi, out int crunchlen)
    {
        // Keeps only the characters inside parentheses, then splits them at the first comma:
        // "1.2(3,4)" gives crunchposi 3 and crunchlen 4, "(5)" gives 5 and 0, and a string without
        // parentheses gives 0 and 0.
        var sLen = string.Empty;
        var numberOfBracesOpen = 0;
        foreach (var c in sPosi)
        {
            switch (c)
            {
                case '(':
                    numberOfBracesOpen++;
                    continue;
                case ')':
                    numberOfBracesOpen--;
                    continue;
            }

            // The parentheses themselves are skipped and only their depth is tracked, so nested or
            // repeated groups are joined: "(1(2))" collects "12".
            if (numberOfBracesOpen > 0)
            {
                sLen += c;
            }
        }

        sPosi = sLen;
        if (sLen.IndexOf(',') > -1)
        {
            sLen = sLen.Substring(sLen.IndexOf(',') + 1);
        }
        else
        {
            sLen = "";
        }

        if (sLen != "")
        {
            sPosi = sPosi.Substring(0, sPosi.IndexOf(','));
        }

        // A missing part defaults to 0; a non-numeric part makes Convert.ToInt32 throw a
        // FormatException.
        crunchlen = sLen != string.Empty ? Convert.ToInt32(sLen) : 0;
        crunchposi = sPosi == string.Empty ? 0 : Convert.ToInt32(sPosi);
    }


    /// <summary>
    /// Funktion posiStr
    /// </summary>
    /// <param name="posiStr">aufpasen, dass kein . am Ende steht</param>
    /// <param name="startPos"></param>
    /// <param name="nLen"></param>
    /// <returns></returns>
    public static string SetCopyPosi(string posiStr, int startPos, int nLen)
    {
        var result = "";
        var splitInSubStrings = new TStringList();
        foreach (var substring in SplitInSubStrings(posiStr, '.'))
        {
            splitInSubStrings.Add(substring);
        }

        if (splitInSubStrings.Count <= 0 || splitInSubStrings.Count < startPos)
        {
            return result;
        }

        // posCount also counts skipped negative indices, so startPos 0 with nLen 2 yields only
        // "1".
        var posCount = 0;
        for (var i = startPos - 1; i <= splitInSubStrings.Count - 1; i++)
        {
            posCount++;
            if ((nLen <= 0 || posCount < nLen) && (nLen != 0 || i != splitInSubStrings.Count - 1))
            {
                if (i < 0)
                {
                    continue;
                }

                result = result + splitInSubStrings[i] + ".";
            }
            else
            {
                if (i < 0)
                {
                    continue;
                }

                result += splitInSubStrings[i];
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Funktion für Aufsplitten eines Input-Strings in Unterstrings nach einem Trennzeichen.
    /// </summary>
    /// <param name="inputStr"></param>
    /// <param name="sSeparator"></param>
    /// <returns></returns>
    private static string[] SplitInSubStrings(string inputStr, char sSeparator)
    {
        return inputStr.Split(sSeparator);
    }

    /// <summary>
    /// Extension on the field value. A null value gives false, and so does an arg1 expression that
    /// does not begin with source (case-insensitive).
    /// </summary>
    public static bool CheckConditions(this string sValue, string arg1, string source, string operand, string arg2, string baseValue = "")
    {
        if (sValue == null)
            return false;
        if (!arg1.StartsWith(source, StringComparison.InvariantCultureIgnoreCase))
            return false;

        if (!string.IsNullOrEmpty(sValue) && !string.IsNullOrEmpty(arg2) &&
            (CheckDataTyp(sValue) == "Integer" || CheckDataTyp(sValue) == "Decimal") &&
            (CheckDataTyp(arg2) == "Integer" || CheckDataTyp(arg2) == "Decimal") &&
            !arg1.ToUpper().Contains("CONFIGURATIONITEM.GROUPCHARACTERISTICS") &&
            // ReSharper disable once StringLiteralTypo
            !arg1.ToUpper().Contains("CALCULATIONRESULTSTXTFIELD"))
        {
            // Zahlen wie im Dokusystem setten.
            var d = Convert.ToDouble(sValue);
            // Both sides become 12 integer and 6 fractional digits, so "9" and "10" compare as
            // "000000000009.000000" < "000000000010.000000" instead of "9" > "10". Group
            // characteristics and calculation text fields keep their raw text.
            sValue = d.ToString("000000000000.000000");
            d = Convert.ToDouble(arg2);
            arg2 = d.ToString("000000000000.000000");
        }

        // AO
        if (
            arg1.ToUpper().Contains("CONFIGURATIONITEM.AOSELECT")
            && operand == "="
            && arg2.ToUpper() is "LEER" or "EMPTY"
            && string.IsNullOrEmpty(sValue)
        )
        {
            // An AOSELECT field with an empty value matches "= LEER" or "= EMPTY", in any letter
            // case.
            return true;
        }

        // 1er in Spaltenmerkmalen
        if (arg1.ToUpper().Contains("CONFIGURATIONITEM.GROUPCHARACTERISTICS") && operand == "=" && sValue.Length >= Convert.ToInt32(arg2))
        {
            {
                // For group characteristics, arg2 is a 1-based character index: value "0110" with
                // arg2 "2" reads '1' and gives true, while arg2 "0" leaves a blank and gives
                // false. A value shorter than arg2 skips this block and goes on to the operand
                // switch.
                var returnValue = ' ';
                if (Convert.ToInt32(arg2) - 1 >= 0)
                {
                    returnValue = sValue[Convert.ToInt32(arg2) - 1];
                }

                return returnValue == '1';
            }
        }

        // CalculationResultsTxtField[PosiCalResult]=0
        if (arg1.ToUpper().Contains("CALCULATIONRESULTSFIELD[") && sValue.IsNullOrEmpty() && arg2 == "0")
        {
            // An empty calculation result compared with "0" counts as a match, whatever the
            // operand.
            return true;
        }

        switch (operand)
        {
            // smaller
            case "<":
                if (sValue.CompareTo(arg2) < 0)
                    return true;
                break;
            // bigger
            case ">":
                if (sValue.CompareTo(arg2) > 0)
                    return true;
                break;
            //equal
            case "=":
                if (sValue.CompareTo(arg2) == 0)
                    return true;
                if (arg2.Contains('║'))
                {
                    // A '║'-separated arg2 requires every listed item among the '|'-separated
                    // parts of baseValue, or of sValue when baseValue is empty: "A║B" against
                    // "A|C|B" is true, and against "A|C" it is false.
                    var arg2Split = arg2.Split("║");
                    var sValueSplit = !string.IsNullOrEmpty(baseValue) ? baseValue.Split("|") : sValue.Split("|");
                    var result = true;
                    foreach (var p in arg2Split)
                    {
                        if (!sValueSplit.Contains(p))
                            result = false;
                    }

                    return result;
                }

                if (sValue == "" && arg2.ToUpper() is "LEER" or "EMPTY")
                {
                    return true;
                }

                break;
            // smaller or equal
            case "<=":
                if (sValue.CompareTo(arg2) < 0 || sValue.CompareTo(arg2) == 0)
                    return true;
                break;
            // bigger or equal
            case ">=":
                if (sValue.CompareTo(arg2) > 0 || sValue.CompareTo(arg2) == 0)
                    return true;
                break;
            // not equal
            case "<>":
                if (sValue.CompareTo(arg2) == 0)
                    break;
                return true;
            // contains atleast one
            case "¦+":
                // Matches when at least one comma-separated part of the value appears in the '║'
                // list: "X,Y" against "Y║Z" is true. Here the value splits at ',', whereas "="
                // splits it at '|'.
                var arg2SplitIlleOder = arg2.Split("║");
                var sValueSplitIlleOder = !string.IsNullOrEmpty(baseValue) ? baseValue.Split(",") : sValue.Split(",");
                var resultIlleOder = false;
                foreach (var p in sValueSplitIlleOder)
                {
                    if (arg2SplitIlleOder.Contains(p))
                        resultIlleOder = true;
                }

                return resultIlleOder;
            // contains atleast not one
            case "¦-":
                // The inverse of ¦+: true only when no part of the value appears in the list, so
                // "X,Y" against "Y║Z" is false.
                var arg2SplitNot = arg2.Split("║");
                var sValueSplitNot = !string.IsNullOrEmpty(baseValue) ? baseValue.Split(",") : sValue.Split(",");
                var containsOne = false;
                foreach (var p in sValueSplitNot)
                {
                    if (arg2SplitNot.Contains(p))
                        containsOne = true;
                }

                return !containsOne;
            // no operand: value is set
            case "":
                // Without an operand, the condition asks whether the value is set, meaning
                // anything but "", "0" and "False".
                if (sValue != "" && sValue != "0" && sValue != "False")
                    return true;
                break;
            default:
            {
                break;
            }
        }

        return false;
    }

    /// <summary>
    /// Diese Funktion weiß den Datentyp eines Strings zu ermitteln.
    /// </summary>
    /// <param name="sValue"></param>
    /// <returns></returns>
    private static string CheckDataTyp(string sValue)
    {
        // Classifies by parsing with the current culture: "12" is Integer, a value only
        // double.TryParse accepts, such as "1E3", is Decimal, and anything else, "" included, is
        // String.
        var numberType = string.Empty;
        if (string.IsNullOrEmpty(numberType) && int.TryParse(sValue, out _))
            return "Integer";

        if (!string.IsNullOrEmpty(numberType))
            return "String";

        return !double.TryParse(sValue, out _) ? "String" : "Decimal";
    }

    /// <summary>
    /// Funktion für Positionierung
    /// </summary>
    /// <param name="substField">String einer Offsetposition aus einem Dokusystem-TextField.</param>
    /// <param name="posistr">String einer Position aus einem Dokusystem-TextField.</param>
    /// <returns></returns>
    public static string SetPositionOffSet(string substField, string posistr)
    {
        // Shifts the first dot segment of posistr by the number after ".+" or ".-" in substField:
        // with posistr "3.1", "F.+2" gives "5.1" and "F.-1" gives "2.1". The number must run to
        // the end of substField. A null or empty posistr returns an empty string.
        string[] splitedpos = null;
        if (!string.IsNullOrEmpty(posistr))
        {
            splitedpos = posistr.Split('.');
        }

        if (splitedpos is { Length: > 0 })
        {
            if (substField.ToUpper().Contains(".+"))
            {
                var offSet = Convert.ToInt32(substField.Substring(substField.IndexOf(".+") + 2));
                splitedpos[0] = (Convert.ToInt32(splitedpos[0]) + offSet).ToString();
            }
            else if (substField.ToUpper().Contains(".-"))
            {
                var offSet = Convert.ToInt32(substField.Substring(substField.IndexOf(".-") + 2));
                splitedpos[0] = (Convert.ToInt32(splitedpos[0]) - offSet).ToString();
            }
        }

        // Rejoins the segments with dots, then drops the single trailing dot the loop leaves.
        posistr = string.Empty;
        if (splitedpos != null)
        {
            foreach (var s in splitedpos)
            {
                posistr = posistr + s + ".";
            }

            if (posistr.Substring(posistr.Length - 1, 1) == ".")
                posistr = posistr.Substring(0, posistr.Length - 1);
        }

        return posistr;
    }
}
