using System.Collections.Concurrent;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;

/// <summary>
/// A cache for scripts. Is uesd on the server side as well as the client side.
/// </summary>
public class ScriptCache
{
    /// <summary>
    /// Maps the KpId to the script and the version id to the script.
    /// multiple custom scripts may share the same KpId
    /// The key is the KpId and the value is a list of scripts. Stored by the key of the version id
    /// </summary>
    public IReadOnlyDictionary<Guid, ConcurrentDictionary<Guid, CustomScriptDto>> Scripts => _scripts;


    /// <summary>
    /// Adds a script to the cache
    /// </summary>
    public void Add(CustomScriptDto scriptToAdd)
    {
        Guid scriptKpId = scriptToAdd.ScriptsKpId;
        Guid version = scriptToAdd.ScriptVersionId;
        // Use GetOrAdd to obtain existing or create new version map
        ConcurrentDictionary<Guid, CustomScriptDto> versionScripts = _scripts.GetOrAdd(scriptKpId, _ => new ConcurrentDictionary<Guid, CustomScriptDto>());
        // Each KpId keeps at most one version per status: an existing version with the same status
        // is dropped before the new one is stored, so adding a new Test version replaces the old
        // Test version and leaves the Live one alone.
        KeyValuePair<Guid, CustomScriptDto> oldScript = versionScripts.FirstOrDefault(x => x.Value.Status == scriptToAdd.Status);
        if (oldScript.Value != null)
        {
            // The displaced version id is removed only from the version map; its entry in
            // _versionIdKpIdMap stays and still points at this KpId, so a lookup by that version
            // id finds the KpId but GetVersion returns null.
            versionScripts.Remove(oldScript.Key, out CustomScriptDto _);
        }


        versionScripts[version] = scriptToAdd;
        // Names are stored lower-cased per type, so "Foo" and "foo" of the same type share one
        // key; the last script added under a name wins that key.
        _nameKpIdMap.AddOrUpdate((scriptToAdd.Type, scriptToAdd.Name.ToLowerInvariant()), scriptKpId, (_, _) => scriptKpId);
        _versionIdKpIdMap.AddOrUpdate(version, scriptKpId, (_, _) => scriptKpId);
    }

    /// <summary>
    /// Adds a range of scripts to the cache
    /// </summary>
    /// <param name="scripts">The scripts that shall be added</param>
    public void AddRange(IEnumerable<CustomScriptDto> scripts)
    {
        foreach (CustomScriptDto script in scripts)
        {
            Add(script);
        }
    }

    public void Clear()
    {
        _scripts.Clear();
        _nameKpIdMap.Clear();
        _versionIdKpIdMap.Clear();
    }

    /// <summary>
    /// Gets all scripts of a specific version within the cache
    /// If there is a testversion of a script this version will be used, otherwise the live version will be used
    /// </summary>
    /// <param name="isScriptInTestMode">A function that checks if a script is in test mode</param>
    /// <returns>All scripts with the requested version</returns>
    public List<CustomScriptDto> GetAll(Func<Guid, bool> isScriptInTestMode)
    {
        var result = new List<CustomScriptDto>();
        //Take all scripts from the cache and check if there is a testversion of the script. If so, use the testversion, otherwise use the live version
        foreach ((Guid scriptKpId, ConcurrentDictionary<Guid, CustomScriptDto> value) in _scripts)
        {
            CustomScriptDto? script = GetForKpId(scriptKpId, isScriptInTestMode);
            if (script != null)
            {
                result.Add(script);
            }
        }
        return result;
    }

    /// <summary>
    /// Get all versions of scripts
    /// </summary>
    public List<CustomScriptDto> GetAllVersions()
    {
        return _scripts.Values.SelectMany(x => x.Values).ToList();
    }

    /// <summary>
    /// Gets all scripts of a specific category within the cache
    /// If there is a testversion of a script this version will be used, otherwise the live version will be used
    /// </summary>
    /// <param name="category">The categor tyoe</param>
    /// <param name="isScriptInTestMode">A function that checks if a script is in test mode</param>
    public List<CustomScriptDto> GetByCategory(CustomScriptType category, Func<Guid, bool> isScriptInTestMode)
    {
        List<Guid> scriptIds = _scripts.Values.SelectMany(x => x.Values).Where(x => x.Type == category).Select(x => x.ScriptsKpId).Distinct().ToList();
        var result = new List<CustomScriptDto>();
        foreach (Guid scriptKpId in scriptIds)
        {
            CustomScriptDto? script = GetForKpId(scriptKpId, isScriptInTestMode);
            if (script != null)
            {
                result.Add(script);
            }
        }
        return result;
    }

