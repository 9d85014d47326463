/*
 * Supplies hard-coded default column layouts for several grid views, plus synchronous entry points
 * for loading view columns, as one part of the partial SystemViewsService class. Each private
 * Get...ViewColumnDefinition method builds and returns a fresh list of ViewColumnDefinition
 * objects. In each, FieldName is a dotted member path and the other properties (header, category,
 * view-only flag, Fixed, Digits, Width, Status, SysCodeFunction) are literals. The two public Load
 * methods hold no logic of their own: each wraps the matching async method in a lambda and hands
 * it to SynchronousAsyncRunner.Run. No method here reads or writes instance fields.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

using FieldCategory = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.FieldCategory;
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.SystemViews
{
    [IsScriptRelevant]
    public partial class SystemViewsService : ServiceBase, ISystemViewsService
    {
        #region PriceListEditor

        /// <summary>
        /// Builds the eleven default columns for the price list editor, each with a path starting
        /// at PriceListItem and each with Status "1". Only IsSelected and Quantity are ViewOwn with
        /// IsViewOnly false; every other entry is Mapped and view-only. Fixed is 1 on Description
        /// and IsSelected, is explicitly 0 on Index, and is left unset on the rest. Digits is given
        /// only on the numeric columns: 2 for both prices, 1 for WeightPerPiece and 0 for
        /// DeliveryTime.
        /// </summary>
        private IList<ViewColumnDefinition> GetDefaultPriceListEditorViewColumnDefinition()
        {
            // A new list and new definition objects are created on every call. A caller that adds,
            // removes or edits entries changes only its own copy, and later calls still get these
            // literal values. The list order is the order in which the definitions are written
            // below.
            return new List<ViewColumnDefinition>
            {
                new ViewColumnDefinition
                {
                    // Paths reach through PriceListItem into ConstructionKitItem and its Element
                    // for status, ID, weight and delivery time. The second price is addressed with
                    // an index segment, Prices[1], while the first uses the Price member directly.
                    // HeaderText does not always echo the last path segment: Price is headed GTP,
                    // Prices[1] is headed TP and Text is headed Currency.
                    FieldName = "PriceListItem.Description",
                    HeaderText = "Description",
                    Status = "1",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true,
                    Fixed = 1
                },

                new ViewColumnDefinition
                {
                    FieldName = "PriceListItem.IsSelected",
                    HeaderText = "Selected",
                    Status = "1",
                    FieldCategory = FieldCategory.ViewOwn,
                    IsViewOnly = false,
                    Fixed = 1
                },

                new ViewColumnDefinition
                {
                    FieldName = "PriceListItem.Index",
                    HeaderText = "Index",
                    Status = "1",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true,
                    Fixed = 0
                },

                new ViewColumnDefinition
                {
                    FieldName = "PriceListItem.ConstructionKitItem.Status",
                    HeaderText = "Status",
                    Status = "1",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true
                },

                new ViewColumnDefinition
                {
                    FieldName = "PriceListItem.Quantity",
                    HeaderText = "Quantity",
                    Status = "1",
                    FieldCategory = FieldCategory.ViewOwn,
                    IsViewOnly = false
                },

                new ViewColumnDefinition
                {
                    FieldName = "PriceListItem.ConstructionKitItem.Element.ElementID",
                    HeaderText = "ElementID",
                    Status = "1",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true
                },

               new ViewColumnDefinition
                {
                    FieldName = "PriceListItem.Price",
                    HeaderText = "GTP",
                    Status = "1",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true,
                    Digits = 2
                },

               new ViewColumnDefinition
                {
                    FieldName = "PriceListItem.Prices[1]",
                    HeaderText = "TP",
                    Status = "1",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true,
                    Digits = 2
                },

               new ViewColumnDefinition
                {
                    FieldName = "PriceListItem.Text",
                    HeaderText = "Currency",
                    Status = "1",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true
                },

               new ViewColumnDefinition
                {
                    FieldName = "PriceListItem.ConstructionKitItem.Element.WeightPerPiece",
                    HeaderText = "WeightPerPiece",
                    Status = "1",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true,
                    Digits = 1
                },

                new ViewColumnDefinition
                {
                    FieldName = "PriceListItem.ConstructionKitItem.Element.DeliveryTime",
                    HeaderText = "DeliveryTime",
                    Status = "1",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true,
                    Digits = 0
                }
            };
        }

        #endregion

        #region PricingEditor

        /// <summary>
        /// Builds the three default columns for the pricing editor, all with Status "1" and all
        /// marked view-only. Description and Anchor carry Fixed 1, and Quantity leaves Fixed unset.
        /// No Digits, Width or SysCodeFunction is given on any of them.
        /// </summary>
        private IList<ViewColumnDefinition> GetDefaultPricingEditorViewColumnDefinition()
        {
            // Returned as a new list with new objects on each call, like every default builder
            // here. Two calls give lists with equal values but distinct instances, so callers may
            // change one without affecting the other.
            return new List<ViewColumnDefinition>
            {
                new ViewColumnDefinition
                {
                    // The description reads SubstitutedDescriptionWithQuantity rather than the
                    // SubstitutedDescription used by the shopping cart and product configuration
                    // defaults. Anchor is the only path here that starts with Additional instead
                    // of ConfigurationItem, and it is ViewOwn while the other two are Mapped. It
                    // is still marked view-only, unlike the ViewOwn columns of the price list
                    // editor, which are editable.
                    FieldName = "ConfigurationItem.SubstitutedDescriptionWithQuantity",
                    HeaderText = "Description",
                    Status = "1",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true,
                    Fixed = 1
                },

                new ViewColumnDefinition
                {
                    FieldName = "Additional.Anchor",
                    HeaderText = "Anchor",
                    Status = "1",
                    FieldCategory = FieldCategory.ViewOwn,
                    IsViewOnly = true,
                    Fixed = 1
                },

               new ViewColumnDefinition
                {
                    FieldName = "ConfigurationItem.Quantity",
                    HeaderText = "Quantity",
                    Status = "1",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true
                }
            };
        }

        #endregion

        #region ProductConfiguration

        /// <summary>
        /// Builds the six default columns for the product configuration view, all Mapped and rooted
        /// at ConfigurationItem. Unlike the price list, pricing editor and shopping cart defaults,
        /// none of these entries sets Status.
        /// </summary>
        private IList<ViewColumnDefinition> GetDefaultProductConfigurationViewColumnDefinition()
        {
            // A fresh list per call, in the order written, so changing it does not alter what
            // later calls return.
            return new List<ViewColumnDefinition>
            {
                new ViewColumnDefinition
                {
                    // Position, Image and SubstitutedDescription carry Fixed 1, and
                    // SubstitutedDescription alone gets a Width, 250. Quantity is the only entry
                    // that leaves IsViewOnly unset, so it takes whatever default
                    // ViewColumnDefinition gives that property. WeightPerPiece and TotalWeight are
                    // explicitly view-only. The image column reads Element.ProductImage one level
                    // below ConfigurationItem, while the other paths stay directly on
                    // ConfigurationItem.
                    FieldName = "ConfigurationItem.Position",
                    HeaderText = "Position",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true,
                    Fixed = 1
                },

                new ViewColumnDefinition
                {
                    FieldName = "ConfigurationItem.Element.ProductImage",
                    HeaderText = "Image",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true,
                    Fixed = 1
                },

                new ViewColumnDefinition
                {
                    FieldName = "ConfigurationItem.SubstitutedDescription",
                    HeaderText = "SubstitutedDescription",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true,
                    Fixed = 1,
                    Width = 250
                },

                new ViewColumnDefinition
                {
                    FieldName = "ConfigurationItem.Quantity",
                    HeaderText = "Quantity",
                    FieldCategory = FieldCategory.Mapped,
                },

                new ViewColumnDefinition
                {
                    FieldName = "ConfigurationItem.WeightPerPiece",
                    HeaderText = "WeightPerPiece",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true
                },

                new ViewColumnDefinition
                {
                    FieldName = "ConfigurationItem.TotalWeight",
                    HeaderText = "TotalWeight",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true
                }
            };
        }

        #endregion

        #region ProjectEditor

        /// <summary>
        /// Builds the thirteen default columns for the project editor, all Mapped with paths under
        /// Project, and none of them sets Status, Fixed or Width. Creator.FullName is the only
        /// column marked IsViewOnly; the rest leave it unset. Three columns set a SysCodeFunction:
        /// Country on InstallationCountry, BusinessField on BusinessField and ProjectType on
        /// ProjectType.
        /// </summary>
        private IList<ViewColumnDefinition> GetDefaultProjectEditorViewColumnDefinition()
        {
            // Created anew on every call, so edits by one caller never reach another.
            return new List<ViewColumnDefinition>
            {
                new ViewColumnDefinition
                {
                    // Company2.Name1 is headed Customer and Company1.Name1 is headed Supplier, the
                    // same pairing the project list and proposal list defaults use. Creator and
                    // Owner are shown through the FullName of those members. ParentID, the last
                    // entry, appears only in this editor set and not in the project list.
                    FieldName = "Project.ProjectID",
                    HeaderText = "ProjectID",
                    FieldCategory = FieldCategory.Mapped
                },

                new ViewColumnDefinition
                {
                    FieldName = "Project.InstallationCountry",
                    HeaderText = "InstallationCountry",
                    FieldCategory = FieldCategory.Mapped,
                    SysCodeFunction = SysCodeFunctionsType.Country
                },

                new ViewColumnDefinition
                {
                    FieldName = "Project.ProjectCode",
                    HeaderText = "ProjectCode",
                    FieldCategory = FieldCategory.Mapped
                },

                new ViewColumnDefinition
                {
                    FieldName = "Project.Description",
                    HeaderText = "Description",
                    FieldCategory = FieldCategory.Mapped
                },

                new ViewColumnDefinition
                {
                    FieldName = "Project.ProjectDate",
                    HeaderText = "ProjectDate",
                    FieldCategory = FieldCategory.Mapped
                },

                new ViewColumnDefinition
                {
                    FieldName = "Project.Company2.Name1",
                    HeaderText = "Customer",
                    FieldCategory = FieldCategory.Mapped
                },

                new ViewColumnDefinition
                {
                    FieldName = "Project.Company1.Name1",
                    HeaderText = "Supplier",
                    FieldCategory = FieldCategory.Mapped
                },

                new ViewColumnDefinition
                {
                    FieldName = "Project.BusinessField",
                    HeaderText = "BusinessField",
                    FieldCategory = FieldCategory.Mapped,
                    SysCodeFunction = SysCodeFunctionsType.BusinessField
                },

                new ViewColumnDefinition
                {
                    FieldName = "Project.Note",
                    HeaderText = "Note",
                    FieldCategory = FieldCategory.Mapped
                },

                new ViewColumnDefinition
                {
                    FieldName = "Project.Creator.FullName",
                    HeaderText = "Creator",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true
                },

                new ViewColumnDefinition
                {
                    FieldName = "Project.Owner.FullName",
                    HeaderText = "Owner",
                    FieldCategory = FieldCategory.Mapped
                },

                new ViewColumnDefinition
                {
                    FieldName = "Project.ProjectType",
                    HeaderText = "ProjectType",
                    FieldCategory = FieldCategory.Mapped,
                    SysCodeFunction = SysCodeFunctionsType.ProjectType
                },

                new ViewColumnDefinition
                {
                    FieldName = "Project.ParentID",
                    HeaderText = "ParentID",
                    FieldCategory = FieldCategory.Mapped
                },
            };

        }
        #endregion

        #region Project

        /// <summary>
        /// Builds the default columns for the project list. Unlike the project editor defaults,
        /// every entry here has IsViewOnly true. The first three entries, IsFavorite, ProjectID and
        /// Description, carry Fixed 1. SysCodeFunction is set on the same three fields as in the
        /// editor: Country for InstallationCountry, plus BusinessField and ProjectType.
        /// </summary>
        private IList<ViewColumnDefinition> GetDefaultProjectListViewColumnDefinition()
        {
            // A new list per call, in the order written.
            return new List<ViewColumnDefinition>
            {
                new ViewColumnDefinition
                {
                    // IsFavorite has no counterpart in the project editor defaults. The remaining
                    // columns overlap with the editor's set but come in a different order, and the
                    // editor's ParentID is absent here.
                    FieldName = "Project.IsFavorite",
                    HeaderText = "IsFavorite",
                    FieldCategory = FieldCategory.Mapped,
                    Fixed = 1,
                    IsViewOnly = true
                },

                new ViewColumnDefinition
                {
                    FieldName = "Project.ProjectID",
                    HeaderText = "ProjectID",
                    FieldCategory = FieldCategory.Mapped,
                    Fixed = 1,
                    IsViewOnly = true
                },

                new ViewColumnDefinition
                {
                    FieldName = "Project.Description",
                    HeaderText = "Description",
                    FieldCategory = FieldCategory.Mapped,
                    Fixed = 1,
                    IsViewOnly = true
                },

                new ViewColumnDefinition
                {
                    FieldName = "Project.ProjectDate",
                    HeaderText = "ProjectDate",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true
                },

                new ViewColumnDefinition
                {
                    FieldName = "Project.ProjectCode",
                    HeaderText = "ProjectCode",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true
                },

                new ViewColumnDefinition
                {
                    FieldName = "Project.Company2.Name1",
                    HeaderText = "Customer",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true
                },

                new ViewColumnDefinition
                {
                    FieldName = "Project.Company1.Name1",
                    HeaderText = "Supplier",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true
                },

                new ViewColumnDefinition
                {
                    FieldName = "Project.Note",
                    HeaderText = "Note",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true
                },

                new ViewColumnDefinition
                {
                    FieldName = "Project.ProjectDate",
                    HeaderText = "ProjectDate",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true
                },

                new ViewColumnDefinition
                {
                    FieldName = "Project.InstallationCountry",
                    HeaderText = "InstallationCountry",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true,
                    SysCodeFunction = SysCodeFunctionsType.Country
                },

                new ViewColumnDefinition
                {
                    FieldName = "Project.BusinessField",
                    HeaderText = "BusinessField",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true,
                    SysCodeFunction = SysCodeFunctionsType.BusinessField
                },

                new ViewColumnDefinition
                {
                    FieldName = "Project.Creator.FullName",
                    HeaderText = "Creator",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true
                },

                new ViewColumnDefinition
                {
                    FieldName = "Project.Owner.FullName",
                    HeaderText = "Owner",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true
                },

                new ViewColumnDefinition
                {
                    FieldName = "Project.ProjectType",
                    HeaderText = "ProjectType",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true,
                    SysCodeFunction = SysCodeFunctionsType.ProjectType
                }
            };

        }

        #endregion

        #region ProjectSelection

        /// <summary>
        /// Builds the two default columns for project selection, ProjectID and Description, both
        /// Mapped and view-only. These are the only project defaults that set Width. Description
        /// gets 300, twice the 150 given to ProjectID.
        /// </summary>
        private IList<ViewColumnDefinition> GetDefaultProjectSelectionViewColumnDefinition()
        {
            // A fresh list per call. Neither entry sets Status, Fixed or SysCodeFunction.
            return new List<ViewColumnDefinition>
            {
                new ViewColumnDefinition
                {
                    FieldName = "Project.ProjectID",
                    HeaderText = "ProjectID",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true,
                    Width=150
                },

                new ViewColumnDefinition
                {
                    FieldName = "Project.Description",
                    HeaderText = "Description",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true,
                    Width=300
                }
            };

        }

        #endregion

        #region ProposalEditor

        /// <summary>
        /// Builds the thirteen default columns for the proposal editor, all Mapped with paths under
        /// Proposal. Only ProposalIDOrigin is marked view-only; the rest leave IsViewOnly unset.
        /// SysCodeFunction is set on ProposalType (ProposalType) and InstallationCountry (Country).
        /// StatusBA and StatusGK both use the Validity function.
        /// </summary>
        private IList<ViewColumnDefinition> GetDefaultProposalEditorViewColumnDefinition()
        {
            // A new list per call, in the order written.
            return new List<ViewColumnDefinition>
            {
                new ViewColumnDefinition
                {
                    // Owner reads Owner1.LoginName, whereas the project defaults use
                    // Owner.FullName. StatusFixed is headed Released here but StatusFixed in the
                    // proposal list. StatusBA is headed EditStatus here and EditState in the list,
                    // so the same field gets different header texts in the two proposal views.
                    FieldName = "Proposal.ProposalID",
                    HeaderText = "ProposalID",
                    FieldCategory = FieldCategory.Mapped
                },

                new ViewColumnDefinition
                {
                    FieldName = "Proposal.ProposalIDOrigin",
                    HeaderText = "ProposalIDOrigin",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true
                },

                new ViewColumnDefinition
                {
                    FieldName = "Proposal.Title",
                    HeaderText = "Title",
                    FieldCategory = FieldCategory.Mapped
                },

                new ViewColumnDefinition
                {
                    FieldName = "Proposal.ProductCode",
                    HeaderText = "ProductCode",
                    FieldCategory = FieldCategory.Mapped
                },

                new ViewColumnDefinition
                {
                    FieldName = "Proposal.VariantCode",
                    HeaderText = "VariantCode",
                    FieldCategory = FieldCategory.Mapped
                },

                new ViewColumnDefinition
                {
                    FieldName = "Proposal.ProposalType",
                    HeaderText = "ProposalType",
                    FieldCategory = FieldCategory.Mapped,
                    SysCodeFunction = SysCodeFunctionsType.ProposalType
                },

                new ViewColumnDefinition
                {
                    FieldName = "Proposal.Owner1.LoginName",
                    HeaderText = "Owner",
                    FieldCategory = FieldCategory.Mapped
                },

                new ViewColumnDefinition
                {
                    FieldName = "Proposal.InstallationCountry",
                    HeaderText = "InstallationCountry",
                    FieldCategory = FieldCategory.Mapped,
                    SysCodeFunction = SysCodeFunctionsType.Country
                },

                new ViewColumnDefinition
                {
                    FieldName = "Proposal.Company2.Name1",
                    HeaderText = "Customer",
                    FieldCategory = FieldCategory.Mapped
                },

                new ViewColumnDefinition
                {
                    FieldName = "Proposal.StatusFixed",
                    HeaderText = "Released",
                    FieldCategory = FieldCategory.Mapped
                },

                new ViewColumnDefinition
                {
                    FieldName = "Proposal.IsTechnicalReleased",
                    HeaderText = "IsTechnicalReleased",
                    FieldCategory = FieldCategory.Mapped
                },

                  new ViewColumnDefinition
                  {
                      FieldName = "Proposal.StatusBA",
                      HeaderText = "EditStatus",
                      FieldCategory = FieldCategory.Mapped,
                      SysCodeFunction = SysCodeFunctionsType.Validity
                  },

                  new ViewColumnDefinition
                  {
                    FieldName = "Proposal.StatusGK",
                    HeaderText = "Validity",
                    FieldCategory = FieldCategory.Mapped,
                    SysCodeFunction = SysCodeFunctionsType.Validity
                }
            };

        }

        #endregion

        #region ProposalList

        /// <summary>
        /// Builds the twelve default columns for the proposal list. Every entry is Mapped and
        /// view-only, and the first three, IsFavorite, ProposalID and Title, carry Fixed 1. It adds
        /// CreationDate, ReleaseDate and Supplier (Company1.Name1), which the proposal editor
        /// defaults lack. It omits ProposalIDOrigin, ProductCode, VariantCode, InstallationCountry
        /// and IsTechnicalReleased.
        /// </summary>
        private IList<ViewColumnDefinition> GetDefaultProposalListViewColumnDefinition()
        {
            // Built fresh on each call, so callers may reorder or trim it without touching later
            // results.
            return new List<ViewColumnDefinition>
            {
                new ViewColumnDefinition
                {
                    // Owner1.LoginName is headed Owner1 here, not Owner as in the editor.
                    // SysCodeFunction appears on ProposalType and on StatusBA and StatusGK, both
                    // of which use Validity, matching the editor's settings for those fields.
                    FieldName = "Proposal.IsFavorite",
                    HeaderText = "IsFavorite",
                    FieldCategory = FieldCategory.Mapped,
                    Fixed = 1,
                    IsViewOnly = true
                },

                new ViewColumnDefinition
                {
                    FieldName = "Proposal.ProposalID",
                    HeaderText = "ProposalID",
                    FieldCategory = FieldCategory.Mapped,
                    Fixed = 1,
                    IsViewOnly = true
                },

                new ViewColumnDefinition
                {
                    FieldName = "Proposal.Title",
                    HeaderText = "Title",
                    FieldCategory = FieldCategory.Mapped,
                    Fixed = 1,
                    IsViewOnly = true
                },

                new ViewColumnDefinition
                {
                    FieldName = "Proposal.Owner1.LoginName",
                    HeaderText = "Owner1",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true
                },

                new ViewColumnDefinition
                {
                    FieldName = "Proposal.CreationDate",
                    HeaderText = "CreationDate",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true
                },

                new ViewColumnDefinition
                {
                    FieldName = "Proposal.Company1.Name1",
                    HeaderText = "Supplier",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true
                },

                new ViewColumnDefinition
                {
                    FieldName = "Proposal.Company2.Name1",
                    HeaderText = "Customer",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true
                },

                new ViewColumnDefinition
                {
                    FieldName = "Proposal.StatusFixed",
                    HeaderText = "StatusFixed",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true
                },

                new ViewColumnDefinition
                {
                    FieldName = "Proposal.ReleaseDate",
                    HeaderText = "ReleaseDate",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true
                },

                new ViewColumnDefinition
                {
                    FieldName = "Proposal.ProposalType",
                    HeaderText = "ProposalType",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true,
                    SysCodeFunction = SysCodeFunctionsType.ProposalType
                },

                new ViewColumnDefinition
                {
                    FieldName = "Proposal.StatusBA",
                    HeaderText = "EditState",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true,
                    SysCodeFunction = SysCodeFunctionsType.Validity
                },

                new ViewColumnDefinition
                {
                    FieldName = "Proposal.StatusGK",
                    HeaderText = "Validity",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true,
                    SysCodeFunction = SysCodeFunctionsType.Validity
                }
            };
        }

        #endregion

        #region ShoppingCart

        /// <summary>
        /// Builds the two default columns for the shopping cart, Description and Quantity, both
        /// Mapped, view-only and with Status "1". Only Description carries Fixed 1.
        /// </summary>
        private IList<ViewColumnDefinition> GetDefaultShoppingCartViewColumnDefinition()
        {
            // A fresh list per call, in the order written.
            return new List<ViewColumnDefinition>
            {
                new ViewColumnDefinition
                {
                    // Uses the plain SubstitutedDescription, not the WithQuantity variant the
                    // pricing editor shows, with the quantity placed in its own column.
                    FieldName = "ConfigurationItem.SubstitutedDescription",
                    HeaderText = "Description",
                    Status = "1",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true,
                    Fixed = 1
                },

                new ViewColumnDefinition
                {
                    FieldName = "ConfigurationItem.Quantity",
                    HeaderText = "Quantity",
                    Status = "1",
                    FieldCategory = FieldCategory.Mapped,
                    IsViewOnly = true
                }
            };
        }

        #endregion

        #region LoadViewColumns

        /// <summary>
        /// Load ViewColumns for selected ViewColumnsType
        /// </summary>
        /// <param name="parameter">LoadViewColumnsParameter</param>
        /// <returns></returns>
        public Result<ApplyQueryResult<List<IViewColumnDefinition>>> LoadViewColumns(LoadViewColumnsParameter parameter)
        {
            // Hands a lambda that calls LoadViewColumnsAsync to SynchronousAsyncRunner.Run and
            // returns a Result value, not a Task, so callers that cannot await still get the async
            // method's outcome. The lambda defers the call, so the async method does not start
            // until Run invokes the delegate. The parameter is passed through unchanged, and this
            // wrapper adds no checks of its own, so any handling of null or invalid input rests
            // with the async method.
            return SynchronousAsyncRunner.Run<Result<ApplyQueryResult<List<IViewColumnDefinition>>>>(
                new Func<Task<Result<ApplyQueryResult<List<IViewColumnDefinition>>>>>(() => LoadViewColumnsAsync(parameter)));
        }

        #endregion

        #region LoadViewColumnsAndSolveSubstitutions

        /// <summary>
        /// Load ViewColumns for selected ViewColumnsType and load SubstitutionResults
        /// </summary>
        /// <param name="parameter">LoadViewColumnsAndSolveSubstitutionsParameter</param>
        /// <returns></returns>
        public Result<ApplyQueryResult<List<IViewColumnDefinition>>> LoadViewColumnsAndSolveSubstitutions(LoadViewColumnsAndSolveSubstitutionsParameter parameter)
        {
            // Follows the same wrapper pattern as LoadViewColumns, but around
            // LoadViewColumnsAndSolveSubstitutionsAsync and with its own parameter type. Both
            // wrappers return the same Result type, so callers read the outcome the same way
            // whichever they use. Again nothing runs until Run invokes the lambda, and no
            // validation happens here.
            return SynchronousAsyncRunner.Run<Result<ApplyQueryResult<List<IViewColumnDefinition>>>>(
                new Func<Task<Result<ApplyQueryResult<List<IViewColumnDefinition>>>>>(() => LoadViewColumnsAndSolveSubstitutionsAsync(parameter)));
        }

        #endregion
    }

}
