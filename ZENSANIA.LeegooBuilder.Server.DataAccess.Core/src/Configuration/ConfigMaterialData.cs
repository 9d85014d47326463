/*
 * Typed container of ConfigMaterialDataItem entries built on LeegooBuilderContainer. Its
 * constructors start empty or pass a list or any item sequence to the base container.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Configuration;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Integration;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration
{
    public class ConfigMaterialData : LeegooBuilderContainer<ConfigMaterialDataItem>
    {
        public ConfigMaterialData()
        {
        }

        public ConfigMaterialData(List<ConfigMaterialDataItem> list) : base(list)
        {
        }

        public ConfigMaterialData(IEnumerable<ConfigMaterialDataItem> collection) : base(collection)
        {
        }
    }
}
