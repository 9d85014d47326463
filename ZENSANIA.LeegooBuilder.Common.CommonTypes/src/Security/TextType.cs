namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Security
{
    /// <summary>
    /// Kinds of text a translated row carries (flags, several may be combined).
    /// </summary>
    [Flags]
    public enum TextType
    {
        Description = 1
    }
}
