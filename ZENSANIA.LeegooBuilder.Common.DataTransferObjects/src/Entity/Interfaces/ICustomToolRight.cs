/*
 * Ties a permission on a tool to a user group. ToolID and GroupID are optional Guid links,
 * PermissionInt holds the permission as a nullable int, and a text Checksum is kept beside them.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces
{
    public interface ICustomToolRight : ICreatorModifier
    {
        string Checksum { get; set; }

        System.Guid? GroupID { get; set; }

        int? PermissionInt { get; set; }

        System.Guid? ToolID { get; set; }

        System.Guid ToolRightID { get; set; }
    }
}
