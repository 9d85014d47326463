/*
 * A converter that maps every value to null in both directions.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter
{
    [Serializable]
    public class EmptyValueConverter : OneToOneValueConverterBase
    {
        public EmptyValueConverter() : base(null)
        {
            ConverterType = AvailableCrmDataValueConverterTypes.EmptyValueConverter;
            // Replaces the fresh Guid the base constructor assigned, so every instance shares the
            // Id Guid.Empty.
            Id = Guid.Empty;
            HideButtons = true;
        }

        /// <summary>
        /// Returns null instead of the type name that ValueConverterBase would give.
        /// </summary>
        public override string Name => null;

        public override string Convert(string inputValue)
        {
            return null;
        }

        public override string ConvertBack(string inputValue)
        {
            return null;
        }
    }
}
