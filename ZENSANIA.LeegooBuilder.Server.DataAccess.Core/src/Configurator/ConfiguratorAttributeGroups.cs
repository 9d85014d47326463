/*
 * Holds attribute groups as a tree through TreeStructure, and passes each constructor straight to
 * its base: empty, from a ready root item, or from a root group value.
 */
using System.ComponentModel.DataAnnotations;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
  public class ConfiguratorAttributeGroups : TreeStructure<ConfiguratorAttributeGroup>
  {
    public ConfiguratorAttributeGroups(TreeStructureItem<ConfiguratorAttributeGroup> rootItem) : base(rootItem)
    {
    }

    public ConfiguratorAttributeGroups()
    {
    }

    public ConfiguratorAttributeGroups(ConfiguratorAttributeGroup rootItemValue)
      : base(rootItemValue)
    {
    }
  }
}
