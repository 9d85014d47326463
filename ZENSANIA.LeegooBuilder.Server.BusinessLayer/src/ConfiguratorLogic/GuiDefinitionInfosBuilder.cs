/*
 * Turns a GUI definition tree into a matching tree of GuiDefinitionInfo objects and gives each
 * node a VisibilityStatus from the current logic attribute state. GetGuiDefinitionInfos first
 * copies the tree through BuildGuiDefinitionInfos, then CheckItemsVisibility walks it bottom-up,
 * so each parent sees its children's final statuses. Per node the status is refined in a fixed
 * order: children, static flag, image rules, edit attribute, linked attribute, then tab-sheet and
 * container demotion, with later steps overwriting earlier ones unless HideAlways was reached.
 */
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
    public class GuiDefinitionInfosBuilder
    {
        /// <summary>
        /// May be null, in which case GetGuiDefinitionInfos returns an empty list.
        /// </summary>
        private GUIDefinitions GuiDefinitions { get; }

        /// <summary>
        /// FindByName is called on this without a null check whenever an image, edit or linked item
        /// is processed.
        /// </summary>
        private LogicAttributes LogicAttributes { get; }

        public GuiDefinitionInfosBuilder(GUIDefinitions guiDefinitions, LogicAttributes logicAttributes)
        {
            GuiDefinitions = guiDefinitions;
            this.LogicAttributes = logicAttributes;
        }

        public IEnumerable<GuiDefinitionInfo> GetGuiDefinitionInfos()
        {
            if (GuiDefinitions is null)
            {
                return new List<GuiDefinitionInfo>();
            }
            // The root item itself is skipped; only its children become top-level infos, and the
            // cast to TreeStructure<GUIDefinition> must succeed.
            List<GuiDefinitionInfo> guiDefinitionInfos = BuildGuiDefinitionInfos(((TreeStructure<GUIDefinition>)GuiDefinitions).Root.RootTreeItem.Children);
            // Visibility runs only after the whole tree exists, because a parent's status depends
            // on its children.
            CheckItemsVisibility(guiDefinitionInfos);

            return guiDefinitionInfos;
        }

        private void CheckItemsVisibility(List<GuiDefinitionInfo> guiDefinitionInfos)
        {

            foreach (GuiDefinitionInfo guiDefinitionInfo in guiDefinitionInfos)
            {
                // Each node starts at Hide, so a node that no rule applies to stays hidden.
                guiDefinitionInfo.VisibilityStatus = VisibilityStatus.Hide;

                // Check item's subitems recursively when one or several subitems exists
                if (guiDefinitionInfo.Children != null)
                {
                    // Children are resolved first so the Max below reads their final statuses.
                    CheckItemsVisibility(guiDefinitionInfo.Children);
                    // The parent takes the child status with the highest enum value;
                    // BuildGuiDefinitionInfos never assigns an empty child list, so Max has at
                    // least one element here.
                    guiDefinitionInfo.VisibilityStatus = guiDefinitionInfo.Children.Max(item => item.VisibilityStatus);
                }

                // A HideAlways taken from a child is final; no later rule may lift it.
                if (guiDefinitionInfo.VisibilityStatus == VisibilityStatus.HideAlways) continue;

                // Static items become Visible, though the image, edit, linked-attribute and
                // container steps can still override this.
                if (guiDefinitionInfo.IsStatic)
                {
                    guiDefinitionInfo.VisibilityStatus = VisibilityStatus.Visible;
                }

                // For a TImage item with a known attribute this replaces the status so far with
                // Visible or Hide.
                SetImageByAttributeVisibility(guiDefinitionInfo);

                if (guiDefinitionInfo.IsEdit)
                {
                    string attributeName = guiDefinitionInfo.AttributeName;
                    if (!string.IsNullOrEmpty(attributeName))
                    {
                        // An edit item is hidden unless its attribute is found and relevant;
                        // relevant but invalid hides it permanently, and relevant, valid but not
                        // visible leaves it at Hide.
                        guiDefinitionInfo.VisibilityStatus = VisibilityStatus.Hide;
                        LogicAttribute logicAttribute = LogicAttributes.FindByName(attributeName, false);
                        if (logicAttribute?.IsRelevant == true)
                        {
                            if (!logicAttribute.IsValid)
                            {
                                guiDefinitionInfo.VisibilityStatus = VisibilityStatus.HideAlways;
                            }
                            else if (logicAttribute.IsVisible)
                            {
                                guiDefinitionInfo.VisibilityStatus = VisibilityStatus.VisibleByAttribute;
                            }
                        }
                    }
                }

                // Checked again because the edit step may have just set HideAlways.
                if (guiDefinitionInfo.VisibilityStatus == VisibilityStatus.HideAlways) continue;
                SetLinkedAttributeVisibility(guiDefinitionInfo);

                // Tab sheets and containers never keep plain Visible, even when it came from their
                // children or the static flag; other statuses such as VisibleByAttribute are kept.
                if (guiDefinitionInfo.IsTabSheet || guiDefinitionInfo.IsContainer)
                {
                    if (guiDefinitionInfo.VisibilityStatus == VisibilityStatus.Visible)
                    {
                        guiDefinitionInfo.VisibilityStatus = VisibilityStatus.Hide;
                    }
                }
            }
        }

        private void SetImageByAttributeVisibility(GuiDefinitionInfo guiDefinitionInfo)
        {
            // Non-image items keep their status untouched.
            if (guiDefinitionInfo.ObjectType != "TImage")
            {
                return;
            }
            LogicAttribute imageSourceLogicAttribute = string.IsNullOrEmpty(guiDefinitionInfo.AttributeName) ? null :
                LogicAttributes.FindByName(guiDefinitionInfo.AttributeName, false);

            LogicAttribute linkedLogicAttribute = string.IsNullOrEmpty(guiDefinitionInfo.LinkedAttributeName) ? null :
                    LogicAttributes.FindByName(guiDefinitionInfo.LinkedAttributeName, false);

            // With neither attribute found the image keeps its earlier status, for example Visible
            // from the static flag.
            if (imageSourceLogicAttribute == null && linkedLogicAttribute == null)
            {
                return;
            }
            bool isVisible = true;
            if (imageSourceLogicAttribute != null)
            {
                isVisible = imageSourceLogicAttribute.IsRelevant;

                // Looks for the value entry matching the attribute's current value to see whether
                // it carries its own image.
                SimpleConfiguratorAttributeValue selectedHelperAttributeValue =
                    imageSourceLogicAttribute.ConfiguratorAttribute.ConfiguratorAttributeValues.FirstOrDefault(item =>
                        item.AttributeValue == imageSourceLogicAttribute.AttributeValue);

                // Hidden only when neither the selected value nor the attribute itself has an
                // ImageID; either one keeps the image.
                if (selectedHelperAttributeValue == null || !selectedHelperAttributeValue.ImageID.HasValue)
                {
                    if (!imageSourceLogicAttribute.ConfiguratorAttribute.ImageID.HasValue)
                    {
                        isVisible = false;
                    }
                }
            }

            if (linkedLogicAttribute != null)
            {
                // For a boolean range the image shows only while the linked attribute holds the
                // first range item's value; other ranges leave isVisible unchanged.
                if (ConfiguratorHelper.IsBooleanAttributeValueRange(linkedLogicAttribute.RangeItems.Select(item => item.AttributeValue)))
                {
                    isVisible = isVisible && linkedLogicAttribute.AttributeValue == linkedLogicAttribute.RangeItems.FirstOrDefault()?.AttributeValue;
                }
            }

            guiDefinitionInfo.VisibilityStatus = isVisible ? VisibilityStatus.Visible : VisibilityStatus.Hide;
        }

        private List<GuiDefinitionInfo> BuildGuiDefinitionInfos(
            IEnumerable<TreeStructureItem<GUIDefinition>> guiDefinitionTreeItems)
        {
            // Depth-first copy that keeps sibling order; an empty child list is never assigned, so
            // leaves keep whatever Children the constructor gives them.
            List<GuiDefinitionInfo> guiDefinitionInfos = new List<GuiDefinitionInfo>();
            foreach (var guiDefinitionTreeItem in guiDefinitionTreeItems)
            {
                GuiDefinitionInfo guiDefinitionInfo = new GuiDefinitionInfo(guiDefinitionTreeItem.Value);

                List<GuiDefinitionInfo> childGuiDefinitionInfos = BuildGuiDefinitionInfos(guiDefinitionTreeItem.Children);
                if (childGuiDefinitionInfos != null && childGuiDefinitionInfos.Any())
                {
                    guiDefinitionInfo.Children = childGuiDefinitionInfos;
                }

                guiDefinitionInfos.Add(guiDefinitionInfo);
            }
            return guiDefinitionInfos;
        }

        private void SetLinkedAttributeVisibility(GuiDefinitionInfo guiDefinitionInfo)
        {
            string linkedAttributeName =
                guiDefinitionInfo.LinkedAttributeName;
            // Items without a linked attribute keep their status.
            if (string.IsNullOrEmpty(linkedAttributeName)) return;

            LogicAttribute linkedAttribute =
                LogicAttributes.FindByName(linkedAttributeName, false);
            // The first configured value of the linked attribute acts as its default; null when
            // the attribute, its value list or the first entry is missing.
            string defaultAttributeValue = linkedAttribute?.ConfiguratorAttribute?.ConfiguratorAttributeValues?.FirstOrDefault()?.AttributeValue;
            // Without a default the status set so far is left alone.
            if (defaultAttributeValue != null && linkedAttribute != null)
            {
                // Shown only while the linked attribute still holds that first value; any other
                // value hides it, overriding the image and edit steps.
                if (defaultAttributeValue == linkedAttribute.AttributeValue)
                {
                    guiDefinitionInfo.VisibilityStatus = VisibilityStatus.VisibleByLinkedAttribute;
                }
                else
                {
                    guiDefinitionInfo.VisibilityStatus = VisibilityStatus.Hide;
                }
            }
        }
    }
}
