using ZENSANIA.DataTransfer.DTO.Common;

namespace ZENSANIA.BasicHelpers.DynamicQueryHelper;

/// <summary>A step run on every materialized item after the includes are set.</summary>
public class QueryPostProcessor<T>
{
    public QueryPostProcessor(Func<T, Task<Result>> process)
    {
        Process = process;
    }

    public Func<T, Task<Result>> Process { get; }
}
