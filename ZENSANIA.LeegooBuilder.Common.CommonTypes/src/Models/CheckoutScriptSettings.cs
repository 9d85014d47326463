/*
 * Serializable request and result types for a script checkout. The settings name the selected
 * scripts, an export flag, a task description, notification addresses and external files with
 * their bytes, and a parameter type wraps those settings. A result type carries an export file, an
 * EspError value with its description and an optional Int32 TicketNumber. Only
 * CheckoutScriptSettings fills lists in its constructor, so the wrapper's settings reference and
 * every byte array start null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class CheckoutScriptSettings
    {
        [DataMember]
        public List<CustomScriptInfo> SelectedScripts { get; set; }
        /// <summary>
        /// Selects export to the ZENSANIA service. How it is acted on is decided by the code that
        /// consumes these settings.
        /// </summary>
        [DataMember]
        public Boolean ExportToZensania { get; set; }
        [DataMember]
        public String TaskDescription { get; set; }
        [DataMember]
        public List<String> NotificationAdresses { get; set; } 
        /// <summary>
        /// external files that will be exported with the script
        /// </summary>
        [DataMember]
        public List<CheckoutScriptExternalFile> ExternalFiles { get; set; }

        public CheckoutScriptSettings()
        {
            ExternalFiles = new List<CheckoutScriptExternalFile>();
            // DataContractSerializer does not run constructors, so a deserialized instance holds
            // whatever lists the stream supplied and does not get these empty defaults.
            NotificationAdresses = new List<string>();
            SelectedScripts = new List<CustomScriptInfo>();
        }
    }

    [DataContract]
    public class CheckoutScriptExternalFile
    {
        [DataMember]
        public String Filename { get; set; }
        /// <summary>
        /// Holds the whole file in memory, so the file's size is the size of the serialized message
        /// it travels in.
        /// </summary>
        [DataMember]
        public byte[] FileData { get; set; }

        public CheckoutScriptExternalFile()
        {

        }
    }

    [DataContract]
    public class CheckoutScriptParameter
    {
        [DataMember]
        public CheckoutScriptSettings CheckoutScriptSettings { get; set; }

        public CheckoutScriptParameter()
        {

        }

    }

    [DataContract]
    public class CheckoutScriptReturnParameter
    {
        [DataMember]
        public byte[] ExportFile { get; set; }
        [DataMember]
        public EspError EspError { get; set; }
        [DataMember]
        public String EspErrorDescription { get; set; }
        /// <summary>
        /// Nullable, so a result without this number carries null rather than 0.
        /// </summary>
        [DataMember]
        public Int32? TicketNumber { get; set; } 

        public CheckoutScriptReturnParameter()
        {

        }
    }
}
