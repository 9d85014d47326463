namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global
{
    using global::System.Collections.Generic;

    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

    /// <summary>
    /// This class represents a collection of UnitsItem items.
    /// </summary>
    public class Units : LeegooBuilderContainer<UnitsItem>
    {
        /// <summary>
        /// This is an empty constructor.
        /// </summary>
        public Units()
            : base()
        {
        }

        /// <summary>
        /// This constructor creates a new instance of Units and copies the items from list parameter to the new container.
        /// </summary>
        public Units(List<UnitsItem> list)
            : base(list)
        {
        }

        /// <summary>
        /// This constructor creates a new instance of Units and copies the items from collection parameter to the new container.
        /// </summary>
        public Units(IEnumerable<UnitsItem> collection)
            : base(collection)
        {
        }
    }
}
