/*
 * Process-wide static state: one flag and four dictionaries that map component Guids to enum
 * values, one per revision property. Every caller shares the same instances, and each dictionary
 * stays null until something assigns it.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
    public static class DocumentNewOrChangedQuantityComponentsClass
    {
        public static bool ApplyAllTrackedChanges { get; set; }
        public static Dictionary<Guid, Enum> FirstRevisionComponentChanges { get; set; }
        public static Dictionary<Guid, Enum> SecondRevisionComponentChanges { get; set; }
        public static Dictionary<Guid, Enum> ThirdRevisionComponentChanges { get; set; }
        public static Dictionary<Guid, Enum> AtFoursRevisionComponentChanges { get; set; }
    }
}
