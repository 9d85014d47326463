/*
 * Names a LeegooBuilderContainer of ConfiguratorAttribute items, built empty or from a list or
 * sequence that each constructor passes straight to the base.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
  public class ConfiguratorAttributes : LeegooBuilderContainer<ConfiguratorAttribute>
  {
    public ConfiguratorAttributes()
    {
    }

    public ConfiguratorAttributes(List<ConfiguratorAttribute> list) : base(list)
    {
    }

    public ConfiguratorAttributes(IEnumerable<ConfiguratorAttribute> collection) : base(collection)
    {
    }
  }
}
