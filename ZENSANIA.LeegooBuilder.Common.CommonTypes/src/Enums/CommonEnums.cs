using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;

/// <summary>
/// Class AoSelectItems
/// 
/// - Alternative
/// - Option
/// - CustomerSupplied
/// - Existing
/// - Included
/// - Future
/// </summary>
[Flags, IsScriptRelevant]
public enum AoSelectItems
{
    /// <summary>
    /// As alternative
    /// </summary>
    Alternative = 0x1,

    /// <summary>
    /// As option
    /// </summary>
    Option = 0x2,

    /// <summary>
    /// As customer supplied
    /// </summary>
    CustomerSupplied = 0x4,

    /// <summary>
    /// Existing
    /// </summary>
    Existing = 0x8,

    /// <summary>
    /// Included
    /// </summary>
    Included = 0x10,

    /// <summary>
    /// Future
    /// </summary>
    Future = 0x20,
    // letter names ApplicationBehaviourService uses (the AOSELECT codes)
    None = 0,
    A = Alternative,
    O = Option,
    C = CustomerSupplied,
    E = Existing,
    I = Included,
    F = Future,
}

/// <summary>
/// Calculation type
/// 
/// - FullCalculation
/// - IntermediateCalculation
/// </summary>
public enum CalculationType
{
    /// <summary>
    /// Full calculation
    /// </summary>
    FullCalculation = 1,

    /// <summary>
    /// Intermediate calculation
    /// </summary>
    IntermediateCalculation = 2
}

/// <summary>
/// Column text alignment
/// 
/// - Left
/// - Center
/// - Right
/// - Stretch
/// </summary>
public enum ColumnTextAlignment
{
    /// <summary>
    /// Left
    /// </summary>
    Left = 0,

    /// <summary>
    /// Center
    /// </summary>
    Center = 1,

    /// <summary>
    /// Right
    /// </summary>
    Right = 2,

    /// <summary>
    /// Stretch
    /// </summary>
    Stretch = 3
}

/// <summary>
/// Company type
/// 
/// - Unknown
/// - Supplier
/// - Customer
/// - Company3
/// - Company4
/// </summary>
[IsScriptRelevant]
public enum CompanyType
{
    /// <summary>
    /// Unknown
    /// </summary>
    Unknown = 0,

    /// <summary>
    /// Supplier
    /// </summary>
    Supplier = 1,

    /// <summary>
    /// Customer
    /// </summary>
    Customer = 2,

    /// <summary>
    /// Company type 3
    /// </summary>
    Company3 = 3,

    /// <summary>
    /// Company type 4
    /// </summary>
    Company4 = 4
}

/// <summary>
/// Component text status
/// 
/// - Concept
/// - CheckedBy
/// </summary>
[Flags, IsScriptRelevant]
public enum ComponentTextStatusEnums
{
    /// <summary>
    /// Concept
    /// </summary>
    Concept = 0,

    /// <summary>
    /// Checked by
    /// </summary>
    CheckedBy = 1
}

/// <summary>
/// Document generator mode
/// 
/// - TextControl
/// - Mixed
/// - DocX
/// </summary>
public enum DocumentGeneratorMode
{
    /// <summary>
    /// Text control
    /// </summary>
    TextControl = 1,

    /// <summary>
    /// Mixed
    /// </summary>
    Mixed = 2,

    /// <summary>
    /// DocX
    /// </summary>
    DocX = 3,
    Aspose = DocX,
    ASPOSE = DocX,
    DX = 4,
    EuroToolsNew = 5,
    LegacyRfqMode = 6,
    RTD = 7,
    RTDDebug = 8,
    Uni = 9
}

/// <summary>
/// Element text status
/// 
/// - NoStatus
/// - CheckedBy
/// - Correction
/// - Concept
/// - Check
/// - Release
/// </summary>
[Flags, IsScriptRelevant]
public enum ElementTextStatusEnums
{
    /// <summary>
    /// No status
    /// </summary>
    NoStatus = 0,

