using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    /// <summary>
    /// Flags for copying an element's special data. All is a bit of its own (0x1), not the union of
    /// the other members, so All | SpecializedLongtext gives 0x9 and code must test All separately.
    /// None is also a bit (0x02), so an empty value 0 is neither All nor None.
    /// SpecializedDescriptions copies the short and middle text only when the element has none, and
    /// does not copy the specialized description itself; that takes All.
    /// </summary>
    [Flags]
    [IsScriptRelevant]
    public enum CopySpecialDataFlags
    {
        /// <summary>
        /// Copy all the special data related to element
        /// </summary>
        All = 0x1,
        /// <summary>
        /// Don't copy the special data related to the element
        /// </summary>
        None = 0x02,
        /// <summary>
        /// If the elements short and middle text are not set,
        /// then copy the element short and middle text.
        /// This will not copy the "Specialized Description" . If you need that also, 
        /// use all the flags (flag = CopySpecialDataFlags.All)
        /// </summary>
        SpecializedDescriptions = 0x04,
        /// <summary>
        /// Copy the "Specialized LongText"
        /// </summary>
        SpecializedLongtext = 0x08,
        /// <summary>
        /// Copy the specialized calculation data
        /// </summary>
        SpecializedCalculationData = 0x10,
        /// <summary>
        /// Copy the Specialized local attributes
        /// </summary>
        SpecializedLocalAttributes = 0x20,
        /// <summary>
        /// Copy the Specialized material data
        /// </summary>
        SpecializedMaterialData = 0x40,
        SpecialAll = All,
        SpecializedLongTexts = SpecializedLongtext,
        Calculations = SpecializedCalculationData,
        LocalAttributes = SpecializedLocalAttributes,
        MaterialData = SpecializedMaterialData,
        CopyConfigurationItemValueSource = 0x80
    }
}
