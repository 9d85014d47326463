using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    public class CustomLoginParameter
    {
        /// <summary>
        /// Both values are get-only, so they can be set only through the constructor.
        /// </summary>
        public string Password { get; }

        public string UserName { get; }

        public CustomLoginParameter(string userName, string password)
        {
            this.UserName = userName;
            this.Password = password;
        }
    }

    public class CustomLoginReturnParameter
    {
        /// <summary>
        /// Null when the custom login found no user.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser User { get; set; }

        /// <summary>
        /// define with login data to use - some custom login combination or the standard built-in
        /// (live it is recommended to use only Custom Login without the default login)
        /// </summary>
        public bool ContinueWithDefaultLogin { get; set; }
    }
}
