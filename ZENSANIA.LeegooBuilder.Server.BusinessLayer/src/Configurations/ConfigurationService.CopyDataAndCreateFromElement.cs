/*
 * Copies the data attached to one configuration item onto another, and creates new configuration
 * items from an element or from a construction-kit item. Each copy helper first swaps the source
 * for the item it was cloned from when the source belongs to a dummy configuration. It then
 * replaces the destination's collection with new rows that carry fresh IDs and the destination's
 * ComponentID and proposal ID. Global attributes and material data are saved at once through their
 * repositories. The other copied rows are only attached to the destination item. Creation loads
 * the element, builds and inserts the tree item, fetches calculation data, runs initialisation and
 * scripts, optionally saves, and raises the inserted event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Elements;
using VarFieldType = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.VarFieldType;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Configurations
{
    public partial class ConfigurationService : ServiceBase, IConfigurationService
    {
        /// <summary>
        /// Rebuilds the destination's local attributes from the source, leaving out those whose
        /// PropertyValueSource is Logic, and gives each copy a new key.
        /// </summary>
        private void CopyLocalAttributes(TreeStructureItem<ConfigurationItem> sourceConfigurationItem, TreeStructureItem<ConfigurationItem> destinationConfigurationItem)
        {
            TreeStructureItem<ConfigurationItem> source = sourceConfigurationItem;
            // A source owned by a dummy configuration is only a clone, so its data is read from
            // the item it was cloned from. The same redirect appears in each copy helper here.
            if (sourceConfigurationItem?.Value?.TreeItem?.Owner is ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.Configuration { IsDummyConfiguration: true })
            {
                source = sourceConfigurationItem.Value.WasClonedFrom.TreeItem;
            }

            // Local attributes are loaded on demand. Only null triggers the repository load; an
            // already loaded empty collection is used as it is.
            if (source.Value.LocalAttributes == null)
            {
                IdentityService.Repository<IConfigurationRepository>().LoadLocalAttributes(source.Value);
            }

            // Leere LocalAttributes Collection erstellen
            destinationConfigurationItem.Value.LocalAttributes = new LocalAttributes();

            // LocalAttributes des SourceConfigurationItem, außer LocalAttributes, die über Konfiguratorattribute gesetzt werden, werden geklont.
            // Begründung: Beim Klonen würde die VerknükpungsID der LocalAttribute auf die GlobalAttributegeklont, der LocalAttribute
            // wird im gleich Zuge überarbeitet, sodass es zu diseer VerknüpfungID keine glenaue korrespondierende global Id die neu gesetzt wurde
            // gibt. Dieses führt zu einer Inkonsistenz zwischen LocalAttribute und GlobalAttribute, da das Baugruppenattribute zunächst
            // kurz gelöscht und anschließend neu angelegt wird.
            List<LocalAttribute>? clonableLocalAttributes = source?.Value?.LocalAttributes?.Where(item => item.PropertyValueSource != PropertyValueSource.Logic).ToList();
            // If the source has no local attributes at all, the destination keeps the empty
            // collection created above.
            if (clonableLocalAttributes != null)
            {
                // All keys are fetched in one call, one per attribute. The counter i walks them in
                // step with the loop; for example, three clonable attributes give newGuids[0] to
                // newGuids[2].
                var newGuids = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(clonableLocalAttributes.Count);
                int i = 0;
                foreach (LocalAttribute localAttribute in clonableLocalAttributes)
                {
                    // Values, units and value sources are taken from the source. Key, ComponentID,
                    // InternalProposalID and the back-reference point to the destination item.
                    var destinationLocalAttribute = new LocalAttribute
                    {
                        LocalConfigurationAttributeID = newGuids[i],
                        ComponentID = destinationConfigurationItem.Value.ComponentID,
                        InternalProposalID = destinationConfigurationItem.Value.InternalProposalID,
                        ConfigurationItem = destinationConfigurationItem.Value,
                        LocalAttributeID = localAttribute.LocalAttributeID,
                        AttributeValue = localAttribute.AttributeValue,
                        LocalAttributeValueID = localAttribute.LocalAttributeValueID,
                        Unit = localAttribute.Unit,
                        VariableDataType = localAttribute.VariableDataType,
                        ValueSource = localAttribute.ValueSource
                    };
                    // The copy is flagged as added and is not saved here. Persisting it is left to
                    // whatever later saves the destination item.
                    destinationLocalAttribute.MarkAsAdded();

                    destinationConfigurationItem.Value.LocalAttributes.Add(destinationLocalAttribute);
                    i++;
                }
            }
        }

        /// <summary>
        /// Copies global attributes only for items that have a configurator, and discards the error
        /// info returned by the public overload.
        /// </summary>
        private void CopyGlobalAttributes(TreeStructureItem<ConfigurationItem> sourceConfigurationTreeItem, TreeStructureItem<ConfigurationItem> destinationConfigurationTreeItem)
        {
            // Items without a configurator return before anything is touched, so the destination's
            // GlobalAttributes keep whatever they held.
            if (!sourceConfigurationTreeItem.Value.HasConfigurator)
            {
                return;
            }

            TreeStructureItem<ConfigurationItem> source = sourceConfigurationTreeItem;
            if (sourceConfigurationTreeItem?.Value?.TreeItem?.Owner is ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.Configuration { IsDummyConfiguration: true })
            {
                source = sourceConfigurationTreeItem.Value.WasClonedFrom.TreeItem;
            }

            // GlobaleAttribute werden direkt im ConfigurationService kopiert, da hier insb. auch das SpecialRequirement, die GlobalAttribute-Shadow-Property gesetzt
            // werden (GlobalAttributes.LoadAll), da die ConfigurationItem.SetVarFields nutzt. Das wird heir nicht benötigt, da die Grafikfelder direkt mit kopiert werden
            CopyGlobalAttributes(source.Value, destinationConfigurationTreeItem.Value);
        }

        /// <summary>
        /// Loads the source's global attributes if needed and replaces the destination's collection
        /// with copies under new keys. It saves that collection at once and returns the save result
        /// to the caller.
        /// </summary>
        public CoreErrorInfo CopyGlobalAttributes(ConfigurationItem sourceConfigurationItem, ConfigurationItem destinationConfigurationItem)
        {
            if (sourceConfigurationItem.GlobalAttributes == null)
            {
                IdentityService.Repository<IConfigurationRepository>().LoadGlobalAttributes(sourceConfigurationItem, null);
            }

            GlobalAttributes? clonableSourceGlobalAttributes = sourceConfigurationItem.GlobalAttributes;

            // Leere GlobalAttributes Collection erstellen
            destinationConfigurationItem.GlobalAttributes = new GlobalAttributes();
            // If loading still leaves the source collection null, the destination keeps an empty
            // collection, and that empty collection is what gets saved.
            if (clonableSourceGlobalAttributes != null)
            {
                // One new key per source attribute, fetched in a single call and consumed by index
                // in the loop.
                var newGuids = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(clonableSourceGlobalAttributes.Count);
                int i = 0;

                foreach (GlobalAttribute globalAttribute in clonableSourceGlobalAttributes)
                {
                    var destinationGlobalAttribute = new GlobalAttribute
                    {
                        GlobalConfigurationAttributeID = newGuids[i],
                        ComponentID = destinationConfigurationItem.ComponentID,
                        InternalProposalID = destinationConfigurationItem.InternalProposalID,
                        ConfigurationItem = destinationConfigurationItem,
                        Name = globalAttribute.Name,
                        Description = globalAttribute.Description,
                        ConfiguratorAttributeID = globalAttribute.ConfiguratorAttributeID,
                        ConfiguratorAttribute = globalAttribute.ConfiguratorAttribute,
                        AttributeValue = globalAttribute.AttributeValue,
                        ValueSource = globalAttribute.ValueSource,
                        SpecialRequirement = globalAttribute.SpecialRequirement,
                        InformationText = globalAttribute.InformationText,
                        Unit = globalAttribute.Unit,
                        RequirementStatus = globalAttribute.RequirementStatus,
                        IsInvisible = globalAttribute.IsInvisible,
                        VariableDataType = globalAttribute.VariableDataType,
                        AttributeValueID = globalAttribute.AttributeValueID
                    };
                    // The counter can advance before the row is flagged, because the key has
                    // already been read into the initializer.
                    i++;

                    destinationGlobalAttribute.MarkAsAdded();

                    destinationConfigurationItem.GlobalAttributes.Add(destinationGlobalAttribute);
                }
            }

            // The save result is the method's return value, so a failed save shows up only through
            // this CoreErrorInfo.
            return IdentityService.Repository<IGlobalAttributesRepository>().Save(destinationConfigurationItem.GlobalAttributes);
        }

        /// <summary>
        /// Copies var-field values by calling ConfigurationItem's non-public GetVarField and
        /// SetVarField through reflection. Values are read from the source and written to the
        /// destination one field type at a time.
        /// </summary>
        private void CopyVarFields(TreeStructureItem<ConfigurationItem> sourceConfigurationItem, TreeStructureItem<ConfigurationItem> destinationConfigurationItem)
        {
            TreeStructureItem<ConfigurationItem> source = sourceConfigurationItem;
            if (sourceConfigurationItem?.Value?.TreeItem?.Owner is ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.Configuration { IsDummyConfiguration: true })
            {
                source = sourceConfigurationItem.Value.WasClonedFrom.TreeItem;
            }

            // When the source has no var fields, the destination's ComponentVarfields are left
            // unchanged rather than reset.
            if (source.Value.ComponentVarfields.Any())
            {
                var configurationItemType = typeof(ConfigurationItem);
                // GetMethod returns null if no non-public instance method has this name. The
                // null-conditional Invoke calls below then do nothing, so no value is copied.
                var getVarFieldMethodInfo = configurationItemType.GetMethod("GetVarField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                var setVarFieldMethodInfo = configurationItemType.GetMethod("SetVarField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

                // The destination collection is replaced before the loop, so SetVarField fills a
                // fresh collection.
                destinationConfigurationItem.Value.ComponentVarfields = new ComponentVarFields();

                foreach (ComponentVarField varField in source.Value.ComponentVarfields)
                {
                    // Var fields without a type are skipped, because GetVarField and SetVarField
                    // are addressed by type.
                    if ((VarFieldType?)varField.VarFieldType != null)
                    {
                        var varFieldType = (VarFieldType)varField.VarFieldType.Value;
                        // The second argument passed with the type is an empty string. A return
                        // value that is not a string becomes null through the as cast.
                        var calculationValue = getVarFieldMethodInfo?.Invoke(source.Value, new object[] { varFieldType, string.Empty }) as string;
                        // Null or empty values are not written, so the destination gets no entry
                        // for them.
                        if (!string.IsNullOrEmpty(calculationValue))
                        {
                            setVarFieldMethodInfo?.Invoke(destinationConfigurationItem.Value, new object[] { varFieldType, calculationValue });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks the custom definitions of the component table and copies each non-empty source
        /// value whose CustomFieldName matches, with a new item ID.
        /// </summary>
        private void CopyCustomDefinitionValues(TreeStructureItem<ConfigurationItem> sourceConfigurationItem, TreeStructureItem<ConfigurationItem> destinationConfigurationItem)
        {
            TreeStructureItem<ConfigurationItem> source = sourceConfigurationItem;
            if (sourceConfigurationItem?.Value?.TreeItem?.Owner is ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.Configuration { IsDummyConfiguration: true })
            {
                source = sourceConfigurationItem.Value.WasClonedFrom.TreeItem;
            }

            // The definition list, not the source's values, drives the loop. A source value whose
            // field name has no matching definition is therefore not copied.
            var customDefinitionInfos = customDefinitionsService.GetCustomDefinitionsInfos(
                CustomDefinitionTableType.Component,
                false);

            // The destination collection is reset even when nothing ends up being copied.
            destinationConfigurationItem.Value.ComponentCustomDefinitionValues = new ComponentCustomDefinitionValues();

            foreach (var customDefinitionInfo in customDefinitionInfos)
            {
                // The as cast yields null when the definition item is of another type, and that
                // null is stored on the copy.
                var customDefinitionItem = customDefinitionInfo.Item as ComponentCustomDefinitionItem;

                // The first source value with the same field name wins. The result is null when
                // the source has no value collection or no match.
                var sourceComponentCustomDefinitionValueItem = source.Value.ComponentCustomDefinitionValues?
                             .FirstOrDefault(item => item.ComponentCustomDefinitionItem.CustomFieldName == customDefinitionInfo.CustomFieldName);

                // Missing, null or empty string values are skipped, so the destination holds
                // entries only for fields that carry text.
                if (string.IsNullOrEmpty(sourceComponentCustomDefinitionValueItem?.StringValue))
                {
                    continue;
                }

                // Each copy gets its own new ID from a separate repository call, unlike the
                // batched keys used for attributes.
                var destinationComponentCustomDefinitionValueItem = new ComponentCustomDefinitionValueItem
                {
                    ConfigurationItem = destinationConfigurationItem.Value,
                    ComponentCustomDefinitionID = Guid.Empty,
                    ComponentCustomDefinitionItem = customDefinitionItem,
                    ComponentCustomValuesItemID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid(),
                    StringValue = sourceComponentCustomDefinitionValueItem.StringValue,
                    ValueSource = sourceComponentCustomDefinitionValueItem.ValueSource
                };

                // The value is only added to the destination item; it is neither saved nor flagged
                // here.
                destinationConfigurationItem.Value.ComponentCustomDefinitionValues.Add(
                    destinationComponentCustomDefinitionValueItem);
            }
        }

        /// <summary>
        /// Deep-copies material-data rows and their calculation fields to the destination, then
        /// assigns new IDs and the destination ComponentID, and saves the rows.
        /// </summary>
        private void CopyMaterialData(TreeStructureItem<ConfigurationItem> sourceConfigurationItem, TreeStructureItem<ConfigurationItem> destinationConfigurationItem)
        {
            TreeStructureItem<ConfigurationItem> source = sourceConfigurationItem;
            if (sourceConfigurationItem?.Value?.TreeItem?.Owner is ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.Configuration { IsDummyConfiguration: true })
            {
                source = sourceConfigurationItem.Value.WasClonedFrom.TreeItem;
            }

            // A null or empty collection triggers a load by ComponentID. The result is written
            // back onto the source item, so later calls reuse it; an item with no rows reloads
            // every time.
            if (source.Value.ConfigMaterialData == null || !source.Value.ConfigMaterialData.Any())
            {
                source.Value.ConfigMaterialData =
                    IdentityService.Repository<IConfigMaterialDataRepository>().LoadByComponentID(source.Value.ComponentID);
            }

            var cloneableComponentMaterialData = source.Value.ConfigMaterialData;

            // With nothing to copy, the method returns before touching the destination's
            // ConfigMaterialData.
            if (cloneableComponentMaterialData == null || !cloneableComponentMaterialData.Any())
            {
                return;
            }

            // The destination collection is assigned first, so the rows added in the loop are
            // visible on the destination item straight away.
            var componentMaterialData = new ConfigMaterialData();
            destinationConfigurationItem.Value.ConfigMaterialData = componentMaterialData;

            foreach (ConfigMaterialDataItem item in cloneableComponentMaterialData)
            {
                // Only descriptive and quantity fields are copied here. IDs and ComponentID are
                // assigned afterwards in one batch.
                var newMaterialDataItem = new ConfigMaterialDataItem
                {
                    SequentialNumber = item.SequentialNumber,
                    MaterialDataID = item.MaterialDataID,
                    Description = item.Description,
                    Remark = item.Remark,
                    Quantity = item.Quantity
                };

                componentMaterialData.Add(newMaterialDataItem);

                // Each calculation field is rebuilt as a new CalculationField with the same key
                // and data type, so the copy shares no field objects with the source.
                for (var index = 0; index < item.CalculationFields.Count; index++)
                {
                    var calculationField = item.CalculationFields.ElementAt(index);
                    var key = calculationField.Key;
                    var dataType = calculationField.Value.DataType;

                    var newField = new CalculationField(key, dataType);

                    // A null source value is not assigned, so the new field keeps the value its
                    // constructor gave it.
                    if (calculationField.Value.Value != null)
                    {
                        newField.Value = calculationField.Value.Value;
                    }

                    // Assigning through the indexer overwrites any entry that already exists under
                    // the same key.
                    newMaterialDataItem.CalculationFields[key] = newField;
                }
            }

            if (componentMaterialData.Any())
            {
                // One new ID per copied row. The row at position i gets newIds[i]; for example,
                // two rows get newIds[0] and newIds[1].
                var newIds = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(componentMaterialData.Count);

                for (int i = 0; i < componentMaterialData.Count; i++)
                {
                    var componentMaterialDataItem = componentMaterialData[i];

                    componentMaterialDataItem.ComponentMaterialDataID = newIds[i];
                    componentMaterialDataItem.ComponentID = destinationConfigurationItem.Value.ComponentID;
                }
            }

            // The copied rows are persisted right away, independently of any later configuration
            // save.
            IdentityService.Repository<IConfigMaterialDataRepository>().Save(componentMaterialData);
        }

        /// <summary>
        /// Initialises the item from the element in the login language first, then sets its custom
        /// definition values from the same element.
        /// </summary>
        private void InitializeConfigurationItemFromElement(ConfigurationItem newConfigurationItem, Element element)
        {
            newConfigurationItem.Initialize(element, IdentityService.LoginLanguage);
            InitializeCustomDefinitionValues(newConfigurationItem, element);
        }

        /// <summary>
        /// Builds a configuration item from an element, inserts it into the proposal's tree,
        /// initialises it and runs its scripts. Unless told not to, it also saves the
        /// configuration. Returns null with errorMessage set when the insert check fails.
        /// </summary>
        public TreeStructureItem<ConfigurationItem> CreateConfigurationItemFromElement(Proposal proposal, CreateConfigurationItemParameters createConfigurationItemParameters, out string errorMessage)
        {
            var newConfigurationItem = new ConfigurationItem(DataRepository.Provider, proposal);
            errorMessage = string.Empty;

            Element element;
            // A supplied element is used as it is, and only its missing parts are loaded. Without
            // one, the element is loaded by InternalElementID at the proposal's reference date.
            if (createConfigurationItemParameters.Element != null)
            {
                element = createConfigurationItemParameters.Element;

                if (element.AttributeDefinitionValues == null)
                {
                    ElementHelper.LoadAttributeDefinitionValues(element, IdentityService.ToCoreStartupInfo());
                }

                if (element.CustomDefinitionValues == null)
                {
                    DataRepository.Provider.RepositoryFactory.Resolve<IElementsRepository>(null, IdentityService.ToCoreStartupInfo()).LoadCustomDefinitionValues(element);
                }

                if (element.StammCalculationDataItems == null)
                {
                    // Calculation data items are loaded for the proposal's reference date, the
                    // same date used when loading the element by ID.
                    DataRepository.Provider.RepositoryFactory.Resolve<IElementsRepository>(null, IdentityService.ToCoreStartupInfo()).LoadStammCalculationItem(element, proposal.ReferenceDate);
                }
            }
            else
            {
                element = DataRepository.Provider.RepositoryFactory
                                        .Resolve<IElementsRepository>(null, IdentityService.ToCoreStartupInfo()).LoadByInternalElementID(createConfigurationItemParameters.InternalElementID, proposal.ReferenceDate);
            }


            InitializeConfigurationItemFromElement(newConfigurationItem, element);
            // Quantity is forced to 1 after initialisation, whatever the element set.
            newConfigurationItem.Quantity = 1;

            // The reference is found by a depth search comparing ComponentID with ReferenceItemID.
            // It is null when nothing matches, including when no ReferenceItemID was set.
            TreeStructureItem<ConfigurationItem> referenceTreeConfigurationItem = proposal.Configuration.FindInDepth(item => item.Value.ComponentID == createConfigurationItemParameters.ReferenceItemID);

            // Initialisieren
            var treeConfigurationItem = new TreeStructureItem<ConfigurationItem>(proposal.Configuration)
            {
                Value = newConfigurationItem
            };

            // Einsetzbarkeit checken
            if (createConfigurationItemParameters.StartInsertComponentCheck &&
                !ValidatePrerequisitesInsertConfigurationItem(proposal, treeConfigurationItem, referenceTreeConfigurationItem, createConfigurationItemParameters.InsertMode, out errorMessage))
            {
                return null;
            }

            // Without a reference item, the new item is appended under the root tree item and
            // InsertMode is not used.
            if (referenceTreeConfigurationItem == null)
            {
                proposal.Configuration.Root.RootTreeItem.Children.Add(treeConfigurationItem);
            }
            else
            {
                proposal.Configuration.Insert(treeConfigurationItem, referenceTreeConfigurationItem, createConfigurationItemParameters.InsertMode);
            }

            // Calculation data is fetched after insertion, so the item already sits in the
            // configuration when it is fetched.
            CalculationDataService.Fetch(proposal, treeConfigurationItem.Value, false);

            // The description is substituted before general initialisation, which receives the
            // DoNotStartElementScript flag as well.
            SubstituteConfigurationItemDescription(proposal?.Configuration, newConfigurationItem, isCreateFromScript: true);
            InitializeNewConfigurationItem(treeConfigurationItem, proposal, createConfigurationItemParameters.DoNotStartElementScript);

            // Origin wird hier nur gesetzt, wenn auch wirklich ein explit angegeben wurde
            if (createConfigurationItemParameters.Origin.HasValue)
            {
                // Origin is only overwritten when one was passed; otherwise the value from
                // initialisation stays.
                treeConfigurationItem.Value.Origin = createConfigurationItemParameters.Origin;
            }

            // Scripte starten außer nur Grundinitialisierung
            if (!createConfigurationItemParameters.DoNotStartElementScript)
            {
                // Element scripts run recursively from the new tree item, after initialisation and
                // before saving.
                RunElementScriptRek(treeConfigurationItem, proposal);
            }

            // A failed save is turned into an InstanceNotFoundException carrying the save error's
            // message.
            if (!createConfigurationItemParameters.DoNotSaveConfiguration)
            {
                // Einfügen und zurückgeben
                var saveError = ExecuteSaveConfiguration(proposal.Configuration, false);
                if (saveError != null)
                {
                    throw new InstanceNotFoundException($"Error saving configuration!\n{saveError.Message}");
                }
            }

            // The inserted event is raised whether or not the configuration was saved.
            ProgramEventService.ConfigurationItemInserted(proposal, treeConfigurationItem);
            
            return treeConfigurationItem;
        }


        /// <summary>
        /// Creates a configuration item from a construction-kit item with price-list origin. The
        /// kit's MasterStructureItemID and quantity are applied to the result.
        /// </summary>
        public TreeStructureItem<ConfigurationItem> CreateConfigurationItemFromConstructionKitItem(Proposal proposal, ConstructionKitItem constructionKitItem, Guid? referenceItemId,
                                                                                                   TreeStructureItemInsertMode insertMode, bool doNotStartElementScript = false)
        {
            // InternalElementID.Value throws when the kit item has no internal element ID. The
            // kit's own Element, if present, is passed on so it does not have to be loaded again.
            var newConfigurationItemParameter = new CreateConfigurationItemParameters
            {
                InternalElementID = constructionKitItem.InternalElementID.Value,
                InsertMode = insertMode,
                Element = constructionKitItem.Element,
                DoNotStartElementScript = doNotStartElementScript,
                Origin = ConfigurationItemOrigins.PriceList.Value
            };
            // ReferenceItemID is only set when a reference was given; otherwise the item is
            // appended under the root.
            if (referenceItemId != null)
            {
                newConfigurationItemParameter.ReferenceItemID = referenceItemId.Value;
            }

            // The error message from creation is not used here.
            TreeStructureItem<ConfigurationItem> newConfigurationTreeItem = CreateConfigurationItemFromElement(proposal, newConfigurationItemParameter, out string errorMessage);
            // These values are set after CreateConfigurationItemFromElement returns, so they
            // replace the quantity of 1 and come after any save made inside that call.
            newConfigurationTreeItem.Value.MasterStructureItemID = constructionKitItem.MasterStructureItemID;
            newConfigurationTreeItem.Value.Quantity = constructionKitItem.Quantity;

            return newConfigurationTreeItem;
        }
    }
}
