namespace ZENSANIA.DataTransfer.Attributes;

/// <summary>The lowest value a numeric setting may take.</summary>
[AttributeUsage(AttributeTargets.Property)]
public class MinimumValueAttribute : Attribute
{
    public MinimumValueAttribute(int minimumValue)
    {
        MinimumValue = minimumValue;
    }

    public int MinimumValue { get; }
}
