/*
 * Immutable argument objects for inventory item operations: lookup by id, by category or by hash
 * code, import from a file, delete, and changes to an item's description or category. Each class
 * only copies its constructor arguments into get-only properties, and none of them checks those
 * arguments.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Templates;

public class GetInventoryItemDataArgs
{
    public Guid Id { get; }

    public GetInventoryItemDataArgs(Guid id)
    {
        Id = id;
    }
}

public class GetInventoryItemsByCategoryArgs
{
    public Guid CategoryId { get; }

    public GetInventoryItemsByCategoryArgs(Guid categoryId)
    {
        CategoryId = categoryId;
    }
}

public class GetInventoryItemIdsWithHashCodeArgs
{
    public string HashCode { get; }

    public GetInventoryItemIdsWithHashCodeArgs(string hashCode)
    {
        HashCode = hashCode;
    }
}

public class ImportInventoryItemArgs
{
    public string FileName { get; }
    /// <summary>
    /// The array is stored as given rather than copied, so later changes the caller makes to it
    /// show through this property.
    /// </summary>
    public byte[] FileData { get; }
    /// <summary>
    /// Nullable, so an import may be requested without any category.
    /// </summary>
    public Guid? CategoryId { get; }

    public ImportInventoryItemArgs(string fileName, byte[] fileData, Guid? categoryId)
    {
        FileName = fileName;
        FileData = fileData;
        CategoryId = categoryId;
    }
}

public class DeleteInventoryItemArgs
{
    public Guid Id { get; }

    public DeleteInventoryItemArgs(Guid id)
    {
        Id = id;
    }
}

public class SetInventoryItemDescriptionArgs
{
    public Guid Id { get; }
    public string NewDescription { get; }

    public SetInventoryItemDescriptionArgs(Guid id, string newDescription)
    {
        Id = id;
        NewDescription = newDescription;
    }
}

public class SetInventoryItemCategoryArgs
{
    public Guid Id { get; }
    /// <summary>
    /// Unlike the required item id, the category id may be null.
    /// </summary>
    public Guid? CategoryId { get; }

    public SetInventoryItemCategoryArgs(Guid id, Guid? categoryId)
    {
        Id = id;
        CategoryId = categoryId;
    }
}

public class SetInventoryItemsCategoryArgs
{
    /// <summary>
    /// The list reference is kept as passed: the property cannot be reassigned, but the list's
    /// contents can still change, and nothing here rejects null, an empty list or duplicate ids.
    /// </summary>
    public List<Guid> Ids { get; }
    public Guid? CategoryId { get; }

    public SetInventoryItemsCategoryArgs(List<Guid> ids, Guid? categoryId)
    {
        Ids = ids;
        CategoryId = categoryId;
    }
}
