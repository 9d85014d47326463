/*
 * Generates process-unique identifiers: a shared counter, incremented atomically per instance, is
 * appended to a prefix (by default one random GUID-based prefix per process), and the string is
 * built on first read and cached.
 */
using System.Globalization;
using System.Threading;

namespace ZENSANIA.LeegooBuilder.Common.Security.Definitions;

internal class SecurityUniqueId
{
    static long nextId = 0;
    static string commonPrefix = "uuid-" + System.Guid.NewGuid() + "-";

    long id;
    string prefix;
    string? val;

    SecurityUniqueId(string prefix, long id)
    {
        this.id = id;
        this.prefix = prefix;
        this.val = null;
    }

    public static SecurityUniqueId Create()
    {
        return Create(commonPrefix);
    }

    public static SecurityUniqueId Create(string prefix)
    {
        // Interlocked.Increment gives concurrent callers distinct numbers; the first id issued is
        // 1.
        return new SecurityUniqueId(prefix, Interlocked.Increment(ref nextId));
    }

    public string Value
    {
        get
        {
            return this.val ?? (this.val = this.prefix + this.id.ToString(NumberFormatInfo.InvariantInfo));
        }
    }
}
