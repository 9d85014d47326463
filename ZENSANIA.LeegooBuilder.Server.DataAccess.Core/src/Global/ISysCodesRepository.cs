using System;
using System.Collections.Generic;
using DT=ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using REA=ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global
{
    /// <summary>
    /// Repository for system codes grouped by data group and language.
    /// </summary>
    public interface ISysCodesRepository : IBaseRepository
    {
        /// <summary>
        /// Holt einen Datensatz für den angegebenen DatenGruppen Name 
        /// </summary>
        SysCodes LoadSysCodes(string dataGroup, string language);

        /// <summary>
        /// Methode soll alle Einträge mit der jeweiligen Sprache laden
        /// undalle Datengruppennnamen laden.
        /// In -> es soll eine Datenstruktur zurückgegeben werden, bei der man 
        /// auf die Datengruppen und deren Datensätzen im Client nur noch 
        /// zugreifen muss um aus zufragen, das spätere laden impliziert ist 
        /// und das bei Bedarf faultartig nach gelagert wird.
        /// </summary>
        SysCodes LoadSysCodes();
        //holt SysCodes mit der Sprache
        SysCodes LoadSysCodes(string language);

        /// <summary>
        /// Methode soll die Datengruppe mitsamt aller DebugDaten holen.
        /// Bei ViewColumnDefinitionen werden leere Objekte zurückgegeben die
        ///  man fülen soll in einer weiteren Aufruf
        /// </summary>
        /// <param name="dataGroup">der DatenGruppenname</param>
        /// <returns>das ausgefüllte SysCodesDataGroup</returns>
        SysCodesDataGroup LoadSysCodesByDataGroup(string dataGroup);

        /// <summary>
        /// Note the argument order: language first, then the data group name.
        /// </summary>
        SysCodesDataGroup LoadSysCodesByDataGroupAndLanguage(string language, string dataGroup);

        /// <summary>
        /// Unlike the other saves, this returns no CoreErrorInfo.
        /// </summary>
        void Save(SysCodesDataGroup items);

        /// <summary>
        /// Code and sequential number may be null.
        /// </summary>
        SysCodeItemDataGroup NewSysCodeItemDataGroup(string dataGroupName, bool customDataGroup, int? code, int? sequentialNumber);

		SysCodeItem LoadByPrimaryKey(Guid primaryKey);
		SysCodeItem LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(SysCodeItem sysCodeItem);
		CoreErrorInfo Save(IList<SysCodeItem> sysCodeItem);
	}
}
