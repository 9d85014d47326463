/*
 * Answers whether a configuration item has a longtext, and both checks delegate to the data access
 * call. The first takes the type number and language directly. The second parses them from a
 * condition argument in square brackets. It maps the type's short text to a numeric code through
 * system codes, which are loaded lazily and cached on the instance.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using TXTextControl;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;

public class DocumentTextQueryConditions
{
    /// <summary>
    /// The cache is filled on the first call using that call's textLanguage and reused for all
    /// later calls. If the load returns no entries, the next call loads again.
    /// </summary>
    private SysCodes _sysCodes = [];

    public bool CheckLongtextForElement(DocumentsDataAccess docDataAccess,
        ConfigurationItem configurationItem, int textElementType, string textLanguage)
    {
        return docDataAccess.CheckLongtextForElement(configurationItem, textElementType, textLanguage);
    }

    public bool CheckSpecializedDefinedLongtextForElement(DocumentsDataAccess docDataAccess,
        ConfigurationItem configurationItem, string textLanguage, string arg1)
    {
        if (_sysCodes.Count == 0)
        {
            _sysCodes = DataRepository.Repository<ISysCodesRepository>(docDataAccess.IdentityService.ToCoreStartupInfo()).LoadSysCodes(textLanguage);
        }

        // These are the prefix lengths up to and including the opening bracket: 12 for
        // "HASLONGTEXT[" and 13 for "HASLONGTEXT2[". Only the second form is tested, and every
        // other argument is assumed to have the 12-character prefix.
        var numberLanguage = 12;

        if (arg1.ToUpper().Contains("HASLONGTEXT2["))
        {
            numberLanguage = 13;
        }

        var language = "";
        string typeText;

        // A comma after the bracket separates an explicit language from the type text. For
        // example, "HASLONGTEXT[DE,Offer]" gives language "DE" and type text "Offer]", while
        // "HASLONGTEXT[Offer]" keeps textLanguage and gives "Offer]".
        if (arg1.Substring(numberLanguage).IndexOf(',') !=  -1)
        {
            while (arg1[numberLanguage] != ',' || numberLanguage >= arg1.Length)
            {
                language = language + arg1[numberLanguage];
                numberLanguage++;
            }

            typeText = arg1.Substring(numberLanguage + 1);
        }
        else
        {
            language = textLanguage;
            typeText = arg1.Substring(numberLanguage);
        }

        // Drops the closing bracket, so "Offer]" becomes "Offer".
        typeText = typeText.Substring(0, typeText.Length - 1);
        // The value stays 0 when the type text is empty or no code in group TEXTBAUSTEINART has
        // that short text, and 0 is then passed to the check. The first matching code wins.
        var typeNumber = 0;

        if (typeText != "")
        {
            foreach (SysCodeItem sysCodeItem in _sysCodes)
            {
                if (sysCodeItem.DataGroup != "TEXTBAUSTEINART" || sysCodeItem.ShortText != typeText)
                    continue;
                
                typeNumber = sysCodeItem.Code.Value;
                break;
            }
        }

        return docDataAccess.CheckLongtextForElement(configurationItem, typeNumber, language);
    }
}
