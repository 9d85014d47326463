/*
 * Turns one data-access view column definition into a SystemViewItem transfer object. It copies
 * the fields one to one and converts the enum-typed fields to the transfer object's int or
 * nullable-enum types.
 */
#region ***************** NAMESPACES *************************************

using System.Diagnostics.CodeAnalysis;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

#endregion

#region ***************** NAMESPACE *************************************

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.SystemViews
{
    internal static class SystemViewItemMapper
    {

        /// <summary>
        /// The source must not be null, because reading a member of a null source throws
        /// NullReferenceException. Three fields change name on the way: Id becomes
        /// SystemViewItemID, Rule becomes PricingRequirement and ToolTip becomes Tooltip.
        /// </summary>
        public static SystemViewItem ToSystemViewItem(ViewColumnDefinition source)
        { 
        
            // FieldCategory and SysCodeFunction are stored as their underlying int values, and
            // Fixed becomes a nullable ColumnFixation.
            return new SystemViewItem() 
            {
                Comment = source.Comment,
                Digits = source.Digits,
                FieldCategory = (int)source.FieldCategory,
                DataType = source.FieldDataType,
                FieldName = source.FieldName,
                Fixed = (ColumnFixation?)source.Fixed,
                SystemViewItemID = source.Id,
                IsViewOnly = source.IsViewOnly,
                PricingRequirement = source.Rule,
                Status = source.Status,
                SysCodeFunctionType = (int)source.SysCodeFunction,
                HeaderText = source.HeaderText,
                Tooltip = source.ToolTip
            };
        }

    }
}
#endregion
