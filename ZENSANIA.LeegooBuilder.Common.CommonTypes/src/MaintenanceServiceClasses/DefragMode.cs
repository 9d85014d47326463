namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.MaintenanceServiceClasses
{
    /// <summary>
    /// Index defragmentation choice. Numbering starts at 1, so a default of 0 matches no member.
    /// </summary>
    public enum DefragMode
    {
        DoNothing = 1,
        Automatic = 2,
        ReOrganize = 3,
        ReBuild = 4,
        // names MaintenanceService uses for the same modes
        NoDefrag = DoNothing,
        Auto = Automatic,
        Reorganize = ReOrganize,
        Rebuild = ReBuild,
    }
}
