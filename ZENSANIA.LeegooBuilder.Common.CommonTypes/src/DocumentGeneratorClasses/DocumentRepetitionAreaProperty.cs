/*
 * Describes repetition-area properties as a tree. Each node has a name, description, value, type,
 * unit, allowed range values, an enabled flag and a WPF image. RepetitionAreaRangeCellValue is one
 * entry of such a range.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
    public class DocumentRepetitionAreaProperty
    {
        public string PropertyName { get; set; }
        public string PropertyDescription { get; set; }
        public object PropertyValue { get; set; }
        public string PropertyType { get; set; }
        public string PropertyUnit { get; set; }
        public List<RepetitionAreaRangeCellValue> Range { get; set; }
        /// <summary>
        /// Children have the same type, so the tree can nest to any depth. Nothing initializes this
        /// list, so it can be null.
        /// </summary>
        public List<DocumentRepetitionAreaProperty> SubProperty { get; set; }
        public bool IsEnabled { get; set; }
        public ImageSource NodeImage { get; set; }
    }

    public class RepetitionAreaRangeCellValue
    {
        public string PropertyRangeValue { get; set; }
        public string PropertyRangeUnit { get; set; }
        public int PropertyRangeImageIndex { get; set; }
        public ImageSource PropertyRangeImage { get; set; }
        public string Name { get; set; }
    }
}
