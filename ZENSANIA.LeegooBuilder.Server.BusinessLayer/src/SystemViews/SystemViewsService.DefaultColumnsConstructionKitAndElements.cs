/*
 * Builds the two hard-coded default column layouts for the system views service: one for
 * construction kit items and one for plain elements. Each method returns a freshly allocated list
 * of ViewColumnDefinition objects set by object initializers, with no database access and no
 * shared state. Every call creates new objects, so a caller may reorder, filter or change the
 * returned columns without touching later calls. The two layouts share most element fields. The
 * kit layout puts them under the "ConstructionKitItem.Element." prefix, adds the item's own
 * editable fields and fixes four leading columns; the element layout uses the bare "Element."
 * prefix.
 */
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Business.Contracts;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.SystemViews;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.Customers.Dal;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.Customers.Dao;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.System.Exceptions;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.System.AdvancedFilter;
// using ZENSANIA.LeegooBuilder.Common.Security.Callcontrol;
// using ZENSANIA.LeegooBuilder.Common.Security.Callcontrol.AccessControl;
// using ZENSANIA.LeegooBuilder.Common.Security.Callcontrol.AccessControl.Attributes;
// using ZENSANIA.LeegooBuilder.Common.Services.Commontypes;
// using ZENSANIA.LeegooBuilder.Entities.Services.CommonTypes;
// using ZENSANIA.LeegooBuilder.Common.Services.Contract;
// using ZENSANIA.LeegooBuilder.Customer.Common;
// using ZENSANIA.LeegooBuilder.Customer.Common.Dao;
// using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayProxy;
// using ZENSANIA.LeegooBuilder.Customer.Common.BusinessEntity;
// using ZENSANIA.LeegooBuilder.Customer.BusinessLayer;
// using ZENSANIA.LeegooBuilder.Server.DataStructures.Accessor.Customers.Common.Dao;
// using ZENSANIA.LeegooBuilder.Server.DataStructures.Accessor.Customers.Common.BusinessEntity;
// using ZENSANIA.LeegooBuilder.Server.BusinessLayer.BusinessEntities;
// using ZENSANIA.LeegooBuilder.Entities;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.DbContext;
using Microsoft.EntityFrameworkCore;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using Microsoft.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;

