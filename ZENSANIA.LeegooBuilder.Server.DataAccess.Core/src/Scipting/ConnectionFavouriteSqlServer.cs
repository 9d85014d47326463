/*
 * Holds a saved connection's server name and its sign-in settings.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Scipting
{
    public class ConnectionFavouriteSqlServer
    {
        public string ServerName { get; set; }

        public ConnectionFavouriteAuthentication Authentication { get; set; }
    }
}
