/*
 * Defines a calculation data column for an element property that is always read-only.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns
{
    public class ConfigurationCalculationDataColumnElementProperty : ConfigurationCalculationDataColumnConfigurationItemProperty
    {
        public ConfigurationCalculationDataColumnElementProperty()
            : base()
        {
        }

        /// <summary>
        /// This builds on the configuration item property constructor, then replaces its hint term
        /// with the element one. The parameterless constructor keeps the base hint term.
        /// </summary>
        public ConfigurationCalculationDataColumnElementProperty(string propertyName)
            : base(propertyName)
        {
            ReferenceHintTermId = "CalculationDataColumnElementPropertyHintTermId";
        }

        public override bool IsReadOnly
        {
            get => true; //Alle Properties vom AttributeItem sind hier ReadOnly
            // Assignments are discarded, so setting IsReadOnly to false, even from a base
            // constructor, has no effect.
            set { }
        }
    }
}
