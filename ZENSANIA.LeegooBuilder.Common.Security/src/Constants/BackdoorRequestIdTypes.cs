namespace ZENSANIA.LeegooBuilder.Common.Security.Constants
{
    /// <summary>
    /// Kinds of request id made by BackdoorRequestIdGenerator; no caller names a member, so none is defined.
    /// </summary>
    public enum BackdoorRequestIdTypes
    {
    }
}
