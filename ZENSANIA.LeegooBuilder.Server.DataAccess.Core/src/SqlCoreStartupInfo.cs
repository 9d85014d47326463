/*
 * Holds the login user, language and culture, and stamps IControlFields items with creation and
 * modification data. The instance methods read the current UTC time and LoginUserID once and pass
 * both to the static overloads. A record stamped in one call therefore gets identical times in its
 * create and modify fields.
 */
using System;
using System.Globalization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
    public class SqlCoreStartupInfo : ICoreStartupInfo
    {
        private static ICoreStartupInfo _empty;
        /// <summary>
        /// Built lazily on first access and then shared, so every caller gets the same instance,
        /// whose LoginLanguage defaults to "en-GB".
        /// </summary>
        public static ICoreStartupInfo Empty => _empty ?? (_empty = new SqlCoreStartupInfo());


        public SqlCoreStartupInfo()
        {
        }
        public SqlCoreStartupInfo(Guid? loginUserID, string loginLanguage, CultureInfo loginCulture)
        {
            LoginUserID = loginUserID;
            LoginLanguage = loginLanguage;
            LoginCulture = loginCulture;
        }
        public Guid? LoginUserID { get; set; }
        public string LoginLanguage { get; set; } = "en-GB";

        public CultureInfo LoginCulture { get; set; }

        /// <summary>
        /// Fills only creation fields that are null, so calling it again never moves an existing
        /// creation date or creator.
        /// </summary>
        public static void AssignRecControlFields(IControlFields item, DateTime dt, Guid? userid)
        {
            // 自新增物件從Client傳來要繼續保留
            item.CreateDate = item.CreateDate ?? dt;
            item.Creator = item.Creator ?? userid;
        }

        public void AssignRecControlFields(IControlFields item)
        {
            if (item == null) return;

            // 時間改為在 Server 呼叫
            var dt = DateTime.UtcNow;
            var userId = LoginUserID;

            AssignRecControlFields(item, dt, userId);
            AssignChgControlFields(item, dt, userId);
        }

        public static void AssignChgControlFields(IControlFields item, DateTime dt, Guid? userid)
        {
            // Always overwritten, unlike the creation fields.
            item.ModifyDate = dt;
            item.Modifier = userid;
        }

        public void AssignChgControlFields(IControlFields item)
        {
            if (item == null) return;
            // 時間改為在 Server 呼叫
            var dt = DateTime.UtcNow;
            var userId = LoginUserID;

            AssignChgControlFields(item, dt, userId);
        }
    }
}
