/*
 * Abstract base of the instruction tree, providing a serialized type tag, pre-order flattening,
 * change notification and variable resolution. ResolveVariables works on a shallow copy: leaves
 * rewrite their own strings, while node types leave the shared children alone through
 * NodeInstruction's empty ApplyOwnVariables.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

[Serializable]
[JsonConverter(typeof(InstructionConverter))]
public abstract class Instruction : INotifyPropertyChanged
{
    #region Properties

    [JsonPropertyName("$idx")]
    public abstract InstructionType Type { get; }

    [JsonIgnore][IgnoreDataMember] public Instruction Display => this;
    
    [JsonIgnore][IgnoreDataMember] public Instruction? Parent { get; set; }

    [JsonIgnore][IgnoreDataMember] public abstract List<Instruction?> InDepth { get; }
    
    #endregion

    #region Public Methods

    public Instruction ResolveVariables(IDictionary<string, string?> vars)
    {
        // MemberwiseClone is shallow, so the children and the event delegate are still shared with
        // the original.
        var cleaned = (Instruction)MemberwiseClone();
        // Detaches the copied subscribers so changes on the copy do not reach the original's
        // listeners.
        cleaned.PropertyChanged = null;

        if (vars.Count > 0) cleaned.ApplyOwnVariables(vars);

        return cleaned;
    }

    /// <summary>
    /// Replaces variables in this node's own string properties.
    /// </summary>
    protected virtual void ApplyOwnVariables(IDictionary<string, string?> vars)
    {
        ApplyVariables(vars);
    }
    
    public abstract void ApplyVariables(IDictionary<string, string?> vars);
    #endregion
    
    // Individual instructions can define UI semantics such as highlight

    private bool _active;
    [JsonIgnore][IgnoreDataMember]
    public bool Active
    {
        get => _active;
        set => SetProperty(ref _active, value);
    }
    
    #region INotifyPropertyChanged
    public event PropertyChangedEventHandler? PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        // Display returns this, so any property change also refreshes bindings to the node as a
        // whole.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Display)));
    }

    protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string? propertyName = null)
    {
        // Equal values leave the field as is, raise nothing and return false.
        if (EqualityComparer<T>.Default.Equals(field, value)) return false;
        field = value;
        OnPropertyChanged(propertyName);
        return true;
    }

    #endregion
}
