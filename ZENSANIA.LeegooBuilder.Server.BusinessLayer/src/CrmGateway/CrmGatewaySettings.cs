/*
 * Keeps CRM gateway settings as XML, either in files or in the SYS_SETTINGS table under a key
 * built from the CRM system number. Export, ExportToFile and Save all go through WriteToXml. It
 * temporarily removes a leading EmptyValueConverter and, when per-user authentication is on,
 * blanks per-user login values before serializing, then restores both. Import, ImportFromFile and
 * Load go through ReadFromXml, which deserializes and refills nameless login properties from an
 * older XML layout. The private CrmSystem is set by Load, by Save from the first credential set,
 * or by the old-format import.
 */
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.SerializeHelper;
using ZENSANIA.SerializeHelper.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway;

[Serializable]
[Common.DataTransferObjects.IsScriptRelevant]
public class CrmGatewaySettings
{
    public List<CrmGatewayAssignedDataItem> AssignedDataItems { get; set; }

    public CrmDataValueConverters DataValueConverters { get; set; }

    public LoginCredentialsList LoginCredentials { get; set; }

    public CrmGatewayOptions Options { get; set; }

    public string StartId { get; set; }

    public string StartObjectClassName { get; set; }

    private CrmSystem CrmSystem { get; set; }

    public string Export()
    {
        // WriteToXml throws when serialization fails, so when it returns, xml holds the serialized
        // settings.
        WriteToXml(out string xml);

        return xml;
    }

    /// <summary>
    /// Export to an xml file
    /// </summary>
    public void ExportToFile(string fileName)
    {
        if (WriteToXml(out string xml))
        {
            File.WriteAllText(fileName, xml);
        }
    }

    public static CrmGatewaySettings Import(string settings)
    {
        return ReadFromXml(settings);
    }

    /// <summary>
    /// Import from an xml file
    /// </summary>
    public static CrmGatewaySettings ImportFromFile(string fileName)
    {
        // A missing file is not an error; it yields settings whose properties are all unset.
        if (File.Exists(fileName) == false)
        {
            return new CrmGatewaySettings();
        }

        return ReadFromXml(File.ReadAllText(fileName));
    }

    public static CrmGatewaySettings Load(CrmSystem crmSystem)
    {
        var xml = string.Empty;

        using (var ctx = new Entity())
        {
            // The lookup ignores case by uppercasing both sides, e.g. CrmSystem value 3 gives
            // "CrmGateway[3]", compared as "CRMGATEWAY[3]".
            var parameterName = GetSettingsParameterName(crmSystem).ToUpper();
            var serializedCredentials = ctx.SYS_SETTINGS.FirstOrDefault(item => item.PARAMETER.ToUpper() == parameterName)?.VALUE;

            // A missing row or a null VALUE becomes an empty string, which skips deserialization
            // and falls through to the fallback below.
            xml = serializedCredentials ?? "";
        }

        if (string.IsNullOrEmpty(xml) == false)
        {
            var settings = ReadFromXml(xml);

            // ReadFromXml can return null without throwing; in that case the fallback is used.
            if (settings is not null)
            {
                settings.CrmSystem = crmSystem;
                return settings;
            }
        }

        // The fallback carries only the CRM system; credentials, converters and options stay null.
        return new CrmGatewaySettings
        {
            CrmSystem = crmSystem
        };
    }

    public void Save()
    {
        // Serialization happens before the target system is known; a serializer failure throws
        // from WriteToXml, so nothing reaches the database.
        if (WriteToXml(out string xml) == false)
        {
            return;
        }

        // The target system comes from the first credential set; without credentials, or with
        // CrmSystem 0, nothing is written. An empty list counts as no credentials.
        CrmSystem = LoginCredentials?.FirstOrDefault()?.CrmSystem ?? 0;

        if (CrmSystem == 0)
        {
            return;
        }

        var parameterName = GetSettingsParameterName(CrmSystem);

        using (var ctx = new Entity())
        {
            // An existing row is matched case-insensitively. Otherwise a new row is added with a
            // fresh GUID id and the parameter name in its original case.
            var settingsItem = ctx.SYS_SETTINGS.FirstOrDefault(item => item.PARAMETER.ToUpper() == parameterName.ToUpper());

            if (settingsItem == null)
            {
                settingsItem = new SYS_SETTINGS
                {
                    SYS_SETTINGS_ID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid(),
                    PARAMETER = parameterName
                };

                ctx.SYS_SETTINGS.Add(settingsItem);
            }

            // The whole XML replaces any previous value for this CRM system.
            settingsItem.VALUE = xml;
            ctx.SaveChanges();
        }
    }

    private static string GetSettingsParameterName(CrmSystem crmSystem)
    {
        // nameof on the CrmGateway namespace gives "CrmGateway", followed by the numeric enum
        // value in brackets.
        return $"{nameof(CrmGateway)}[{(int)crmSystem}]";
    }

