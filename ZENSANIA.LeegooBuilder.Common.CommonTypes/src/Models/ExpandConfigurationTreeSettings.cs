/*
 * Groups the options for expanding a configuration tree: a context, optional component ids whose
 * parents or children are expanded, an optional level and an automatic-selection flag.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    public class ExpandConfigurationTreeSettings
    {
        public ConfigurationTreeContext ConfigurationTreeContext { get; set; }

        public Guid? ComponentIDForExpandingParents { get; set; }

        public Guid? ComponentIDForExpandingChildren { get; set; }

        public int? ExpandingLevel { get; set; }

        public bool IsAutomaticSelection { get; set; }
    }
}
