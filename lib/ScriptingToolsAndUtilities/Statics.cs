using ZENSANIA.DataTransfer.Model.Scripts;

namespace ScriptingToolsAndUtilities
{
    /// <summary>
    /// Process-wide script settings: the configured external assemblies and additional usings.
    /// Empty until the server assigns the configuration it loaded.
    /// </summary>
    public static class Statics
    {
        public static ScriptConfiguration ScriptConfiguration { get; set; } = new ScriptConfiguration();
    }
}
