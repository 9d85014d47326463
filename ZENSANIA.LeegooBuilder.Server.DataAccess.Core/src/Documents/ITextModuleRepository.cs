using System;
using System.Collections.Generic;
using DT=ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    /// <summary>
    /// Repository for text modules and document templates, with variants that leave out file data.
    /// </summary>
    public interface ITextModuleRepository : IBaseRepository
    {
        TextModule LoadByTextModuleID(Guid TextModuleID);
        /// <summary>
        /// Loads the default template without an ID.
        /// </summary>
        TextModule LoadNormalDot();
        /// <summary>
        /// holt nur den Normaldot, da kein FileData benötigt wird, für VersionList
        /// </summary>
        TextModule LoadByLanguage(string Language);
        TextModule Load(Guid TextModuleID, string Language);
        /// <summary>
        /// läd nur das Dokument für die gegebene Sprache (hier nromalerweise Documenttemplate) 
        /// </summary>
        /// <param name="Language">Language des Aufrufers (muss nicht zwangsläufig dieselbe Language des Dokumenttemplates sein</param>
        TextModule LoadByLanguageZensaniaExtension(string Language);
        /// <summary>
        /// Returns only info without file data for the language's template.
        /// </summary>
        TextModuleInfo LoadByLanguageZensaniaExtensionWithoutFileData(string Language);

        TextModule Load();

        /// <summary>
        /// Finds template info without file data by file extension.
        /// </summary>
        TextModuleInfo LoadByDoctypZensaniaExtensionWithoutFileData(string fileExt);

		TextModulItem LoadByPrimaryKey(Guid primaryKey);
		TextModulItem LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(TextModulItem textModulItem);
		CoreErrorInfo Save(IList<TextModulItem> textModulItem);
	}
}
