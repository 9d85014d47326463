/*
 * Pairs a user group with an action on a resource, both named by text. UsergroupID is an optional
 * Guid, GroupRightID is the required key, and a Checksum is stored beside them.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces
{
    public interface IGroupRightItem : ICreatorModifier
    {
        string Action { get; set; }

        string Checksum { get; set; }

        System.Guid GroupRightID { get; set; }

        string Resource { get; set; }

        System.Guid? UsergroupID { get; set; }
    }
}