    /// <summary>
    /// Checked by
    /// </summary>
    CheckedBy = 1,

    /// <summary>
    /// Correction
    /// </summary>
    Correction = 2,

    /// <summary>
    /// Concept
    /// </summary>
    Concept = 3,

    /// <summary>
    /// Check
    /// </summary>
    Check = 4,

    /// <summary>
    /// Release
    /// </summary>
    Release = 5,

    // Names of the stored text status codes 1..5 (TranslationManagerHelperService.GetTextStatusAsString).
    NewText = 6,
    Releasetext = 7,
    UpdatedText = 8,
    UntranslatedText = 9,
    ReviewedText = 10
}

/// <summary>
/// Executing host
/// 
/// - Undefined
/// - Desktop
/// - WebApi
/// </summary>
[IsScriptRelevant]
public enum ExecutingHost
{
    /// <summary>
    /// Undefined
    /// </summary>
    Undefined = 0,

    /// <summary>
    /// Desktop
    /// </summary>
    Desktop = 1,

    /// <summary>
    /// Web api
    /// </summary>
    WebApi = 2
}

/// <summary>
/// Import template mode
/// 
/// - New
/// - Override
/// - ContentOnly
/// </summary>
[DataContract]
public enum ImportTemplateMode
{
    /// <summary>
    /// New
    /// </summary>
    [EnumMember]
    New = 10,

    /// <summary>
    /// Override
    /// </summary>
    [EnumMember]
    Override = 20,

    /// <summary>
    /// Content only
    /// </summary>
    [EnumMember]
    ContentOnly = 30,
    Import = New,
    Overwrite = Override
}

/// <summary>
/// Distribution
/// 
/// - Unknown
/// - Desktop
/// - Web
/// </summary>
[DataContract]
public enum LeegooDistibution
{
    /// <summary>
    /// Unknown
    /// </summary>
    Unknown = 0,

    /// <summary>
    /// Desktop
    /// </summary>
    Desktop = 10,

    /// <summary>
    /// Web
    /// </summary>
    Web = 20,

    LeegooClient = 30
}

/// <summary>
/// Map data provider type
/// 
/// - None
/// - OpenStreet
/// - Bing
/// </summary>
[IsScriptRelevant]
public enum MapDataProviderType
{
    /// <summary>
    /// None
    /// </summary>
    None = 0,

    /// <summary>
    /// Open street
    /// </summary>
    OpenStreet = 1,

    /// <summary>
    /// Bing
    /// </summary>
    Bing = 2
}

/// <summary>
/// Project loading flags
/// </summary>
[Flags, IsScriptRelevant]
public enum ProjectLoadingFlags
{
    /// <summary>
    /// None
    /// </summary>
    None = 0,

    /// <summary>
    /// All
    /// </summary>
    All = int.MaxValue,

    /// <summary>
    /// Creator and modifier
    /// </summary>
    CreatorAndModifier = 2,

    /// <summary>
    /// Companies
    /// </summary>
    Companies = 4,

    /// <summary>
    /// Persons
    /// </summary>
    Persons = 8,

    /// <summary>
    /// Users
    /// </summary>
    Users = 16,

    /// <summary>
    /// Custom values
    /// </summary>
    CustomValues = 32,

    /// <summary>
    /// Is favorite
    /// </summary>
    IsFavorite = 64,

    /// <summary>
    /// Has children
    /// </summary>
    HasChildren = 128,
    // names ProjectService uses
    SData1 = 256,
    SData2 = 512,
    SData3 = 1024,
    SData4 = 2048,
    SData5 = 4096,
    SData6 = 8192,
    SData7 = 16384,
    SData8 = 32768,
    SData9 = 65536,
    SData10 = 131072
}

/// <summary>
/// Projects and proposals mode
/// 
/// - Both
/// - NonVirtual
/// - Virtual
/// </summary>
public enum ProjectsAndProposalsMode
{
    /// <summary>
    /// Both
    /// </summary>
    Both = 1,

