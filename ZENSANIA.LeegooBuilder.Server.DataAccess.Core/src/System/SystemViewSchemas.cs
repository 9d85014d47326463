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
    /// There are no comments for SystemViewSchemas in the schema.
    /// </summary>
    public  class SystemViewSchemas: LeegooBuilderContainer<SystemViewSchema>
    {
	#region Contructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public SystemViewSchemas():base()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="list"></param>
        public SystemViewSchemas(List<SystemViewSchema> list):base(list)
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="collection"></param>
        public SystemViewSchemas(IEnumerable<SystemViewSchema> collection):base(collection)
        {
        }
	#endregion
    }
}