    /// <summary>
    /// Reads the first LoginCredentials element and takes CrmSystem from its enum name, ignoring
    /// case. Each child of CrmGatewayLoginProperties becomes a property; Disguised and
    /// IsPerUserSetting are true only for the text "True" in any case, and absent elements give
    /// null or false. Properties are appended only if the first credential set and its property
    /// list exist; otherwise they are dropped. Returns true when that list ends up with items.
    /// </summary>
    private static bool ImportSettingsFromOldFormat(string xml, CrmGatewaySettings settings)
    {
        var loadedDoc = XDocument.Parse(xml);
        var data = loadedDoc.Descendants("LoginCredentials").FirstOrDefault();
        var systemName = data?.Descendants("CrmSystem").FirstOrDefault()?.Value;

        if (Enum.TryParse(systemName, true, out CrmSystem crmSystem))
        {
            settings.CrmSystem = crmSystem;
        }

        data?.Descendants("CrmGatewayLoginProperties").Elements().ForEach(crmGatewayLoginPropertyNode =>
        {
            var name = crmGatewayLoginPropertyNode.Descendants("Name").FirstOrDefault()?.Value;
            var cryptedValue = crmGatewayLoginPropertyNode.Descendants("CryptedValue").FirstOrDefault()?.Value;
            var disguised = crmGatewayLoginPropertyNode.Descendants("Disguised").FirstOrDefault()?.Value.Equals(bool.TrueString, StringComparison.InvariantCultureIgnoreCase) ?? false;
            var isPerUserSetting = crmGatewayLoginPropertyNode.Descendants("IsPerUserSetting").FirstOrDefault()?.Value.Equals(bool.TrueString, StringComparison.InvariantCultureIgnoreCase) ?? false;
            var loginProperty = new CrmGatewayLoginProperty
            {
                Name = name,
                CryptedValue = cryptedValue,
                Disguised = disguised,
                IsPerUserSetting = isPerUserSetting
            };

            settings.LoginCredentials?.FirstOrDefault()?.CrmGatewayLoginProperties?.Items.Add(loginProperty);
        });

        return settings.LoginCredentials?.FirstOrDefault()?.CrmGatewayLoginProperties?.Items?.HasItems() == true;
    }

    /// <summary>
    /// Reads the settings from an xml string.
    /// </summary>
    /// <param name="xml">The serialized settings.</param>
    private static CrmGatewaySettings ReadFromXml(string xml)
    {
        CrmGatewaySettings settings;
        Deserializer deserializer = new Deserializer();
        SerializeHelperReturnParameter shrp;

        settings = deserializer.OpenFromXmlString<CrmGatewaySettings>(xml, out shrp);

        // Failure rethrows the serializer's own exception instead of returning null.
        if (shrp.Successful == false)
        {
            throw shrp.Exception;
        }

        if (settings != null)
        {
            // This is true only when the first credential set and its Items exist and no item has
            // a non-empty name, an empty list included. Any null in the chain makes the comparison
            // false. Example: two nameless items give a count of 0, so the old-format import
            // appends to that same list and the nameless entries remain.
            if (settings.LoginCredentials?.FirstOrDefault()?.CrmGatewayLoginProperties?.Items?.Count(item => string.IsNullOrEmpty(item?.Name) == false) == 0)
            {
                ImportSettingsFromOldFormat(xml, settings);
            }
        }

        return settings;
    }

    private bool WriteToXml(out string xml)
    {
        // Each tuple records a property with its original Value and CryptedValue, so they can be
        // restored after serializing.
        var orgUserSettingsValues = new List<Tuple<CrmGatewayLoginProperty, string, string>>();
        var tempDataValueConverter = default(ValueConverterBase);

        if (DataValueConverters?.Any() == true)
        {
            // Only a converter at index 0 of type EmptyValueConverter is taken out; it is kept out
            // of the XML and put back at index 0 afterwards.
            if (DataValueConverters?.First() is EmptyValueConverter)
            {
                tempDataValueConverter = DataValueConverters?.First();
                DataValueConverters?.RemoveAt(0);
            }
        }

        bool useOrgUserSettings = Options?.UsePerUserAuthentication == true;

        if (useOrgUserSettings)
        {
            // Per-user values are blanked in every credential set, so only shared login values
            // reach the stored XML.
            LoginCredentials?.ForEach(item => item.CrmGatewayLoginProperties?.Items.Where(x => x.IsPerUserSetting).ForEach(perUserSetting =>
            {
                orgUserSettingsValues.Add(Tuple.Create(perUserSetting, perUserSetting.Value, perUserSetting.CryptedValue));
                perUserSetting.Value = string.Empty;
                perUserSetting.CryptedValue = string.Empty;
            }));
        }

        Serializer serializer = new Serializer();
        SerializeHelperReturnParameter shrp = serializer.SerializeObjectToXml(this, out xml);

        if (shrp.Successful == false)
            throw shrp.Exception;

        if (useOrgUserSettings)
        {
            // Puts the original values back on the same property objects, so the in-memory
            // settings end up unchanged.
            orgUserSettingsValues.ForEach(item =>
            {
                item.Item1.Value = item.Item2;
                item.Item1.CryptedValue = item.Item3;
            });
        }

        // wieder einfuegen
        if (DataValueConverters is not null && tempDataValueConverter is not null)
        {
            DataValueConverters.Insert(0, tempDataValueConverter);
        }

        return shrp.Successful;
    }
}
