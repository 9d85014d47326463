using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
    /// <summary>
    /// Converts between numeric codes, long texts and short texts within a named data group for
    /// script code, delegating each conversion to SubstituteFromSysCodes. The code table is loaded
    /// from the repository on first use and then cached in this instance, so changes to the stored
    /// codes made afterwards are not seen by the same instance.
    /// </summary>
    public class SysCodes
    {
        private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.SysCodes _sysCodes;

		private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.SysCodes GlobalSysCodes
        {
			// Loads only while the field is null; if LoadSysCodes returns null, the next access
			// tries to load again.
			get => _sysCodes ?? (_sysCodes = DataRepository.Repository<ISysCodesRepository>().LoadSysCodes());
        }

        public string CodeToText(int code, string dataGroup)
        {
            // The final flag selects the short text when true and the long text when false;
            // CodeToShortText differs only by passing true.
            return (SubstituteFromSysCodes.SubstituteCodeFromSysCodes(code, GlobalSysCodes, dataGroup, false));
        }

        public string CodeToShortText(int code, string dataGroup)
        {
            return (SubstituteFromSysCodes.SubstituteCodeFromSysCodes(code, GlobalSysCodes, dataGroup, true));
        }

        public int TextToCode(string text, string dataGroup)
        {
            return (SubstituteFromSysCodes.SubstituteDevalToLfdnrFromSysCodes(text, GlobalSysCodes, dataGroup));
        }

        public int ShortTextToCode(string shortText, string dataGroup)
        {
            return (SubstituteFromSysCodes.SubstituteDevsToLfdnrFromSysCodes(shortText, GlobalSysCodes, dataGroup));
        }

        public string TextToShortText(string text, string dataGroup)
        {
            return (SubstituteFromSysCodes.SubstituteDevalToDevsFromSysCodes(text, GlobalSysCodes, dataGroup));
        }

        public string ShortTextToText(string shortText, string dataGroup)
        {
            return (SubstituteFromSysCodes.SubstituteDevsToDevalFromSysCodes(shortText, GlobalSysCodes, dataGroup));
        }
    }

}
