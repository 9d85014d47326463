/*
 * A disposable temporary location that supplies random file names.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    public interface ITemporaryPath : IDisposable
    {
        string Path { get; }

        string GetRandomFileName();
    }
}
