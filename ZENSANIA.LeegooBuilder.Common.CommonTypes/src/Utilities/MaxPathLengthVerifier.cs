using System.IO;
using System.Reflection;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;

public static class MaxPathLengthVerifier
{
    /// <summary>
    /// Checks, whether the parameter length does not exceed the maximal length for a
    /// file path. If it does, an exception is thrown.
    /// </summary>
    /// <param name="fileName">File name to check.</param>
    public static bool Check(string fileName)
    {
        // Reads the runtime's private Path.MaxPath field by reflection. If the field is missing,
        // 260 is used.
        int maxPath = (int?)typeof(Path)
            .GetField("MaxPath",  BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.GetField)?
            .GetValue(null) ?? 260;

        // The method never returns false; an overlong name throws instead.
        if (fileName.Length > maxPath )
        {
            throw new PathTooLongException();
        }

        return true;
    }




}
