/*
 * Copies an existing configurator into a new one, and keeps the currently open configurator in
 * step with construction-kit changes. CopyConfiguratorDefinition validates the settings and loads
 * the source configurator. It can clone the source's attribute definition, then creates the new
 * configurator and its current version, initialises the copy and assigns the attribute definition.
 * Each step runs only while no earlier step has set an error, so the first error is the one
 * returned. ConstructionKitChanged reloads the structure, drops structure rules whose item is
 * gone, adds newly created rules and notifies the browser.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ZENSANIA.Collections;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.Security;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance.Contracts;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConstructionKit.Contracts;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance
{
    /// <summary>
    ///   Service, das die Services für die Konfigurator-Stammdatenpflege enthält.
    /// </summary>
    public partial class ConfiguratorMaintenanceService : ServiceBase, ZENSANIA.LeegooBuilder.Business.Contracts.Services.IConfiguratorMaintenanceService
    {
        /// <summary>
        ///   Kopiert aus einem bestehenden Konfigurator eine neue Artikeldefinition
        /// </summary>
        /// <param name="copyConfiguratorDefinitionSettings">Konfigurationen für die Neuanlage des Konfigurators</param>
        public CoreResponse<ConfiguratorItem> CopyConfiguratorDefinition(CopyConfiguratorDefinitionSettings copyConfiguratorDefinitionSettings)
        {
            // Single error carrier for the whole copy: every later step checks it, so once it is
            // set the remaining steps are skipped and it ends up in the response.
            CoreErrorInfo errorInfo = null;

            if (!this._serverValidator.ValidatePrerequisitesCopyConfiguratorDefinition(copyConfiguratorDefinitionSettings, out var validationResult))
            {
                errorInfo = new CoreErrorInfo(new BusinessLayerException(validationResult));
            }

            // A validation failure returns before any repository access, with no ObjectData.
            if (errorInfo != null)
                return new CoreResponse<ConfiguratorItem>() { ErrorInfo = errorInfo };

            var configRepository = this.IdentityService.Repository<IConfiguratorRepository>();

            // .Value throws if SourceConfiguratorID is null. A source that cannot be found only
            // sets errorInfo and does not return, so later steps must see sourceConfiguratorItem
            // possibly null.
            ConfiguratorItem sourceConfiguratorItem = configRepository.Load(copyConfiguratorDefinitionSettings.SourceConfiguratorID!.Value, this.BasicLanguage, LoadConfiguratorMode.Current);
            if (sourceConfiguratorItem == null)
            {
                errorInfo = new CoreErrorInfo(new BusinessLayerException("SourceConfiguratorNotFound"));
            }

            // Built even when the source was not found; only AttributeDefinitionID differs between
            // the two branches below.
            var newConfiguratorItem = new ConfiguratorItem()
            {
                Name = copyConfiguratorDefinitionSettings.NewConfiguratorName,
                Description = copyConfiguratorDefinitionSettings.NewConfiguratorDescription,
                MasterStructureID = copyConfiguratorDefinitionSettings.MasterStructureID //wenn nicht im editor dann die oben angegebene in der Konfiguration   
            };

            ConfiguratorItem newAttributeDefinitionItem = null;

            // When the source was not found, errorInfo is already set, so control reaches the else
            // branch with a null source and the ?. there yields a null AttributeDefinitionID.
            if (errorInfo == null && copyConfiguratorDefinitionSettings.MustCopyAttributeDefinition)
            {
                // .Value throws if the source configurator has no attribute definition when a copy
                // is requested.
                var sourceAttributeDefinitionItem = configRepository.LoadByPrimaryKey(sourceConfiguratorItem.AttributeDefinitionID!.Value);
                if (sourceAttributeDefinitionItem == null)
                {
                    errorInfo = new CoreErrorInfo(new BusinessLayerException("SourceAttributeDefinitionNotFound"));
                }

                if (errorInfo == null)
                {
                    // The new attribute definition takes its description from
                    // NewConfiguratorDescription and its business field and department from the
                    // source attribute definition.
                    var attributeDefinitionCreationSettings = new AttributeDefinitionCreationSettings()
                    {
                        Name = copyConfiguratorDefinitionSettings.NewAttributeDefinitionName,
                        Description = copyConfiguratorDefinitionSettings.NewConfiguratorDescription,
                        SourceAttributeDefinitionID = sourceConfiguratorItem.AttributeDefinitionID,
                        BusinessField = sourceAttributeDefinitionItem.BusinessField,
                        Department = sourceAttributeDefinitionItem.Department
                    };
                    // Returns null on success and hands back the created item, whose
                    // ConfiguratorID becomes the new configurator's AttributeDefinitionID.
                    errorInfo = this.CreateAttributeDefinition(attributeDefinitionCreationSettings, out newAttributeDefinitionItem);

                    if (errorInfo == null)
                    {
                        // Bei der Anlage einer Artikeldefinition im Editor kann die Artikeldefinition vergeben werden.
                        newConfiguratorItem.AttributeDefinitionID = new Guid?(newAttributeDefinitionItem.ConfiguratorID);
                    }
                }
            }
            else
            {
                // Bei der Anlage einer Artikeldefinition im Editor kann die Artikeldefinition vergeben werden.
                newConfiguratorItem.AttributeDefinitionID = sourceConfiguratorItem?.AttributeDefinitionID;
            }

            ConfiguratorItem newEngineMap = null;
            ConfiguratorVersionItem newCurrentVersion = null;
            if (errorInfo == null)
            {
                // Produces the new engine map and its current version; both are inputs to the
                // initialisation and assignment steps that follow.
                errorInfo = this.CreateConfiguratorDefinition(newConfiguratorItem, true, out newEngineMap, out newCurrentVersion);
            }

            if (errorInfo == null)
            {
                // Fills the new version from the source configurator according to the copy
                // settings.
                errorInfo = ConfiguratorDefinitionBuilder.InitConfiguratorDefinitionCopy(copyConfiguratorDefinitionSettings, sourceConfiguratorItem, newEngineMap, newCurrentVersion, this.BasicLanguage, this.IdentityService);
            }

            // newAttributeDefinitionItem is still null here when no attribute-definition copy was
            // requested, and it is passed on as such.
            if (errorInfo == null)
            {
                // Artikeldefinition zuweisen
                ConfiguratorDefinitionBuilder.AssignAttributeDefinitionToConfiguratorItem(this.IdentityService, newEngineMap, newAttributeDefinitionItem);
            }

            // On error, ObjectData still carries newEngineMap if the failure came after the
            // configurator was created, so it can be non-null alongside an error.
            return new CoreResponse<ConfiguratorItem>() { ErrorInfo = errorInfo, ObjectData = newEngineMap };
        }

        #region private-Methoden

        #region Cache löschen

        private void PublishConfiguratorLogicUpdatedEvent()
        {
            // A missing login user is sent as Guid.Empty; the refresh modes collected so far
            // travel with the event.
            var eventArgs = new BusinessLayerConfiguratorLogicChangedEventArgs(this.IdentityService.LoginUserID ?? Guid.Empty, this.ActiveConfiguratorVersionItem, this.ClientConfiguratorLogicRefreshModes);
            // With no EventAggregator nothing is published, yet the modes are still cleared below.
            this.EventAggregator?.GetEvent<BusinessLayerConfiguratorLogicChangedEvent>().Publish(eventArgs);

            // Clearing after publishing means each event carries only the refresh modes gathered
            // since the previous one.
            this.ClientConfiguratorLogicRefreshModes.Clear();
        }

        #endregion

        #region BuDo

        private void ConstructionKitChanged(BusinessLayerConstructionKitChangedEventArgs eventArgs)
        {
            // Only changes made by the same logged-in user affect this service's open
            // configurator.
            if (eventArgs.UserId != this.IdentityService.LoginUserID)
                return;

            // Nothing to refresh when no configurator is loaded or it has no master structure.
            if (this.ConfiguratorItem?.MasterStructureID == null)
                return;

            if (eventArgs.ChangedMasterStructureIDs.Contains(this.ConfiguratorItem.MasterStructureID.Value))
            {
                // Stückliste im laufenden Konfigurator wird neu geladen
                this.ConfiguratorItem.BeginUpdate();

                // BeginUpdate/EndUpdate bracket the header replacement so the item treats it as
                // one update.
                this.ConfiguratorItem.ConstructionKitHeader = this.IdentityService.Repository<IConstructionKitHeadersRepository>().Load(this.ConfiguratorItem.MasterStructureID, this.BasicLanguage);
                this.ConfiguratorItem.EndUpdate();

                // Regeln löschen, die nicht mehr im neuen Stücklisten-Entwurf enthalten sind
                var constructionKitItemIDs = this.ConfiguratorItem.ConstructionKitHeader.ConstructionKit.ToList().Select(item => item.MasterStructureItemID).ToList();
                // Only structure-type rules whose MasterStructureItemID is missing from the
                // reloaded kit are removed. For example, with kit items A and B and structure
                // rules for A and C, only C's rule goes; rules without an item ID or of another
                // logic type stay.
                var ruleHeadersToDelete = this.ConfiguratorItem.RuleHeaders.Where(item => item.RuleHeaderLogicType == RuleHeaderLogicType.Structure && item.MasterStructureItemID.HasValue && !constructionKitItemIDs.Contains(item.MasterStructureItemID.Value)).ToList();
                // The candidates were materialised with ToList, so removing from RuleHeaders here
                // does not disturb the enumeration.
                foreach (var ruleHeader in ruleHeadersToDelete)
                {
                    this.ConfiguratorItem.RuleHeaders.Remove(ruleHeader);
                }

                // Neue Struktur-Regeln hinzufügen, wenn durch den Stücklisten-Entwurf neue hinzugekommen sind
                var addedRuleHeaderIDs = eventArgs.AddedRuleHeaderIDs;
                // New rules are looked up in the active version's rule set; an added ID with no
                // matching LogicID there is skipped.
                if (addedRuleHeaderIDs != null && addedRuleHeaderIDs.Any() && this.ActiveConfiguratorVersionItem?.ConfiguratorID != null)
                {
                    var ruleHeaders = this.IdentityService.Repository<IRuleHeadersRepository>().Load(this.ActiveConfiguratorVersionItem.ConfiguratorID.Value, this.ActiveConfiguratorVersionItem.Version);
                    foreach (var addedRuleHeaderID in addedRuleHeaderIDs)
                    {
                        var ruleHeader = ruleHeaders.FirstOrDefault(item => item.LogicID == addedRuleHeaderID);
                        if (ruleHeader != null)
                        {
                            this.ConfiguratorItem.RuleHeaders.Add(ruleHeader);
                        }
                    }
                }

                // Schritt in den Browser kommunizieren
                this.Client?.PublishServerEvent("ConstructionKitChanged");

                // Regeln in den Browser publishen
                this.SetAttributesAndLogicChanged();
            }
        }

        #endregion

        private bool IsInBusinessFieldOfCurrentUser(ConfiguratorItem item)
        {
            // Matches by equality of the item's business field with that of the current user's
            // person, so both the user and the person must be set.
            return item.BusinessField == this.CurrentLBUser.Person.BusinessField;
        }

        #endregion
    }
}
