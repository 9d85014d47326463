/*
 * Gathers the many inputs of one repetition-area run into a single object through a primary
 * constructor. Most values are read-only. The language setting, page counters and once-per-element
 * dictionary can be set. The dictionaries keep the caller's instances, so changes made through
 * them are visible to the caller. The int counter and the time span are copies.
 */
using System.Collections.Generic;
using System;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using TXTextControl;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;

/// <summary>
/// textControlTimeSpan is passed by ref but only read once. TimeSpan is a struct, so
/// newTimeSpanList holds its value at construction and later changes on either side are not shared.
/// </summary>
public class ExcecuteRepetitionAreaParameterClass(
    IClientCommunicationService client,
    ServerTextControl tx,
    Proposal proposal,
    ConfigurationItem entryPointConfigItem,
    DocumentSetTreeListHelperClass templateSetItem,
    string repititionAreaDescription,
    HeaderFooter headerFooter,
    string sFormatString,
    bool bPricePostFix,
    string firstLanguage,
    string secondLanguage,
    SysCodes sysCodes,
    Dictionary<string, byte[]> repetitionAreaList,
    string cultureProfile,
    DocumentConfigurationDictionariesList documentConfigurationDictionariesList,
    int n,
    int repetitionAreasCount,
    Dictionary<string, int> newPageCounterWithCallSign,
    int newPageCounter,
    ref TimeSpan textControlTimeSpan,
    Enum systemOfUnitsImperialOrMetric,
    Dictionary<string, int> eachElementOnce)
{
    public IClientCommunicationService client { get; } = client;
    public Proposal proposal { get; } = proposal;
    public ConfigurationItem entryPointConfigItem { get; } = entryPointConfigItem;
    public DocumentSetTreeListHelperClass templateSetItem { get; } = templateSetItem;
    public ServerTextControl tx { get; } = tx;
    public string repititionAreaDescription { get; } = repititionAreaDescription;
    public HeaderFooter headerFooter { get; } = headerFooter;
    public string sFormatString { get; } = sFormatString;
    public bool bPricePostFix { get; } = bPricePostFix;

    /// <summary>
    /// Combines the first language, second language and culture profile into one LangSetting, built
    /// once at construction. It can be replaced as a whole later.
    /// </summary>
    public LangSetting Lanugages
    {
        get;
        set;
    } = new()
    {
        First = firstLanguage, Second = secondLanguage,
        Profile = cultureProfile
    };

    public SysCodes sysCodes { get; } = sysCodes;
    public Dictionary<string, byte[]> repetitionAreaList { get; } = repetitionAreaList;
    public Enum systemOfUnitsImperialOrMetric { get; } = systemOfUnitsImperialOrMetric;

    public DocumentConfigurationDictionariesList
        documentConfigurationDictionariesList { get; } = documentConfigurationDictionariesList;

    /// <summary>
    /// N and num hold the same run index as a number and as text. num is formatted once at
    /// construction.
    /// </summary>
    public int N { get; } = n;

    public int RepetitionAreasCount { get; } = repetitionAreasCount;
    public string num { get; } = n.ToString();

    /// <summary>
    /// This holds the caller's dictionary itself, not a copy, so page counts recorded through it
    /// reach the caller's other runs.
    /// </summary>
    public Dictionary<string, int>
        newPageCounterWithCallSign { get; set; } = newPageCounterWithCallSign;

    /// <summary>
    /// This is a copy of the caller's counter. Changes here stay on this object unless the caller
    /// reads them back.
    /// </summary>
    public int newPageCounter { get; set; } = newPageCounter;
    public TimeSpan newTimeSpanList { get; } = textControlTimeSpan;
    /// <summary>
    /// Like the call-sign dictionary, this is the caller's own instance, so entries added during a
    /// run stay visible to the caller.
    /// </summary>
    public Dictionary<string, int> eachElementOnce { get; set; } = eachElementOnce;

    /// <summary>
    /// Recomputed on every access from the description and index. For example, "Positions" with n 3
    /// gives "Positions_3".
    /// </summary>
    public string WhbName => repititionAreaDescription + "_" + num;
}
