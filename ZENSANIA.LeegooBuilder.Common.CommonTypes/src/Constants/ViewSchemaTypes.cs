namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants
{
    /// <summary>
    /// Kind of a system view schema; its name is the stored schema type (SystemViewSchema.Type).
    /// No caller names a member.
    /// </summary>
    public enum ViewSchemaTypes
    {
    }
}
