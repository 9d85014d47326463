/*
 * A typed collection of CustomToolsSchemaItem entities built on LeegooBuilderContainer. Its
 * constructors create an empty collection or pass an existing list or sequence to the base
 * constructor.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    using global::System.Collections.Generic;

    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

    public class CustomToolsSchemas : LeegooBuilderContainer<CustomToolsSchemaItem>
    {
        public CustomToolsSchemas()
        {
        }

        public CustomToolsSchemas(List<CustomToolsSchemaItem> list) : base(list)
        {
        }

        public CustomToolsSchemas(IEnumerable<CustomToolsSchemaItem> collection) : base(collection)
        {
        }
    }
}
