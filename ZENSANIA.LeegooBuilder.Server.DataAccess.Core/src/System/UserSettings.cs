namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{

    #region Using Directives
    using ZENSANIA.DataTransfer;
    // using ZENSANIA.Data.Access;
    // using ZENSANIA.Data.Model;
    // using ZENSANIA.ExtensionMethods;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;
    using ZENSANIA.BasicHelpers;

    #endregion

    /// <summary>
    /// User settings Container table for UserSettings
    /// </summary>
    public  class UserSettings: LeegooBuilderContainer<UserSettingItem>
    {
	#region Contructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public UserSettings():base()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="list"></param>
        public UserSettings(List<UserSettingItem> list):base(list)
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="collection"></param>
        public UserSettings(IEnumerable<UserSettingItem> collection):base(collection)
        {
        }
	#endregion
    }
}
