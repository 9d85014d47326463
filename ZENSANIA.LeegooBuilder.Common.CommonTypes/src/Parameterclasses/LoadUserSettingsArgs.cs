namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    /// <summary>
    /// Selects the user settings of one user; an empty Context or Parameter does not filter.
    /// </summary>
    public class LoadUserSettingsArgs
    {
        public Guid UserID { get; set; }

        public string Context { get; set; }

        public string Parameter { get; set; }
    }
}
