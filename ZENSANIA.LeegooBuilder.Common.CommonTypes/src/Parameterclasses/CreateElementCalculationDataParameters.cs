/*
 * Carries the inputs for creating calculation data of an element as a data contract: the element,
 * an optional validity range given by two nullable dates, an optional existing calculation data
 * ID, a copy flag and a list of initial calculation field values.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public class CreateElementCalculationDataParameters
    {
        [DataMember]
        public Element Element { get; set; }

        [DataMember]
        public DateTime? ValidFrom { get; set; }

        [DataMember]
        public DateTime? ValidTo { get; set; }

        [DataMember]
        public Guid? ElementCalculationDataID { get; set; }

        [DataMember]
        public bool IsCopy { get; set; }

        [DataMember]
        public IList<CalculationField> InitalValues { get; set; }
    }
}
