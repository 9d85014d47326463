namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    /// <summary>
    /// Holds the context in which help information is requested (ShowHelpInformationArgs.Context);
    /// no caller names a member.
    /// </summary>
    public static class ShowHelpInfomationContextEnumClass
    {
        public enum ContextEnum
        {
        }
    }
}
