/*
 * Hands out temporary working folders under the system temp directory. Each folder is created when
 * the object is constructed and, unless the caller asks to keep it, deleted recursively with its
 * contents on disposal, so callers should wrap it in a using block.
 */
using System;
using System.IO;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using NLog;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;

public class ServerFileSystemHelper : IFileSystemHelper
{
    public ITemporaryPath NewTemporaryPath()
    {
        return new ServerTemporaryPath();
    }

    public ITemporaryPath NewTemporaryPath(bool doNotDelete)
    {
        return new ServerTemporaryPath(doNotDelete);
    }
}

public class ServerTemporaryPath : ITemporaryPath, IDisposable
{
    readonly ILogger _logger;
    readonly bool _doNotDelete;

    public ServerTemporaryPath()
    {
        _logger = LogManager.GetCurrentClassLogger();
        // A new GUID per instance gives separate instances separate folders.
        Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString());
        if (!Directory.Exists(Path))
        {
            Directory.CreateDirectory(Path);
        }
    }

    public ServerTemporaryPath(bool doNotDelete)
        : this()
    {
        _doNotDelete = doNotDelete;
    }

    public string Path { get; }

    public string GetRandomFileName()
    {
        // This only builds a name inside the folder; no file is created.
        return System.IO.Path.Combine(Path, Guid.NewGuid().ToString());
    }

    // Implement IDisposable.
    public void Dispose()
    {
        if (_doNotDelete)
        {
            return;
        }
        try
        {
            // Failures, such as a locked file, are logged instead of thrown, so disposal does not
            // fail the caller.
            Directory.Delete(Path, true);
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
        }
    }
}
