namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Scipting
{
    /// <summary>
    /// A saved connection (SQL Server and database) as stored in an XML file.
    /// </summary>
    public class ConnectionFavourite
    {
        public ConnectionFavouriteSqlServer SqlServer { get; set; }

        public ConnectionFavouriteDatabase Database { get; set; }
    }
}
