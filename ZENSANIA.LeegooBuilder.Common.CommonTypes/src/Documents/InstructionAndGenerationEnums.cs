using System.ComponentModel;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

/// <summary>
/// Interaction type
/// 
/// - ComponentText
/// - TextPreserve
/// - SerialPrint
/// - ProjectNote
/// - ProposalNote
/// - ScriptDocument
/// - ComponentDescription
/// - Template
/// - ForEach
/// </summary>
public enum InteractionType
{
    /// <summary>
    /// Component Text
    /// </summary>
    ComponentText,

    /// <summary>
    /// Text Preserve
    /// </summary>
    TextPreserve,

    /// <summary>
    /// SerialPrint
    /// </summary>
    SerialPrint,

    /// <summary>
    /// Project note
    /// </summary>
    ProjectNote,

    /// <summary>
    /// Proposal note
    /// </summary>
    ProposalNote,

    /// <summary>
    /// Script document
    /// </summary>
    ScriptDocument,

    /// <summary>
    /// Component description
    /// </summary>
    ComponentDescription,

    /// <summary>
    /// Template
    /// </summary>
    Template,

    /// <summary>
    /// ForEach
    /// </summary>
    ForEach,
    Toggle,
    ToggleBack,
    OnSubstituteValue,
    TransparentContainer,
}

/// <summary>
/// Operator
/// 
/// - Equal
/// - Greater
/// - Lesser
/// - NotEqual
/// - GreaterOrEqual
/// - LesserOrEqual
/// - Null
/// - NotNull
/// - True
/// - False
/// - Contained
/// - NotContained
/// 
/// </summary>
public enum Operator
{
    /// <summary>
    /// Equal
    /// </summary>
    Equal,

    /// <summary>
    /// Greater
    /// </summary>
    Greater,

    /// <summary>
    /// Lesser
    /// </summary>
    Lesser,

    /// <summary>
    /// Not equal
    /// </summary>
    NotEqual,

    /// <summary>
    /// Greater or equal
    /// </summary>
    GreaterOrEqual,

    /// <summary>
    /// Lesser or equal
    /// </summary>
    LesserOrEqual,

    /// <summary>
    /// Null
    /// </summary>
    Null,

    /// <summary>
    /// Not null
    /// </summary>
    NotNull,

    /// <summary>
    /// True
    /// </summary>
    True,

    /// <summary>
    /// False
    /// </summary>
    False,

    /// <summary>
    /// Contained
    /// </summary>
    Contained,

    /// <summary>
    /// Not contained
    /// </summary>
    NotContained,
}

/// <summary>
/// ListType
/// 
/// - Bullet
/// - Numbered
/// - Outline
/// </summary>
public enum ListType
{
    /// <summary>
    /// Bullet List
    /// </summary>
    Bullet = 10,

    /// <summary>
    /// Numbered List
    /// </summary>
    Numbered = 20,

    /// <summary>
    /// Outline List
    /// </summary>
    Outline = 30
}

/// <summary>
/// Instruction type
/// 
/// - Property
/// - SerialPrint
/// - Longtext
/// - Static
/// - Query
/// - Compound
/// - Delete
/// - Special
/// - Attribute
/// - Definition
/// - Condition
/// - Format
/// - MultiCondition
/// - CalculationData
/// - TextCheck
/// - AOCheck
/// - HasParent
/// - HasChild
/// - Script
/// - Bookmark
/// - CrossReference
/// - SelectComponent
/// - SelectLanguage
/// - Template
/// - ForEach
/// - Unknown
/// </summary>
public enum InstructionType
{
    /// <summary>
    /// Property
    /// </summary>
    Property = 1,

    /// <summary>
    /// Serial print
    /// </summary>
    SerialPrint = 2,

    /// <summary>
    /// Longtext
    /// </summary>
    Longtext = 3,

    /// <summary>
    /// Static
    /// </summary>
    Static = 4,

    /// <summary>
    /// Query
    /// </summary>
    Query = 5,

    /// <summary>
    /// Compound
    /// </summary>
    Compound = 6,

    /// <summary>
    /// Delete
    /// </summary>
    Delete = 7,

    /// <summary>
    /// Special
    /// </summary>
    Special = 8,

    /// <summary>
    /// Attribute
    /// </summary>
    Attribute = 9,

    /// <summary>
    /// Definition
    /// </summary>
    Definition = 10,

    /// <summary>
    /// Condition
    /// </summary>
    Condition = 11,

    /// <summary>
    /// Format
    /// </summary>
    Format = 12,

    /// <summary>
    /// Multi condition
    /// </summary>
    MultiCondition = 13,

    /// <summary>
    /// Calculation data
    /// </summary>
    CalculationData = 14,

    /// <summary>
    /// Text check
    /// </summary>
    TextCheck = 15,

    /// <summary>
    /// AOCheck
    /// </summary>
    AOCheck = 16,

    /// <summary>
    /// HasParent
    /// </summary>
    HasParent = 17,

    /// <summary>
    /// HasChild
    /// </summary>
    HasChild = 18,

    /// <summary>
    /// Script
    /// </summary>
    Script = 19,

    /// <summary>
    /// Bookmark
    /// </summary>
    Bookmark = 20,

    /// <summary>
    /// CrossReference
    /// </summary>
    CrossReference = 21,

    /// <summary>
    /// SelectComponent
    /// </summary>
    SelectComponent = 23,

