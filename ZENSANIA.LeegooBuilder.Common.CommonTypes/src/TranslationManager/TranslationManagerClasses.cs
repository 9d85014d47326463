/*
 * Data types for a translation manager: a parameter bundle for selecting elements to translate, a
 * row type pairing the source and target text data of one element, a selected-element record,
 * export parameters and helpers that build localized labels. FieldDescription and
 * TranslationManagerTextStatusClass get their strings from an ITranslator through fixed keys, so
 * the labels are in whatever language that translator returns. The data contracts mark members
 * with DataMember but give no Order, so the serializer falls back to its default member order.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.TranslationManager;


/// <summary>
/// Element selection settings passed as one object; the constructor copies all twelve arguments
/// unchanged and checks none of them.
/// </summary>
public class TranslationManagerElementParameterClass
{
    public Elements ListOfElements { get; set; }
    public string SourceLanguage { get; set; }
    public string TargetLanguage { get; set; }
    public int ElementTextType { get; set; }
    public string GroupCharacteristics { get; set; }
    public bool TranslationRelevant { get; set; }
    public bool CheckAllElements { get; set; }
    public int MaxRows { get; set; }
    public SysCodes SysCodes { get; set; }
    public bool FilterBadIndex { get; set; }
    /// <summary>
    /// Nullable, so callers may leave the target text status unset.
    /// </summary>
    public int? TargetTextStatusIndex { get; set; }
    public bool UntranslatedOnly { get; set; }

    public TranslationManagerElementParameterClass(Elements listOfElements, string sourceLanguage, string targetLanguage, int elementTextType, string groupCharacteristics, bool translationRelevant, bool checkAllElements, int maxRows, SysCodes sysCodes, bool filterBadIndex, int? targetTextStatusIndex, bool untranslatedOnly)
    {
        ListOfElements = listOfElements;
        SourceLanguage = sourceLanguage;
        TargetLanguage = targetLanguage;
        ElementTextType = elementTextType;
        GroupCharacteristics = groupCharacteristics;
        TranslationRelevant = translationRelevant;
        CheckAllElements = checkAllElements;
        MaxRows = maxRows;
        SysCodes = sysCodes;
        FilterBadIndex = filterBadIndex;
        TargetTextStatusIndex = targetTextStatusIndex;
        UntranslatedOnly = untranslatedOnly;
    }
}

/// <summary>
/// One row that holds an element's source text data beside its target text data; the Source and
/// Target property groups match each other field for field.
/// </summary>
[DataContract]
public class TranslationManagerElementsClass
{
    [DataMember]
    public System.Guid? InternalElementId { get; set; }
    [DataMember]
    public string? SourceElementId { get; set; }
    [DataMember]
    public System.Guid SourceElementDocumentId { get; set; }
    [DataMember]
    public string? SourceDescription { get; set; }
    [DataMember]
    public string? SourceLanguage { get; set; }
    [DataMember]
    public string? SourceCreator { get; set; }
    [DataMember]
    public System.DateTime? SourceCreateDate { get; set; }
    [DataMember]
    public string? SourceIndex { get; set; }
    [DataMember]
    public int? SourceStatus { get; set; }
    [DataMember]
    public string? SourceStatusString { get; set; }
    [DataMember]
    public int? SourceElementTextType { get; set; }
    [DataMember]
    public string? SourceElementTextTypeString { get; set; }
    [DataMember]
    public bool SourceCheckedOut { get; set; }
    [DataMember]
    public string? TargetElementId { get; set; }
    [DataMember]
    public System.Guid TargetElementDocumentId { get; set; }
    [DataMember]
    public string? TargetDescription { get; set; }
    [DataMember]
    public string? TargetLanguage { get; set; }
    [DataMember]
    public string? TargetCreator { get; set; }
    [DataMember]
    public System.DateTime? TargetCreateDate { get; set; }
    [DataMember]
    public string? TargetIndex { get; set; }
    [DataMember]
    public int? TargetStatus { get; set; }
    [DataMember]
    public string? TargetStatusString { get; set; }
    [DataMember]
    public int? TargetElementTextType { get; set; }
    [DataMember]
    public string? TargetElementTextTypeString { get; set; }
    [DataMember]
    public bool TargetCheckedOut { get; set; }
    [DataMember]
    public bool IsFreeItem { get; set; }
    [DataMember]
    public bool IsChangedDescription { get; set; }
}
/// <summary>
/// Record for one selected element; Description is a dictionary keyed by string, and nothing here
/// fixes its keys or the format of Bools.
/// </summary>
[DataContract]
public class SelectedTranslationManagerElementsClass
{
    [DataMember]
    public string ElementId { get; set; }
    [DataMember]
    public Dictionary<string, string> Description { get; set; }
    [DataMember]
    public string Bools { get; set; }
}
/// <summary>
/// Although marked as a data contract, it has no DataMember members, so a data contract serializer
/// writes none of its properties.
/// </summary>
[DataContract]
public class FieldDescription
{
	public ITranslator Translator { get; set; }
    public FieldDescription(ITranslator translator)
    {
        Translator = translator;
    }

    /// <summary>
    /// Each getter calls Translate with a fixed key every time it is read, and nothing is cached;
    /// if Translator is null, any of these reads throws a NullReferenceException.
    /// </summary>
    public string TranslatorName => Translator.Translate("TranslatorName");
    public string ExecutionDate => Translator.Translate("ExecutionDate");
    public string ElementID => Translator.Translate("ElementID");
    public string TextElementType => Translator.Translate("TextElementType");
    public string PosID => Translator.Translate("PosID");
    public string BasicLanguagePart => Translator.Translate("BasicLanguagePart");
    public string LanguageFlag => Translator.Translate("LanguageFlag");
    public string IsIndex => Translator.Translate("IsIndex");
    public string Description => Translator.Translate("Description");
    public string Longtext => Translator.Translate("Longtext");
    public string TargetLanguagePart => Translator.Translate("TargetLanguagePart");
    public string Concept => Translator.Translate("Concept");
}

/// <summary>
/// Plain public fields without serialization attributes; TranslatedFieldDescription can hold the
/// translated column labels next to the raw export settings.
/// </summary>
public class TranslationManagerExportParameterClass
{
	public FieldDescription TranslatedFieldDescription;
	public string SourceLanguage;
	public string TargetLanguage;
	public SysCodes SysCodes;
	public string Translator;
	public string ExecutionDate;
}

/// <summary>
/// All members are private, yet DataMember lets a data contract serializer read and write them, so
/// their values travel only through serialization.
/// </summary>
[DataContract]
public class TranslationManagerParameterClass
{
    [DataMember]
    private string Translator { get; set; }
    [DataMember]
    private string ElementID { get; set; }
    [DataMember]
    private string TextElementType { get; set; }
    [DataMember]
    private string InternalElementID { get; set; }
    [DataMember]
    private string SourceLanguage { get; set; }
    [DataMember]
    private string SourceIndex { get; set; }
    [DataMember]
    private string SourceDescription { get; set; }
    [DataMember]
    private string Tabulators { get; set; }
    /// <summary>
    /// The long texts are carried as raw bytes, while every other member of this class is a string.
    /// </summary>
    [DataMember]
    private byte[] SourceLongtext { get; set; }
    [DataMember]
    private string TargetLanguage { get; set; }
    [DataMember]
    private string TargetIndex { get; set; }
    [DataMember]
    private string TargetDescription { get; set; }
    [DataMember]
    private byte[] TargetLongtext { get; set; }
    [DataMember]
    private string QueryConditions { get; set; }
}


/// <summary>
/// Builds lists of status labels through the given translator; a new list is created on each call,
/// so callers may change the list they get back.
/// </summary>
public static class TranslationManagerTextStatusClass
{
    public static List<string> FillElementLongText_TextStatus(ITranslator Translator)
    {
        // The order is fixed: index 0 is an empty string, followed by CheckedBy at 1, Correction
        // at 2, Concept at 3, TextStatusCheck at 4 and Release at 5, six entries in all.
        var text_Status = new List<string>
            {
                string.Empty,
                Translator.Translate("CheckedBy"),
                Translator.Translate("Correction"),
                Translator.Translate("Concept"),
                Translator.Translate("TextStatusCheck"),
                Translator.Translate("Release")
            };
        return text_Status;
    }

    public static List<string> FillComponentLongText_TextStatus(ITranslator Translator)
    {
        // Only two entries, with Concept at index 0 and CheckedBy at 1, which is not the order
        // used in the element list, where CheckedBy is at 1 and Concept at 3.
        var text_Status = new List<string>
            {
                Translator.Translate("Concept"),
                Translator.Translate("CheckedBy")
            };
        return text_Status;

    }
}
