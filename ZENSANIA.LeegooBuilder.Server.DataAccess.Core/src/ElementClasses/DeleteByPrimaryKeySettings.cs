using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses
{
    /// <summary>
    /// Options for deleting a class: the changed tree nodes, and where its elements and attribute
    /// definition references are moved.
    /// </summary>
    [DataContract]
    public  class DeleteByPrimaryKeySettings
    {
        [DataMember]
        public IEnumerable<ElementClassItem> ModifiedItems { get; set; } //changes of the tree

        /// <summary>
        /// Move settings for elements
        /// </summary>
        [DataMember]
        public bool EnabledMoveElement { get; set; }

        /// <summary>
        /// Target class for moved elements; it is nullable and only meaningful when
        /// EnabledMoveElement is set.
        /// </summary>
        [DataMember]
        public Guid? MoveToForElement { get; set; }

        /// <summary>
        /// find in ADF where this class in used and replace it with the selected class Id
        /// </summary>
        [DataMember]
        public bool EnabledMoveADF { get; set; }

        /// <summary>
        /// Not nullable, so when EnabledMoveADF is false it still holds a value, Guid.Empty by
        /// default.
        /// </summary>
        [DataMember]
        public Guid MoveToForADF { get; set; }

        [DataMember]
        public IList<AttributeDefinitionItem> ModifiedADFItems { get; set; } //changes of the tree
    }
}
