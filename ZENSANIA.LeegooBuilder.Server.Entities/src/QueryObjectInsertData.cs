namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    /// <summary>Result shape of raw update statements run through FromSqlRaw; they return no rows.</summary>
    public class QueryObjectInsertData
    {
        public int Id { get; set; }
    }
}
