namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper
{
    /// <summary>
    /// Alignment of a control item title, stored as int in TitleAlignment.
    /// </summary>
    public enum StringAlignment
    {
        Left = 0,
        Right = 1,
        Center = 2
    }
}
