using System.Runtime.Serialization;

namespace ZENSANIA.DataTransfer.DTO.Common
{
    /// <summary>A system-wide user role: its views and the user groups that hold it.</summary>
    [DataContract]
    public class SystemUserRoleParameter
    {
        [DataMember]
        public int? UserAccessRole { get; set; }

        [DataMember]
        public Guid? SystemViewHeaderID { get; set; }

        [DataMember]
        public Guid? SystemViewWebHeaderID { get; set; }

        [DataMember]
        public List<Guid> AssignedUserGroupIDs { get; set; } = new List<Guid>();
    }
}