    /// <summary>
    /// Gets a script by its KpId or version
    /// If there is a testversion of the script this version will be used, otherwise the live version will be used
    /// </summary>
    /// <param name="scriptKpOrVersionId">The requested KpId or version</param>
    /// <param name="isScriptInTestMode">A function that checks if a script is in test mode</param>
    /// <param name="fallbackToAnyStatus"></param>
    /// <returns>The requested script or null</returns>
    public CustomScriptDto? GetByKpIdOrVersion(Guid scriptKpOrVersionId, Func<Guid, bool> isScriptInTestMode, bool fallbackToAnyStatus = false)
    {
        // A version id is checked first, so an id found in the version map always returns that
        // exact version and the test-mode function is never called for it.
        if (_versionIdKpIdMap.TryGetValue(scriptKpOrVersionId, out Guid scriptKpIdOfTheVersion))
        {
            return GetVersion(scriptKpIdOfTheVersion, scriptKpOrVersionId);
        }
        else
        {
            CustomScriptDto? byCurrentVersion = GetForKpId(scriptKpOrVersionId, isScriptInTestMode);
            // Without the fallback flag, a KpId whose Live and requested status are both absent
            // yields null even when other versions exist.
            if (byCurrentVersion != null || !fallbackToAnyStatus)
            {
                return byCurrentVersion;
            }
            // Reached only when the flag is set and neither the requested status nor Live exists;
            // returns a Test version if present, otherwise whatever version enumerates first.
            return GetAnyVersionForKpId(scriptKpOrVersionId);
        }
    }

    /// <summary>
    /// Gets a script by its name and type
    /// If there is a testversion of the script this version will be used, otherwise the live version will be used
    /// </summary>
    /// <param name="scriptType">The script type. Is a nullable type. if null we search xthoughout all types for the right one</param>
    /// <param name="scriptName">The requested name</param>
    /// <param name="isScriptInTestMode">A function that checks if a script is in test mode</param>
    /// <param name="overwriteStatus">The status of the script that shall be returned. If null it will return a production version</param>
    /// <returns>The requested script or null</returns>
    public CustomScriptDto? GetByName(CustomScriptType? scriptType, string scriptName, Func<Guid, bool> isScriptInTestMode, CustomScriptStatus? overwriteStatus = default)
    {
        //If we do not specify the scriptType, we need to seach the whole dictionary
        if (scriptType == null || scriptType == default(CustomScriptType))
        {
            // Without a type, the first name match in dictionary enumeration order is taken; with
            // the same name under several types, which KpId is picked is not defined.
            Guid scriptKpId = _nameKpIdMap.Where(x => x.Key.scriptName.Equals(scriptName, StringComparison.InvariantCultureIgnoreCase)).Select(x => x.Value).FirstOrDefault();
            // FirstOrDefault yields Guid.Empty when nothing matches, which is read as "not found".
            return scriptKpId != Guid.Empty ? GetForKpId(scriptKpId, isScriptInTestMode, overwriteStatus) : null;
        }
        else
        {
            // The name is lower-cased to match the keys written by Add.
            if (!_nameKpIdMap.TryGetValue((scriptType.GetValueOrDefault(), scriptName.ToLowerInvariant()), out Guid scriptKpId))
            {
                return null;
            }
            return GetForKpId(scriptKpId, isScriptInTestMode, overwriteStatus);
        }
    }

    /// <summary>
    /// Returns the version with the given status, or the Live version if none has it; when Live was
    /// asked for and is missing, null.
    /// </summary>
    public CustomScriptDto? GetForKpId(Guid scriptKpId, CustomScriptStatus status = CustomScriptStatus.Release)
    {
        if (!_scripts.TryGetValue(scriptKpId, out var versionScripts))
        {
            return null;
        }
        // First check if there is the version requested
        // If not, fallback to live
        return versionScripts.FirstOrDefault(x => x.Value.Status == status).Value ?? versionScripts.FirstOrDefault(x => x.Value.Status == CustomScriptStatus.Release).Value;
    }

    /// <summary>
    /// Gets a script by its KpId
    /// If there is a testversion of the script this version will be used, otherwise the live version will be used
    /// </summary>
    /// <param name="scriptKpId">The KpId that is being search for</param>
    /// <param name="isScriptInTestMode">A function that checks if a script is in test mode</param>
    /// <param name="overwriteStatus">The status of the script that shall be returned. If null it will return a production version</param>
    /// <returns></returns>
    public CustomScriptDto? GetForKpId(Guid scriptKpId, Func<Guid, bool> isScriptInTestMode, CustomScriptStatus? overwriteStatus = default)
    {
        // This is the status that will be tested
        CustomScriptStatus status = overwriteStatus ?? (isScriptInTestMode.Invoke(scriptKpId)
            ? CustomScriptStatus.Editing
            : CustomScriptStatus.Release);
        return GetForKpId(scriptKpId, status);
    }


