/*
 * Decides whether commands for elements, product groups, favorites, find and replace, images,
 * metrics and pricing may run. Each Validate method returns a bool and passes an error key out,
 * which is empty or null on success. Permission checks ask
 * LeegooBuilderPrincipalPermission.CheckAccess about this.IdentityService.ClaimsPrincipal. Other
 * checks hand off to selection and editability helpers, chained with && so that later checks are
 * skipped and the out value holds the key of the first failure. The element and product-group
 * right lists are rebuilt on every call, and the HasAnyUserRight properties rebuild them again, so
 * results always follow the current principal.
 */
namespace ZENSANIA.LeegooBuilder.Common.Validation.Client;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using CommonTypes.Definitions;
using CommonTypes.Interfaces;
using CommonTypes.Models;
using DataTransferObjects.CustomLocalisation;
using DataTransferObjects.CustomScripts;
using DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using Security;
using Security.Definitions;
using Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ElementHelper = ZENSANIA.LeegooBuilder.Common.CommonTypes.ElementHelper;
using ProductGroupsHelper = ZENSANIA.LeegooBuilder.Common.CommonTypes.ProductGroupsHelper;
using ConfigurationItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem;
using Element = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.Element;
using Proposal = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal;

public partial class ClientValidator : IClientValidator
{
    #region Methods

    /// <summary>
    /// Gets the elements user rights.
    /// </summary>
    public List<Enum> GetElementsUserRights()
    {
        // Built fresh on each call and returned to the caller; nothing is cached between calls.
        var loadElementsUserRightEnums = new List<Enum>();

        // The own-busifield and own-department rights are gathered first so that a later ViewAll
        // grant can replace them.
        if (LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.Element.ViewOwnBusifield))
        {
            loadElementsUserRightEnums.Add(ElementHelper.LoadElementUserRightEnums.OwnBusifieldElements);
        }

