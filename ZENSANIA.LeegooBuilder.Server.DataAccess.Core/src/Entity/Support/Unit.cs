namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Support
{
    /// <summary>
    /// A quantity unit: its code and its description.
    /// </summary>
    public class Unit
    {
        public string Code { get; set; }

        public string Description1 { get; set; }
    }
}
