namespace ZENSANIA.DataTransfer.Model.Scripts
{
    /// <summary>A namespace added as using to every script.</summary>
    public class AdditionalUsing
    {
        public string Name { get; set; }
    }
}