using FieldDataType = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.FieldDataType;
using FieldCategory = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.FieldCategory;
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.SystemViews
{
    public partial class SystemViewsService : ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck.ServiceBase, ISystemViewsService
    {

        /// <summary>
        /// Returns the 27 default columns for a construction kit item grid, in declaration order.
        /// Only the first four entries (Description, Anchor, Status, ElementID) set Fixed = 1 and
        /// Status " 111"; every later entry sets Fixed = null. Exactly six columns set IsViewOnly =
        /// false: Quantity, the item's own CatalogueID, DateValidFrom, DateValidTo, IsTitleItem and
        /// Relevance. All of them read ConstructionKitItem's own fields, never the nested
        /// Element's. The single non-HardCoded entry is "Additional.Anchor", which uses
        /// FieldCategory.ClientData. When adding a column, keep the fixed columns at the front of
        /// the list to preserve this grouping.
        /// </summary>
        private IList<ViewColumnDefinition> GetDefaultConstructionKitViewColumnDefinition()
        {
            // A new List with new definition objects is built on each call, so changes a caller
            // makes to one result never leak into another. Two entries here carry the same
            // HeaderText "CatalogueID": "ConstructionKitItem.Element.CatalogueID" (read-only) and
            // "ConstructionKitItem.CatalogueID" (editable). Any lookup that must find one column
            // should key on FieldName, which is distinct for each of the 27 entries, rather than
            // on HeaderText. Width = default, used for Anchor and WeightPerPiece, leaves that
            // property at its type's default instead of a pixel count.
            return new List<ViewColumnDefinition>
            {
                new ViewColumnDefinition
                {

                    // FieldName is a dotted path that starts with "ConstructionKitItem", or with
                    // "Additional" for the anchor column; nested element data is reached through
                    // ".Element.". HeaderText sometimes differs from the last path segment:
                    // Classification shows as "Class", ReferenceTextInternalElementID as
                    // "ReferenceText" and ScriptID as "Script". Only the two numeric columns,
                    // Quantity and WeightPerPiece, use FieldDataType.Money with Digits = 2 and
                    // Status " 1". Unit, TechnicalArea and TypeOfProcurement are the only kit
                    // columns that set SysCodeFunction = SysCodeFunctionsType.NativeDDL.
                    FieldName = "ConstructionKitItem.Description",
                    HeaderText = "Description",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 200,
                    Fixed = 1,
                    Status = " 111",
                    FieldDataType = FieldDataType.NText
                },
                new ViewColumnDefinition
                {

                    FieldName = "Additional.Anchor",
                    HeaderText = "Anchor",
                    FieldCategory = FieldCategory.ClientData,
                    IsViewOnly = true,
                    Width = default,
                    Fixed = 1,
                    Status = " 111",
                    FieldDataType = FieldDataType.Email
                },
                new ViewColumnDefinition
                {

                    FieldName = "ConstructionKitItem.Status",
                    HeaderText = "Status",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 50,
                    Fixed = 1,
                    Status = " 111",
                    FieldDataType = FieldDataType.Email
                },
                new ViewColumnDefinition
                {

                    FieldName = "ConstructionKitItem.Element.ElementID",
                    HeaderText = "ElementID",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 80,
                    Fixed = 1,
                    Status = " 111",
                    FieldDataType = FieldDataType.NText
                },
                new ViewColumnDefinition
                {

                    FieldName = "ConstructionKitItem.Quantity",
                    HeaderText = "Quantity",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = false,
                    Width = 50,
                    Fixed = null,
                    Status = " 1",
                    Digits = 2 ,
                    FieldDataType = FieldDataType.Money
                },
                new ViewColumnDefinition
                {

                    FieldName = "ConstructionKitItem.Element.CatalogueID",
                    HeaderText = "CatalogueID",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 150,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.NText
                },
                new ViewColumnDefinition
                {

                    FieldName = "ConstructionKitItem.CatalogueID",
                    HeaderText = "CatalogueID",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = false,
                    Width = 150,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.NText
                },
                new ViewColumnDefinition
                {

                    FieldName = "ConstructionKitItem.Element.TechnicalData",
                    HeaderText = "TechnicalData",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 150,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.NText
                },
                new ViewColumnDefinition
                {

                    FieldName = "ConstructionKitItem.Element.ProductGroup",
                    HeaderText = "ProductGroup",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 150,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.Email
                },
                new ViewColumnDefinition
                {

                    FieldName = "ConstructionKitItem.DateValidFrom",
                    HeaderText = "DateValidFrom",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = false,
                    Width = 80,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.Date
                },
                new ViewColumnDefinition
                {

                    FieldName = "ConstructionKitItem.DateValidTo",
                    HeaderText = "DateValidTo",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = false,
                    Width = 80,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.Date
                },
                new ViewColumnDefinition
                {

                    FieldName = "ConstructionKitItem.IsTitleItem",
                    HeaderText = "IsTitleItem",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = false,
                    Width = 50,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.Email
                },
                new ViewColumnDefinition
                {

                    FieldName = "ConstructionKitItem.Relevance",
                    HeaderText = "Relevance",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = false,
                    Width = 150,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.Email
                },
                new ViewColumnDefinition
                {

                    FieldName = "ConstructionKitItem.Element.Unit",
                    HeaderText = "Unit",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 100,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.Email,
                    SysCodeFunction = SysCodeFunctionsType.NativeDDL
                },
                new ViewColumnDefinition
                {

                    FieldName = "ConstructionKitItem.Element.WeightPerPiece",
                    HeaderText = "WeightPerPiece",
                    FieldCategory = FieldCategory.HardCoded,
                    Status = " 1",
                    IsViewOnly = true,
                    Width = default,
                    Fixed = null,
                    Digits = 2 ,

                    FieldDataType = FieldDataType.Money
                },
                new ViewColumnDefinition
                {

                    FieldName = "ConstructionKitItem.Element.Classification",
                    HeaderText = "Class",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 150,
                    Fixed = null,
                    Status = " 11",

                    FieldDataType = FieldDataType.NText
                },
                new ViewColumnDefinition
                {

                    FieldName = "ConstructionKitItem.Element.TechnicalArea",
                    HeaderText = "TechnicalArea",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 150,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.Email,
                    SysCodeFunction = SysCodeFunctionsType.NativeDDL
                },
                new ViewColumnDefinition
                {

                    FieldName = "ConstructionKitItem.Element.ReferenceTextInternalElementID",
                    HeaderText = "ReferenceText",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 85,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.NText
                },
                new ViewColumnDefinition
                {

                    FieldName = "ConstructionKitItem.Element.DrawingNumber",
                    HeaderText = "DrawingNumber",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 150,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.NText
                },
                new ViewColumnDefinition
                {

                    FieldName = "ConstructionKitItem.Element.TypeOfProcurement",
                    HeaderText = "TypeOfProcurement",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 150,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.Email,
                    SysCodeFunction = SysCodeFunctionsType.NativeDDL
                },
                new ViewColumnDefinition
                {

                    FieldName = "ConstructionKitItem.Element.IsLongLeadItem",
                    HeaderText = "IsLongLeadItem",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 50,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.Email
                },
                new ViewColumnDefinition
                {

                    FieldName = "ConstructionKitItem.Element.OutputLevel",
                    HeaderText = "OutputLevel",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 50,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.Email
                },
                new ViewColumnDefinition
                {

                    FieldName = "ConstructionKitItem.Element.TypeOfMasterStructure",
                    HeaderText = "TypeOfMasterStructure",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 100,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.Email
                },
                new ViewColumnDefinition
                {

                    FieldName = "ConstructionKitItem.Element.ConfiguratorName",
                    HeaderText = "ConfiguratorName",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 100,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.NText
                },
                new ViewColumnDefinition
                {

                    FieldName = "ConstructionKitItem.Element.ConfiguratorVersion",
                    HeaderText = "ConfiguratorVersion",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 100,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.NText
                },
                new ViewColumnDefinition
                {

                    FieldName = "ConstructionKitItem.Element.ConstructionKitName",
                    HeaderText = "ConstructionKitName",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 100,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.NText
                },
                new ViewColumnDefinition
                {

                    FieldName = "ConstructionKitItem.Element.ScriptID",
                    HeaderText = "Script",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 100,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.ScriptData
                },
            };
        }

        /// <summary>
        /// Erzeugt eine Standard-Bauteileauflistung
        /// </summary>
        /// <returns>Standard-Bauteileauflistung</returns>
        private IList<ViewColumnDefinition> GetDefaultElementsViewColumnDefinition()
        {
            // Returns 23 columns, a new list on each call, for a grid of bare elements. Every
            // entry here is HardCoded and IsViewOnly = true, with Fixed = null and Status " 11",
            // so unlike the kit layout no column is fixed or editable. The list holds
            // ElementGroup, BusinessField, Department and MaterialNumber, which the kit layout
            // lacks. It drops the kit-item fields (Quantity, dates, IsTitleItem, Relevance) and
            // the Anchor column. The order also differs: ElementID comes first and Description
            // second, which reverses the kit layout's Description-first order.
            return new List<ViewColumnDefinition>
            {
                new ViewColumnDefinition
                {

                    // FieldName paths begin at "Element." directly, not
                    // "ConstructionKitItem.Element.", so the same element property appears under a
                    // different path in each layout. For example, "Element.Unit" here corresponds
                    // to "ConstructionKitItem.Element.Unit" in the kit list. Six entries set
                    // SysCodeFunction = SysCodeFunctionsType.NativeDDL: Unit, ElementGroup,
                    // BusinessField, Department, TechnicalArea and TypeOfProcurement.
                    // WeightPerPiece is the single Money column, with Digits = 2. Unlike in the
                    // kit layout, it gets an explicit Width of 150 and keeps Status " 11".
                    // ReferenceTextInternalElementID keeps its full name as HeaderText here,
                    // rather than the shortened "ReferenceText".
                    FieldName = "Element.ElementID",
                    HeaderText = "ElementID",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 80,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.NText
                },
                new ViewColumnDefinition
                {

                    FieldName = "Element.Description",
                    HeaderText = "Description",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 200,
                    Fixed = null,
                    Status = " 11",

                    FieldDataType = FieldDataType.NText
                },
                new ViewColumnDefinition
                {

                    FieldName = "Element.CatalogueID",
                    HeaderText = "CatalogueID",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 150,
                    Fixed = null,
                    Status = " 11",

                    FieldDataType = FieldDataType.NText
                },
                new ViewColumnDefinition
                {

                    FieldName = "Element.Unit",
                    HeaderText = "Unit",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 100,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.Email,
                    SysCodeFunction = SysCodeFunctionsType.NativeDDL
                },
                new ViewColumnDefinition
                {

                    FieldName = "Element.ElementGroup",
                    HeaderText = "ElementGroup",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 150,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.Email,
                    SysCodeFunction = SysCodeFunctionsType.NativeDDL
                },
                new ViewColumnDefinition
                {

                    FieldName = "Element.WeightPerPiece",
                    HeaderText = "WeightPerPiece",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 150,
                    Fixed = null,
                    Status = " 11",
                    Digits = 2 ,

                    FieldDataType = FieldDataType.Money
                },
                new ViewColumnDefinition
                {

                    FieldName = "Element.ProductGroup",
                    HeaderText = "ProductGroup",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 150,
                    Fixed = null,
                    Status = " 11",

                    FieldDataType = FieldDataType.Email
                },
                new ViewColumnDefinition
                {

                    FieldName = "Element.BusinessField",
                    HeaderText = "BusinessField",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 150,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.Email,
                    SysCodeFunction = SysCodeFunctionsType.NativeDDL
                },
                new ViewColumnDefinition
                {

                    FieldName = "Element.Department",
                    HeaderText = "Department",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 150,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.Email,
                    SysCodeFunction = SysCodeFunctionsType.NativeDDL
                },
                new ViewColumnDefinition
                {

                    FieldName = "Element.Classification",
                    HeaderText = "Class",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 150,
                    Fixed = null,
                    Status = " 11",

                    FieldDataType = FieldDataType.NText
                },
                new ViewColumnDefinition
                {

                    FieldName = "Element.TechnicalArea",
                    HeaderText = "TechnicalArea",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 150,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.Email,
                    SysCodeFunction = SysCodeFunctionsType.NativeDDL
                },
                new ViewColumnDefinition
                {

                    FieldName = "Element.ReferenceTextInternalElementID",
                    HeaderText = "ReferenceTextInternalElementID",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 85,
                    Fixed = null,
                    Status = " 11",

                    FieldDataType = FieldDataType.NText
                },
                new ViewColumnDefinition
                {

                    FieldName = "Element.MaterialNumber",
                    HeaderText = "MaterialNumber",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 150,
                    Fixed = null,
                    Status = " 11",

                    FieldDataType = FieldDataType.NText
                },
                new ViewColumnDefinition
                {

                    FieldName = "Element.DrawingNumber",
                    HeaderText = "DrawingNumber",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 150,
                    Fixed = null,
                    Status = " 11",

                    FieldDataType = FieldDataType.NText
                },
                new ViewColumnDefinition
                {

                    FieldName = "Element.TypeOfProcurement",
                    HeaderText = "TypeOfProcurement",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 150,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.Email,
                    SysCodeFunction = SysCodeFunctionsType.NativeDDL
                },
                new ViewColumnDefinition
                {

                    FieldName = "Element.TechnicalData",
                    HeaderText = "TechnicalData",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 150,
                    Fixed = null,
                    Status = " 11",

                    FieldDataType = FieldDataType.NText
                },
                new ViewColumnDefinition
                {

                    FieldName = "Element.IsLongLeadItem",
                    HeaderText = "IsLongLeadItem",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 50,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.Email
                },
                new ViewColumnDefinition
                {

                    FieldName = "Element.OutputLevel",
                    HeaderText = "OutputLevel",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 50,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.Email
                },
                new ViewColumnDefinition
                {

                    FieldName = "Element.TypeOfMasterStructure",
                    HeaderText = "TypeOfMasterStructure",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 100,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.Email
                },
                new ViewColumnDefinition
                {

                    FieldName = "Element.ConfiguratorName",
                    HeaderText = "ConfiguratorName",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 100,
                    Fixed = null,
                    Status = " 11",

                    FieldDataType = FieldDataType.NText
                },
                new ViewColumnDefinition
                {

                    FieldName = "Element.ConfiguratorVersion",
                    HeaderText = "ConfiguratorVersion",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 100,
                    Fixed = null,
                    Status = " 11",

                    FieldDataType = FieldDataType.NText
                },
                new ViewColumnDefinition
                {

                    FieldName = "Element.ConstructionKitName",
                    HeaderText = "ConstructionKitName",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 100,
                    Fixed = null,
                    Status = " 11",

                    FieldDataType = FieldDataType.NText
                },
                new ViewColumnDefinition
                {

                    FieldName = "Element.ScriptID",
                    HeaderText = "Script",
                    FieldCategory = FieldCategory.HardCoded,
                    IsViewOnly = true,
                    Width = 100,
                    Fixed = null,
                    Status = " 11",
                    FieldDataType = FieldDataType.ScriptData
                },
        };
        }
    }
}
