// ReSharper disable once CheckNamespace

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

using System.ComponentModel.DataAnnotations;

public class RolePermissionInfo
{
    /// <summary>
    /// Required marks ReferenceID for data-annotation validation, and init allows setting it only
    /// during construction or object initialization.
    /// </summary>
    [Required]
    public Guid ReferenceID { get; init; }

    public List<ClaimInfo> Claims { get; set; }

    public List<Int32> UserAccessRoles { get; set; }

    public List<Guid> SystemViewHeaderIDs { get; set; }
}
