namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

/// <summary>
/// Template type
/// 
/// -Template
/// -TemplateSet
/// 
/// </summary>
public enum TemplateType
{
    /// <summary>
    /// Template
    /// </summary>
    Template,

    /// <summary>
    /// Template set
    /// </summary>
    TemplateSet,
    InitialTemplate = Template
}

/// <summary>
/// Setting to navigate to
/// 
/// - Documentgenerator_FirstLangugage
/// - Documentgenerator_SecondLangugage
/// - Documentgenerator_Culture
/// 
/// </summary>
public enum NavigateToSetting
{
    /// <summary>
    /// Document generator first language
    /// </summary>
    Documentgenerator_FirstLangugage = 10,

    /// <summary>
    /// Document generator second language
    /// </summary>
    Documentgenerator_SecondLangugage = 20,

    /// <summary>
    /// Document generator culture
    /// </summary>
    Documentgenerator_Culture = 30
}

/// <summary>
/// Proposal cleanup actions
/// 
/// - RemoveOrphanedSysLogEntries
/// </summary>
[Flags]
public enum ProposalCleanUpActions
{
    /// <summary>
    /// Remove orphaned sys log entries
    /// </summary>
    RemoveOrphanedSysLogEntries = 1,
    LockCleanUp = 2
}
