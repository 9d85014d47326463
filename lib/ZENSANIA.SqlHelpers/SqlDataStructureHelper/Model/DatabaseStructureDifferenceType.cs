/*
 * Kinds of difference between an expected and a current structure, at table or column level.
 */
namespace ZENSANIA.SqlDataStructureHelper.Model
{
    public enum DatabaseStructureDifferenceType
    {
        MissingTable,
        AdditionalTable,
        MissingColumn,
        AdditionalColumn,
        ChangedColumn
    }
}
