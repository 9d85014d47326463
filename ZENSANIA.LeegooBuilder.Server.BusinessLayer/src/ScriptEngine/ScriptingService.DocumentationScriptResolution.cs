/*
 * Resolves which custom script a documentation folder in a checkout import belongs to, and fills
 * in default metadata on loaded script DTOs. FindScriptForDocumentationPath packs the folder
 * lookups and path sets into a DocumentationExportContext and passes it to
 * TryResolveDocumentationScript. That method tries, in order, the script indexed for the folder,
 * the set of new script folders, and identifiers carried by documentation entries, loading
 * candidates through LoadScriptForCheckoutImport. The nullable tuple it returns has three
 * outcomes: null means the folder is skipped, a script means it was resolved, and a null script
 * with the flag set signals a fallback.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Text;
using System.IO.Compression;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;
using System.Runtime.Versioning;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Text.Json;
using System.Xml.Serialization;

using CustomCryptor;

using ZENSANIA.DataTransfer.Model.Scripts;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Files;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters;
using ZENSANIA.LeegooBuilder.Common.Security;
// using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Constants;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
// using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine.CompileProvider;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using static ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository;
using ZENSANIA.LeegooBuilder.Server.Entities;
// using ZENSANIA.LeegooBuilder.Server.LogService;
using ExternalAssembly = ZENSANIA.DataTransfer.Model.Scripts.ExternalAssembly;
using Microsoft.CodeAnalysis;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Data;
using NLog;
using PrismCompatibility;
using ScriptingToolsAndUtilities;
using ScriptingToolsAndUtilities.Models;
using ScriptingToolsAndUtilities.Models.CompilerMessages;
using ScriptingToolsAndUtilities.Models.ParameterClasses;
using CompileResult = ScriptingToolsAndUtilities.Models.CompilerMessages.CompilationResult;
using EntitySCRIPTSVERSIONS = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_SCRIPTSVERSIONS;
using ScriptDocumentationExportFile = ZENSANIA.LeegooBuilder.Common.CommonTypes.Files.ScriptDocumentationExportFile;
using System.Security.Claims;
using ZENSANIA.SerializeHelper;
using System.Text.Json.Serialization;

using ZENSANIA.EntityHelpers;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine;

public partial class ScriptingService : ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck.ServiceBase, IScriptingService
{
    #region Nested Record Classes

    /// <summary>
    /// Groups one script folder's import items, documentation files and an error text. The Script
    /// initializer reads Items[0] during construction, so Items must hold at least one entry.
    /// Script is null when that item's RelatedObject is not a CustomScriptDto, and its setter lets
    /// it be replaced after construction.
    /// </summary>
    private sealed record DocumentationFolder(
        string ScriptFolder,
        List<CustomScriptImportItem> Items,
        List<ScriptDocumentationExportFile> Files,
        string Error)
    {
        /// <summary>
        /// Gets or sets the resolved script for the folder.
        /// </summary>
        public CustomScriptDto? Script { get; set; } = Items[0].RelatedObject as CustomScriptDto;
    }

    /// <summary>
    /// Bundles the per-export lookups keyed by folder and the two path sets so they travel as one
    /// value; being a readonly struct passed by ref, it is not copied on each call.
    /// </summary>
    private readonly record struct DocumentationExportContext(
        ILookup<string, ScriptCheckoutIndexEntry> IndexedScriptsByFolder,
        ILookup<string, ScriptCheckoutIndexEntry> IndexedDocumentationByFolder,
        HashSet<string> CheckoutPaths,
        HashSet<string> NewScriptFolders);

    #endregion

    /// <summary>
    /// Sets defaults on the DTO in place. CanCompile comes from the LacEntries record whose
    /// ScriptId equals the DTO's ScriptVersionId, and is false when no record matches.
    /// </summary>
    private void NormalizeCustomScriptMetadata(CustomScriptDto item)
    {
        var details = LacEntries.FirstOrDefault(x => x.ScriptId == item.ScriptVersionId);
        item.CanCompile = details?.CanCompile ?? false;

        // An integer value that is not one of the CustomScriptType members is replaced by
        // Calculation.
        if (!Enum.IsDefined(item.Type))
            item.Type = CustomScriptType.Calculation;

        // A null or empty category becomes the display text of the Custom program event category.
        if (string.IsNullOrEmpty(item.Category))
            item.Category = ProgramEventCategoryAttribute.ProgramEventCategory(ProgramEventCategory.Custom);
    }

    private (CustomScriptDto? Script, bool RequiresFallback)? TryResolveDocumentationScript(
        string folder,
        ScriptCheckoutIndexEntry? documentationEntry,
        ref DocumentationExportContext context)
    {
        // ILookup returns an empty sequence for an unknown folder, so existingEntry becomes null
        // instead of an exception being thrown when nothing was indexed there.
        var existingEntry = context.IndexedScriptsByFolder[folder].FirstOrDefault();
        // A folder indexed to a script that is not part of the current checkout yields null, so
        // the caller skips it. The path is normalized first so that it matches the form stored in
        // CheckoutPaths.
        if (existingEntry is not null && !context.CheckoutPaths.Contains(NormalizeCheckoutPath(existingEntry.RelativePath)))
            return null;

        if (existingEntry is not null)
        {
            // The indexed script takes precedence over any identifier found in the documentation;
            // if it can no longer be loaded, the flag is set.
            var resolvedScript = LoadScriptForCheckoutImport(existingEntry.Identifier);
            return (resolvedScript, resolvedScript is null);
        }

        // Folders of scripts created in this import have nothing to load yet and need no fallback.
        if (context.NewScriptFolders.Contains(folder))
            return (null, false);

        // Prefers the passed entry's identifier. When that entry is null or its Identifier is
        // Guid.Empty, takes the first documentation entry for the folder whose Identifier is not
        // Guid.Empty.
        var identifierEntry = documentationEntry is not null && documentationEntry.Identifier != Guid.Empty
            ? documentationEntry
            : context.IndexedDocumentationByFolder[folder]
                .FirstOrDefault(entry => entry.Identifier != Guid.Empty);

        if (identifierEntry is not null && identifierEntry.Identifier != Guid.Empty)
        {
            var scriptId = identifierEntry.Identifier;
            var resolvedScript = LoadScriptForCheckoutImport(scriptId);
            if (resolvedScript is not null)
                return (resolvedScript, false);
        }

        // Reached when no usable identifier was found or the identified script could not be
        // loaded.
        return (null, true);
    }

    private (CustomScriptDto? Script, bool IsOrphan)? FindScriptForDocumentationPath(string folder, ScriptCheckoutIndexEntry? documentationEntry,
        ILookup<string, ScriptCheckoutIndexEntry> indexedScriptsByFolder, ILookup<string, ScriptCheckoutIndexEntry> indexedDocumentationByFolder,
        HashSet<string> checkoutPaths, HashSet<string> newScriptFolders)
    {
        // The tuple's second element is named IsOrphan here and RequiresFallback in the callee;
        // both names refer to the same flag.
        var context = new DocumentationExportContext(indexedScriptsByFolder, indexedDocumentationByFolder, checkoutPaths, newScriptFolders);
        return TryResolveDocumentationScript(folder, documentationEntry, ref context);
    }
}
