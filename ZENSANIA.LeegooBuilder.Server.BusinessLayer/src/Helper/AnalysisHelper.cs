using System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper
{
    /// <summary>
    /// Records logins: the user's row in SYS_BENUTZER gets the time of the last login.
    /// </summary>
    public static class AnalysisHelper
    {
        private static readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// LastLogin is not covered by the user's checksum, so the row is saved without a new checksum.
        /// An unknown login name is ignored.
        /// </summary>
        public static void StartMonitoring(string username)
        {
            try
            {
                var repository = DataRepository.Repository<ILBUsersRepository>();
                var user = repository.LoadByLoginName(username);
                if (user == null)
                {
                    return;
                }

                user.LastLogin = DateTime.Now;
                repository.Save(user);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Login of {0} could not be recorded", username);
            }
        }
    }
}
