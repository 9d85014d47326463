namespace ZENSANIA.EntityHelpers.EntityHelpers;

public static class ListAndExceptionExtensions
{
    /// <summary>Index of the first item that matches; -1 when none does.</summary>
    public static int IndexOf<T>(this IList<T> list, Func<T, bool> predicate)
    {
        for (var index = 0; index < list.Count; index++)
        {
            if (predicate(list[index]))
                return index;
        }
        return -1;
    }

    /// <summary>The message of the innermost exception (the last one of the InnerException chain).</summary>
    public static string UnwindInnerExceptionTillLastMessageToString(this Exception exception)
    {
        while (exception.InnerException != null)
            exception = exception.InnerException;
        return exception.Message;
    }
}
