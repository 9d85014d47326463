using System.Threading;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes;

/// <summary>
/// Process-wide tunables.
/// </summary>
public static class RuntimeDefaults
{
    /// <summary> The built-in fallback when the setter is fed with a non-positive value. </summary>
    public const int DefaultLimitBidirectionalEvaluations = 200;

    /// <summary>
    /// Maximum number of bidirectional evaluations. Values below one fall back to
    /// <see cref="DefaultLimitBidirectionalEvaluations"/>.
    /// </summary>
    public static int LimitBidirectionalEvaluations
    {
        // Volatile access lets other threads see the latest value without a lock.
        get => Volatile.Read( location: ref _limitBidirectionalEvaluations );
        // A value of zero or below is stored as 200, so the limit is always at least one.
        set => Volatile.Write(
            location: ref _limitBidirectionalEvaluations,
            value: value < 1 ? DefaultLimitBidirectionalEvaluations : value
        );
    }

    private static int _limitBidirectionalEvaluations = DefaultLimitBidirectionalEvaluations;
}