    /// <summary>
    /// Non virtual
    /// </summary>
    NonVirtual = 2,

    /// <summary>
    /// Virtual
    /// </summary>
    Virtual = 3
}

/// <summary>
/// Proposal kind
/// 
/// - NormalProposal
/// - SourceProposal
/// </summary>
public enum ProposalKind
{
    /// <summary>
    /// Normal proposal
    /// </summary>
    NormalProposal = 0,

    /// <summary>
    /// Source proposal
    /// </summary>
    SourceProposal = 1
}

/// <summary>
/// Proposal loading flags
/// </summary>
[Flags, IsScriptRelevant]
public enum ProposalLoadingFlags
{
    /// <summary>
    /// None
    /// </summary>
    None = 0,

    /// <summary>
    /// All
    /// </summary>
    All = int.MaxValue,

    /// <summary>
    /// Creator and modifier
    /// </summary>
    CreatorAndModifier = 2,

    /// <summary>
    /// Companies
    /// </summary>
    Companies = 4,

    /// <summary>
    /// Persons
    /// </summary>
    Persons = 8,

    /// <summary>
    /// Users
    /// </summary>
    Users = 16,

    /// <summary>
    /// Custom values
    /// </summary>
    CustomValues = 32,

    /// <summary>
    /// Project
    /// </summary>
    Project = 64,

    /// <summary>
    /// Is favorite
    /// </summary>
    IsFavorite = 128,

    /// <summary>
    /// Profile
    /// </summary>
    Profile = 256,
    AllProperties = All
}

/// <summary>
/// Script variant
/// 
/// - UnvirtualizedDesktop
/// - VirtualizedDesktop
/// - Web
/// </summary>
public enum ScriptVariant
{
    /// <summary>
    /// Unvirtualized desktop
    /// </summary>
    UnvirtualizedDesktop = 0,

    /// <summary>
    /// Virtualized desktop
    /// </summary>
    VirtualizedDesktop = 10,

    /// <summary>
    /// Web
    /// </summary>
    Web = 20,

    DebugInvoke = 30,

    DebugInvokeBln = 40
}

/// <summary>
/// Sql server authentication mode
/// 
/// - WindowsAuthentication
/// - SqlServerAuthentication
/// </summary>
[IsScriptRelevant]
public enum SqlServerAuthenticationMode
{
    /// <summary>
    /// Windows authentication
    /// </summary>
    WindowsAuthentication = 0,

    /// <summary>
    /// Sql server authentication
    /// </summary>
    SqlServerAuthentication = 1
}

/// <summary>
/// Style template settings
/// </summary>
[Flags]
public enum StyleTemplateSettings
{
    /// <summary>
    /// None
    /// </summary>
    None = 0,

    /// <summary>
    /// All
    /// </summary>
    All = int.MaxValue,

    /// <summary>
    /// Styles
    /// </summary>
    Styles = 1,

    /// <summary>
    /// Lists
    /// </summary>
    Lists = 2,

    /// <summary>
    /// Page margins
    /// </summary>
    PageMargins = 4,

    /// <summary>
    /// Paper size
    /// </summary>
    PaperSize = 8,
    ListStyles = Lists,
    PageSize = PaperSize,
    Default = Styles | Lists,
    KeepSelectedSection = Styles | Lists
}

/// <summary>
/// Template kind
/// 
/// - Template
/// - TemplateSet
/// - SerialPrint
/// </summary>
public enum TemplateKind
{
    /// <summary>
    /// Template
    /// </summary>
    Template = 1,

    /// <summary>
    /// Template set
    /// </summary>
    TemplateSet = 2,

    /// <summary>
    /// Serial print
    /// </summary>
    SerialPrint = 3,
    Document = Template,
    Set = TemplateSet,
    Flyer = SerialPrint
}
