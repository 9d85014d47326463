using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;

/// <summary>
/// Result of the message box
/// 
/// - None
/// - OK
/// - Cancel
/// - Yes
/// - No
/// </summary>
[IsScriptRelevant]
public enum MessageBoxResult
{
    /// <summary>
    /// Nothing is returned from the dialog box. This means that
    /// the modal dialog continues running.
    /// </summary>
    None,

    /// <summary>
    /// The return value is OK (usually sent from a button
    /// labeled OK).
    /// </summary>
    OK,

    /// <summary>
    /// The return value is Cancel (usually sent from a button
    /// labeled Cancel).
    /// </summary>
    Cancel,

    /// <summary>
    /// The return value is Yes (usually sent from a button
    /// labeled Yes).
    /// </summary>
    Yes,

    /// <summary>
    /// The return value is No (usually sent from a button
    /// labeled No).
    /// </summary>
    No
}

/// <summary>
/// Specifies the button or buttons displayed (image) of a message box
/// 
/// - OK
/// - OKCancel
/// - YesNoCancel
/// - YesNo
/// 
/// </summary>
[IsScriptRelevant]
public enum MessageBoxButton
{
    /// <summary>
    /// OK
    /// </summary>
    OK,

    /// <summary>
    /// OK and cancel
    /// </summary>
    OKCancel,

    /// <summary>
    /// Yes, no and cancel
    /// </summary>
    YesNoCancel,

    /// <summary>
    /// Yes and no
    /// </summary>
    YesNo
}

/// <summary>
/// Specifies the image displayed (icon) of a message box
/// 
/// - None
/// - Error
/// - Question
/// - Warning
/// - Asterisk
/// - Information
/// </summary>
[IsScriptRelevant]
public enum MessageBoxImage
{
    /// <summary>
    /// None
    /// </summary>
    None,

    /// <summary>
    /// Error - cross in orange-red circle
    /// </summary>
    Error,

    /// <summary>
    /// Question - the questionmark in a message box. No longer recommended because it doesn't
    /// present a recognizable error type/level to the user (MSDN)
    /// </summary>
    Question,

    /// <summary>
    /// Warning - the warning image
    /// </summary>
    Warning,

    /// <summary>
    /// Asterisk - lowercase letter i in a circle
    /// </summary>
    Asterisk,

    /// <summary>
    /// Information - the information icon
    /// </summary>
    Information
}

/// <summary>
/// Message box type defines the title and body of the message box
/// 
/// - Information
/// - Warning
/// - Error
/// </summary>
[IsScriptRelevant]
public enum MessageBoxType
{
    /// <summary>
    /// Information dialog.
    /// </summary>
    Information,

    /// <summary>
    /// Warning dialog.
    /// </summary>
    Warning,

    /// <summary>
    /// Error dialog.
    /// </summary>
    Error
}
