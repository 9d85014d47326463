namespace ZENSANIA.DataTransfer.Model.Scripts
{
    /// <summary>Where a script's external assembly is found; Local: in the application's base directory.</summary>
    public enum AssemblyLocation
    {
        Local
    }
}
