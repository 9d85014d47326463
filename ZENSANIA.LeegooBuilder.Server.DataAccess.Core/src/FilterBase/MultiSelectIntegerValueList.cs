/*
 * Holds one multi-select filter entry: the target property, an optional sub-property, and the
 * integer values that get ORed together.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.FilterBase
{
    using global::System;
    using global::System.Collections.Generic;

    public class MultiSelectIntegerValueList
    {
        public string PropertyName { get; set; }
        public string SubPropertyName { get; set; }
        public List<int> Values { get; set; }
    }
}
