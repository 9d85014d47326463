/*
 * Computes price totals over a configuration tree and resolves attribute placeholders in item
 * descriptions. Accumulate and CalculateSubTotals open a batch update on every item except the
 * first (the root) before writing VK field values, and close it afterwards. Accumulate resets the
 * listed fields on non-priced items and hands the summing to AccumulateRecursive.
 * CalculateSubTotals keeps one running total per sum level and walks the items in list order.
 * SubstituteDescription expands "<|...|>" placeholders one at a time from inherited or local
 * attribute values, while SubstituteConfigurationItemDescription delegates to SubstitutionService
 * and can descend through children.
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Configurations
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autofac;
    using Common.CommonTypes;
    using Common.CommonTypes.Documents;
    using Common.CommonTypes.Extensions;
    using Common.CommonTypes.Models.SubstitutionService;
    using Common.CommonTypes.Parameterclasses;
    using Common.DataTransferObjects;
    using NLog;
    using Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
    using Business.Contracts.Services;
    using Common.CommonTypes.Interfaces;
    using Server.DataAccess.Core;
    using Server.DataAccess.Core.AttributeDefinitions;
    using Server.DataAccess.Core.Attributes;
    using Server.DataAccess.Core.Configuration;
    using Server.DataAccess.Core.Configurator;
    using Server.DataAccess.Core.Elements;
    using Server.DataAccess.Persistence.Data;
    using Server.DataAccess.Persistence.SqlClient.Elements;
    using Utils;
    using Common.CommonTypes.DocumentGeneratorClasses;
    using System.Globalization;
    using Common.CommonTypes.ConfiguratorClasses;
    using BusinessLayer.ConfiguratorLogic;
    using BusinessLayer.ConfiguratorLogic.ExpressionEvaluation;

    public partial class ConfigurationService : ServiceBase, IConfigurationService
    {
        /// <summary>
        /// Exposes the service held in constructionKitService to callers of this class.
        /// </summary>
        public IConstructionKitService ConstructionKitService => constructionKitService;

        public ILocalAttributesService LocalAttributesService => localAttributesService;

        #region Methoden

        /// <summary>
        /// Akkumulation der in der Methode übergebenen VKFedles
        /// </summary>
        /// <param name="configuration">Die zu akkumulierende KA</param>
        /// <param name="vkFields">Komma-separierten Liste der zu akkumulierenden VKFields</param>
        public void Accumulate(Configuration configuration, String vkFields)
        {
            // Splits, trims and de-duplicates the requested field names, e.g. " VK1, VK2,VK1"
            // becomes ["VK1", "VK2"], so each field is accumulated once.
            String[] vkFieldNames =
            vkFields.Split(",", StringSplitOptions.RemoveEmptyEntries).Select(item => item.Trim())
            .Distinct().ToArray();

            // Every non-root item's VKField enters update mode before any value is written; the
            // matching EndUpdate calls follow the recursion below.
            foreach (TreeStructureItem<ConfigurationItem> item in configuration.Root.RootTreeItem.DepthFirstTreeItemEnumerator.Skip(1)) {
                item.Value.VKField.BeginUpdate();
            }


            foreach (TreeStructureItem<ConfigurationItem> item in configuration.Root.RootTreeItem.DepthFirstTreeItemEnumerator.Skip(1))
            {
                // Only non-priced items are zeroed, so accumulation starts from 0 there, while
                // priced items keep their own values as inputs.
                if (!item.Value.IsPriced)
                {
                    foreach (string vkFieldName in vkFieldNames)
                    {
                        string trimmed = vkFieldName.Trim();

                        // not if DoNotAccumulate
                        if (item.Value.DoNotAccumulate != null && item.Value.DoNotAccumulate.Contains(trimmed))
                        {
                            continue;
                        }

                        item.Value.VKField[trimmed] = 0;
                    }
                }
            }

            // Recursion starts at the root's first child, so the root must have at least one
            // child.
            this.AccumulateRecursive(configuration.Root.RootTreeItem.Children[0], vkFieldNames);
            foreach (TreeStructureItem<ConfigurationItem> item in configuration.Root.RootTreeItem.DepthFirstTreeItemEnumerator.Skip(1)) {
                item.Value.VKField.EndUpdate();
            }

        }

        /// <summary>
        /// berechnet die Zwischensummen
        /// </summary>
        /// <param name="configuration">zu behandelnde Konfiguration</param>
        /// <param name="vkFields">berechnete VKFields kommasepariert</param>
        public void CalculateSubTotals(Configuration configuration, String vkFields)
        {
            // Unlike Accumulate, names are not de-duplicated, so a repeated field name is computed
            // twice.
            var vkFieldNames = vkFields.Split(",", StringSplitOptions.RemoveEmptyEntries)
                .Select(item => item.Trim()).ToList();
            var zwischenSummen = new Dictionary<int, decimal>();
            configuration.ToList().Skip(1).ForEach(item => { item.VKField.BeginUpdate(); });
            // Creates one running total, starting at 0, per distinct sum level above NoSubTotal
            // that occurs on any item, e.g. sum items at levels 1 and 2 give keys {1, 2}.
            configuration.ToList().Skip(1).Where(item => item.Element.IsSumItem is > (int)IsSumItemType.NoSubTotal).Select(item => item.Element.IsSumItem).ForEach(item => zwischenSummen[item.Value] = 0.0M);
            // Items with a non-empty AoSelectInherited neither add to the totals nor receive one.
            var itemList = configuration.ToList().Skip(1).Where(item => String.IsNullOrEmpty(item.AoSelectInherited)).ToList();
            // Each field is processed separately, with items taken in list order. Example with
            // priced A=10, B=5, then sum item S1 (level 1), priced C=3, then sum item S2 (level
            // 2): after B both totals are 15. S1 gets 15 and total 1 resets to 0. C brings total 1
            // to 3 and total 2 to 18, and S2 gets 18. So a level only resets at its own sum item.
            vkFieldNames.ForEach(vkFieldName =>
            {
                itemList.ForEach(item =>
                {
                    zwischenSummen.Keys.ForEach(delegate(int key)
                    {
                        if (item.Element.IsSumItem is > (int)IsSumItemType.NoSubTotal)
                        {
                            // A sum item receives only the total of its own level; totals of other
                            // levels pass it unchanged and are not increased by its value.
                            if (item.Element.IsSumItem == key)
                            {
                                item.VKField[vkFieldName] = zwischenSummen[key];
                                zwischenSummen[key] = 0.0M;
                            }
                        }
                        else if (item.Element.IsPriced)
                        {
                            // Priced non-sum items add into every level's total at once; a null
                            // field value counts as 0.
                            zwischenSummen[key] = zwischenSummen[key] + (item.VKField[vkFieldName] ?? 0.0M);
                        }
                    });
                });
                // Clears all totals so one field's leftovers do not carry into the next field.
                zwischenSummen.Keys.ForEach(key => zwischenSummen[key] = 0.0M);
            });
            configuration.ToList().Skip(1).ForEach(item => { item.VKField.EndUpdate(); });
        }

        /// <summary>
        /// sets a flag in each configuration item if there is any specialized long text
        /// </summary>
        /// <param name="configuration">the configuration</param>
        public void SetHasAnySpecializedLongTextFlag(Configuration configuration)
        {
            // The lookup is keyed by component ID and maps to whether all specialized long texts
            // have been read.
            var itemsWithAllLongTextRead = this.GetSpecializedTextState(configuration.ROOT.InternalProposalID.Value);
            foreach (var item in configuration.InDepth)
            {
                // Only items present in the lookup are flagged; the flags of other items are left
                // as they are, not set to false.
                if (itemsWithAllLongTextRead.TryGetValue(item.ComponentID, out var allRead))
                {
                    item.HasAnySpecializedLongText = true;
                    item.AllSpecializedLongTextChecked = allRead;
                }
            }
        }

        /// <summary>
        /// Each call handles only the first "&lt;|" and the first "|&gt;". For "Width
        /// &lt;|W.de|&gt; mm", the text before is "Width ", the attribute is "W.de" and the text
        /// after is " mm". The loop near the end then handles any remaining placeholders.
        /// </summary>
        public string SubstituteDescription(ConfigurationItem configurationItem, string description, string language, string culture)
        {
            string attribute = String.Empty;
            string textBeforePlaceholder = String.Empty;
            string textAfterPlaceholder = String.Empty;
            if (!String.IsNullOrEmpty(description) && description.Contains("<|") && description.Contains("|>"))
            {
                textBeforePlaceholder = description.Substring(0, description.IndexOf("<|"));
                var startIndex = description.IndexOf("<|");
                var endIndex = description.IndexOf("|>");
                attribute = description.Substring(startIndex + 2, endIndex - (startIndex + 2));
                string pdmNumber = string.Empty;
                string attributeName = string.Empty;
                string placeholderLanguage = string.Empty;

                var attributeList = attribute.Split('.').ToList();
                // Two parts are read as name and language. Three or four parts are read as number,
                // name and language, and a fourth part is ignored. Any other count leaves all
                // three empty.
                if (attributeList.Count.EqualsAny(2, 3, 4))
                {
                    if (attributeList.Count() == 2)
                    {
                        attributeName = attributeList[0];
                        placeholderLanguage = attributeList[1];
                    }
                    else
                    {
                        pdmNumber = attributeList[0];
                        attributeName = attributeList[1];
                        placeholderLanguage = attributeList[2];
                    }
                }

                textAfterPlaceholder = description.Substring(endIndex + 2);
                CultureInfo c = CultureInfo.GetCultureInfo(culture);
                var inheritance = new AttributeInheritance(this.IdentityService, configurationItem);
                string sValue = String.Empty;
                GlobalAttributeOutParameter outResult;
                // The whole placeholder text, not just attributeName, is passed to the inheritance
                // lookup; on success the value is taken from outResult rather than from sValue.
                if (inheritance.FindInheritedValue(attribute, out sValue, false, language, out outResult, null))
                {
                    sValue = outResult.ResultValue;
                    // Values of data type "R" are converted to a double and formatted in the
                    // requested culture, e.g. 2.5 gives "2,5" in de-DE. A zero uses "#.########",
                    // which renders as an empty string.
                    if (outResult.DataType == "R")
                    {
                        double dValue = 0.0;
                        sValue = ExpressionSubstituter.ConvertToLocalFormat(sValue);
                        if (sValue != null && !string.IsNullOrEmpty(sValue))
                        {
                            dValue = Convert.ToDouble(sValue);
                        }

                        if (c != null)
                        {
                            if (dValue != 0)
                            {
                                sValue = dValue.ToString("0.########", c);
                            }
                            else
                            {
                                sValue = dValue.ToString("#.########", c);
                            }
                        }
                    }

                    description = textBeforePlaceholder + sValue + textAfterPlaceholder;
                }
                else
                {
                    // If no inherited value is found, local attributes are loaded on demand and
                    // their attribute definitions fetched where missing, because the match below
                    // compares definition names.
                    if (configurationItem.LocalAttributes == null)
                        this.IdentityService.Repository<ILocalAttributesRepository>().LoadLocalAttributesToConfigurationitem(configurationItem);

                    string value = string.Empty;
                    LocalAttribute attributeItem = null;
                    if (configurationItem.LocalAttributes != null)
                    {
                        foreach (LocalAttribute elementAttribute in configurationItem.LocalAttributes)
                        {
                            if (elementAttribute.AttributeDefinitionItem == null)
                            {
                                elementAttribute.AttributeDefinitionItem = DataRepository.Repository<IAttributeDefinitionsRepository>(this.IdentityService.ToCoreStartupInfo()).LoadByPrimaryKey(elementAttribute.LocalAttributeID.Value);
                            }
                        }

                        // The match uses only attributeName; the number and language parts of the
                        // placeholder play no part here.
                        attributeItem = configurationItem.LocalAttributes!.FirstOrDefault(x => x.AttributeDefinitionItem.AttributeName == attributeName);
                    }


                    // Without a matching local attribute, the element's attribute definition
                    // values are consulted, and loaded first if absent.
                    if (attributeItem == null)
                    {
                        if (configurationItem?.Element?.AttributeDefinitionValues == null)
                        {
                            ElementHelper.LoadAttributeDefinitionValues(configurationItem?.Element, this.IdentityService.ToCoreStartupInfo());
                        }

                        if (configurationItem?.Element?.AttributeDefinitionValues != null)
                        {
                            var attributeDefinitionValueItem = configurationItem.Element.AttributeDefinitionValues.FirstOrDefault(x => x.AttributeDefinitionItem.AttributeName == attributeName);
                            if (attributeDefinitionValueItem != null)
                            {
                                value = attributeDefinitionValueItem.Value;
                            }
                        }
                    }
                    else
                    {
                        value = attributeItem?.AttributeValue;
                    }

                    if (!String.IsNullOrEmpty(value))
                    {
                        description = textBeforePlaceholder + value + textAfterPlaceholder;
                    }
                    else
                    {
                        // An empty or unresolved value removes the placeholder and leaves the
                        // surrounding text.
                        description = textBeforePlaceholder + textAfterPlaceholder;
                    }
                }

                // Each recursive call resolves the next placeholder, including any placeholder
                // brought in by a substituted value, and also applies the Unicode conversion and
                // trimming.
                while (description.Contains("<|") && description.Contains("|>"))
                {
                    description = SubstituteDescription(configurationItem, description, language, culture);
                }
            }

            if (DocumentHelperClass.ContainsUnicodeCharacter(description))
            {
                description = DocumentHelperClass.UniCodeToPlain(description);
            }

            // Trailing whitespace is trimmed, e.g. "Width " after an empty substitution at the end
            // becomes "Width".
            return description.TrimEnd();
        }

        public void LoadConfiguratorHeaders(Configuration configuration)
        {
            if (configuration == null)
            {
                return;
            }

            // Only items that have a configurator version ID but no loaded configurator header are
            // handled; a null configuration or no such items returns before any repository access.
            var configuratorItems = configuration.InDepth.Where(item => item.ConfiguratorVersionID.HasValue && item.ConfiguratorVersionItem?.ConfiguratorItem == null).ToList();
            if (configuratorItems.Count == 0)
            {
                return;
            }

            var configuratorVersionRepository = this.IdentityService.Repository<IConfiguratorVersionsRepository>();
            var configuratorVersionMap = new Dictionary<Guid, ConfiguratorVersionItem>();
            foreach (var item in configuratorItems)
            {
                var configuratorVersionId = item.ConfiguratorVersionID.Value;
                // Caches each version ID's load result, including a null result, so each ID hits
                // the repository at most once per call.
                if (!configuratorVersionMap.TryGetValue(configuratorVersionId, out var configuratorVersionItem))
                {
                    configuratorVersionItem = configuratorVersionRepository.LoadByPrimaryKeyWithConfigurator(configuratorVersionId);
                    configuratorVersionMap[configuratorVersionId] = configuratorVersionItem;
                }

                if (configuratorVersionItem == null)
                {
                    continue;
                }

                // An item without a version object takes the loaded one. An item that already has
                // one keeps it and only receives the loaded ConfiguratorItem.
                if (item.ConfiguratorVersionItem == null)
                {
                    item.ConfiguratorVersionItem = configuratorVersionItem;
                    continue;
                }

                if (item.ConfiguratorVersionItem.ConfiguratorItem == null)
                {
                    item.ConfiguratorVersionItem.ConfiguratorItem = configuratorVersionItem.ConfiguratorItem;
                }
            }
        }

        // A single item without its children; an item just created (e.g. from a script) also gets the description fallback.
        public void SubstituteConfigurationItemDescription(Configuration configuration, ConfigurationItem configurationItem, bool isCreateFromScript = false)
        {
            SubstituteConfigurationItemDescription(configuration, configurationItem, isCreateFromScript, false);
        }

        public void SubstituteConfigurationItemDescription(Configuration configuration, ConfigurationItem configurationItem, bool fillWithDescription, bool withSubComponents)
        {
            // When the description is empty, the element switches to the default-language
            // dictionary entry and reloads the dictionary if it is still empty. The item is then
            // flagged as missing a login-language description; otherwise the flag is cleared.
            if (fillWithDescription)
            {
                if (configurationItem.Description.IsNullOrEmpty())
                {
                    configurationItem.Element.SetCurrentDictionaryEntry(_sysSettingsService.GetDefaultLanguage());
                    if (configurationItem.Description.IsNullOrEmpty())
                    {
                        configurationItem.Element.Dictionary =
                            _elementService.LoadDictionary(configurationItem.Element.InternalElementID);
                        configurationItem.Element.SetCurrentDictionaryEntry(
                            _sysSettingsService.GetDefaultLanguage());
                    }

                    configurationItem.MissingDescriptionInLoginLanguage = true;
                }
                else
                {
                    configurationItem.MissingDescriptionInLoginLanguage = false;
                }
            }


            // The proposal and its project are read from the item, so the item must have a
            // proposal. Substitution uses the login language, the default language and the login
            // culture.
            var parameters = new SubstitutionParseParameters(
                new SubstitutionStartObjects
                {
                    ConfigurationItem = configurationItem,
                    Proposal = configurationItem.Proposal,
                    Project = configurationItem.Proposal.Project
                }, SubstitutionServiceSubstitutionObjects.ConfigurationItemSubstitutedDescription)
            {
                LanguageOptions = new LanguageOptions(IdentityService.LoginLanguage, _sysSettingsService.GetDefaultLanguage(), IdentityService.LoginCulture.Name)
            };

            var result = this.SubstitutionService.TryParse<string>(parameters);

            // Only an explicit failure stops here; SubstitutedDescription and the children are
            // then left untouched.
            if (result?.OperationResult?.Successful == false)
            {
                return;
            }

            configurationItem.SubstitutedDescription = result.ResultValue;

            // now descend to components and subcomponents
            IList<ConfigurationItem> children = configurationItem.Children;
            // Children are always processed with the description fallback switched on, whatever
            // the caller passed as fillWithDescription.
            if (withSubComponents && children != null && children.Count > 0)
            {
                foreach (ConfigurationItem configItem in configurationItem.Children)
                {
                    SubstituteConfigurationItemDescription(configuration, configItem, true, withSubComponents);
                }
            }
        }

        #endregion
    }
}
