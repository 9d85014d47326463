/*
 * Options for sub-configuration handling: a language, several boolean switches, optional start and
 * offset configuration item ids and a list of preselected sub-configuration ids. It has no logic;
 * the booleans default to false and the ids and list stay null until set.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

using System.Collections.Generic;

public class SubConfigurationSettings
{
    public Boolean IsAutomaticConfiguring
    {
        get;
        set;
    }

    public string Language
    {
        get;
        set;
    }

    public Boolean MustAssignNewConfiguratorVersions
    {
        get;
        set;
    }

    public Boolean MustCreateStatusReport
    {
        get;
        set;
    }

    public Boolean MustIgnoreAllSubConfigurations
    {
        get;
        set;
    }

    public Boolean MustIgnoreValidConfigurations
    {
        get;
        set;
    }

    public Boolean MustOpenConfiguratorIfNeeded
    {
        get;
        set;
    }

    public Guid? OffsetConfigurationItemID
    {
        get;
        set;
    }

    public List<Guid> PreSelectedSubConfigurationIds
    {
        get;
        set;
    }

    public Guid? StartConfigurationItemID
    {
        get;
        set;
    }

}