    /// <summary>
    /// SelectLanguage
    /// </summary>
    SelectLanguage = 24,

    /// <summary>
    /// Template
    /// </summary>
    Template = 25,
    
    /// <summary>
    /// Foreach
    /// </summary>
    ForEach = 26,

    /// <summary>
    /// Unknown
    /// </summary>
    Unknown = 27
}

/// <summary>
/// Target for text check instruktion.
/// </summary>
public enum TextCheckTarget
{
    /// <summary>
    /// Any
    /// </summary>
    Any,

    /// <summary>
    /// Component
    /// </summary>
    Component,

    /// <summary>
    /// Element
    /// </summary>
    Element,
    AnyObject = Any,
    ComponentOrSubs = Component
}

/// <summary>
/// Target for AO check instruction.
/// </summary>
public enum AOCheckTarget
{
    /// <summary>
    /// Component
    /// </summary>
    Component = 1,

    /// <summary>
    /// Parent
    /// </summary>
    Parent = 2,

    /// <summary>
    /// Children
    /// </summary>
    Children = 3,

    /// <summary>
    /// Root
    /// </summary>
    Root = 4,
    ROOT = Root,
    Parents = Parent
}

/// <summary>
/// Special instructions
/// 
/// - NoAction
/// - CurrentDate
/// - Language
/// - ProjectNote
/// - ProposalNote
/// - CurrentPage
/// - TotalPages
/// </summary>
public enum SpecialInstructionType
{
    /// <summary>
    /// No action
    /// </summary>
    NoAction,
    
    /// <summary>
    /// Current date
    /// </summary>
    CurrentDate,
    
    /// <summary>
    /// Language
    /// </summary>
    Language,
    
    /// <summary>
    /// Project note
    /// </summary>
    ProjectNote,

    /// <summary>
    /// Proposal note
    /// </summary>
    ProposalNote,

    /// <summary>
    /// Current page
    /// </summary>
    CurrentPage,

    /// <summary>
    /// Total pages
    /// </summary>
    TotalPages,
    Dummy = NoAction,
    SelectedLanguage = Language
}

/// <summary>
/// Delete mode
/// 
/// - Area
/// - Row
/// - Table
/// - Paragraph
/// - Column
/// - CellContent
/// - PageBreak
/// </summary>
public enum DeleteMode
{
    /// <summary>
    /// Area
    /// </summary>
    [Category("Text")]
    Area,

    /// <summary>
    /// Row
    /// </summary>
    [Category("Table")]
    Row,

    /// <summary>
    /// Table
    /// </summary>
    [Category("Table")]
    Table,

    /// <summary>
    /// Paragraph
    /// </summary>
    [Category("Text")]
    Paragraph,

    /// <summary>
    /// Column
    /// </summary>
    [Category("Table")]
    Column,

    /// <summary>
    /// Cell content
    /// </summary>
    [Category("Table")]
    CellContent,

    /// <summary>
    /// Page break
    /// </summary>
    [Category("Text")]
    PageBreak,
    Range = Area,
    TextElement = Area,
    DeleteParagraph = Paragraph,
    TableRow = Row,
    TableColumn = Column,
    TableCellContent = CellContent
}

/// <summary>
/// Generation log severity
/// 
/// - Error
/// - Warning
/// - Info
/// - Debug
/// </summary>
public enum GenerationLogSeverity
{
    /// <summary>
    /// Error
    /// </summary>
    Error,

    /// <summary>
    /// Warning
    /// </summary>
    Warning,

    /// <summary>
    /// Info
    /// </summary>
    Info,

    /// <summary>
    /// Debug
    /// </summary>
    Debug
}

/// <summary>
/// Generation mode
/// 
/// - Dynamic
/// - Template
/// - TemplateSet
/// 
/// </summary>
public enum GenerationMode
{
    /// <summary>
    /// Dynamic
    /// </summary>
    Dynamic = 1,

    /// <summary>
    /// Template
    /// </summary>
    Template = 2,

    /// <summary>
    /// TemplateSet
    /// </summary>
    TemplateSet=3,
    Normal = 0,
    SelectionByRules = 4
}

/// <summary>
/// State
/// 
/// - Inital
/// - Running
/// - Finished
/// - Failed
/// 
/// </summary>
public enum GenerationState
{
    /// <summary>
    /// Inital
    /// </summary>
    Inital = 1,

    /// <summary>
    /// Running
    /// </summary>
    Running = 2,

    /// <summary>
    /// Finished
    /// </summary>
    Finished = 3,

    /// <summary>
    /// Failed
    /// </summary>
    Failed = 4
}

/// <summary>
/// For each action
/// 
/// - NewLine
/// - NewPage
/// - Custom
/// 
/// </summary>
public enum ForEachSeparator
{
    /// <summary>
    /// New Line
    /// </summary>
    NewLine,

    /// <summary>
    /// New Page
    /// </summary>
    NewPage,

    /// <summary>
    /// Custom
    /// </summary>
    Custom,
    None,
    ParagraphBreak = NewLine,
    PageBreak = NewPage
}

/// <summary>
/// Output mode
/// 
/// - ToShortText
/// - ToLongText
/// - ToNumber
/// 
/// </summary>
public enum OutputMode
{
    /// <summary>
    /// To short text
    /// </summary>
    ToShortText,

    /// <summary>
    /// To long text
    /// </summary>
    ToLongText,

    /// <summary>
    /// To number
    /// </summary>
    ToNumber
}
