/*
 * Describes a custom table by id, name and creator, plus editable description, relevance type,
 * dynamic-entity flag and category. Only those four editable properties go through SetProperty
 * inherited from BindableBase; the three identity properties are plain auto-properties without
 * that call. CustomTableInfos is a plain list of these entries.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    public class CustomTableInfo : BindableBase
    {
        /// <summary>
        /// The identity properties skip SetProperty, so changing them does not go through the base
        /// class notification path.
        /// </summary>
        public Guid? TableId { get; set; }
        public string TableName { get; set; }
        public Guid? CreatorId { get; set; }

        private string _description;
        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        private DataRelevantType? _relevantType;
        public DataRelevantType? RelevantType
        {
            get { return _relevantType; }
            set { SetProperty(ref _relevantType, value); }
        }

        private bool _isDynamicEntityRelevant;
        public bool IsDynamicEntityRelevant
        {
            get { return _isDynamicEntityRelevant; }
            set { SetProperty(ref _isDynamicEntityRelevant, value); }
        }

        private CustomTableCategory? _category;
        public CustomTableCategory? Category
        {
            get { return _category; }
            set { SetProperty(ref _category, value); }
        }

        /// <summary>
        /// Only the identity values are set here; Description and Category start null, RelevantType
        /// null and IsDynamicEntityRelevant false.
        /// </summary>
        public CustomTableInfo(Guid? tableId, string tableName, Guid? creatorId)
        {
            TableId = tableId;
            TableName = tableName;
            CreatorId = creatorId;
        }

    }

    public class CustomTableInfos : List<CustomTableInfo>
    {
        public CustomTableInfos()
        { 
                
        }

        /// <summary>
        /// Copies the given sequence into the list; List&lt;T&gt; throws ArgumentNullException when
        /// the sequence is null.
        /// </summary>
        public CustomTableInfos(IEnumerable<CustomTableInfo> collection) : base(collection) { }
    }
}
