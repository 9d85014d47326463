/*
 * Gives every active user who is not an admin a new role: users in any group that holds the
 * Common/Login right become Default, and all others become External. The changes are saved once
 * after the loop, and any exception is returned as an Error instead of being thrown.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.StartupScripts.Interface;
using Microsoft.EntityFrameworkCore;

namespace ZENSANIA.LeegooBuilder.Server.StartupScripts.Scripts;

public class Script_011_UpdateUserRoles : IStartupScript
{
    public OperationResult Migrate(Entity entity)
    {
        try
        {
            foreach (var lbUser in entity.LBUser)
            {
                // Passive users and admins keep their role. A null IsPassive counts as active, and
                // a null Role is read as default(UserRole) before it is compared with Admin.
                if (!lbUser.IsPassive.GetValueOrDefault() &&
                    lbUser.Role.GetValueOrDefault() != UserRole.Admin)
                    if (entity.GroupRightItem.Any(x => entity.LBUsergroupAssignment
                            .Where(y => y.UserID == lbUser.UserID)
                            .Select(y => y.GroupID)
                            .Contains(x.UsergroupID)
                        && x.Resource == "Common" && x.Action == "Login"))
                        lbUser.Role = UserRole.Default;
                    else
                        lbUser.Role = UserRole.External;
            }

            entity.SaveChanges();

            return new Ok();
        }
        catch (Exception e)
        {
            return new Error(e);
        }
    }
}
