namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.SubstitutionClasses
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class SubstitutionFields : List<SubstitutionField>
    {
    }

    /// <summary>
    /// Describes one field that can be substituted, identified by its possibly dotted Name.
    /// </summary>
    [DataContract]
    public class SubstitutionField
    {
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// Only for reference properties. The name of the property in the class of substitution class. e.g, for OwnerCompany class the Name is Owner.
        /// </summary>
        public string TermId { 
            get {
                // Never returns null; a null Name gives an empty id.
                return Name ?? "";
            }
        }
        [DataMember]
        public Type Type { get; set; }
        /// <summary>
        /// Belongs to the type SubstitutionClass
        /// </summary>
        [DataMember]
        public Type Owner { get; set; }
        /// <summary>
        /// The part of Name before the first dot, for example "Owner" from "Owner.Name"; empty when
        /// there is no dot. Throws when Name is null.
        /// </summary>
        public string ReferenceObjectName {
            get {
                int idx = Name.IndexOf('.');
                if (idx != -1)
                {
                    return Name.Substring(0, idx);
                }
                else 
                { 
                    return string.Empty;
                }
            }
        }
    }
}
