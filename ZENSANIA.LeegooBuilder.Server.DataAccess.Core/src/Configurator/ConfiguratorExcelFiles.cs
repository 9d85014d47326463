/*
 * A typed container of ConfiguratorExcelFile entities and the return type of
 * IConfiguratorExcelFilesRepository.Load. Each constructor only forwards to
 * LeegooBuilderContainer: empty, from a List, or from any sequence.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
    #region ConfiguratorExcelFiles
    public class ConfiguratorExcelFiles : LeegooBuilderContainer<ConfiguratorExcelFile>
    {
        public ConfiguratorExcelFiles()
            : base()
        {
        }

        public ConfiguratorExcelFiles(global::System.Collections.Generic.List<ConfiguratorExcelFile> list)
            : base(list)
        {
        }

        public ConfiguratorExcelFiles(global::System.Collections.Generic.IEnumerable<ConfiguratorExcelFile> collection)
            : base(collection)
        {
        }
    }
    #endregion

}
