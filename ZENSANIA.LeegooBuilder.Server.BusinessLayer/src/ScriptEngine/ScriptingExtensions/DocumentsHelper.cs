/*
 * Helper for document scripts that fetches a component's plain-text longtext from the document
 * generator service and builds a configuration item's description in a given language.
 * GetConfigurationItemDescription takes the description from the item's dictionary, falls back to
 * its element's dictionary, can cut it at "//", and then passes it to
 * SubstituteDescriptionInLanguage. That method replaces the first `<|...|>` tag with an attribute
 * value and calls itself until no tag pair is left. Tag values come from inherited attributes or,
 * failing that, from the item's local attributes. Dictionaries and attributes that get loaded are
 * stored on the passed items, so callers' objects are changed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ExpressionEvaluation;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine.ScriptingExtensions.Parameters;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using GetLongtextParameter = ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine.ScriptingExtensions.Parameters.GetLongtextParameter;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine.ScriptingExtensions;

/// <summary>
/// Class with miscellaneous documents methods and properties for document replacement scripts.
/// </summary>
[IsScriptRelevant]
public class DocumentsHelper(ScriptContext context, CustomScriptArgs args) 
    : HelperBase(context, args)
{
    /// <inheritdoc />
	public DocumentsHelper(ScriptContext context) : this(context, null) { }
    
    /// <summary>
    /// Get the longtext of a document with given options.
    /// </summary>
    /// <param name="parameter"><see cref="GetLongtextParameter"/> object to use.</param>
    /// <param name="longtext"></param>
    /// <returns><see cref="OperationResult"/>.</returns>
    public OperationResult GetLongtext(GetLongtextParameter parameter, out string longtext)
    {
        // Assigned before the try so the out value is an empty string on every failure path.
        longtext = "";
        
        try
        {
            string configurationItem = string.Empty;
            string processStepInternalElementIdOrTextReferenceName = string.Empty;
            string attachment = string.Empty;
            var dummyIdentifier = Guid.Empty;
            var textElementType = parameter.TextElementType;
            var showChildrensSiblings = false;
            DocumentType documentType = DocumentType.Longtext;
            Common.CommonTypes.DocumentFormat documentFormat = Common.CommonTypes.DocumentFormat.Txt;
        
            // Only the component ID, language and text element type come from the parameter; the
            // rest is fixed: a Longtext document in Txt format, empty strings, an empty Guid and
            // no siblings.
            GetDocumentParameters getDocumentParameter = new(parameter.ConfigurationItem.ComponentID, configurationItem, documentType, documentFormat, processStepInternalElementIdOrTextReferenceName, attachment, parameter.Language, dummyIdentifier, textElementType, showChildrensSiblings);
            var documentResponse = Context.DocumentGeneratorService.GetDocument(getDocumentParameter);

            // A null response or empty data gives an empty string; otherwise the bytes are decoded
            // with Encoding.Default.
            longtext = documentResponse?.DocumentData?.Length > 0 ? System.Text.Encoding.Default.GetString(documentResponse.DocumentData) : string.Empty;
        
            return new OperationResult();
        }
        catch (Exception ex)
        {
            // Exceptions become a failed OperationResult instead of propagating, and longtext
            // keeps its empty value.
            return new OperationResult(ex);
        }
    }

    /// <summary>
    /// Retrieves a description for a <see cref="ConfigurationItem"/> with respect to the given <see cref="SubstitutionSettings"/>.
    /// </summary>
    /// <param name="settings"><see cref="SubstitutionSettings"/>.</param>
    /// <param name="item">Configuration item that has the attribute to be substituted.</param>
    /// <returns></returns>
    public string GetConfigurationItemDescription(SubstitutionSettings settings, ConfigurationItem item)
    {
        var description = "";

        // The configuration dictionary is loaded only when missing or empty, and the result is
        // stored on the item.
        if (item.Dictionary == null || !item.Dictionary.Any())

            item.Dictionary = Context.ConfigurationService.LoadDictionary(item.ComponentID);

        if (item.Dictionary != null)
        {
            var dictionaryEntry = item.Dictionary.FirstOrDefault(x => x.Language == settings.Language);

            if (dictionaryEntry != null)
                description = dictionaryEntry.Description;
        }

        // The element dictionary is reloaded on every call, replacing whatever the element held.
        if (item.Element != null)
            item.Element.Dictionary = Context.ElementsService.LoadDictionary(item.Element.InternalElementID);

        // The element's text is used only when the item's own dictionary gave no description for
        // the language.
        if (description == "" && item.Element?.Dictionary != null)
        {
            var dictionaryEntry = item.Element.Dictionary.FirstOrDefault(x => x.Language == settings.Language);

            if (dictionaryEntry != null)
                description = dictionaryEntry.Description;
        }

        // Empty descriptions return here and skip the comment cut and tag substitution.
        if (description == "")
            return description;

        // Everything from the first "//" is dropped, so "Pump 50 // note" becomes "Pump 50 " with
        // its trailing space kept.
        if (settings.RemoveComments && description.Contains("//"))
            description = description[..description.IndexOf("//", StringComparison.InvariantCulture)];

        description = SubstituteDescriptionInLanguage(item, description, settings.Language, settings.Culture);

        return description;
    }
    
    #region Nested Helpers

    /// <summary>
    /// Substitutes the description into the given language with optional culture self expression.
    /// </summary>
    /// <param name="configurationItem">Configuration item that is to be substituted.</param>
    /// <param name="description">Description to be taken.</param>
    /// <param name="language">Language to be used.</param>
    /// <param name="culture">Self expression used with the `0.########` format. Accepts null.</param>
    /// <returns></returns>
    private string SubstituteDescriptionInLanguage(ConfigurationItem configurationItem, string description, string language, CultureInfo culture)
    {
        // Both markers must be present; only the first "<|" and the first "|>" are handled in this
        // call.
        if (!description.Contains("<|") || !description.Contains("|>"))
            return description;

        // Start before the tag <|
        string preSubstring = description[..description.IndexOf("<|", StringComparison.InvariantCulture)];

        // Inside the tag: opening <| and closing |>
        var tagStart = description.IndexOf("<|", StringComparison.InvariantCulture);
        var tagEnd = description.IndexOf("|>", StringComparison.InvariantCulture);

        // For "Length <|Pipe.Len.X|> mm" the tag is "Pipe.Len.X", the prefix "Length " and the
        // suffix " mm".
        var attributeTag = description.Substring(tagStart + 2, tagEnd - (tagStart + 2));
        
        // Start after the ending tag |>
        var postString = description.Substring(tagEnd + 2);;

        var configuratorName = string.Empty;
        var attributeName = string.Empty;

        var attribute = attributeTag.Split('.').ToList();
        // With two segments the first is the attribute name; with three or four the first is the
        // configurator name and the second the attribute name. Any other count leaves both empty,
        // so "Pipe.Len.X" gives configurator "Pipe" and attribute "Len".
        if (attribute.Count.EqualsAny([2,3,4]))
        {
            if (attribute.Count() == 2)
            {
                attributeName = attribute[0];
            }
            else
            {
                configuratorName = attribute[0];
                attributeName = attribute[1];
            }
        }

        ConfigurationItem selectedConfiguratorItem = null;

        if (!string.IsNullOrEmpty(configuratorName))
        {
            var configuratorVersionIDs = ConfiguratorVersionIDsByConfiguratorName(configuratorName);

            // Picks the first item in the configuration tree whose configurator version belongs to
            // the named configurator; it stays null when ScriptArgs or the configuration is
            // missing.
            if (configuratorVersionIDs.Count > 0)

                selectedConfiguratorItem = ScriptArgs?.Configuration?.InDepth.FirstOrDefault(item => item.HasConfigurator && configuratorVersionIDs.Contains(item.ConfiguratorVersionID));
        }
        
        // Without a matching configurator item, inheritance is resolved from the item being
        // described.
        var attributeInheritance = selectedConfiguratorItem != null
            ? new AttributeInheritance(Context.IdentityService, selectedConfiguratorItem)
            : new AttributeInheritance(Context.IdentityService, configurationItem);

        // The whole tag text, not just the attribute name, is passed to the inheritance lookup.
        if (attributeInheritance.FindInheritedValue(attributeTag, out string value, false, language, out GlobalAttributeOutParameter globalAttribute))
        {
            // For data type "R" the value is converted to local format and parsed as a double with
            // the current culture; an empty value counts as 0.
            if (globalAttribute.DataType == "R")
            {
                double doubleValue = 0;

                value = ExpressionSubstituter.ConvertToLocalFormat(value);

                if (value is {Length: > 0})
                {
                    doubleValue = Convert.ToDouble(value);
                }

                // Only with a culture is the number reformatted, with up to eight decimals: 2.50
                // becomes "2.5", and 0 uses the "#" pattern, which gives an empty string.
                if (culture != null)

                    value = doubleValue.ToString(doubleValue != 0 ? "0.########" : "#.########", culture);
            }

            description = preSubstring + value + postString;
        }
        else
        {
            // When inheritance finds nothing, local attributes are loaded onto the item if absent,
            // and each one missing its definition gets it loaded by its ID.
            if (configurationItem.LocalAttributes == null)
                DataRepository.Repository<ILocalAttributesRepository>(Context.IdentityService.ToCoreStartupInfo()).LoadLocalAttributesToConfigurationitem(configurationItem);

            if (configurationItem.LocalAttributes != null)
            {
                foreach (var localAttribute in configurationItem.LocalAttributes)
                {
                    if (localAttribute.AttributeDefinitionItem == null)
                        localAttribute.AttributeDefinitionItem = DataRepository.Repository<IAttributeDefinitionsRepository>(Context.IdentityService.ToCoreStartupInfo()).LoadByPrimaryKey(localAttribute.LocalAttributeID.Value);
                }
            }

            // Local attributes are matched by attribute name only; with no match the tag is simply
            // removed.
            var local = configurationItem.LocalAttributes?.FirstOrDefault(x => x.AttributeDefinitionItem.AttributeName == attributeName);

            if (local != null)
                description = preSubstring + local.AttributeValue + postString;
            else
                description = preSubstring + postString;
        }

        // Trailing whitespace is trimmed after each substitution.
        description = description.TrimEnd();

        // Remaining tags are resolved left to right, each recursive call replacing the next first
        // tag.
        while (description.Contains("<|") && description.Contains("|>"))
        {
            description = SubstituteDescriptionInLanguage(configurationItem, description, language, culture);
        }

        return description;
    }

    /// <summary>
    /// Returns all version IDs of the configurator with the given name, or an empty list when no
    /// configurator has that name.
    /// </summary>
    private List<Guid?> ConfiguratorVersionIDsByConfiguratorName(string configuratorName)
    {
        var configuratorVersionIDs = new List<Guid?>();

        IConfiguratorRepository acr = DataRepository.Repository<IConfiguratorRepository>(Context.IdentityService.ToCoreStartupInfo());

        var aci = acr.Load(configuratorName);

        if (aci != null)
            configuratorVersionIDs = acr.LoadAllConfiguratorVersionGuids(aci.ConfiguratorID);

        return configuratorVersionIDs;
    }

    #endregion
}
