namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;

/// <summary>Level of a project's configuration: as first created, being worked on, or a later revision.</summary>
public enum ProjektConfigurationStatus
{
    Original = 0,
    InWork = 1,
    Revision = 2,
}
