/*
 * Sign-in data of a saved connection: integrated security, or a user name and password.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Scipting
{
    public class ConnectionFavouriteAuthentication
    {
        public bool IntegratedSecurity { get; set; }

        public string Username { get; set; }

        public string PlainTextPassword { get; set; }
    }
}