    /// <summary>
    /// Gets a script by its version
    /// </summary>
    /// <param name="scriptKpId">The KpId of the script</param>
    /// <param name="scriptVersionId">The specific version</param>
    public CustomScriptDto? GetVersion(Guid scriptKpId, Guid scriptVersionId)
    {
        if (!_scripts.TryGetValue(scriptKpId, out var byKpId))
        {
            return null;
        }
        return byKpId.GetValueOrDefault(scriptVersionId);
    }

    /// <summary>
    /// Gets any version of a script, preferring the test version
    /// </summary>
    /// <param name="scriptKpId">The KpId of the script</param>
    /// <returns></returns>
    private CustomScriptDto? GetAnyVersionForKpId(Guid scriptKpId)
    {
        if (!_scripts.TryGetValue(scriptKpId, out var byKpId) || byKpId.IsEmpty)
        {
            return null;
        }
        // Prefers Test; otherwise the order among the remaining versions follows dictionary
        // enumeration and is not fixed.
        return byKpId.Values.FirstOrDefault(x => x.Status == CustomScriptStatus.Editing) ??
               byKpId.Values.FirstOrDefault();
    }

    /// <summary>
    /// Removes the specified script from the cache
    /// </summary>
    /// <param name="scriptToRemove">The script to remove</param>
    public void Remove(CustomScriptDto scriptToRemove)
    {
        Remove(scriptToRemove.ScriptsKpId, scriptToRemove.ScriptVersionId);
    }

    /// <summary>
    /// Removes a script from the cache
    /// </summary>
    /// <param name="scriptKpId">The KpId of the script</param>
    /// <param name="scriptVersionId">The specific version</param>
    public void Remove(Guid scriptKpId, Guid scriptVersionId)
    {
        if (_scripts.TryGetValue(scriptKpId, out var versionScripts))
        {
            // The version is removed from both the version map and the id map before checking
            // whether the KpId is now empty.
            versionScripts.Remove(scriptVersionId, out var _);
            _versionIdKpIdMap.Remove(scriptVersionId, out Guid _);

            // Name mappings go only when the last version of a KpId is removed, since the name
            // still resolves while any version remains.
            if (versionScripts.IsEmpty)
            {
                _scripts.Remove(scriptKpId, out var _);
                // The matches are copied with ToList before removing, so the dictionary is not
                // changed while it is being filtered.
                _nameKpIdMap.Where(x => x.Value == scriptKpId).ToList().ForEach(x => _nameKpIdMap.Remove(x.Key, out Guid templateKpId));
            }
        }
    }

    /// <summary>
    /// Removes all entries associated with the given script’s KpId.
    /// </summary>
    public void RemovebyKpId(Guid scriptKpId)
    {
        if (_scripts.TryGetValue(scriptKpId, out var versionScripts))
        {
            // The inner map is emptied before the outer entry is removed, so a caller holding the
            // inner map from an earlier lookup sees no versions.
            versionScripts.Clear();
            // Version ids are found by scanning for this KpId, which also drops ids left over from
            // versions replaced in Add.
            _versionIdKpIdMap.Where(x => x.Value == scriptKpId).ToList().ForEach(x => _versionIdKpIdMap.Remove(x.Key, out Guid _));
            _nameKpIdMap.Where(x => x.Value == scriptKpId).ToList().ForEach(x => _nameKpIdMap.Remove(x.Key, out Guid _));
            // The outer entry goes last; a concurrent Add between these steps could store a
            // version that is then dropped with the map.
            _scripts.Remove(scriptKpId, out var _);
        }
    }

    /// <summary>
    /// Updates a script in the cache
    /// </summary>
    /// <param name="script">The script that shall be updated</param>
    public void Update(CustomScriptDto script)
    {
        //The Add method will overwrite the script if it already exists
        Add(script);
    }
    /// <summary>
    /// Key is (type, lower-cased name); the value is the KpId.
    /// </summary>
    private readonly ConcurrentDictionary<(CustomScriptType scriptType, string scriptName), Guid> _nameKpIdMap = new();
    /// <summary>
    /// KpId -&gt; (version id -&gt; script); at most one version per status under each KpId.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, ConcurrentDictionary<Guid, CustomScriptDto>> _scripts = new();
    /// <summary>
    /// Version id -&gt; KpId, used to tell version ids from KpIds in GetByKpIdOrVersion.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, Guid> _versionIdKpIdMap = new();
}
