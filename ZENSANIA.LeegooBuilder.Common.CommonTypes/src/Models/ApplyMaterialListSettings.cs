namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    /// <summary>
    /// Where to apply a material list: to an element's calculation data (ElementCalculationDataID)
    /// or to a component's (ComponentID, ElementID); MustSkipDirectSaving leaves saving to the caller.
    /// </summary>
    public class ApplyMaterialListSettings
    {
        public Guid? ComponentID { get; set; }

        public string ElementID { get; set; }

        public Guid? ElementCalculationDataID { get; set; }

        public Guid? SummaryCompareInternalElementCalculationDataID { get; set; }

        public bool MustSkipDirectSaving { get; set; }
    }
}
