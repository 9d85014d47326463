/*
 * Declares the custom definitions contract, which reads definition infos per
 * CustomDefinitionTableType and creates and saves definitions and their values. It also looks up
 * language entries by term id, tests whether definitions or values exist, and maps SQL type names
 * to CLR types. Save is overloaded, once for a list of definition infos and once for a single
 * value info.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    public interface ICustomDefinitionsService
    {
        /// <summary>
        /// updateTableTypeInCache defaults to false.
        /// </summary>
        CustomDefinitionInfos GetCustomDefinitionsInfos(CustomDefinitionTableType tableType, bool updateTableTypeInCache = false);
        LanguageCustomTableEntry GetEntry(string termID, string language);
        BaseCustomDefinitionInfo NewCustomDefinitionsInfos(CustomDefinitionTableType tableType);
        CoreErrorInfo Save(IList<BaseCustomDefinitionInfo> items);
        bool CustomDefinitionValueExists(Guid id, CustomDefinitionTableType tableType);
        /// <summary>
        /// Reads the values for one id and table type in the given language.
        /// </summary>
        CustomDefinitionValueInfos GetCustomDefinitionValuesInfos(CustomDefinitionTableType tableType, Guid id, string language);
        CoreErrorInfo Save(BaseCustomDefinitionValueInfo item);
        IComponentCustomValues GetComponentCustomValues(ConfigurationItem configurationItem);
        bool CustomDefinitionExists(CustomDefinitionTableType tableType);
        /// <summary>
        /// Takes an SQL Db type name as a string and returns a System.Type.
        /// </summary>
        Type CustomDataTypeToType(string sqlDbTypeName);
    }
}
