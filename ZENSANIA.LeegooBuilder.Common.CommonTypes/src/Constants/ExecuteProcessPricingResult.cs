namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants
{
    /// <summary>
    /// Outcome of a process pricing run.
    /// </summary>
    public enum ExecuteProcessPricingResult
    {
        Ok,
        Error
    }
}
