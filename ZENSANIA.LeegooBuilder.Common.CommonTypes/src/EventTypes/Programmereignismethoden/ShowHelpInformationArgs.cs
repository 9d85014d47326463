/*
 * Data-contract arguments for the show-help-information event, carrying a context enum and scheme,
 * module and view names, plus a ToString that renders them on one line.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    [DataContract]
    public class ShowHelpInformationArgs
    {
        public override string ToString()
        {
            // Null strings and a context value with no enum name print as empty text, e.g. "Scheme
            // = , ModuleName = Main, ViewName = ".
            return
                $"Context = {Enum.GetName(typeof(ShowHelpInfomationContextEnumClass.ContextEnum), Context)}, " +
                $"Scheme = {Scheme}, ModuleName = {ModuleName}, ViewName = {ViewName}";
        }

        /// <summary>
        /// Leaves Context at its enum default and all three strings null.
        /// </summary>
        public ShowHelpInformationArgs()
        {
        }

        public ShowHelpInformationArgs(ShowHelpInfomationContextEnumClass.ContextEnum context, string scheme, string moduleName, string viewName)
        {
            Context = context;
            Scheme = scheme;
            ModuleName = moduleName;
            ViewName = viewName;
        }

        [DataMember]
        public ShowHelpInfomationContextEnumClass.ContextEnum Context { get; set; }

        [DataMember]
        public string Scheme { get; set; }

        [DataMember]
        public string ModuleName { get; set; }

        [DataMember]
        public string ViewName { get; set; }
    }
}
