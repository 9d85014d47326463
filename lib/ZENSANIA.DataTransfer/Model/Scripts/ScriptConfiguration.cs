namespace ZENSANIA.DataTransfer.Model.Scripts
{
    /// <summary>The script settings: assemblies scripts may reference and usings added to every script.</summary>
    public class ScriptConfiguration
    {
        public List<ExternalAssembly> ExternalAssemblies { get; set; } = new List<ExternalAssembly>();

        public List<AdditionalUsing> AdditionalUsings { get; set; } = new List<AdditionalUsing>();
    }
}
