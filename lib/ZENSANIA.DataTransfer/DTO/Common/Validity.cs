using System.Runtime.Serialization;

namespace ZENSANIA.DataTransfer.DTO.Common
{
    /// <summary>Outcome of a validation: the error keys found; valid when there are none.</summary>
    [DataContract]
    public class Validity
    {
        [DataMember]
        public List<string> Errors { get; set; } = new List<string>();

        public bool IsValid => Errors == null || Errors.Count == 0;
    }
}
