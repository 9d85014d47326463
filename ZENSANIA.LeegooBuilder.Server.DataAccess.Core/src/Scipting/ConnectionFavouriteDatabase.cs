/*
 * Holds the name of the database that a saved connection refers to.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Scipting
{
    public class ConnectionFavouriteDatabase
    {
        public string DatabaseName { get; set; }
    }
}
