using System;
using System.Threading.Tasks;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions
{
    public static class TaskConvertExtensions
    {
        /// <summary>Awaits a text value and converts it to the enum <typeparamref name="T"/> (name or number, ignoring case); null or unknown text gives null.</summary>
        public static async Task<T?> ConvertTo<T>(this Task<string> task) where T : struct, Enum
        {
            var text = await task;
            return Enum.TryParse<T>(text, true, out var value) ? value : null;
        }
    }
}
