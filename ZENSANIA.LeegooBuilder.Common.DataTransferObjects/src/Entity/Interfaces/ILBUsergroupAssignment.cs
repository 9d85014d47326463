/*
 * Links a user to a group through the optional UserID and GroupID Guids, keyed by its own required
 * LBUsergroupAssignmentID.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces
{

    public interface ILBUsergroupAssignment : ICreatorModifier
    {
        System.Guid? GroupID { get; set; }

        System.Guid LBUsergroupAssignmentID { get; set; }

        System.Guid? UserID { get; set; }
    }
}
