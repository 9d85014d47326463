/*
 * Reading a missing key through this type's indexer yields default, such as null or 0, instead of
 * throwing; writes add or replace.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities
{
    public class NullValueDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public new TValue this[TKey key]
        {
            get { return TryGetValue(key, out var value) ? value : default(TValue); }
            set { base[key] = value; }
        }
    }
}
