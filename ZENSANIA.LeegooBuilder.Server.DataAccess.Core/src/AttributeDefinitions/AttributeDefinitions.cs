/*
 * Names a LeegooBuilderContainer of AttributeDefinitionItem entries; its three constructors pass
 * nothing, a list or a sequence to the base.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;

using global::System.Collections.Generic;

public class AttributeDefinitions : LeegooBuilderContainer<AttributeDefinitionItem>
{
    public AttributeDefinitions() : base()
    {
    }

    public AttributeDefinitions(List<AttributeDefinitionItem> list) : base(list)
    {
    }

    public AttributeDefinitions(IEnumerable<AttributeDefinitionItem> collection) : base(collection)
    {
    }
}
