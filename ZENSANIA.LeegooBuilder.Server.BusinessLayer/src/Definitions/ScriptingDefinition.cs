namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Definitions;

/// <summary>
/// ScriptingBL attributes can be used to identify methods contained in BL classes and their parameters.
/// </summary>
[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
public class ScriptingBLAttribute(string identifier) : Attribute
{
    /// <summary>
    /// The identifier is private, so it can only be read back through reflection.
    /// </summary>
    private string Identifier { get; set; } = identifier;
}

/// <summary>
/// ScriptingUS attributes can be used to identify methods of such interfaces that are made available to users' scripts.
/// </summary>
[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
public class ScriptingUSAttribute(string identifier) : Attribute
{
    /// <summary>
    /// Like ScriptingBL, the identifier is only reachable through reflection on this attribute.
    /// </summary>
    private string Identifier { get; set; } = identifier;
}
