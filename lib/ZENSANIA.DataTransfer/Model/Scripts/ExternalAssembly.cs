namespace ZENSANIA.DataTransfer.Model.Scripts
{
    /// <summary>An assembly scripts may reference.</summary>
    public class ExternalAssembly
    {
        public string AssemblyName { get; set; }
        public AssemblyLocation AssemblyLocation { get; set; }
    }
}
