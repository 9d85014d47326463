namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    /// <summary>A project number with its PLA identification number, read through FromSqlRaw.</summary>
    public class QueryObjectPlaIdNumber
    {
        public string Id { get; set; }
        public string Value { get; set; }
    }
}
