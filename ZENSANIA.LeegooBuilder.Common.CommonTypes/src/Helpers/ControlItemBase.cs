/*
 * Abstract bindable wrapper for one named UI control. It holds the control's value, its read-only,
 * required and combo box item state, and the system codes, translated description and optional
 * custom definition it was built from. Subclasses supply the control name prefix used for tooltip
 * term ids, and they supply the item sources object. The value can be supplied lazily through
 * GetExtendedValue, which is consulted on reads while no value is stored.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using PrismCompatibility;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;

/// <summary>
/// Provides a object wrapper around a - maybe custom properties - control as individual type instance
/// </summary>
public abstract class ControlItemBase : BindableBase
{
    private object? _value;

    private bool _isReadOnly;

    private IEnumerable<string>? _selfComboBoxListItems;

    private Dictionary<int, string>? _selfComboBoxDictionaryItems;

    private bool _required;

    private int? _titleAlignment;

    private string? _fontFormat;

    protected abstract string PrefixClassName { get; }

    public string ControlName { get; }

    public object? Value
    {
        get
        {
            // The delegate result is cached in the field without raising change notification. If
            // the delegate returns null, it runs again on the next read.
            if (_value == null && GetExtendedValue != null)
            {
                _value = GetExtendedValue(this);
            }

            return _value;
        }
        set => SetProperty(ref _value, value);
    }

    public SysCodes SysCodes { get; }

    public bool IsEnabled { get; set; }

    public bool IsCustomDefinition { get; set; }

    public bool IsReadOnly
    {
        get => _isReadOnly;
        set => SetProperty(ref _isReadOnly, value);
    }

    public IEnumerable<string>? SelfComboBoxListItems
    {
        get => _selfComboBoxListItems;
        set => SetProperty(ref _selfComboBoxListItems, value);
    }

    public Dictionary<int, string>? SelfComboBoxDictionaryItems
    {
        get => _selfComboBoxDictionaryItems;
        set => SetProperty(ref _selfComboBoxDictionaryItems, value);
    }

    public BaseCustomDefinitionInfo? CustomDefinitionInfo { get; }

    public string TranslatedDescription { get; }

    public string? ToolTip { get; set; }

    public string? ToolTipTermId
    {
        get
        {
            // Example: with prefix "Project" and control name "Project.Info.Name", the prefix and
            // its dot are removed and the remaining dots are dropped, giving "InfoNameHint".
            string termPart = ControlName;
            if (!string.IsNullOrEmpty(PrefixClassName))
            {
                string check = PrefixClassName + ".";
                if (ControlName.StartsWith(check))
                {
                    termPart = ControlName.Remove(0, check.Length);
                }
            }

            return termPart?.Replace(".", string.Empty) + "Hint";
        }
    }

    public bool IsThreeState { get; set; }

    public bool Required
    {
        get => _required;
        set => SetProperty(ref _required, value);
    }

    public int? TitleAlignment
    {
        get => _titleAlignment;
        set => SetProperty(ref _titleAlignment, value);
    }

    public string? FontFormat
    {
        get => _fontFormat;
        set => SetProperty(ref _fontFormat, value);
    }

    /// <summary>
    /// IsReadOnly, FontFormat and Required are assigned through their setters, so they are stored
    /// via SetProperty. IsReadOnly always starts false.
    /// </summary>
    protected ControlItemBase(string controlName, SysCodes sysCodes, string translatedDescription, BaseCustomDefinitionInfo? customDefinitionInfo, string? fontFormat, bool required, bool isEnabled, bool isCustomDefinition)
    {
        ControlName = controlName;
        SysCodes = sysCodes;
        TranslatedDescription = translatedDescription;
        CustomDefinitionInfo = customDefinitionInfo;
        IsEnabled = isEnabled;
        IsCustomDefinition = isCustomDefinition;
        IsReadOnly = false;
        FontFormat = fontFormat;
        Required = required;
    }

    /// <summary>
    /// Calls the abstract factory on every read, so whether each access returns the same object
    /// depends on the subclass.
    /// </summary>
    public ControlItemSourcesBase ItemSourcesBase => GetItemSourcesBase();

    protected abstract ControlItemSourcesBase GetItemSourcesBase();

    /// <summary>
    /// Set from outside, and read only by the Value getter while no value is stored.
    /// </summary>
    public Func<ControlItemBase, object?>? GetExtendedValue { get; set; }
}
