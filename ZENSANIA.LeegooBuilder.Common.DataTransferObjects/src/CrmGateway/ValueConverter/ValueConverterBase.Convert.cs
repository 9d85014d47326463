namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter
{
    public partial class ValueConverterBase
    {
        /// <summary>
        /// Converts a value read from the CRM; the base converter passes it on unchanged.
        /// </summary>
        public virtual string Convert(string inputValue)
        {
            return inputValue;
        }

        /// <summary>
        /// Converts a value back for the CRM; the base converter passes it on unchanged.
        /// </summary>
        public virtual string ConvertBack(string inputValue)
        {
            return inputValue;
        }
    }
}
