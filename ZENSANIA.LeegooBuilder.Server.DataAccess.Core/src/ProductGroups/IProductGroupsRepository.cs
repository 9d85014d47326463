namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;

    /// <summary>
    /// Defines the methods, properties and events for the ProductGroups repository objects.
    /// </summary>
    public interface IProductGroupsRepository : IBaseRepository
    {
        /// <summary>
        /// Ladet alle Produktguppen als business fields
        /// </summary>
        /// <returns></returns>
        [Obsolete("This method don't use anymore")]
        BusinessFields LoadAsBusinessFields(string language);

        /// <summary>
        /// Ladet alle Produktguppen
        /// </summary>
        /// <returns></returns>
        ProductGroups GetProductGroups(string language);

        /// <summary>
        /// Unlike GetProductGroups, this takes no language argument. It works on
        /// ExtendedProductGroups rather than ProductGroups.
        /// </summary>
        ExtendedProductGroups GetExtendedProductGroupsWithFilter(FilterQuery filterProductGroup);

        /// <summary>
        /// This overload returns SaveExtendedProductGroupResponse, not CoreErrorInfo. Callers
        /// saving extended items must therefore check a different result type than for the other
        /// Save overloads.
        /// </summary>
        SaveExtendedProductGroupResponse Save(ExtendedProductGroupItem item);

        /// <summary>
        /// This takes no arguments. The item it returns is of the type accepted by
        /// Save(ExtendedProductGroupItem).
        /// </summary>
        ExtendedProductGroupItem NewProductGroup();

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        ProductGroupItem LoadByPrimaryKey(Guid primaryKey);

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        ProductGroupItem LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

        /// <summary>
        /// Saves the changes for the specified object.
        /// </summary>
        CoreErrorInfo Save(ProductGroupItem productGroupItem);

        /// <summary>
        /// Saves the changes.
        /// </summary>
        CoreErrorInfo Save(IList<ProductGroupItem> productGroupItem);
    }
}
