namespace ZENSANIA.DataTransfer.DTO.Common
{
    public static class ErrorExtensions
    {
        /// <summary>One error for many: the given message, the single messages as details (one a line).</summary>
        public static Error Combine(this IEnumerable<Error> errors, string shortMessage)
        {
            var list = errors.ToList();
            var error = new Error(shortMessage, string.Join(System.Environment.NewLine, list.Select(e => e.ShortMessage)));
            foreach (var e in list)
                error.LogEntries.AddRange(e.LogEntries);
            return error;
        }
    }
}
