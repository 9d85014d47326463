namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Support
{
    /// <summary>
    /// A country: its system code, its ISO short name and its name in one language.
    /// </summary>
    public class Country
    {
        public int? ID { get; set; }

        public string ISO2 { get; set; }

        public string FriendlyName { get; set; }
    }
}
