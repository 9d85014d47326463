namespace ZENSANIA.LeegooBuilder.Server.Security.TokenService.JwtIdentityManagement
{
    /// <summary>
    /// Captions shown to the user when a call fails.
    /// </summary>
    public static class ExceptionCaptionsTranslation
    {
        public static string UnkownError => "An unknown error has occurred.";
    }
}
