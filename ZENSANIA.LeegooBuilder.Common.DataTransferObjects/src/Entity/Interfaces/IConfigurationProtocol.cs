/*
 * Records one protocol entry: the action, the affected property, its old and new values as text,
 * plus a comment, information and language. ReferenceID optionally points at the record the entry
 * concerns, and ConfigurationProtocolID is the entry's required key.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces
{
    public interface IConfigurationProtocol : ICreatorModifier
    {
        string Action { get; set; }

        string Comment { get; set; }

        System.Guid ConfigurationProtocolID { get; set; }

        string Information { get; set; }

        string Language { get; set; }

        string NewValue { get; set; }

        string OldValue { get; set; }

        string PropertyName { get; set; }

        System.Guid? ReferenceID { get; set; }
    }
}
