namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.QueryProcessor
{
    /// <summary>
    /// Type suffix of the application fields the document generator writes into long text cells (by name, see SetLongTextInfo).
    /// </summary>
    public enum LongTextFieldType
    {
        LongtextInformation
    }
}
