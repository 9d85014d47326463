/*
 * Declares the repository contract for ConfiguratorExcelFileParameter entities. It loads one row
 * by its Guid key, with or without the isQueryControlFields flag. It saves either one parameter or
 * an IList of them, and each save returns a CoreErrorInfo.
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
    #region IConfiguratorExcelFileParameterRepository
    /// <summary>
    /// Interface defines the access methods to the FO_EXCELPARAMS database table.
    /// </summary>
    public interface IConfiguratorExcelFileParametersRepository : IBaseRepository
    {
ConfiguratorExcelFileParameter LoadByPrimaryKey(global::System.Guid primaryKey);
ConfiguratorExcelFileParameter LoadByPrimaryKey(global::System.Guid primaryKey, bool isQueryControlFields);
CoreErrorInfo Save(ConfiguratorExcelFileParameter configuratorExcelFileParameter);
CoreErrorInfo Save(IList<ConfiguratorExcelFileParameter> configuratorExcelFileParameter);
    }
    #endregion
}
