/*
 * Declares the repository contract for ConfiguratorExcelFile entities. It loads one file by its
 * Guid key, with or without the isQueryControlFields flag, and saves one file or an IList, each
 * returning a CoreErrorInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Data.SqlClient;
using System.Resources;

// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Utils;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
    #region IConfiguratorExcelFileRepository
    /// <summary>
    /// Interface defines the access methods to the FO_EXCELFILES database table.
    /// </summary>
    public interface IConfiguratorExcelFilesRepository : IBaseRepository
    {
        ConfiguratorExcelFile LoadByPrimaryKey(global::System.Guid primaryKey);
        ConfiguratorExcelFile LoadByPrimaryKey(global::System.Guid primaryKey, bool isQueryControlFields);
        CoreErrorInfo Save(ConfiguratorExcelFile configuratorExcelFile);
        CoreErrorInfo Save(IList<ConfiguratorExcelFile> configuratorExcelFile);

        /// <summary>
        /// Unlike the key lookups, Load takes a configurator Guid and returns a
        /// ConfiguratorExcelFiles container of files.
        /// </summary>
        ConfiguratorExcelFiles Load(Guid ConfiguratorID);
    }
    #endregion

}
