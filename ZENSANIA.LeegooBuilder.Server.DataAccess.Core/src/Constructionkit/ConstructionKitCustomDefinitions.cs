/*
 * Typed container of custom-definition items whose constructors either start empty or pass a list
 * or sequence of items to the LeegooBuilderContainer base.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit
{
    public class ConstructionKitCustomDefinitions : LeegooBuilderContainer<ConstructionKitCustomDefinitionItem>
    {
        public ConstructionKitCustomDefinitions(){}

        public ConstructionKitCustomDefinitions(List<ConstructionKitCustomDefinitionItem> list) : base(list){}

        public ConstructionKitCustomDefinitions(IEnumerable<ConstructionKitCustomDefinitionItem> collection) : base(collection){}
    }
}
