using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Proposals
{
    /// <summary>Wraps a list so that it is sent as one JSON object holding the array.</summary>
    public class JsonArrayWrapper<T>
    {
        public JsonArrayWrapper()
        {
        }

        public JsonArrayWrapper(List<T> items)
        {
            Items = items;
        }

        public List<T> Items { get; set; } = new List<T>();
    }
}
