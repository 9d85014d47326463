using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    /// <summary>  
    /// Send information for a save or openfile dialog on the client  
    /// </summary>
    [Serializable]
    [IsScriptRelevant]
    [DataContract]
    public class ClientFileHandlerParameters //NOT abstract since needed for deserializing the object
    {
        /// <summary>
        /// The members mirror the standard file dialog settings. Each subclass adds only what its
        /// dialog kind needs.
        /// </summary>
        [DataMember] public string Filter { get; set; }
        [DataMember] public int FilterIndex { get; set; }
        [DataMember] public string DefaultExt { get; set; }
        [DataMember] public string InitialDirectory { get; set; }
        [DataMember] public string Title { get; set; }
    }

    /// <summary>  
    /// Send information for an openfile dialog on the client  
    /// </summary>
    [Serializable]
    [IsScriptRelevant]
    [DataContract]
    public class ClientFileHandlerOpenDialogParameters : ClientFileHandlerParameters
    {
        [DataMember] public bool Multiselect { get; set; }
    }

    /// <summary>  
    /// Send information for a savefile dialog on the client  
    /// </summary>
    [Serializable]
    [IsScriptRelevant]
    [DataContract]
    public class ClientFileHandlerSaveDialogParameters : ClientFileHandlerParameters
    {
        [DataMember] public bool CheckFileExists { get; set; }
        [DataMember] public bool OverwritePrompt { get; set; }
    }

    /// <summary>
    /// This type has no DataContract attributes, so its members are not marked for data contract
    /// serialization as the dialog parameter types are.
    /// </summary>
    public class ClientFile
    {
        public byte[] FileData { get; set; }
        public string FileName { get; set; }
    }
}
