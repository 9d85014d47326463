/*
 * Holds per-element price data: each entry keeps a list of prices and a list of texts, and the
 * first item of each list is exposed as Price and Text. ElementPriceInfoItems is a list of entries
 * with helpers that add and find entries by element id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [CollectionDataContract]
    public class ElementPriceInfoItems : List<ElementPriceInfo>
    {
        /// <summary>
        /// Adds a new entry with empty lists and does not check whether the id is already present,
        /// so duplicates are possible.
        /// </summary>
        public new void Add(Guid internalElementId)
        {
            Add(new ElementPriceInfo { InternalElementId = internalElementId });
        }

        /// <summary>
        /// Find by element id
        /// </summary>
        public ElementPriceInfo Find(Guid internalElementId)
        {
            // Uses List.Find, which returns the first entry with that id, or null when none
            // matches.
            return Find(item => item.InternalElementId == internalElementId);       
        }
    }


    [DataContract]
    public class ElementPriceInfo
    {
        public ElementPriceInfo() 
        {
            Prices = new List<Double?>();
            Texts = new List<string>();
        }
        [DataMember]
        public Guid InternalElementId { get; set; }
        [DataMember]
        public List<Double?> Prices { get; set; }
        public Double? Price
        {
            // Returns null when the list is empty or null.
            get { return Prices?.FirstOrDefault(); }
            set { 
                // Fills an empty list or overwrites only index 0. For example, Prices [5, 7] with
                // Price = 9 becomes [9, 7].
                if (Prices.Count == 0)
                    Prices.Add(value);
                else
                    Prices[0] = value;
            }
        }
        [DataMember]
        public List<string> Texts { get; set; }
        public string Text
        {
            // Returns null when the list is empty or null.
            get { return Texts?.FirstOrDefault(); }
            set
            {
                // Same rule as Price: adds the first item or overwrites index 0 and leaves later
                // texts unchanged.
                if (Texts.Count == 0)
                    Texts.Add(value);
                else
                    Texts[0] = value;
            }
        }
    }
}
