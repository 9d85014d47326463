/*
 * Holds per-user credentials for external systems and stores them as XML encrypted with Cryptor
 * under a class-level key. Write serializes, prefixes a new GUID string and encrypts. Read
 * decrypts, strips the 36-character prefix and deserializes. Read returns an empty instance when
 * decryption gives nothing or deserialization fails, while Write throws on a serialization
 * failure. The list types give the shape: ExternalSystems holds ExternalSystem entries, each with
 * a type and ExternalCredentials made of name/value pairs.
 */
using ZENSANIA.Cryptor;
using ZENSANIA.SerializeHelper;
using ZENSANIA.SerializeHelper.Model;
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway;

[Serializable]
public class UserSpecificExternalCredentials
{
    private static string _pw = "{CREDENTIALS-ENCRYPTION-KEY-PLACEHOLDER}";

    /// <summary>
    /// A new instance starts with an empty system list rather than null.
    /// </summary>
    public UserSpecificExternalCredentials()
    {
        ExternalSystems = new();
    }

    public ExternalSystems ExternalSystems { get; set; }

    public static UserSpecificExternalCredentials Read(string cryptedCredentials)
    {
        var t = Cryptor.Cryptor.Decrypt(cryptedCredentials, _pw);
        // A GUID's default string form is 36 characters (hex groups 8-4-4-4-12 with hyphens),
        // matching the prefix Write adds. Remove throws if the decrypted text is shorter than
        // that.
        var xml = string.IsNullOrEmpty(t) ? null : t.Remove(0, 36);

        if (string.IsNullOrEmpty(xml))
        {
            return new UserSpecificExternalCredentials();
        }

        var deserializer = new Deserializer();
        var uns = deserializer.OpenFromXmlString<UserSpecificExternalCredentials>(xml, out SerializeHelperReturnParameter shrp);

        if (shrp.Successful == false)
        {
            return new UserSpecificExternalCredentials();
        }

        return uns;
    }

    public string Write()
    {
        string xml;

        var serializer = new Serializer();
        var shrp = serializer.SerializeObjectToXml(this, out xml);

        if (shrp.Successful == false)
        {
            throw shrp.Exception;
        }

        // The new GUID makes the plaintext differ on every call even for identical credentials;
        // Read discards it.
        return Cryptor.Cryptor.Encrypt($"{Guid.NewGuid()}{xml}", _pw);
    }
}

[Serializable]
public class ExternalSystems : List<ExternalSystem>
{
    public ExternalSystems() { }
}

[Serializable]
public class ExternalSystem
{
    /// <summary>
    /// Both constructors start with an empty credential list, so callers can add to it directly.
    /// </summary>
    public ExternalSystem()
    {
        ExternalCredentials = new();
    }

    public ExternalSystem(ExternalSystemTypes externalSystemType)
    {
        ExternalCredentials = new();
        ExternalSystemTypes = externalSystemType;
    }

    public ExternalCredentials ExternalCredentials { get; set; }

    public ExternalSystemTypes ExternalSystemTypes { get; set; }
}

[Serializable]
public class ExternalCredentials : List<ExternalCredential>
{
    public ExternalCredentials() { }
}

[Serializable]
[Common.DataTransferObjects.IsScriptRelevant]
public class ExternalCredential
{
    public ExternalCredential() { }

    public ExternalCredential(string name, string value)
    {
        Name = name;
        Value = value;
    }

    public string Name { get; set; }

    public string Value { get; set; }
}
