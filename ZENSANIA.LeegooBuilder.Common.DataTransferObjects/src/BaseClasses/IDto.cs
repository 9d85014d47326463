/*
 * Contract for records exposing a read-only Guid PrimaryKey plus settable creation, modification,
 * creator and modifier audit values.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses;

public interface IDto
{
    Guid PrimaryKey { get; }
    DateTime CreationDate { get; set; }
    DateTime ModificationDate { get; set; }
    Guid CreatorId { get; set; }
    Guid ModifierId { get; set; }
    string CreatorName { get; set; }
    string ModifierName { get; set; }
}
