namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;

/// <summary>
/// QueryCondition
/// 
/// - Text
/// - QueryText
/// - Query
/// - ThenCase
/// - QueryThenCase
/// - ElseCase
/// - QueryElseCase
/// </summary>
public static class DocumentQueryConditionEnums
{
    /// <summary>
    /// Query condition
    /// </summary>
    [Flags]
    public enum QueryCondition
    {
        /// <summary>
        /// Text
        /// </summary>
        Text = 0,
        /// <summary>
        /// QueryText
        /// </summary>
        QueryText = 4,
        /// <summary>
        /// Query
        /// </summary>
        Query = 1,
        /// <summary>
        /// Then case
        /// </summary>
        ThenCase = 2,
        /// <summary>
        /// QueryThenCase
        /// </summary>
        QueryThenCase = 5,
        /// <summary>
        /// ElseCase
        /// </summary>
        ElseCase = 3,
        /// <summary>
        /// QueryElseCase
        /// </summary>
        QueryElseCase = 6
    }
}
