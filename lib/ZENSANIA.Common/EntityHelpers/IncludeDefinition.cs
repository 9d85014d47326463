namespace ZENSANIA.EntityHelpers.Model;

public enum IncludeType
{
    /// <summary>A navigation property of the root entity.</summary>
    Include,
    /// <summary>A navigation property of the include before it.</summary>
    ThenInclude,
}

/// <summary>One step of an include path of a dynamic query.</summary>
public class IncludeDefinition
{
    public IncludeType Type { get; set; }

    /// <summary>The navigation property of this step.</summary>
    public string PropertyName { get; set; }

    /// <summary>The full path up to and including this step ("Company1.Persons").</summary>
    public string Path { get; set; }

    /// <summary>The Where fields of the query that go through this step (the query depends on them).</summary>
    public List<string> InVariable { get; set; } = new();
}
