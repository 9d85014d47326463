/*
 * Static helpers for configurator data. They compute next sequence numbers, pack an item's
 * attributes, value lists and dictionary entries into a ConfiguratorItemInfos, and write such a
 * package back onto an item. They also fill GUI definition captions and property defaults, handle
 * version validity ranges and classify boolean and numeric attributes. GetConfiguratorItemInfos
 * and AssignConfiguratorItemInfosToConfiguratorItem form a pair: the first collects maps keyed by
 * attribute, value or group ID, and the second restores those entries and re-links values to
 * attributes and attributes to groups. The compare, ensure and overlap range methods pass bounds
 * through NormalizeConfiguratorVersion, so blank bounds become the lowest or highest version
 * before the ordinal string comparison.
 */
using System.Collections;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    public static class ConfiguratorHelper
    {
        /// <summary>
        /// Words read as a true value, matched ignoring case, for example "YES" or "Mit".
        /// IsKnownBooleanAttributeValue and TryMapBooleanAttributeValueToNumeric check trimmed
        /// input against this set.
        /// </summary>
        private static readonly HashSet<string> BooleanTrueAttributeValues = new(StringComparer.OrdinalIgnoreCase)
        {
            "ja",
            "yes",
            "mit",
            "with",
            "true"
        };

        /// <summary>
        /// Words read as a false value, matched ignoring case. A trimmed value found here maps to
        /// "0" in TryMapBooleanAttributeValueToNumeric.
        /// </summary>
        private static readonly HashSet<string> BooleanFalseAttributeValues = new(StringComparer.OrdinalIgnoreCase)
        {
            "nein",
            "no",
            "ohne",
            "without",
            "false"
        };

        /// <summary>
        /// Returns one more than the highest sequence number in the group, or 1 when the group has
        /// no numbered attributes. Example: live attributes numbered 3, 7 and null give Max 7 and
        /// return 8.
        /// </summary>
        public static int? GetNextAttributeSequentialNumber(ConfiguratorAttributes configuratorAttributes, Guid? attributeGroupID)
        {
            // Only attributes of the given group count, and a null group ID matches attributes
            // whose group ID is also null. Deleted attributes are left out, so their numbers can
            // be handed out again. The nullable Max skips null numbers and yields null on an empty
            // sequence.
            var currentMaxSequenceNumber = configuratorAttributes.Where(item => item.AttributeGroupID == attributeGroupID && item.State() != ObjectState.Deleted).Max(item => item.SequentialNumber);

            // A null maximum covers both an empty group and a group whose numbers are all null;
            // both start at 1.
            return currentMaxSequenceNumber is null ? 1 : currentMaxSequenceNumber + 1;
        }

        /// <summary>
        /// Works like the attribute variant, but over the group tree items' values and without a
        /// deleted-state filter. An empty collection yields 1, and highest number 4 yields 5.
        /// </summary>
        public static int? GetNextAttributeGroupSequentialNumber(IEnumerable<TreeStructureItem<ConfiguratorAttributeGroup>> configuratorAttributeGroupCollection)
        {
            var currentMaxSequenceNumber = configuratorAttributeGroupCollection.Max(item => item.Value.SequentialNumber);

            return currentMaxSequenceNumber is null ? 1 : currentMaxSequenceNumber + 1;
        }

        /// <summary>
        /// Each call builds a new array holding the four attribute type letters in fixed order.
        /// </summary>
        public static IEnumerable<char> GetConfiguratorAttributeTypesAsCharList()
        {
            return new[]
                   {
                       'S',
                       'T',
                       'R',
                       'I'
                   };
        }

        /// <summary>
        /// returns a all configurator attributes and attribute groups in <see cref="ConfiguratorItemInfos"/> object as convenient mediator
        /// </summary>
        /// <param name="configuratorItem">the configurator item to pack</param>
        /// <param name="changedRecordsOnly">flag if only changed records should be packed or all records of <see cref="configuratorItem"/> </param>
        /// <returns>a packed configurator item info structure </returns>
        public static ConfiguratorItemInfos GetConfiguratorItemInfos(ConfiguratorItem configuratorItem, bool changedRecordsOnly = false)
        {
            // A null item yields a null package rather than an empty one.
            if (configuratorItem == null)
            {
                return null;
            }

            // The group tree is taken over as it stands, whatever changedRecordsOnly says.
            // Attributes are either the item's own collection or, in changed-only mode, a new
            // collection holding just the attributes whose state is not Unchanged. The four maps
            // start empty and are filled below.
            var returnValue = new ConfiguratorItemInfos()
                              {
                                  ConfiguratorAttributeGroups = configuratorItem.ConfiguratorAttributeGroups,

                                  ConfiguratorAttributes = changedRecordsOnly ? new ConfiguratorAttributes(configuratorItem.ConfiguratorAttributes.Where(item => item.State() != ObjectState.Unchanged)) :  configuratorItem.ConfiguratorAttributes,
                                  AllConfiguratorAttributeValues = new(),
                                  AllConfiguratorAttributeDictionaries = new(),
                                  AllConfiguratorAttributeValuesDictionaries = new(),
                                  AllConfiguratorAttributeGroupsDictionaries = new()
                              };

            // This loop walks every attribute, not only the filtered set. A changed dictionary
            // entry or value of an unchanged attribute is therefore still packed in changed-only
            // mode.
            foreach (var configuratorAttribute in configuratorItem.ConfiguratorAttributes)
            {
                if (configuratorAttribute.CurrentDictionaryEntry != null)
                {
                    if (!changedRecordsOnly || configuratorAttribute.CurrentDictionaryEntry.State() != ObjectState.Unchanged)
                    {
                        // The entry is keyed by attribute ID, so the assign method can find it
                        // again for the attribute with the same ID.
                        returnValue.AllConfiguratorAttributeDictionaries.Add(configuratorAttribute.ConfiguratorAttributeID, configuratorAttribute.CurrentDictionaryEntry);
                    }
                }

                // Only string attributes carry value lists, so value lists and value dictionary
                // entries of other types are never packed.
                if (configuratorAttribute.IsStringAttribute)
                {
                    // The whole value list is packed when at least one of its values has a state
                    // other than Unchanged. If any one value changed, the receiver gets the
                    // complete list.
                    if (!changedRecordsOnly || configuratorAttribute.ConfiguratorAttributeValues.Any(item=>item.State() !=ObjectState.Unchanged))
                    {
                        returnValue.AllConfiguratorAttributeValues.Add(configuratorAttribute.ConfiguratorAttributeID, configuratorAttribute.ConfiguratorAttributeValues);
                    }

                    // Value dictionary entries are checked one by one, regardless of whether the
                    // value list itself was packed above.
                    foreach (var configuratorAttributeValue in configuratorAttribute.ConfiguratorAttributeValues)
                    {
                        if (configuratorAttributeValue.CurrentDictionaryEntry != null)
                        {
                            if (!changedRecordsOnly || configuratorAttributeValue.CurrentDictionaryEntry.State() != ObjectState.Unchanged)
                            {
                                returnValue.AllConfiguratorAttributeValuesDictionaries.Add(configuratorAttributeValue.AttributeValueID, configuratorAttributeValue.CurrentDictionaryEntry);
                            }
                        }
                    }
                }
            }

            // Skip(1) drops the first item of the depth-first walk, the tree's root, so only real
            // groups are visited. Group dictionary entries are packed whenever present, without
            // looking at changedRecordsOnly.
            foreach (var configuratorAttributeGroup in configuratorItem.ConfiguratorAttributeGroups.Root.RootTreeItem.DepthFirstEnumerator.Skip(1))
            {
                if (configuratorAttributeGroup.CurrentDictionaryEntry != null)
                {
                    returnValue.AllConfiguratorAttributeGroupsDictionaries.Add(configuratorAttributeGroup.AttributeGroupID, configuratorAttributeGroup.CurrentDictionaryEntry);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// This overload for LogicConfiguratorItem returns null whatever arguments it gets.
        /// </summary>
        public static ConfiguratorItemInfos GetConfiguratorItemInfos(LogicConfiguratorItem configuratorItem, bool changedRecordsOnly = false)
        {
            return null;
        }

        /// <summary>
        /// assigns a packed <see cref="ConfiguratorItemInfos"/> object to the configurator item, all it's attributes and attribute groups
        /// </summary>
        /// <param name="configuratorItem">the target configurator item</param>
        /// <param name="configuratorItemInfos">the configurator item info object used to overwrite the configurator item attributes</param>
        public static void AssignConfiguratorItemInfosToConfiguratorItem(ConfiguratorItem configuratorItem, ConfiguratorItemInfos configuratorItemInfos)
        {
            // A null package leaves the item untouched.
            if (configuratorItemInfos == null)
            {
                return;
            }

            // The group tree is replaced first so that the later steps can find groups in the new
            // tree by ID. Dictionary entries are then restored onto its nodes.
            configuratorItem.ConfiguratorAttributeGroups = configuratorItemInfos.ConfiguratorAttributeGroups;

            // Groups whose ID has no entry in the map keep the dictionary entry they already
            // carry.
            foreach (var configuratorAttributeGroup in configuratorItem.ConfiguratorAttributeGroups.InDepth)
            {
                if (configuratorItemInfos.AllConfiguratorAttributeGroupsDictionaries.ContainsKey(configuratorAttributeGroup.AttributeGroupID))
                {
                    configuratorAttributeGroup.CurrentDictionaryEntry = configuratorItemInfos.AllConfiguratorAttributeGroupsDictionaries[configuratorAttributeGroup.AttributeGroupID];
                }
            }

            // The attribute collection is swapped for the packed one. In changed-only packages
            // this collection holds only the changed attributes.
            configuratorItem.ConfiguratorAttributes =  configuratorItemInfos.ConfiguratorAttributes;

            // Attributes are matched by ConfiguratorAttributeID; attributes with no entry keep
            // their current dictionary entry.
            foreach (var configuratorAttribute in configuratorItem.ConfiguratorAttributes)
            {
                if (configuratorItemInfos.AllConfiguratorAttributeDictionaries.ContainsKey(configuratorAttribute.ConfiguratorAttributeID))
                {
                    configuratorAttribute.CurrentDictionaryEntry = configuratorItemInfos.AllConfiguratorAttributeDictionaries[configuratorAttribute.ConfiguratorAttributeID];
                }
            }

            // A Hashtable copy of the value map gives untyped lookup, so the stored value is cast
            // back to ConfiguratorAttributeValues when it is assigned.
            var allConfiguratorAttributeValuesHashTable = new Hashtable(configuratorItemInfos.AllConfiguratorAttributeValues);

            foreach (var configuratorAttribute in configuratorItem.ConfiguratorAttributes)
            {
                if (allConfiguratorAttributeValuesHashTable.ContainsKey(configuratorAttribute.ConfiguratorAttributeID))
                {
                    // Only attributes whose ID is in the map get a new value list; the others keep
                    // the list they already have.
                    configuratorAttribute.ConfiguratorAttributeValues = (ConfiguratorAttributeValues)allConfiguratorAttributeValuesHashTable[configuratorAttribute.ConfiguratorAttributeID];
                }

                // Every value, whether newly assigned or kept, gets its ConfiguratorAttribute
                // back-reference set to its current owner. This loop needs a non-null value list
                // on every attribute.
                foreach (var configuratorAttributeValue in configuratorAttribute.ConfiguratorAttributeValues)
                {
                    configuratorAttributeValue.ConfiguratorAttribute = configuratorAttribute;

                    // Value dictionary entries are looked up by AttributeValueID, not by attribute
                    // ID.
                    if (configuratorItemInfos.AllConfiguratorAttributeValuesDictionaries.ContainsKey(configuratorAttributeValue.AttributeValueID))
                    {
                        configuratorAttributeValue.CurrentDictionaryEntry = configuratorItemInfos.AllConfiguratorAttributeValuesDictionaries[configuratorAttributeValue.AttributeValueID];
                    }
                }
            }

            // Attribute dictionary entries are looked up again through an untyped Hashtable copy
            // and cast back to ConfiguratorAttributeDictionaryEntry.
            var allConfiguratorAttributesHashTable = new Hashtable(configuratorItemInfos.AllConfiguratorAttributeDictionaries);
            foreach (var configuratorAttribute in configuratorItem.ConfiguratorAttributes)
            {
                if (allConfiguratorAttributesHashTable.ContainsKey(configuratorAttribute.ConfiguratorAttributeID))
                {
                    configuratorAttribute.CurrentDictionaryEntry = (ConfiguratorAttributeDictionaryEntry)allConfiguratorAttributesHashTable[configuratorAttribute.ConfiguratorAttributeID];
                }
            }

            // Group entries are likewise read through a Hashtable copy and cast to
            // ConfiguratorAttributeGroupDictionaryEntry.
            var allConfiguratorAttributeGroupsHashTable = new Hashtable(configuratorItemInfos.AllConfiguratorAttributeGroupsDictionaries);

            // As in packing, Skip(1) leaves out the tree's root item.
            foreach (var configuratorAttributeGroup in  configuratorItem.ConfiguratorAttributeGroups.Root.RootTreeItem.DepthFirstEnumerator.Skip(1))
            {
                if (allConfiguratorAttributeGroupsHashTable.ContainsKey(configuratorAttributeGroup.AttributeGroupID))
                {
                    configuratorAttributeGroup.CurrentDictionaryEntry = (ConfiguratorAttributeGroupDictionaryEntry)allConfiguratorAttributeGroupsHashTable[configuratorAttributeGroup.AttributeGroupID];
                }
            }

            // Last step: each attribute is linked to the group node in the new tree whose ID
            // equals its AttributeGroupID. This needs the tree swapped in first, because the links
            // must point into the new tree.
            foreach (var configuratorAttribute in configuratorItem.ConfiguratorAttributes)
            {
                // Local copy read by the FindInDepth predicate.
                var attribute = configuratorAttribute;
                configuratorAttribute.ConfiguratorAttributeGroup = configuratorItem.ConfiguratorAttributeGroups.FindInDepth(item => item.AttributeGroupID == attribute.AttributeGroupID);
            }
        }

        /// <summary>
        /// inserts the reqired translation in the descriptions of the configurator attribute group view
        /// </summary>
        /// <param name="guiDefinitions">the given configurator attribute group view</param>
        /// <param name="language">the target language</param>
        public static void FillGuiDefinitionLocalizedCaption(GUIDefinitions guiDefinitions, string language)
        {
            // A null view or an empty language changes nothing.
            if (guiDefinitions == null || string.IsNullOrEmpty(language))
            {
                return;
            }

            // Walks every tree item depth first, the root included; items with a null Value are
            // passed over through the null-conditional below.
            foreach (var guiTreeItem in guiDefinitions.Root.RootTreeItem.DepthFirstTreeItemEnumerator)
            {
                // Takes the first dictionary entry whose Language equals the requested one with
                // case-sensitive string equality, so a casing difference counts as a different
                // language.
                GuidefsDictionaryEntry guiDefinitionEntry = guiTreeItem.Value?.Dictionary.FirstOrDefault(dictItem=>dictItem.Language == language);

                // Items without a matching entry keep their current LocalizedCaption.
                if (guiDefinitionEntry != null)
                {
                    // The caption change is bracketed by BeginUpdate and EndUpdate on the
                    // definition, the same way SetDefaultValues brackets its property writes.
                    guiTreeItem.Value.BeginUpdate();
                    guiTreeItem.Value.LocalizedCaption = guiDefinitionEntry.Description;
                    guiTreeItem.Value.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Fills in missing layout properties on every GUI definition. Values that are already set
        /// are never overwritten.
        /// </summary>
        public static void FillGuiDefinitionDefaultsWhenEmpty(GUIDefinitions guiDefinitions)
        {
            // Writes each default only where the current property is null or empty. The property
            // list is copied to a local because AddValue takes it by ref and may hand back a new
            // instance; the result is then stored back into GUIProperties. The emptiness check
            // reads GUIProperties directly, which is correct while the keys within one dictionary
            // are distinct.
            void SetDefaultValues(GUIDefinition guiDefinition, Dictionary<string, object> defaultValues)
            {
                var guiProperties = guiDefinition.GUIProperties;

                guiDefinition.BeginUpdate();

                foreach (var keyValuePair in defaultValues)
                {
                    if (string.IsNullOrEmpty(PropertyListHelper.GetValue(guiDefinition.GUIProperties, keyValuePair.Key)))
                    {
                        PropertyListHelper.AddValue(ref guiProperties, keyValuePair.Key, keyValuePair.Value);
                    }
                }

                guiDefinition.GUIProperties = guiProperties;

                guiDefinition.EndUpdate();
            }

            // A null view or a null InDepth enumeration returns before any default set is built.
            if (guiDefinitions?.InDepth == null)
            {
                return;
            }

            // Label, font and tab-stop defaults, applied to every definition whatever its
            // ObjectType.
            var sharedAttributes = new Dictionary<string, object>()
                                   {
                                       {
                                           "LabelColor",
                                           GuiConfiguratorItemDefaultValues.GuiConfiguratorItemLabelColor
                                       },
                                       {
                                           "FontSize",
                                           GuiConfiguratorItemDefaultValues.GuiConfiguratorItemStandardFontSize
                                       },
                                       {
                                           "FontFamily",
                                           GuiConfiguratorItemDefaultValues.GuiConfiguratorItemStandardFont
                                       },
                                       {
                                           "IsTabStop",
                                           GuiConfiguratorItemDefaultValues.GuiConfiguratorItemIsTabStop
                                       }
                                   };

            // Defaults for "TEASEdit" definitions only: gaps, columns, label placement and size,
            // icon space, vertical alignment and decimal places.
            var editAttributes = new Dictionary<string, object>()
                                 {
                                     {
                                         "GapHorz",
                                         GuiConfiguratorItemDefaultValues.GuiConfiguratorEditItemGapHorz
                                     },
                                     {
                                         "GapVert",
                                         GuiConfiguratorItemDefaultValues.GuiConfiguratorEditItemGapVert
                                     },
                                     {
                                         "Columns",
                                         GuiConfiguratorItemDefaultValues.GuiConfiguratorEditItemColumns
                                     },
                                     {
                                         "LabelPosition",
                                         GuiConfiguratorItemDefaultValues.GuiConfiguratorEditItemLabelPosition
                                     },
                                     {
                                         "LabelWidth",
                                         GuiConfiguratorItemDefaultValues.GuiConfiguratorEditItemLabelWidth
                                     },
                                     {
                                         "IconSpace",
                                         GuiConfiguratorItemDefaultValues.GuiConfiguratorEditItemIconSpace
                                     },
                                     {
                                         "MickyMouseMode",
                                         GuiConfiguratorItemDefaultValues.GuiConfiguratorEditItemMickeyMouseMode
                                     },
                                     {
                                         "LabelVerticalAlignment",
                                         GuiConfiguratorItemDefaultValues.GuiConfiguratorEditItemLabelVerticalAlignment
                                     },
                                     {
                                         "DecimalPlaces",
                                         GuiConfiguratorItemDefaultValues.GuiConfiguratorEditItemDecimalPlaces
                                     }
                                 };

            // Defaults for the three container types handled in the switch below.
            var containerAttributes = new Dictionary<string, object>()
                                      {
                                          {
                                              "BackgroundColor",
                                              GuiConfiguratorItemDefaultValues.GuiConfiguratorContainerBackgroundColor
                                          },
                                          {
                                              "BackgroundTransparency",
                                              GuiConfiguratorItemDefaultValues.GuiConfiguratorContainerBackgroundTransparency
                                          }
                                      };

            // Defaults for "TImage" definitions. BackgroundColor here uses the image default, not
            // the container one; no definition gets both, because the switch picks one set.
            var imageAttributes = new Dictionary<string, object>()
                                  {
                                      {
                                          "Stretch",
                                          GuiConfiguratorItemDefaultValues.GuiConfiguratorImageStretch
                                      },
                                      {
                                          "BackgroundColor",
                                          GuiConfiguratorItemDefaultValues.GuiConfiguratorImageBackgroundColor
                                      },
                                      {
                                          "ImageSource",
                                          GuiConfiguratorItemDefaultValues.GuiConfiguratorImageSource
                                      },
                                      {
                                          "BorderColor",
                                          GuiConfiguratorItemDefaultValues.GuiConfiguratorImageBorderColor
                                      },
                                      {
                                          "BorderThickness",
                                          GuiConfiguratorItemDefaultValues.GuiConfiguratorImageBorderThickness
                                      },
                                      {
                                          "ImageVerticalAlignment",
                                          GuiConfiguratorItemDefaultValues.GuiConfiguratorImageVerticalAlignment
                                      },
                                      {
                                          "ImageHorizontalAlignment",
                                          GuiConfiguratorItemDefaultValues.GuiConfiguratorImageHorizontalAlignment
                                      }
                                  };

            // Shared defaults go first, then at most one type-specific set chosen by
            // case-sensitive ObjectType. Example: a "TPanel" that has FontSize set gets
            // LabelColor, FontFamily, IsTabStop, BackgroundColor and BackgroundTransparency filled
            // if empty and keeps its FontSize. Unlisted types get the shared set only.
            foreach (var guiDefinition in guiDefinitions.InDepth)
            {
                SetDefaultValues(guiDefinition, sharedAttributes);

                switch (guiDefinition.ObjectType)
                {
                    case "TEASEdit":
                        SetDefaultValues(guiDefinition, editAttributes);
                        break;
                    case "TTabSheet":
                    case "TPanel":
                    case "TGroupBox":
                        SetDefaultValues(guiDefinition, containerAttributes);
                        break;
                    case "TImage":
                        SetDefaultValues(guiDefinition, imageAttributes);
                        break;
                }
            }
        }

        /// <summary>
        /// Trims the version. Null or blank input becomes "00.00" for a lower bound or "99.99" for
        /// an upper bound, so an open end compares below or above any padded version. Example: "
        /// 01.05 " gives "01.05".
        /// </summary>
        public static string NormalizeConfiguratorVersion(string version, bool isValidFrom = true)
        {
            var normalizedVersion = version?.Trim();

            if (string.IsNullOrEmpty(normalizedVersion))
            {
                return isValidFrom ? "00.00" : "99.99";
            }

            return normalizedVersion;
        }

        /// <summary>
        /// Both sides are normalized as lower bounds, so null and blank each become "00.00". The
        /// comparison is ordinal by character, so versions must share a zero-padded width: "9.00"
        /// sorts after "10.00" because '9' &gt; '1'. Only the sign of the result carries meaning.
        /// </summary>
        public static int CompareConfiguratorVersions(string versionA, string versionB)
        {
            return string.CompareOrdinal(NormalizeConfiguratorVersion(versionA), NormalizeConfiguratorVersion(versionB));
        }

        /// <summary>
        /// Normalizes both bounds and, if the start lies after the end, resets the end to "99.99"
        /// while keeping the start. Example: ("02.00", "01.00") gives ("02.00", "99.99"); (null, "
        /// ") gives ("00.00", "99.99").
        /// </summary>
        public static (string validFrom, string validTo) EnsureConfiguratorValidityRange(string validFrom, string validTo)
        {
            var normalizedValidFrom = NormalizeConfiguratorVersion(validFrom, true);
            var normalizedValidTo = NormalizeConfiguratorVersion(validTo, false);

            if (CompareConfiguratorVersions(normalizedValidFrom, normalizedValidTo) > 0)
            {
                normalizedValidTo = "99.99";
            }

            return (normalizedValidFrom, normalizedValidTo);
        }

        /// <summary>
        /// True only when both bounds are non-blank. Used to skip other ranges that are open at
        /// either end before overlap checks.
        /// </summary>
        public static bool HasCompleteConfiguratorValidityRange(string validFrom, string validTo)
        {
            return !string.IsNullOrWhiteSpace(validFrom) && !string.IsNullOrWhiteSpace(validTo);
        }

        /// <summary>
        /// Closed ranges: they overlap when A starts at or before B ends and A ends at or after B
        /// starts. Example: A 01.00–02.00 and B 02.00–03.00 share the bound 02.00, so the result is
        /// true. Blank bounds widen a range to "00.00" or "99.99".
        /// </summary>
        public static bool DoConfiguratorValidityRangesOverlap(string validFromA, string validToA, string validFromB, string validToB)
        {
            var normalizedFromA = NormalizeConfiguratorVersion(validFromA, true);
            var normalizedToA = NormalizeConfiguratorVersion(validToA, false);
            var normalizedFromB = NormalizeConfiguratorVersion(validFromB, true);
            var normalizedToB = NormalizeConfiguratorVersion(validToB, false);

            return CompareConfiguratorVersions(normalizedFromA, normalizedToB) <= 0 &&
                   CompareConfiguratorVersions(normalizedToA, normalizedFromB) >= 0;
        }

        /// <summary>
        /// Returns the normalized range when no complete other range overlaps it. On the first
        /// overlap it stops and returns the arguments exactly as passed, without normalization. A
        /// null list of other ranges counts as no overlap.
        /// </summary>
        public static (string validFrom, string validTo) EnsureConfiguratorValidityRangeWithoutOverlap(string validFrom, string validTo, IEnumerable<(string validFrom, string validTo)> otherRanges)
        {
            var selectedRange = EnsureConfiguratorValidityRange(validFrom, validTo);

            if (otherRanges == null)
            {
                return selectedRange;
            }

            foreach (var otherRange in otherRanges)
            {
                // Other ranges with a blank bound are not checked for overlap.
                if (!HasCompleteConfiguratorValidityRange(otherRange.validFrom, otherRange.validTo))
                {
                    continue;
                }

                if (DoConfiguratorValidityRangesOverlap(selectedRange.validFrom, selectedRange.validTo, otherRange.validFrom, otherRange.validTo))
                {
                    return (validFrom, validTo);
                }
            }

            return selectedRange;
        }

        /// <summary>
        /// Normalizes the requested range, then checks that it still contains the active version.
        /// If it does not, the normalized stored range is returned instead. Example: requested
        /// 03.00–04.00 with active version 02.05 fails the check and yields the stored range; a
        /// blank activeVersion accepts the requested range.
        /// </summary>
        public static (string validFrom, string validTo) EnsureConfiguratorValidityRange(string validFrom, string validTo, string activeVersion, string storedValidFrom, string storedValidTo)
        {
            var selectedRange = EnsureConfiguratorValidityRange(validFrom, validTo);

            // The item must stay valid in the configurator version being edited; a range that
            // leaves that version out is not taken and the stored range stays.
            if (string.IsNullOrWhiteSpace(activeVersion) ||
                MatchToLimits(selectedRange.validFrom, selectedRange.validTo, NormalizeConfiguratorVersion(activeVersion)))
            {
                return selectedRange;
            }

            return EnsureConfiguratorValidityRange(storedValidFrom, storedValidTo);
        }

        /// <summary>
        /// Applies the active-version check first and the overlap check second. Because the chosen
        /// range is passed on as the raw arguments, an overlap here returns the range from the
        /// first step, already normalized.
        /// </summary>
        public static (string validFrom, string validTo) EnsureConfiguratorValidityRangeWithoutOverlap(string validFrom, string validTo, IEnumerable<(string validFrom, string validTo)> otherRanges, string activeVersion, string storedValidFrom, string storedValidTo)
        {
            var selectedRange = EnsureConfiguratorValidityRange(validFrom, validTo, activeVersion, storedValidFrom, storedValidTo);

            return EnsureConfiguratorValidityRangeWithoutOverlap(selectedRange.validFrom, selectedRange.validTo, otherRanges);
        }

        /// <summary>
        /// Inclusive ordinal bounds test: lowerLimit &lt;= compareValue &lt;= upperLimit. No
        /// normalization happens here, so callers pass already padded or normalized strings.
        /// string.Compare orders null before any string, so a null lower limit always passes the
        /// lower test.
        /// </summary>
        public static bool MatchToLimits(string lowerLimit, string upperLimit, string compareValue)
        {
            return string.Compare(lowerLimit, compareValue, StringComparison.Ordinal) <= 0 && string.Compare(upperLimit, compareValue, StringComparison.Ordinal) >= 0;
        }

        /// <summary>
        /// An empty or null limit on either side counts as unlimited and returns true. Otherwise
        /// the result is true when either end of the compared range lies inside the limits.
        /// Example: limits 01.00–02.00 and compared range 01.50–03.00 give true, because 01.50 lies
        /// inside.
        /// </summary>
        public static bool MatchToLimitsRange(string lowerLimit, string upperLimit, string compareLowerLimit, string compareUpperLimit)
        {
            if (string.IsNullOrEmpty(lowerLimit) || string.IsNullOrEmpty(upperLimit))
            {
                return true;
            }

            return MatchToLimits(lowerLimit, upperLimit, compareLowerLimit) || MatchToLimits(lowerLimit, upperLimit, compareUpperLimit);
        }

        /// <summary>
        /// Extension on the start date that compares calendar dates only, ignoring time of day. A
        /// null date to check matches, a null start or end leaves that side open, and both ends are
        /// inclusive. A start later on the same day as the checked date still passes.
        /// </summary>
        public static bool MatchToDateLimits(this DateTime? dateValidFrom, DateTime? dateValidTo, DateTime? dateToCheck)
        {
            if (dateToCheck == null)
            {
                return true;
            }

            if (dateValidFrom != null)
            {
                if (dateValidFrom.Value.Date > dateToCheck.Value.Date)
                {
                    return false;
                }
            }

            return dateValidTo == null || dateToCheck.Value.Date <= dateValidTo.Value.Date;
        }

        /// <summary>
        /// True when there are exactly two values forming one known yes/no word pair, in either
        /// order. Example: {"No", "Yes"} joins to "no|yes" and "yes|no", and the second matches.
        /// Values are not trimmed, so " yes" does not match, unlike IsKnownBooleanAttributeValue.
        /// </summary>
        public static bool IsBooleanAttributeValueRange(IEnumerable<string> rangeValues)
        {
            var values = rangeValues?.ToList();

            if (values == null || values.Count != 2)
            {
                return false;
            }

            var orderedValues = new[]
                                {
                                    string.Join("|", rangeValues).ToLower(),
                                    string.Join("|", rangeValues.Reverse()).ToLower()
                                };

            return orderedValues.Any(item => item.EqualsAny("ja|nein", "yes|no", "mit|ohne", "with|without", "true|false"));
        }

        /// <summary>
        /// Only string attributes can count as boolean; they qualify when their value texts form a
        /// known pair. Null or non-string attributes return false.
        /// </summary>
        public static bool IsBooleanAttribute(ConfiguratorAttribute configuratorAttribute)
        {
            if (configuratorAttribute?.IsStringAttribute == true)
            {
                return IsBooleanAttributeValueRange(configuratorAttribute.ConfiguratorAttributeValues.Select(item => item.AttributeValue));
            }

            return false;
        }

        /// <summary>
        /// True when the trimmed value is in either word set, ignoring case. Null or blank input
        /// returns false.
        /// </summary>
        public static bool IsKnownBooleanAttributeValue(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            return BooleanTrueAttributeValues.Contains(value.Trim()) || BooleanFalseAttributeValues.Contains(value.Trim());
        }

        /// <summary>
        /// Maps true words to "1" and false words to "0" after trimming, ignoring case. Example: "
        /// Ohne " gives "0" and true. Unknown or blank input returns false with numericValue left
        /// null.
        /// </summary>
        public static bool TryMapBooleanAttributeValueToNumeric(string value, out string numericValue)
        {
            numericValue = null;

            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            var normalizedValue = value.Trim();

            if (BooleanTrueAttributeValues.Contains(normalizedValue))
            {
                numericValue = "1";
                return true;
            }

            if (BooleanFalseAttributeValues.Contains(normalizedValue))
            {
                numericValue = "0";
                return true;
            }

            return false;
        }

        /// <summary>
        /// True for integer or real attributes. A null attribute fails both null-conditional checks
        /// and returns false.
        /// </summary>
        public static bool IsNumericAttribute(ConfiguratorAttribute configuratorAttribute)
        {
            return configuratorAttribute?.IsIntegerAttribute == true || configuratorAttribute?.IsRealAttribute == true;
        }

        /// <summary>
        /// Caps the result at 20 characters: names of 20 or more characters keep their first 19,
        /// then "_" is appended. Example: a 25-character name gives 19 characters plus "_";
        /// "Colour" gives "Colour_".
        /// </summary>
        public static string BuildAttributeNameForCopy(string sourceAttributeName)
        {
            if (sourceAttributeName.Length >= 20)
            {
                sourceAttributeName = sourceAttributeName.Substring(0, 19);
            }

            return sourceAttributeName + "_";
        }
    }
}
