/*
 * Describes a user group by its required GroupID, a name, a nullable int type, a legacy identifier
 * as text and a checksum.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces
{
    public interface ILBUsergroup : ICreatorModifier
    {
        string Checksum { get; set; }

        System.Guid GroupID { get; set; }

        int? GroupType { get; set; }

        string LegacyGroupID { get; set; }

        string Name { get; set; }
    }
}
