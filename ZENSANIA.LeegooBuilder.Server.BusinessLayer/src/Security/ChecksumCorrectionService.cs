/*
 * Recomputes the stored checksums of users, group rights, tool rights and user groups inside one
 * database context. Each record goes through Process, which adds an entry whenever
 * ChecksumCalculator.TryCreateUpdateInfo yields one and then updates the entity. The context is
 * saved only when dryRun is false, so a dry run returns the same list without writing anything.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Checksums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Security
{
    public class ChecksumCorrectionService
    {
        private readonly LeegooContextFactory _dbFactory;

        public ChecksumCorrectionService(LeegooContextFactory dbFactory)
        {
            _dbFactory = dbFactory;
        }

        public IReadOnlyList<ChecksumUpdateInfo> FixAllCheckSums(bool dryRun)
        {
            try
            {
                using var ctx = _dbFactory.Create();

                var users = ctx.LBUser.ToList();
                var groups = ctx.LBUsergroup.ToList();
                var groupRights = ctx.GroupRightItem.ToList();
                var toolRights = ctx.CustomToolRight.ToList();

                var updates = new List<ChecksumUpdateInfo>();

                foreach (var user in users)
                {
                    Process(user, "LBUser", "SYS_BENUTZER", user.UserID, user.LoginName, updates);
                }

                foreach (var right in groupRights)
                {
                    Process(right, "GroupRightItem", "SYS_GROUPRIGHTS", right.GroupRightID, $"{right.Resource}.{right.Action}", updates);
                }

                foreach (var toolRight in toolRights)
                {
                    // A tool right with no ToolID uses its own ToolRightID as its display name.
                    Process(toolRight, nameof(CustomToolRight), "SYS_TOOLRIGHTS", toolRight.ToolRightID, toolRight.ToolID?.ToString() ?? toolRight.ToolRightID.ToString(), updates);
                }

                // Groups come last, after their rights have been recalculated. Each group gets its
                // GroupRights from the loaded list before it is processed, so the calculator sees
                // the group with its rights attached, and those rights already hold their updated
                // values.
                foreach (var userGroup in groups)
                {
                    userGroup.GroupRights = groupRights
                        .Where(gr => gr.UsergroupID == userGroup.GroupID)
                        .ToList();

                    Process(userGroup, "LBUsergroup", "SYS_USERGROUP", userGroup.GroupID, userGroup.Name, updates);
                }

                // In a dry run, the changes made by ChecksumCalculator.Update stay unsaved and are
                // dropped when the context is disposed.
                if (!dryRun)
                {
                    ctx.SaveChanges();
                }
                return updates;
            }
            catch (Exception exp)
            {
                Console.WriteLine(exp);
                throw;
            }
        }

        private static void Process(IChecksumProtected entity,
            string entityType,
            string tableName,
            Guid recordId,
            string displayName,
            ICollection<ChecksumUpdateInfo> updates)
        {
            // TryCreateUpdateInfo runs before Update, so it sees the entity as stored, not as
            // recalculated.
            if (ChecksumCalculator.TryCreateUpdateInfo(entity, entityType, tableName, recordId, displayName, out var updateInfo))
            {
                updates.Add(updateInfo);
            }

            // Update runs for every entity, whether or not an entry was added.
            ChecksumCalculator.Update(entity);
        }
    }
}
