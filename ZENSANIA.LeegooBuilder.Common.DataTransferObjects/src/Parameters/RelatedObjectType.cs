namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters
{
    /// <summary>
    /// Kind of object a check message refers to.
    /// </summary>
    public enum RelatedObjectType
    {
        Unknown = 0,
        Script,
        CustomScript,
    }
}
