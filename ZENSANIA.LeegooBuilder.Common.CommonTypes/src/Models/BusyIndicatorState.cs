namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    /// <summary>
    /// What a client's busy indicator shows; a null Percentage shows no progress value.
    /// </summary>
    public class BusyIndicatorState
    {
        public bool IsBusy { get; set; }

        public bool IsTopMost { get; set; }

        public string Text { get; set; }

        public int? Percentage { get; set; }

        public bool BlockTreeUpdates { get; set; }
    }
}
