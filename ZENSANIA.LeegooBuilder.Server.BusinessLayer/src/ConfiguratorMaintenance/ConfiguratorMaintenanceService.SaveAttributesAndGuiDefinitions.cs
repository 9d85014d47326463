/*
 * Saves configurator attributes with their values, GUI definitions and attribute groups through
 * identity-checked repositories, and reads rule headers and rule assignment translations from the
 * cached ConfiguratorItem. Before saving, an attribute's validity range is adjusted against the
 * cached copy. The incoming data is then merged into ConfiguratorItem so the cache matches what is
 * persisted. Each save marks the matching area as changed through SetAttributesAndLogicChanged or
 * SetGUIChanged. Saving GUI definitions also moves dictionary descriptions from an old definition
 * to a new one with the same ObjectName, and removes definitions marked Deleted from the tree once
 * the save succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Security;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.SqlDataStructureHelper;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance
{
    public partial class ConfiguratorMaintenanceService : Automapper.ServiceWithIdentityCheck.ServiceBase, IConfiguratorMaintenanceService
	{
		#region saving and loading objects

		/// <summary>
		/// Returns the attribute save's error at once, so values are not saved when that fails;
		/// otherwise returns the values save result, or null when attributeValues is null.
		/// </summary>
		public CoreErrorInfo SaveConfiguratorAttribute(ConfiguratorAttribute attribute, ConfiguratorAttributeValues attributeValues)
		{
			using (new DebugStopWatch("SaveConfiguratorAttribute"))
			{
				string originalLanguage = ActiveConfiguratorVersionItem?.Version;

				var originalAttribute = this.ConfiguratorItem?.ConfiguratorAttributes?.FirstOrDefault(item => item.ConfiguratorAttributeID == attribute.ConfiguratorAttributeID);
				#region handle changing validfrom / validto

				// Stored bounds come from the cached attribute, which is null for an attribute not
				// yet cached. The helper's result replaces the incoming ValidFrom/ValidTo before
				// anything is merged or saved, so cache and database get the adjusted range.
				var (originalAttributeValidFrom, originalAttributeValidTo) = ResolveStoredValidityBounds(originalAttribute, attribute);

				(attribute.ValidFrom, attribute.ValidTo) = ConfiguratorHelper.EnsureConfiguratorValidityRange(
					attribute.ValidFrom, attribute.ValidTo, originalLanguage, originalAttributeValidFrom, originalAttributeValidTo);

				#endregion

				// Null when the attribute is not in the cache; the two blocks below decide whether
				// it gets added or updated.
				ConfiguratorAttribute destinationAttribute = originalAttribute;

				#region handle changing validfrom / validto

				if (attributeValues != null)
				{
					foreach (var attributeValue in attributeValues)
					{
						// Null for a value that is new, or when the whole attribute is new;
						// ResolveStoredValidityBounds then gets no stored copy.
						var originalAttributeValue =
							originalAttribute?.ConfiguratorAttributeValues?.FirstOrDefault(item => item.AttributeValueID == attributeValue.AttributeValueID);

						var (originalAttributeValueValidFrom, originalAttributeValueValidTo) =
							ResolveStoredValidityBounds(originalAttributeValue, attributeValue);

						(attributeValue.ValidFrom, attributeValue.ValidTo) = ConfiguratorHelper.EnsureConfiguratorValidityRange(
							attributeValue.ValidFrom, attributeValue.ValidTo, originalLanguage, originalAttributeValueValidFrom, originalAttributeValueValidTo);
					}
				}

				#endregion


				#region Goto for SaveStoredProcedure

				// A new attribute is cached as the same instance, so destinationAttribute ==
				// attribute and the copy block below is skipped. An attribute that is neither
				// cached nor Added leaves the cache unchanged but is still saved.
				if (destinationAttribute == null && attribute.State() == ObjectState.Added)
				{
					destinationAttribute = attribute;
					ConfiguratorItem.ConfiguratorAttributes.Add(destinationAttribute);
				}

				// Copies fields onto the cached instance instead of replacing it, so other
				// references to it stay valid. Values are matched by AttributeValueID. Unmatched
				// values are added as the incoming instances.
				if (destinationAttribute != attribute && destinationAttribute != null)
				{
					destinationAttribute.AttributeGroupID = attribute.AttributeGroupID;
					destinationAttribute.SequentialNumber = attribute.SequentialNumber;
					destinationAttribute.RangeNumberFrom = attribute.RangeNumberFrom;
					destinationAttribute.RangeNumberTo = attribute.RangeNumberTo;
					destinationAttribute.Format = attribute.Format;
					destinationAttribute.DefaultNumber = attribute.DefaultNumber;
					destinationAttribute.ValidFrom = attribute.ValidFrom;
					destinationAttribute.ValidTo = attribute.ValidTo;
					destinationAttribute.MultiSelect = attribute.MultiSelect;
					destinationAttribute.Inheritance = attribute.Inheritance;
					destinationAttribute.OutputLevel = attribute.OutputLevel;
					destinationAttribute.Leading = attribute.Leading;
					destinationAttribute.MustFill = attribute.MustFill;
					destinationAttribute.NoGUI = attribute.NoGUI;
					destinationAttribute.FileDataStatus = attribute.FileDataStatus;
					if (attributeValues != null)
					{
						foreach (var attributeValue in attributeValues)
						{
							var destinationAttributeValue =
								destinationAttribute.ConfiguratorAttributeValues.FirstOrDefault(
									item => item.AttributeValueID == attributeValue.AttributeValueID);
							if (destinationAttributeValue == null)
							{
								destinationAttribute.ConfiguratorAttributeValues.Add(attributeValue);
							}
							else
							{
								destinationAttributeValue.SequentialNumber = attributeValue.SequentialNumber;
								destinationAttributeValue.IsDefault = attributeValue.IsDefault;
								destinationAttributeValue.NotMultiSelectable = attributeValue.NotMultiSelectable;
								destinationAttributeValue.ValidFrom = attributeValue.ValidFrom;
								destinationAttributeValue.ValidTo = attributeValue.ValidTo;
								destinationAttributeValue.FileDataStatus = attributeValue.FileDataStatus;
							}
						}
					}
				}

				#endregion


				// Persists the incoming attribute object, not the cached one.
				var err = IdentityService.Repository<IConfiguratorAttributesRepository>().Save(attribute);
				if (err != null)
				{
					return err;
				}
				if (attributeValues != null)
					err = IdentityService.Repository<IConfiguratorAttributeValuesRepository>().Save(attributeValues);

				// Runs even when saving the values returned an error.
				SetAttributesAndLogicChanged();

				return err;
			}
		}

		public CoreErrorInfo SaveGUIDefinitions(GUIDefinitions guiDefinitions)
		{
			using (new DebugStopWatch("SaveConfiguratorGUIDefinitions"))
			{
				// Skip(1) leaves out the root item. Deleted items are collected before the save
				// and removed from the tree only after the save succeeds.
				List<TreeStructureItem<GUIDefinition>> deletedGUIDefintionTreeItems =
					guiDefinitions.Root.RootTreeItem.BreadthFirstTreeItemEnumerator.Skip(1)
						.Where(guiDefinitionTreeItem => guiDefinitionTreeItem.Value.State() == ObjectState.Deleted).ToList();

				List<GuidefsDictionaryEntry> guidefsDictionaryEntries = new List<GuidefsDictionaryEntry>();
				// Dictionary rows for the active version. Each row ties a definition ID and a
				// language to a description.
				var databaseGuidefsDictionary = IdentityService.Repository<IGuidefsDictionaryRepository>().Load(this.ActiveConfiguratorVersionItem.ConfiguratorVersionID);
				if (databaseGuidefsDictionary.Any())
				{
					foreach (var guiDefsDictionaryEntry in databaseGuidefsDictionary)
					{
						// An old definition is one with a stored dictionary row. A new definition
						// is a different instance with the same ObjectName. Example: rows for
						// definition X in two languages, plus a new definition Y sharing X's name,
						// produce two entries for Y's ID. LocalizedCaption is copied once per row.
						var oldGuiDefinition = guiDefinitions.FindInDepth(item => item.ConfiguratorGUIDefinitionID == guiDefsDictionaryEntry.ConfiguratorGUIDefinitionID);
						if (oldGuiDefinition != null)
						{
							var newGuiDefinition = guiDefinitions.FindInDepth(item =>
								item.ObjectName == oldGuiDefinition.ObjectName && item != oldGuiDefinition);

							if (newGuiDefinition != null)
							{
								guidefsDictionaryEntries.Add(new GuidefsDictionaryEntry()
								{
									ConfiguratorGUIDefinitionID = newGuiDefinition.ConfiguratorGUIDefinitionID,
									Language = guiDefsDictionaryEntry.Language,
									Description = guiDefsDictionaryEntry.Description
								});
								newGuiDefinition.LocalizedCaption = oldGuiDefinition.LocalizedCaption;
							}
						}
					}
				}

				// Tree cleanup, dictionary save, cache update and change flag all depend on this
				// save succeeding.
				var err = IdentityService.Repository<IGUIDefinitionsRepository>().Save(guiDefinitions);
				if (err == null)
				{
					guiDefinitions.BeginInit();
					for (int index = 0; index < deletedGUIDefintionTreeItems.Count; index++)
					{
						guiDefinitions.Delete(deletedGUIDefintionTreeItems[index]);
					}
					guiDefinitions.EndInit();

					if (guidefsDictionaryEntries.Any())
					{
						// Drops carried-over entries whose target definition no longer exists
						// after the deletions, such as a new definition that was itself marked
						// Deleted.
						List<Guid> configuratorGUIDefinitionIDs =
							guiDefinitions.InDepth.Select(item => item.ConfiguratorGUIDefinitionID).ToList();

						guidefsDictionaryEntries.RemoveAll(item =>
							item.ConfiguratorGUIDefinitionID.HasValue
							&& !configuratorGUIDefinitionIDs.Contains(item.ConfiguratorGUIDefinitionID.Value));
					}

					if (guidefsDictionaryEntries.Any())
					{
						// Asks for exactly one new Guid per entry and assigns them by index.
						var configuratorGUIDefinitionDictionaryIDs = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(guidefsDictionaryEntries.Count);
						for (var index = 0; index < guidefsDictionaryEntries.Count; index++)
							guidefsDictionaryEntries[index].ConfiguratorGUIDefinitionDictionaryID = configuratorGUIDefinitionDictionaryIDs[index];

						err = IdentityService.Repository<IGuidefsDictionaryRepository>()
										.Save(guidefsDictionaryEntries);
					}

					// Runs after a successful definitions save even if the dictionary save failed;
					// that error is still returned.
					this.ActiveConfiguratorVersionItem.GuiDefinitions = guiDefinitions;

					SetGUIChanged();
				}
				return err;
			}

		}

		public CoreErrorInfo SaveConfiguratorAttributeGroups(ConfiguratorAttributeGroups attributeGroups)
		{
			using (new DebugStopWatch("SaveConfiguratorAttributeGroups"))
			{
				// Set before the save, so the flag is raised even when the save fails.
				SetAttributesAndLogicChanged();
				return IdentityService.Repository<IConfiguratorAttributeGroupsRepository>().Save(attributeGroups);

			}
		}
		#endregion

		#region Logic (Regelwerk)

		/// <summary>
		/// Builds translation info from the first rule assignment with this rule number and a
		/// non-empty Value, under the first rule header of the attribute. IsFromSourceAttribute is
		/// true when Value starts with "GetAttr", or when its trimmed text names a string
		/// attribute. Returns an Error when no header or assignment matches.
		/// </summary>
		public Result<ConfiguratorTranslationInfo> LoadTranslatedRuleAssignmentTextAttributeValue(Guid configuratorAttributeId, int ruleNumber, string language, string sourceAttributeValue)
		{
			ConfiguratorTranslationInfo resultTranslationInfo = null;

			var ruleHeader = ConfiguratorItem.RuleHeaders.FirstOrDefault(header => header.ConfiguratorAttributeID == configuratorAttributeId);

			if (ruleHeader != null)
			{
				var ruleAssignment = ruleHeader.AttributeRuleAssignments.FirstOrDefault(item => item.RuleNumber == ruleNumber
                && !string.IsNullOrEmpty(item.Value));

				if (ruleAssignment != null)
				{
					resultTranslationInfo = new ConfiguratorTranslationInfo()
					{
						ReferenceObjectID = ruleAssignment.LogicAttributeAssignmentsID,
						DescriptionTargetLanguage = string.Empty,
						IsFromSourceAttribute = ruleAssignment.Value.StartsWith("GetAttr")
							|| ConfiguratorItem.ConfiguratorAttributes?.FirstOrDefault(x => x.Name == ruleAssignment.Value.Trim())?.IsStringAttribute == true
					};
				}
			}

			if (resultTranslationInfo == null)
				return new Error<ConfiguratorTranslationInfo>();

			// Reads the text dictionary directly through a short-lived context that is disposed
			// after the query.
			using (Entity ent = _dbFactory.Create())
			{
				// Rows are filtered by assignment ID, language and rule number. Without rows,
				// DescriptionTargetLanguage stays empty.
				var tmpattrtexte = (from attrtext in ent.FO_TEXTMERKMALDICTIONARY
									where attrtext.FO_MERKMALLOGAT_ID == resultTranslationInfo.ReferenceObjectID
												&& attrtext.SPRACHE == language
												&& attrtext.RULENR == ruleNumber
									select new { attrtext.OBJTEXT, attrtext.SourceAttributeValue }).ToList();
				var textEntry = tmpattrtexte.FirstOrDefault();
				if (textEntry != null)
				{
					resultTranslationInfo.DescriptionTargetLanguage = textEntry.OBJTEXT;

					// Source-attribute assignments take only the row whose SourceAttributeValue
					// equals the given value; with no match the first row's text is cleared back
					// to empty.
					if (resultTranslationInfo.IsFromSourceAttribute)
					{
						var matchingEntry = tmpattrtexte.FirstOrDefault(x => x.SourceAttributeValue == sourceAttributeValue);
						if (matchingEntry != null)
						{
							resultTranslationInfo.DescriptionTargetLanguage = matchingEntry.OBJTEXT;
						}
						else
						{
							resultTranslationInfo.DescriptionTargetLanguage = string.Empty;
						}
					}
				}
			}
			return resultTranslationInfo;
		}

		public IEnumerable<RuleHeader> GetAttributeRuleHeaders(Guid configuratorAttributeID)
		{
			// Returns a lazy query over the cached headers, ordered by SequentialNumber, so it
			// reflects the cache when enumerated.
			return ConfiguratorItem.RuleHeaders.Where(header => header.ConfiguratorAttributeID == configuratorAttributeID).OrderBy(item => item.SequentialNumber);
		}

 
		public IEnumerable<RuleHeader> GetConstructionKitItemRuleHeaders(Guid constructionKitItemID)
		{
			return ConfiguratorItem.RuleHeaders.Where(header => header.MasterStructureItemID == constructionKitItemID).OrderBy(item => item.SequentialNumber);
		}

		public ConfiguratorRuleHeaderInfo GetRuleHeaderInfo(Guid ruleHeaderID)
		{
			// Matches on LogicID, returns null when no header has that ID, and otherwise delegates
			// to the RuleHeader overload.
			var ruleHeader = ConfiguratorItem.RuleHeaders.FirstOrDefault(header => header.LogicID == ruleHeaderID);
			if (ruleHeader == null)
				return null;
			return GetRuleHeaderInfo(ruleHeader);
		}


		#endregion



	}
}
