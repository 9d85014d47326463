/*
 * Lets configuration scripts read and write pricing values on a ConfigurationItem. PricingField
 * splits a space-separated expression into a statement, an optional decimal value and a rounding
 * digit count. VKField and VKTextField keep a key/value dictionary in step with the owner's
 * CalculationResults and CalculationTextResults strings, which hold one "key=value" pair per line.
 * Each wrapper reloads its dictionary when the owner reports a change to its string. It writes the
 * dictionary back on every indexer set, or once at the last EndUpdate when writes are grouped
 * between BeginUpdate/EndUpdate pairs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

[IsScriptRelevant]
public class PricingField : INotifyPropertyChanged
{
    private string _expression;

    public PricingField(string expression)
    {
        Parse(expression);
    }

    /// <summary>
    /// Parsing reads the words at positions 0, 1 and 3; the word at position 2 is never read. For
    /// example, "X 12.5 foo 3" gives Statement "X", Value 12.5 and Round 3, and "X abc" gives Value
    /// null and Round 2.
    /// </summary>
    public void Parse(string expression)
    {
        Expression = expression;

        // A null or empty expression replaces Expression but leaves Statement, Value and Round as
        // they were, which is null for a newly constructed field.
        if(string.IsNullOrEmpty(expression))
        {
            return;
        }

        // Splitting on a single space keeps empty entries, so "X  5" with two spaces leaves
        // parts[1] empty and Value null.
        string[] parts = expression.Split(' ');

        Statement = parts.Length > 0 ? parts[0] : null;
        decimal parsedValue;

        Value = parts.Length > 1 && !string.IsNullOrEmpty(parts[1]) && decimal.TryParse(parts[1], global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture, out parsedValue)
            ? parsedValue
            : default(decimal?);

        int i;

        // Once a non-empty expression is parsed, Round is set in every branch, either to the
        // parsed integer or to 2.
        Round = parts.Length > 3 && !string.IsNullOrEmpty(parts[3])
            ? int.TryParse(parts[3], global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture, out i)
                ? i
                : 2
            : 2;
    }

    public string Expression
    {
        get => _expression;
        private set
        {
            _expression = value;
        }
    }

    public string Statement { get; private set; }
    public decimal? Value { get; private set; }
    public int? Round { get; private set; }

    /// <summary>
    /// This is false only while no non-empty expression has been parsed, because Parse gives Round
    /// a value in all other cases.
    /// </summary>
    public bool HasRoundExpression => Round.HasValue;

    #region INotifyPropertyChanged

    /// <summary>
    /// The event is implemented explicitly over a private backing event, so listeners subscribe
    /// through the interface and SendPropertyChanged raises it.
    /// </summary>
    event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
    {
        add => _propertyChanged += value;
        remove => _propertyChanged -= value;
    }

    public virtual void SendPropertyChanged(string propertyName)
    {
        _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    private event PropertyChangedEventHandler _propertyChanged;

    #endregion //INotifyPropertyChanged       
}

/// <summary>
/// Holds numeric results keyed by name and stores them in the owner's CalculationResults text as
/// invariant-culture decimals.
/// </summary>
[IsScriptRelevant]
public class VKField : DictionarySmartWrapper<string, decimal?>
{
    private ConfigurationItem owner;
    /// <summary>
    /// This is a nesting counter for BeginUpdate/EndUpdate. While it is above zero, Load ignores
    /// the owner's changes and the indexer setter does not post.
    /// </summary>
    private int lockUpdate = 0;
    private object m_lock = new object();

    public VKField(ConfigurationItem owner) : base(new Dictionary<string, decimal?>())
    {
        this.owner = owner;

        Load();

        AttachEvents();
    }

    private void AttachEvents()
    {
        owner.PropertyChanged += Owner_PropertyChanged;
    }

    private void DetachEvents()
    {
        owner.PropertyChanged -= Owner_PropertyChanged;
    }

    /// <summary>
    /// Only a change to CalculationResults reloads the dictionary, and changes to any other owner
    /// property are ignored.
    /// </summary>
    private void Owner_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if(e.PropertyName == "CalculationResults")
        {
            Load();
        }
    }

    /// <summary>
    /// Entries are added or overwritten but never removed, and a text value that does not parse as
    /// a decimal leaves the existing entry unchanged.
    /// </summary>
    private void Load()
    {
        if(lockUpdate > 0)
        {
            return;
        }

        var valuesDictionary = CalculationResultsDictionary;

        foreach(string key in valuesDictionary.Keys)
        {
            decimal value;

            if(decimal.TryParse(valuesDictionary[key], global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture, out value))
            {
                if(Dictionary.ContainsKey(key))
                {
                    Dictionary[key] = value;
                }
                else
                {
                    Dictionary.Add(key, value);
                }
            }
        }
    }

    public override decimal? this[string key]
    {
        get
        {
            lock(m_lock)
            {
                return base[key];
            }
        }
        // Post runs while m_lock is held and takes m_lock again through
        // CalculationResultsDictionary. This works on the same thread because C# lock is
        // re-entrant.
        set
        {
            lock(m_lock)
            {
                base[key] = value;

                if(lockUpdate <= 0)
                {
                    Post();
                }
            }
        }
    }

    public IDictionary<string, string> CalculationResultsDictionary
    {
        get
        {
            lock(m_lock)
            {
                return TextToDictionary(owner.CalculationResults);
            }
        }
        set
        {
            lock(m_lock)
            {
                // The handler is detached while the owner's text is written so that this write
                // does not call Load back into the dictionary. The finally block reattaches it
                // even if the assignment throws.
                DetachEvents();

                try
                {
                    if(value == null)
                    {
                        owner.CalculationResults = string.Empty;
                    }
                    else
                    {
                        owner.CalculationResults = DictionaryToText(value);
                    }
                }
                finally
                {
                    AttachEvents();
                }
            }
        }
    }

    /// <summary>
    /// The dictionary is rebuilt from the local entries, and null entries and values that round to
    /// zero are left out of the text.
    /// </summary>
    public void Post()
    {
        var newValues = clearVKFields();

        foreach(string key in Dictionary.Keys)
        {
            if(Dictionary[key].HasValue)
            {
                decimal value = Dictionary[key].Value;
                // Values are rounded to 9 decimal places before the zero test, so 0.0000000004
                // rounds to zero and is dropped from the text.
                value = Math.Round(value, 9);

                if(value != decimal.Zero)
                {
                    newValues[key] = value.ToString(global::System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }

        CalculationResultsDictionary = newValues;
        owner.DoPropertyChanged(nameof(VKField));
    }

    /// <summary>
    /// Starts from the owner's current pairs and removes the local keys. It then clears whatever
    /// remains when HasItems reports entries, so the text Post writes holds no pairs beyond the
    /// local ones.
    /// </summary>
    private IDictionary<string, string> clearVKFields()
    {
        var values = CalculationResultsDictionary;

        foreach(string key in Dictionary.Keys)
        {
            if(key != null)
            {
                values.Remove(key);
            }
        }
        
        if(values.HasItems())
        {
            values.Clear();
        }

        return values;
    }

    public void ClearVKFields()
    {
        var values = clearVKFields();

        Dictionary.Clear();

        CalculationResultsDictionary = values;
        owner.DoPropertyChanged(nameof(VKField));
    }

    /// <summary>
    /// Lines are split on Environment.NewLine, and a line is kept only if it contains exactly one
    /// '='. For example, "a=1" gives key "a" with value "1", while "b=2=3" is skipped. A key that
    /// appears twice makes Add throw.
    /// </summary>
    public static Dictionary<string, string> TextToDictionary(string text)
    {
        var result = new Dictionary<string, string>();

        if(string.IsNullOrWhiteSpace(text))
        {
            text = string.Empty;
        }

        if(!string.IsNullOrEmpty(text))
        {
            var lines = text.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

            foreach(string line in lines)
            {
                var items = line.Split('=');

                if(items.Length == 2)
                {
                    result.Add(items[0], items[1]);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// A null dictionary is not handled here, so callers such as the CalculationResultsDictionary
    /// setter map null to an empty string first.
    /// </summary>
    public static string DictionaryToText(IDictionary<string, string> dictionary)
    {
        if(dictionary.Count == 0)
        {
            return string.Empty;
        }

        var items = dictionary.Select(item => item.Key + "=" + item.Value);

        return string.Join(Environment.NewLine, items);
    }

    public int Lock
    {
        get => lockUpdate;
    }

    public virtual void BeginUpdate()
    {
        lockUpdate++;
    }

    /// <summary>
    /// Only the call that brings the counter back to zero posts, so nested update blocks write the
    /// owner's text once.
    /// </summary>
    public virtual void EndUpdate()
    {
        if(--lockUpdate == 0)
        {
            Post();
        }
    }

    public bool IsLockUpdate
    {
        get => lockUpdate != 0;
    }
}

/// <summary>
/// Holds text results keyed by name and stores them in CalculationTextResults. Newlines inside a
/// value are kept as the two-character escape "\n" so they cannot break the one-pair-per-line
/// format.
/// </summary>
[IsScriptRelevant]
public class VKTextField : DictionarySmartWrapper<string, string>
{
    private ConfigurationItem owner;
    private int lockUpdate = 0;
    private object m_lock = new object();

    public VKTextField(ConfigurationItem owner) : base(new Dictionary<string, string>())
    {
        this.owner = owner;

        Load();

        AttachEvents();
    }

    private void AttachEvents()
    {
        owner.PropertyChanged += Owner_PropertyChanged;
    }

    private void DetachEvents()
    {
        owner.PropertyChanged -= Owner_PropertyChanged;
    }

    private void Owner_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if(e.PropertyName == "CalculationTextResults")
        {
            Load();
        }
    }

    /// <summary>
    /// Values are copied without any conversion, so the dictionary holds the escaped form that the
    /// indexer getter later turns back into real newlines.
    /// </summary>
    private void Load()
    {

        if(lockUpdate > 0)
        {
            return;
        }

        var valuesDictionary = CalculationTextResultsDictionary;

        foreach(string key in valuesDictionary.Keys)
        {
            string value = valuesDictionary[key];

            if(Dictionary.ContainsKey(key))
            {
                Dictionary[key] = value;
            }
            else
            {
                Dictionary.Add(key, value);
            }
        }
    }

    /// <summary>
    /// Supplies an empty string to the base wrapper as the default value for this text dictionary.
    /// </summary>
    protected override string DefaultValue
    {
        get => string.Empty;
    }

    /// <summary>
    /// The setter escapes Environment.NewLine to "\n" and the getter reverses it. A value that
    /// already contains a literal "\n" therefore comes back with a real newline.
    /// </summary>
    public override string this[string key]
    {
        get
        {
            lock(m_lock)
            {
                return base[key]?.Replace("\\n", Environment.NewLine);
            }
        }
        set
        {
            lock(m_lock)
            {
                base[key] = value?.Replace(Environment.NewLine, "\\n");

                if(lockUpdate <= 0)
                {
                    Post();
                }
            }
        }
    }

    public IDictionary<string, string> CalculationTextResultsDictionary
    {
        get
        {
            lock(m_lock)
            {
                return VKField.TextToDictionary(owner.CalculationTextResults);
            }
        }
        set
        {
            lock(m_lock)
            {
                DetachEvents();

                try
                {
                    if(value == null)
                    {
                        owner.CalculationTextResults = string.Empty;
                    }
                    else
                    {
                        owner.CalculationTextResults = VKField.DictionaryToText(value);
                    }
                }
                finally
                {
                    AttachEvents();
                }
            }
        }
    }

    /// <summary>
    /// Values are written as stored, still escaped, and null values are left out. Calling ToString
    /// on a string returns the same text.
    /// </summary>
    public void Post()
    {
        var newValues = clearVKTextFields();

        foreach(string key in Dictionary.Keys)
        {
            if(Dictionary[key] != null)
            {
                newValues[key] = Dictionary[key].ToString(global::System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        CalculationTextResultsDictionary = newValues;
        owner.DoPropertyChanged(nameof(VKTextField));
    }

    /// <summary>
    /// Unlike the numeric variant, only the local keys are removed, so other pairs already in the
    /// owner's text are written back unchanged.
    /// </summary>
    private IDictionary<string, string> clearVKTextFields()
    {
        var values = CalculationTextResultsDictionary;

        foreach(string key in Dictionary.Keys)
        {
            values.Remove(key);
        }

        return values;
    }

    /// <summary>
    /// Removes the local keys from the owner's text and empties the local dictionary. It then
    /// notifies the owner under the name "VKTextField".
    /// </summary>
    public void ClearVKTextFields()
    {
        var values = clearVKTextFields();

        Dictionary.Clear();

        CalculationTextResultsDictionary = values;
        owner.DoPropertyChanged(nameof(VKTextField));
    }

    public virtual void BeginUpdate()
    {
        lockUpdate++;
    }

    public virtual void EndUpdate()
    {
        if(--lockUpdate == 0)
        {
            Post();
        }
    }

    public bool IsLockUpdate
    {
        get => lockUpdate != 0;
    }
}
