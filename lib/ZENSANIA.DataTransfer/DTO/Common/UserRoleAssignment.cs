using System.Runtime.Serialization;

namespace ZENSANIA.DataTransfer.DTO.Common
{
    /// <summary>Gives a user a role on one object (a project or a proposal, by its ID).</summary>
    [DataContract]
    public class UserRoleAssignment
    {
        [DataMember]
        public Guid ReferenceID { get; set; }

        [DataMember]
        public Guid UserID { get; set; }

        [DataMember]
        public int UserAccessRole { get; set; }
    }
}
