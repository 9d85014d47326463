/*
 * Carries one informational message from a SQL query run as a data contract, together with its
 * time, source, server, procedure and position details. Number, Class and LineNumber are nullable
 * so they can be left unset, and MustTranslateMessage tells the receiver whether Message still
 * needs translating.
 */
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables
{
    [DataContract]
    public class CustomTablesSqlQueryInfoMessage
    {
        [DataMember]
        public DateTime Time { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string Source { get; set; }

        [DataMember]
        public int? Number { get; set; }

        [DataMember]
        public byte? Class { get; set; }

        [DataMember]
        public string Server { get; set; }

        [DataMember]
        public string Procedure { get; set; }

        [DataMember]
        public int? LineNumber { get; set; }

        [DataMember]
        public string AdditionalInformation { get; set; }

        [DataMember]
        public bool MustTranslateMessage { get; set; }
    }
}
