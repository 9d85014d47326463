/*
 * Holds AttributeDefinitionValueItem objects in the LeegooBuilderContainer base; it can start
 * empty, from a list or from any sequence. Each constructor only passes its argument to the
 * matching base constructor and adds no behaviour of its own.
 */
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.BasicHelpers;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions
{
    public class AttributeDefinitionValues : LeegooBuilderContainer<AttributeDefinitionValueItem>
	{
            public AttributeDefinitionValues()
            {
            }

            public AttributeDefinitionValues(List<AttributeDefinitionValueItem> list)
                : base(list)
            {
            }

            public AttributeDefinitionValues(IEnumerable<AttributeDefinitionValueItem> collection)
                : base(collection)
            {
            }
      }
}
