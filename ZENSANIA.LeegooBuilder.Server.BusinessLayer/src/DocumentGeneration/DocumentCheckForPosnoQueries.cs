/*
 * Maps a position-number query keyword to the corresponding check in DocumentPosnoQueryConditions
 * for one configuration tree item and returns that check's result. The keyword must equal one of
 * the listed names, ignoring case. Anything else, including a name with extra characters, yields
 * false. There are three families, HASROOTPOSNO, DECPOSNO and POSNO variants, plus the bare POSNO.
 * Only the DECPOSNO checks for Roemisch, Alpha, AlphaNum and AbsInteger receive the document
 * configuration dictionaries; the others look at the tree item alone.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;

static class DocumentCheckForPosnoQueries
{
    public static bool CheckForPosnoNumbering(TreeStructureItem<ConfigurationItem> configTreeItem, string arg1, string operand, string value, DocumentConfigurationDictionariesList documentConfigurationDictionariesList)
    {
        // Each length test only skips upper-casing arguments that are too short to match; the
        // equality decides, so the order of the tests does not change the result. For example,
        // "posnoAlpha" upper-cases to "POSNOALPHA" and reaches IsPosnoAlpha, while "POSNOALPHA2"
        // matches nothing.
        if (arg1.Length >= "HASROOTPOSNO".Length && arg1.ToUpper() == "HASROOTPOSNO")
        {
            return DocumentPosnoQueryConditions.HasRootPosno(configTreeItem);
        }
        if (arg1.Length >= "HASROOTPOSNOROEMISCH".Length && arg1.ToUpper() == "HASROOTPOSNOROEMISCH")
        {
            return DocumentPosnoQueryConditions.HasRootPosnoRoemisch(configTreeItem);
        }
        if (arg1.Length >= "HASROOTPOSNOALPHA".Length && arg1.ToUpper() == "HASROOTPOSNOALPHA")
        {
            return DocumentPosnoQueryConditions.HasRootPosnoAlpha(configTreeItem);
        }
        if (arg1.Length >= "HASROOTPOSNOINTEGER".Length && arg1.ToUpper() == "HASROOTPOSNOINTEGER")
        {
            return DocumentPosnoQueryConditions.HasRootPosnoInteger(configTreeItem);
        }
        if (arg1.Length >= "HASROOTPOSNOALPHANUM".Length && arg1.ToUpper() == "HASROOTPOSNOALPHANUM")
        {
            return DocumentPosnoQueryConditions.HasRootPosnoAlphaNum(configTreeItem);
        }
        if (arg1.Length >= "HASROOTPOSNOABSINTEGER".Length && arg1.ToUpper() == "HASROOTPOSNOABSINTEGER")
        {
            return DocumentPosnoQueryConditions.HasRootPosnoAbsInteger(configTreeItem);
        }
        if (arg1.Length >= "DECPOSNOROEMISCH".Length && arg1.ToUpper() == "DECPOSNOROEMISCH")
        {
            return DocumentPosnoQueryConditions.IsDecPosnoRoemisch(configTreeItem, documentConfigurationDictionariesList);
        }
        if (arg1.Length >= "DECPOSNOALPHA".Length && arg1.ToUpper() == "DECPOSNOALPHA")
        {
            return DocumentPosnoQueryConditions.IsDecPosnoAlpha(configTreeItem, documentConfigurationDictionariesList);
        }
        if (arg1.Length >= "DECPOSNOINTEGER".Length && arg1.ToUpper() == "DECPOSNOINTEGER")
        {
            // DECPOSNOINTEGER is the only DEC variant called without the dictionaries list.
            return DocumentPosnoQueryConditions.IsDecPosnoInteger(configTreeItem);
        }
        if (arg1.Length >= "DECPOSNOALPHANUM".Length && arg1.ToUpper() == "DECPOSNOALPHANUM")
        {
            return DocumentPosnoQueryConditions.IsDecPosnoAlphaNum(configTreeItem, documentConfigurationDictionariesList);
        }
        if (arg1.Length >= "DECPOSNOABSINTEGER".Length && arg1.ToUpper() == "DECPOSNOABSINTEGER")
        {
            return DocumentPosnoQueryConditions.IsDecPosnoAbsInteger(configTreeItem, documentConfigurationDictionariesList);
        }
        if (arg1.Length >= "POSNOROEMISCH".Length && arg1.ToUpper() == "POSNOROEMISCH")
        {
            return DocumentPosnoQueryConditions.IsPosnoRoemisch(configTreeItem);
        }
        if (arg1.Length >= "POSNOALPHA".Length && arg1.ToUpper() == "POSNOALPHA")
        {
            return DocumentPosnoQueryConditions.IsPosnoAlpha(configTreeItem);
        }
        if (arg1.Length >= "POSNOINTEGER".Length && arg1.ToUpper() == "POSNOINTEGER")
        {
            return DocumentPosnoQueryConditions.IsPosnoInteger(configTreeItem);
        }
        if (arg1.Length >= "POSNOALPHANUM".Length && arg1.ToUpper() == "POSNOALPHANUM")
        {
            return DocumentPosnoQueryConditions.IsPosnoAlphaNum(configTreeItem);
        }
        if (arg1.Length >= "POSNOABSINTEGER".Length && arg1.ToUpper() == "POSNOABSINTEGER")
        {
            return DocumentPosnoQueryConditions.IsPosnoAbsInteger(configTreeItem);
        }
        // The bare keyword is tested last, but as an exact match it never catches the longer POSNO
        // names above.
        if (arg1.Length >= "POSNO".Length && arg1.ToUpper() == "POSNO")
        {
            return DocumentPosnoQueryConditions.HasPosno(configTreeItem);
        }

        // Unknown keywords, including an empty string, return false.
        return false;
    }

}
