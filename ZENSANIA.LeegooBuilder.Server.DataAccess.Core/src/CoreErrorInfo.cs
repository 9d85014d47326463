/*
 * Captures an exception as a data contract of plain strings so it can be serialized. Inner
 * exceptions are kept as a nested chain, and an optional Tag object is carried along; the
 * KnownType attributes make its listed subtypes serializable.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
    /// <summary>
    /// CoreErrorInfo base class. Expected to be derived from for any particular Tag types you might need for each of your modules and subsystems
    /// </summary>
    [DataContract]
    [IsScriptRelevant]
    [KnownType(typeof(CompaniesErrorInfoTag))]
    [KnownType(typeof(ElementsErrorInfoTag))]
    [KnownType(typeof(CoreTermIdParameterInfo))]

    public class CoreErrorInfo
    {
        /// <summary>
        /// ex must not be null. Each InnerException is converted recursively, so the depth of the
        /// InnerError chain equals the exception's nesting depth. TargetSiteName stays null when
        /// TargetSite is null.
        /// </summary>
        public CoreErrorInfo(Exception ex)
        {
            ExceptionTypeName = ex.GetType().FullName;
            Message = ex.Message;
            StackTrace = ex.StackTrace;
            Source = ex.Source;
            if (ex.TargetSite != null)
            {
                TargetSiteName = ex.TargetSite.Name;
            }
            if (ex.InnerException != null)
            {
                InnerError = new CoreErrorInfo(ex.InnerException);
            }
        }

        [DataMember]
        public string ExceptionTypeName { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string StackTrace { get; set; }

        [DataMember]
        public string Source { get; set; }

        [DataMember]
        public string TargetSiteName { get; set; }

        /// <summary>
        /// Set only through the constructor's recursion.
        /// </summary>
        [DataMember]
        public CoreErrorInfo InnerError { get; private set; }

        [DataMember]
        public Object Tag { get; set; }
    }
}
