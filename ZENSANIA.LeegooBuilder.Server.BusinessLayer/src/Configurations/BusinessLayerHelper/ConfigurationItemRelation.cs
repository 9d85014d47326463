using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Configurations.BusinessLayerHelper
{
    /// <summary>
    /// A sub-component of a replaced configuration item, kept so the replacing item can take it over.
    /// </summary>
    public class ConfigurationItemRelation
    {
        public ConfigurationItemRelation(string elementID)
        {
            ElementID = elementID;
        }

        public string ElementID { get; }

        public ConfigurationItem ConfigurationItem { get; set; }

        public Element PermittedElement { get; set; }
    }
}
