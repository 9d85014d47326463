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
    /// System View headers Container table for SystemViews
    /// </summary>
    public  class SystemViews: LeegooBuilderContainer<SystemView>
    {
	#region Contructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public SystemViews():base()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="list"></param>
        public SystemViews(List<SystemView> list):base(list)
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="collection"></param>
        public SystemViews(IEnumerable<SystemView> collection):base(collection)
        {
        }
	#endregion
    }
}