        if (LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.Element.ViewOwnDepartment))
        {
            loadElementsUserRightEnums.Add(ElementHelper.LoadElementUserRightEnums.OwnDepartmentElements);
        }

        // ViewAll replaces the narrower entries with AllElements. For example, a user with
        // ViewOwnDepartment and ViewAll ends this step holding only [AllElements].
        if (LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.Element.ViewAll))
        {
            loadElementsUserRightEnums.Remove(ElementHelper.LoadElementUserRightEnums.OwnBusifieldElements);
            loadElementsUserRightEnums.Remove(ElementHelper.LoadElementUserRightEnums.OwnDepartmentElements);
            loadElementsUserRightEnums.Add(ElementHelper.LoadElementUserRightEnums.AllElements);
        }

        // Product-group rights then narrow the element rights. With ProductGroup.ViewOwnBusifield
        // but not ProductGroup.ViewAll, OwnProductGroups is added and AllElements is removed,
        // while any own-busifield or own-department entries stay. With ProductGroup.ViewAll the
        // list is left as it is.
        if (LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () =>
                   SecurityAction.ProductGroup.ViewOwnBusifield) &&
                !LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.ProductGroup.ViewAll))
        {
            loadElementsUserRightEnums.Add(ElementHelper.LoadElementUserRightEnums.OwnProductGroups);
            loadElementsUserRightEnums.Remove(ElementHelper.LoadElementUserRightEnums.AllElements);
        }
        else if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () =>
                     SecurityAction.ProductGroup.ViewOwnBusifield) &&
                 !LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.ProductGroup.ViewAll))
        {
            loadElementsUserRightEnums.Clear();
        }

        // Every entry added here is a named member of LoadElementUserRightEnums, so this amounts
        // to an emptiness test. An empty list becomes [None] and callers never receive an empty
        // list.
        if (loadElementsUserRightEnums.Count(x => Enum.IsDefined(typeof(ElementHelper.LoadElementUserRightEnums), x)) == 0)
        {
            loadElementsUserRightEnums.Add(ElementHelper.LoadElementUserRightEnums.None);
        }

        return loadElementsUserRightEnums;
    }

    /// <summary>
    /// Determines whether [has any user right to load elements].
    /// </summary>
    /// <value><c>true</c> if [has any user right to load elements]; otherwise, <c>false</c>.</value>
    public bool HasAnyUserRightToLoadElements
    {
        // True when any entry's numeric value is nonzero. The placeholder None therefore counts as
        // no right only if its underlying value is zero.
        get { return this.GetElementsUserRights().Any(x => Enum.IsDefined(typeof(ElementHelper.LoadElementUserRightEnums), x) && (uint)(int)(ElementHelper.LoadElementUserRightEnums)x > 0); }
    }

    /// <summary>
    /// Validates the can view all elements.
    /// </summary>
    /// <param name="errorMessage">The error message.</param>
    /// <returns>
    ///   <c>true</c> if this instance [can view all products] otherwise, <c>false</c>.
    /// </returns>
    public bool ValidateCanViewAllElements(out string errorMessage)
    {
        // Only the Element.ViewAll permission decides this; the own-busifield and own-department
        // rights do not count.
        if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.Element.ViewAll))
        {
            errorMessage = "NotAllowedToViewAllElements";
            return false;
        }

        errorMessage = string.Empty;
        return true;
    }

    /// <summary>
    /// Validates the can execute copy material list for element.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="errorMessage">The error message.</param>
    /// <returns>
    ///   <c>true</c> if [can execute copy material list for element] otherwise, <c>false</c>.
    /// </returns>
    public bool ValidateCanExecuteCopyMaterialListForElement(Element element, out string errorMessage)
    {
        // The element must be selected and then priced. If selection fails, the priced check is
        // skipped and the selection error key is returned.
        return this.IsElementSelected(element, out errorMessage) && this.IsElementPriced(element, out errorMessage);
    }

    /// <summary>
    /// Validates the can execute paste material list for element.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="materialItemInfos">The material item infos.</param>
    /// <param name="errorMessage">The error message.</param>
    /// <returns>
    ///   <c>true</c> if [can execute paste material list for element] otherwise, <c>false</c>.
    /// </returns>
    public bool ValidateCanExecutePasteMaterialListForElement(Element element, IEnumerable<MaterialItemInfo> materialItemInfos, out string errorMessage)
    {
        // Order of checks: modify rights on the element, then priced, then a non-empty material
        // list. The first check that fails supplies the error key.
        return this.ValidateCanExecuteModifyElement(element, out errorMessage) && this.IsElementPriced(element, out errorMessage) && IsNotMaterialListEmpty(materialItemInfos, out errorMessage);
    }

    /// <summary>
    /// Validates the can edit query on elements filter dialog.
    /// </summary>
    /// <param name="errorMessage">The error message.</param>
    /// <returns>
    ///   <c>true</c> if this instance [can edit query on elements filter dialog] otherwise, <c>false</c>.
    /// </returns>
    public bool ValidateCanEditQueryOnElementsFilterDialog(out string errorMessage)
    {
        // Needs only the Element.EditQueryFilter permission and no element state.
        if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.Element.EditQueryFilter))
        {
            errorMessage = "NotAllowedToEditQuery";
            return false;
        }

        errorMessage = string.Empty;
        return true;
    }

    /// <summary>
    /// Validates the can add material list from element to copy element.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="hasMaterialItemInfos">if set to <c>true</c> [has material item infos].</param>
    /// <param name="errorMessage">The error message.</param>
    /// <returns>
    ///   <c>true</c> if [can add material list from element to copy element] otherwise, <c>false</c>.
    /// </returns>
    public bool ValidateCanAddMaterialListToCopyElement(Element element, bool hasMaterialItemInfos, out string errorMessage)
    {
        // The caller decides whether material items exist. That check runs before the pricing
        // check, so an empty list reports MaterialListIsEmpty even for an unpriced element.
        if (!hasMaterialItemInfos)
        {
            errorMessage = "MaterialListIsEmpty";
            return false;
        }

        return this.IsElementPriced(element, out errorMessage);
    }

    /// <summary>
    /// Validates the can add custom definitions to copy element.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="hasCustomDefinitions">if set to <c>true</c> [has custom definitions].</param>
    /// <param name="errorMessage">The error message.</param>
    /// <returns>
    ///   <c>true</c> if [can add custom definitions to copy element] otherwise, <c>false</c>.
    /// </returns>
    public bool ValidateCanAddCustomDefinitionsToCopyElement(Element element, bool hasCustomDefinitions, out string errorMessage)
    {
        // The result depends only on the caller's flag; the element's state is not inspected.
        if (!hasCustomDefinitions)
        {
            errorMessage = "NoElementCustomDefinitions";
            return false;
        }

        errorMessage = string.Empty;
        return true;
    }

    /// <summary>
    /// Validates the can maximize elements subview.
    /// </summary>
    /// <param name="isMaximized">if set to <c>true</c> [is maximized].</param>
    /// <param name="errorMessage">The error message.</param>
    /// <returns>
    /// <c>true</c> if this instance [can maximize elements subview] otherwise, <c>false</c>.
    /// </returns>
    public bool ValidateCanMaximizeElementsSubview(bool isMaximized, out string errorMessage)
    {
        // Always allowed, whatever the value of isMaximized.
        errorMessage = string.Empty;

        return true;
    }

    /// <summary>
    /// Validates the is priced and text mutual exclusivity.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="errorMessage">The error message.</param>
    /// <returns>
    /// 	<c>true</c> if [is priced and text mutual exclusivity] [the specified element]; otherwise, <c>false</c>.
    /// </returns>
    public bool ValidateIsPricedAndTextMutualExclusivity(Element element, out string errorMessage)
    {
        // Only a non-null element flagged both priced and text fails. A null element passes, and
        // success sets the key to null rather than empty.
        if (element != null && element.IsPriced && element.IsText)
        {
            errorMessage = "ElementIsPricedAndText";
            return false;
        }

        errorMessage = null;
        return true;
    }

    public bool ValidateCanExecuteToggleProjectFavorite(
        ProjectInfo selectedProjectInfo,
        out string errorMessage)
    {
        // The null-conditional passes a null ID to IsProjectSelected when no project info is
        // given, so the missing selection is reported there instead of throwing.
        return this.IsProjectSelected(selectedProjectInfo?.InternalProjectID, out errorMessage);
    }

    public bool ValidateCanExecuteToggleProjectFavoriteEf(
       Project selectedProject,
       out string errorMessage)
    {
        // Same check as above, for a Project entity instead of a ProjectInfo.
        return this.IsProjectSelected(selectedProject?.InternalProjectID, out errorMessage);
    }

    public bool ValidateCanExecuteToggleProposalFavorite(Proposal proposal, out string errorMessage)
    {
        // Toggling a proposal favorite requires only that a proposal is present.
        if (proposal != null)
        {
            errorMessage = null;
            return true;
        }
        else
        {
            errorMessage = "NoProposalSelected";
            return false;
        }
    }

    /// <summary>
    /// Opening the find dialog is always allowed.
    /// </summary>
    public bool ValidateCanExecuteOpenFindItemDialog(out string errorMessage)
    {
        errorMessage = string.Empty;
        return true;
    }

    /// <summary>
    /// Jumping to an item is always allowed.
    /// </summary>
    public bool ValidateCanExecuteJumpToItem(out string errorMessage)
    {
        errorMessage = string.Empty;
        return true;
    }

    public bool ValidateCanExecuteFind(
        CustomScriptDto customScript,
        out string errorMessage)
    {
        // Find needs only a selected script. Unlike Replace, no edit right on the script type is
        // checked.
        if (!IsScriptSelected(customScript, out errorMessage))
            return false;

        errorMessage = null;
        return true;
    }

    public bool ValidateCanExecuteReplace(
        CustomScriptDto customScript,
        out string errorMessage)
    {
        if (!IsScriptSelected(customScript, out errorMessage))
        {
            return false;
        }

        // The key is cleared before the rights check, so when the check passes, the caller sees
        // null rather than the selection helper's value.
        errorMessage = null;

        // Replace also needs the right to edit scripts of this script's Type. Without it the
        // caller gets NotAllowedToEditScript.
        if (this.HasUserRightToEditThisScript(customScript.Type))
            return true;

        errorMessage = "NotAllowedToEditScript";
        return false;
    }

    public bool ValidateCanExecuteFindNext(MatchCollection matches, int positionInFindAndReplaceResults, out string errorMessage)
    {
        errorMessage = string.Empty;
        // Next is allowed only while the position is before the last match. With 3 matches,
        // position 1 passes (1 < 2) and position 2 fails; a position of -1 also passes.
        if (matches != null && matches.Count > 0 && positionInFindAndReplaceResults < matches.Count - 1)
            return true;

        errorMessage = "NoMoreMatchesFound";
        return false;
    }

    public bool ValidateCanExecuteFindPrevious(MatchCollection matches, int positionInFindAndReplaceResults, out string errorMessage)
    {
        errorMessage = string.Empty;
        // Previous is allowed only from position 1 onward. With 3 matches, position 0 fails and
        // positions 1 and 2 pass.
        if (matches != null && matches.Count > 0 && positionInFindAndReplaceResults > 0)
            return true;

        errorMessage = "NoMoreMatchesFound";
        return false;
    }

    /// <summary>
    /// Validates the can execute find next.
    /// </summary>
    /// <param name="textToFind">The text to find.</param>
    /// <param name="positionInFindAndReplaceResults">The position in the find and replace results.</param>
    /// <param name="errorMessage">The error message.</param>
    /// <returns>
    ///   <c>true</c> if this instance [can execute find next] otherwise, <c>false</c>.
    /// </returns>
    public bool ValidateCanExecuteFindNext(string textToFind, int positionInFindAndReplaceResults, out string errorMessage)
    {
        // This overload ignores the position and allows the command whenever search text is
        // non-empty. Empty or null text reports the same key as having no more matches.
        errorMessage = string.Empty;
        if (!string.IsNullOrEmpty(textToFind))
        {
            return true;
        }

        errorMessage = "NoMoreMatchesFound";
        return false;
    }

    /// <summary>
    /// Validates the can execute find previous.
    /// </summary>
    /// <param name="textToFind">The text to find.</param>
    /// <param name="positionInFindAndReplaceResults">The position in the find and replace results.</param>
    /// <param name="errorMessage">The error message.</param>
    /// <returns>
    ///   <c>true</c> if this instance [can execute find previous] otherwise, <c>false</c>.
    /// </returns>
    public bool ValidateCanExecuteFindPrevious(string textToFind, int positionInFindAndReplaceResults, out string errorMessage)
    {
        // Mirrors the string overload of FindNext: only the presence of search text is checked.
        errorMessage = string.Empty;
        if (!string.IsNullOrEmpty(textToFind))
        {
            return true;
        }

        errorMessage = "NoMoreMatchesFound";
        return false;
    }

    public bool ValidateCanExecuteJumpToRow(
        CustomScriptDto customScript,
        out string errorMessage)
    {
        // Jumping to a row needs only a selected script.
        if (!IsScriptSelected(customScript, out errorMessage))
            return false;

        errorMessage = null;
        return true;
    }

    public bool ValidateCanExecuteOpenHelpInBrowser(string scriptingApiHelpUrl,
        out string errorMessage)
    {
        // A URL made only of whitespace counts as missing, the same as null or empty.
        if (string.IsNullOrWhiteSpace(scriptingApiHelpUrl))
        {
            errorMessage = "ScriptingApiHelpUrlNoDefined";
            return false;
        }

        errorMessage = null;
        return true;
    }

    /// <summary>
    /// The image error is a TermIdParameterInfo instead of a string, and it stays null on success.
    /// </summary>
    public bool ValidateCanExecuteOpenImage(out TermIdParameterInfo errorMessage)
    {
        errorMessage = null;

        // Opening an image uses the same Images.Modify permission as every image change in this
        // class.
        if (LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.Images.Modify))
            return true;

        errorMessage = new TermIdParameterInfo();
        // nameof yields the Messages member's name, so the key added equals that member's
        // identifier.
        errorMessage.Add(nameof(Messages.NotAllowedToAddImages));
        return false;
    }

    /// <summary>
    /// Guid.Empty means no image is selected. The method is static and protected so the image
    /// validators below can share it.
    /// </summary>
    protected static bool IsImageSelected(Guid imageId, out TermIdParameterInfo errorMessage)
    {
        if (imageId != Guid.Empty)
        {
            errorMessage = null;
            return true;
        }

        errorMessage = new TermIdParameterInfo();
        errorMessage.Add(nameof(Messages.NoImageSelected));
        return false;
    }

    public bool ValidateCanExecuteDeleteImage(Guid imageId, out TermIdParameterInfo errorMessage)
    {
        // Selection is checked before permission. With no image selected, NoImageSelected is
        // reported even to a user without Images.Modify.
        if (!IsImageSelected(imageId, out errorMessage))
            return false;

        if (LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.Images.Modify))
        {
            errorMessage = null;
            return true;
        }

        // A new TermIdParameterInfo replaces the null left by the selection check, holding only
        // the deletion key.
        errorMessage = new TermIdParameterInfo();
        errorMessage.Add(nameof(Messages.NotAllowedToDeleteImage));
        return false;
    }

    public bool ValidateCanExecuteRotateImage(Guid imageId, out TermIdParameterInfo errorMessage)
    {
        // Same selection-then-permission pattern as delete; only the error key differs.
        if (!IsImageSelected(imageId, out errorMessage))
            return false;

        if (LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.Images.Modify))
        {
            errorMessage = null;
            return true;
        }

        errorMessage = new TermIdParameterInfo();
        errorMessage.Add(nameof(Messages.NotAllowedToRotateImages));
        return false;
    }

    public bool ValidateCanExecuteEditDescription(Guid imageId, out TermIdParameterInfo errorMessage)
    {
        // Same pattern again, with the description-edit key.
        if (!IsImageSelected(imageId, out errorMessage))
            return false;

        if (LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.Images.Modify))
        {
            errorMessage = null;
            return true;
        }

        errorMessage = new TermIdParameterInfo();
        errorMessage.Add(nameof(Messages.NotAllowedToEditImageDescription));
        return false;
    }

    public bool ValidateCanExecuteEditCategory(Guid imageId, out TermIdParameterInfo errorMessage)
    {
        // Same pattern again, with the category-edit key.
        if (!IsImageSelected(imageId, out errorMessage))
            return false;

        if (LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.Images.Modify))
        {
            errorMessage = null;
            return true;
        }

        errorMessage = new TermIdParameterInfo();
        errorMessage.Add(nameof(Messages.NotAllowedToEditImageCategory));
        return false;
    }

    public bool ValidateCanExecuteShowMetrics(out string errorMessage)
    {
        // Viewing metrics requires Metrics.ShowMetrics.
        if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal,
                () => SecurityAction.Metrics.ShowMetrics))
        {
            errorMessage = "NotAllowedToShowMetrics";
            return false;
        }

        errorMessage = string.Empty;
        return true;
    }

    public bool ValidateCanExecuteClearSelectedMetric(
        Metric selectedMetric,
        out string errorMessage)
    {
        // A missing selection is reported before the permission check.
        if (selectedMetric == null)
        {
            errorMessage = "NoMetricSelected";
            return false;
        }

        // Clearing one selected metric uses the same Metrics.ClearMetrics permission as clearing
        // all metrics.
        if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal,
                () => SecurityAction.Metrics.ClearMetrics))
        {
            errorMessage = "NotAllowedToClearMetrics";
            return false;
        }

        errorMessage = string.Empty;
        return true;
    }

    public bool ValidateCanExecuteClearYourMetrics(List<Guid> yourMetricItemIds, out string errorMessage)
    {
        // When HasItems reports no IDs, NoMetricsFound is returned before the user's
        // ClearUserMetrics right is checked.
        if (!yourMetricItemIds.HasItems())
        {
            errorMessage = "NoMetricsFound";
            return false;
        }

        if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.Metrics.ClearUserMetrics))
        {
            errorMessage = "NotAllowedToClearYourMetrics";
            return false;
        }

        errorMessage = string.Empty;
        return true;
    }

    public bool ValidateCanExecuteClearAllMetrics(out string errorMessage)
    {
        // Clearing all metrics needs only Metrics.ClearMetrics, with no check that any metrics
        // exist.
        if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.Metrics.ClearMetrics))
        {
            errorMessage = "NotAllowedToClearMetrics";
            return false;
        }

        errorMessage = string.Empty;
        return true;
    }

    public bool ValidateCanExecuteCanExecuteDeletePluginLocalisationTerm(
        CustomLocalisationInfo selectedPluginTerm,
        out string errorMessage)
    {
        // The key starts as null and stays null on success.
        errorMessage = null;
        if (selectedPluginTerm == null)
        {
            errorMessage = "NoPluginTermSelected";
            return false;
        }

        return true;
    }

    public bool ValidateCanExecuteResetPriceList(
        ConfigurationItem configurationItem,
        bool runningInTravelMode,
        List<Guid> sourceConfigurationIds,
        out string errorMessage)
    {
        // configurationItem must be non-null, because its Proposal is read before any check. The
        // whole decision is handed to the standard-property edit check, together with the
        // travel-mode flag and the source configuration IDs.
        return this.ValidateCanEditConfigurationItemStandardProperty(
            configurationItem.Proposal,
            configurationItem,
            runningInTravelMode,
            sourceConfigurationIds,
            out errorMessage);
    }

    /// <summary>
    /// Undoing a price list is always allowed.
    /// </summary>
    public bool ValidateCanExecuteUndoPriceList(out string errorMessage)
    {
        errorMessage = string.Empty;
        return true;
    }

    public bool ValidateCanExecuteLoadPrices(bool pricesAlreadyLoaded, out string errorMessage)
    {
        // A second price load is refused once the caller reports that prices are already loaded.
        if (pricesAlreadyLoaded)
        {
            errorMessage = "pricesAlreadyLoaded";
            return false;
        }

        errorMessage = string.Empty;
        return true;
    }

    /// <summary>
    /// Hiding invalid entries is always allowed.
    /// </summary>
    public bool ValidateCanExecuteHideInvalids(out string errorMessage)
    {
        errorMessage = string.Empty;
        return true;
    }

    public string CanViewPriceListTexts()
    {
        // Always returns null.
        return null;
    }

    public bool ValidateCanExecuteApplyPricing(
        Proposal proposal,
        bool runningInTravelMode,
        out string errorMessage)
    {
        // Editability of the proposal, including the travel-mode case, decides the result. On
        // success the helper's key is replaced with an empty string.
        if (!this.IsProposalEditable(proposal, runningInTravelMode, out errorMessage))
            return false;

        errorMessage = string.Empty;
        return true;
    }

    public bool ValidateCanExecuteUndoPricing(
        Proposal proposal,
        bool runningInTravelMode,
        out string errorMessage)
    {
        // Same editability gate as applying pricing.
        if (!this.IsProposalEditable(proposal, runningInTravelMode, out errorMessage))
            return false;

        errorMessage = string.Empty;
        return true;
    }

    public bool ValidateCanExecuteResetPricing(
        Proposal proposal,
        bool runningInTravelMode,
        out string errorMessage)
    {
        // Same editability gate as applying pricing.
        if (!this.IsProposalEditable(proposal, runningInTravelMode, out errorMessage))
            return false;

        errorMessage = string.Empty;
        return true;
    }

    public bool ValidateCanExecuteDeleteProductGroup(ProductGroupItem item, out string errorMessage)
    {
        // The item is not inspected; any right to load product groups allows deletion.
        if (!this.HasAnyUserRightToLoadProductGroups)
        {
            errorMessage = "NotAllowedToDeleteProductGroupItem";
            return false;
        }

        errorMessage = string.Empty;
        return true;
    }

    public bool ValidateCanExecuteCreateProductGroup(ProductGroupItem item, out string errorMessage)
    {
        // As with deletion, only the load rights are checked, not the item.
        if (!this.HasAnyUserRightToLoadProductGroups)
        {
            errorMessage = "NotAllowedToCreateProductGroupItem";
            return false;
        }

        errorMessage = string.Empty;
        return true;
    }

    public List<Enum> GetProductGroupsUserRights()
    {
        // Unlike the element rights, both entries can be present together, because ViewAll does
        // not remove the own-busifield entry.
        var loadProductGroupsUserRightEnums = new List<Enum>();

        if (LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.ProductGroup.ViewOwnBusifield))
        {
            loadProductGroupsUserRightEnums.Add(ProductGroupsHelper.LoadProductGroupsUserRightEnums.OwnBusifieldProductGroups);
        }

        if (LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.ProductGroup.ViewAll))
        {
            loadProductGroupsUserRightEnums.Add(ProductGroupsHelper.LoadProductGroupsUserRightEnums.AllProductGroups);
        }

        // Every added entry is a named member, so this is an emptiness test; an empty list becomes
        // [None].
        if (loadProductGroupsUserRightEnums.Count(x => Enum.IsDefined(typeof(ProductGroupsHelper.LoadProductGroupsUserRightEnums), x)) == 0)
        {
            loadProductGroupsUserRightEnums.Add(ProductGroupsHelper.LoadProductGroupsUserRightEnums.None);
        }

        return loadProductGroupsUserRightEnums;
    }

    public bool HasAnyUserRightToLoadProductGroups
    {
        // True when any entry has a nonzero numeric value. None counts as no right only if its
        // value is zero.
        get { return this.GetProductGroupsUserRights().Any(x => Enum.IsDefined(typeof(ProductGroupsHelper.LoadProductGroupsUserRightEnums), x) && (uint)(int)(ProductGroupsHelper.LoadProductGroupsUserRightEnums)x > 0); }
    }

    public bool ValidateCanExecuteInsertProductInConfiguration(
        ProductInfo productInfo,
        List<Guid> relevantInternalElementIDs,
        Proposal proposal,
        bool runningInTravelMode,
        TreeStructureItem<ConfigurationItem> targetConfigurationTreeItem,
        out string errorMessage)
    {
        // Checks run in order: proposal editable (with the extra true argument), product selected,
        // product element relevant to the given IDs, and an insertion target available. The first
        // failure stops the chain and its key is returned.
        return
            this.IsProposalEditable(proposal, runningInTravelMode, out errorMessage, true) &&
            this.IsProductInfoSelected(productInfo, out errorMessage) &&
            this.IsProductInfoElementRelevant(productInfo, relevantInternalElementIDs, out errorMessage) &&
            this.IsProductInsertingTargetAvailable(targetConfigurationTreeItem, out errorMessage);
    }

    public bool ValidateCanExecuteSetProductAsFavorite(ProductInfo productInfo,
        out string errorMessage)
    {
        // A product can be set as a favorite only when it is selected and not already a favorite.
        return this.IsProductInfoSelected(productInfo, out errorMessage) &&
            this.IsProductInfoNoFavorite(productInfo, out errorMessage);
    }

    public bool ValidateCanExecuteRemoveProductFromFavorites(ProductInfo productInfo,
        out string errorMessage)
    {
        // The reverse of the favorite check: the product must be selected and already a favorite.
        return this.IsProductInfoSelected(productInfo, out errorMessage) &&
            this.IsProductInfoFavorite(productInfo, out errorMessage);
    }

    public bool ValidateCanExecuteShowInfoForProduct(ProductInfo productInfo, out string errorMessage)
    {
        // Showing product info also requires the product to have external documents.
        return this.IsProductInfoSelected(productInfo, out errorMessage) &&
            this.HasProductInfoExternalDocuments(productInfo, out errorMessage);
    }

    public bool ValidateCanExecuteInsertFreeItemsInProductConfiguration(
        Proposal proposal,
        int freeItemsCount,
        bool runningInTravelMode,
        TreeStructureItem<ConfigurationItem> targetConfigurationTreeItem,
        out string errorMessage)
    {
        // The free-items check, which receives the count and the travel-mode flag, runs first; the
        // target-availability check runs only if it passes.
        return
            this.ValidateCanExecuteInsertFreeItems(proposal, freeItemsCount,
                    runningInTravelMode, out errorMessage) &&
            this.IsProductInsertingTargetAvailable(targetConfigurationTreeItem, out errorMessage);
    }

    #endregion
}
