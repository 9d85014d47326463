/*
 * Collects ProductGroupItem objects in a LeegooBuilderContainer. Each of the three constructors
 * passes its argument straight to the base, creating an empty container or one filled from a List
 * or any sequence.
 */
using System.Collections.Generic;
using ZENSANIA.BasicHelpers;
// using ZENSANIA.DataTransfer.Core;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups
{
    /// <summary>
    /// A class representing a collection of Stamm_ProdGrp object
    /// </summary>
    public class ProductGroups : LeegooBuilderContainer<ProductGroupItem>
    {
        #region Constructors

        public ProductGroups() : base()
        {
        }

        public ProductGroups(List<ProductGroupItem> list) : base(list)
        {
        }

        public ProductGroups(IEnumerable<ProductGroupItem> collection) : base(collection)
        {
        }
        #endregion
    }
}
