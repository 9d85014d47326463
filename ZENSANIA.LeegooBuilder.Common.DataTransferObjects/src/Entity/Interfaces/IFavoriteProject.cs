/*
 * Marks a project as a favorite of a user, holding the optional UserID and InternalProjectID keys
 * together with the IProject navigation reference.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces
{
    public interface IFavoriteProject
    {
        System.Guid InternalFavoriteProjectID { get; set; }

        System.Guid? UserID { get; set; }

        System.Guid? InternalProjectID { get; set; }

        IProject Project { get; set; }
    }
}
