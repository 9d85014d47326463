/*
 * Returns the bytes of one documentation file for a custom script. It reads from a checked-out
 * copy on disk when one is found, and otherwise from the documentation service. Load validates the
 * name, skips `.cs` files, asks FindCheckoutDocsDirectory for a disk folder, and falls back to the
 * database only when no folder is found. A null result means "no such file". An empty array means
 * the file exists but is empty, or is a readme that has no content yet. Service errors become
 * InvalidOperationException.
 */
using ZENSANIA.DataTransfer.DTO.LB;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using System;
using System.IO;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine;

internal static class ScriptDocumentationFileLoader
{
    public static byte[]? Load( string fileName, CustomScriptDto script, string checkoutRoot, ExternalDebugSettings? externalDebug,
        IScriptDocumentationService documentationService )
    {
        // Rejects anything with directory parts, such as "docs/a.md" or "..\\x.md", because
        // GetFileName strips them and the comparison then fails.
        if( string.IsNullOrWhiteSpace( fileName ) || Path.GetFileName( fileName ) != fileName )
        {
            throw new ArgumentException( "The documentation file name must be a single file name.", nameof( fileName ) );
        }

        if( fileName.EndsWith( ".cs", StringComparison.OrdinalIgnoreCase ) )
        {
            return null;
        }

        // When a checkout folder exists, the database is never consulted, even if the file is
        // missing on disk.
        var docsDirectory = FindCheckoutDocsDirectory( script, checkoutRoot, externalDebug );

        if( docsDirectory != null )
        {
            return ReadCheckoutFile( Path.Combine( docsDirectory, fileName ) );
        }

        return LoadFromDatabase( script.ScriptsKpId, fileName, documentationService );
    }

    private static string? FindCheckoutDocsDirectory( CustomScriptDto script, string checkoutRoot, ExternalDebugSettings? externalDebug )
    {
        // External debug points at a source tree laid out as src/<script type>/<script name>; the
        // files are read straight from that folder, without a "docs" subfolder.
        if( externalDebug?.IsEnabled == true )
        {
            if( string.IsNullOrWhiteSpace( externalDebug.ScriptsSourceDirectoryPath ) )
            {
                throw new InvalidOperationException( "External debug is enabled, but the scripts source directory is not set." );
            }

            return Path.Combine( externalDebug.ScriptsSourceDirectoryPath, "src", script.Type.ToString(), ScriptCheckoutHelper.EnsureValidScriptName( script.Name ) );
        }

        var scriptDirectory = Path.Combine( checkoutRoot, script.ScriptsKpId.ToString() );

        // A folder that exists but has no files directly in it counts as no checkout, so the
        // database is used instead.
        if( !Directory.Exists( scriptDirectory ) || !Directory.EnumerateFiles( scriptDirectory ).Any() )
        {
            return null;
        }

        return Path.Combine( scriptDirectory, "docs" );
    }

    private static byte[]? ReadCheckoutFile( string path )
    {
        if( File.Exists( path ) )
        {
            return File.ReadAllBytes( path );
        }

        // A missing readme still yields an empty array rather than null, so a readme is always
        // reported as present.
        if( ScriptDocs.IsReadmeFile( Path.GetFileNameWithoutExtension( path ), Path.GetExtension( path ) ) )
        {
            return Array.Empty<byte>();
        }

        return null;
    }

    private static byte[]? LoadFromDatabase( Guid scriptId, string fileName, IScriptDocumentationService documentationService )
    {
        if( documentationService == null )
        {
            throw new InvalidOperationException( "Script documentation service is not available." );
        }

        var list = GetValueOrThrow( documentationService.LoadList( scriptId ) );
        // Matching uses Name plus Extension, ignoring case; for example, Name "readme" with
        // Extension ".md" matches "README.md".
        var document = list?.FirstOrDefault( item => string.Equals( item.File?.Name + item.File?.Extension, fileName, StringComparison.OrdinalIgnoreCase ) );
        if( document == null )
        {
            return null;
        }

        // A document without stored content has an empty StoredFileID and yields an empty array
        // without a second service call.
        return document.StoredFileID == Guid.Empty
            ? Array.Empty<byte>()
            : GetValueOrThrow( documentationService.LoadData( document.StoredFileID ) ) ?? Array.Empty<byte>();
    }

    /// <summary>
    /// Deconstructs the result; the message is the first non-blank of ShortMessage and
    /// DetailedMessage, or else a fixed fallback text.
    /// </summary>
    private static T GetValueOrThrow<T>( ZENSANIA.DataTransfer.DTO.Common.Result<T> result )
    {
        var (error, value) = result;
        if( error == null )
        {
            return value;
        }

        throw new InvalidOperationException( new[] { error.ShortMessage, error.DetailedMessage }.FirstOrDefault( text => !string.IsNullOrWhiteSpace( text ) )
                                             ?? "The documentation file could not be loaded." );
    }
}
