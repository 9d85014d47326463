/*
 * Holds the login user ID and login language for the current caller. Inside a WCF instance
 * context, both values are kept in that context's Items under fixed keys, so each context carries
 * its own values. Outside such a context, they fall back to this object's private fields. Getters
 * look up the context without creating one, while setters use WcfInstanceContext.Current.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Wcf;
using System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient
{
    public class SqlCoreStartupInfo : ICoreStartupInfo
    {
        /// <summary>
        /// Keys for the two values in the context's Items store.
        /// </summary>
        private const string WcfUserCacheKey = ":login-user-id:";
        private const string WcfLanguageCacheKey = ":login-language:";

        public Guid? LoginUserID { get { return GetLoginUserIDFromWcfContext(_LoginUserID); } set { SetLoginUserIDInWcfContext(value); } }

        public string LoginLanguage { get { return GetLoginLanguageFromWcfContext(_LoginLanguage); } set { SetLoginLanguageInWcfContext(value); } }

        Guid? _LoginUserID;
        /// <summary>
        /// This default only shows through the getter when no WCF context exists. Inside a context,
        /// the getter reads the Items entry instead.
        /// </summary>
        string _LoginLanguage = "en-GB";

        private static Guid? GetLoginUserIDFromWcfContext(Guid? instanceValue)
        {
            // Reading uses the non-instantiating lookup, so a plain get never needs a context.
            // With none present, the field's value is returned.
            var ctx = WcfInstanceContext.GetCurrentWithoutInstantiating();
            if (ctx == null) return instanceValue;
            else return (Guid?)ctx.Items[WcfUserCacheKey];
        }

        private static string GetLoginLanguageFromWcfContext(string instanceValue)
        {
            var ctx = WcfInstanceContext.GetCurrentWithoutInstantiating();
            if (ctx == null) return instanceValue;
            else return (string)ctx.Items[WcfLanguageCacheKey];
        }

        private void SetLoginUserIDInWcfContext(Guid? userID)
        {
            // The setter uses Current rather than the getters' lookup. When Current gives null,
            // the value is stored in the field, so a later get outside a context returns it.
            var ctx = WcfInstanceContext.Current;
            if (ctx == null) _LoginUserID = userID;
            else ctx.Items[WcfUserCacheKey] = userID;
        }

        private void SetLoginLanguageInWcfContext(string loginLanguage)
        {
            var ctx = WcfInstanceContext.Current;
            if (ctx == null) _LoginLanguage = loginLanguage;
            else ctx.Items[WcfLanguageCacheKey] = loginLanguage;
        }
    }
}
