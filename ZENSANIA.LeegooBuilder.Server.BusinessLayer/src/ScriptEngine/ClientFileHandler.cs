/*
 * Exposes client-side file operations (run, save, save-as with a dialog, open, open with a dialog)
 * by forwarding each call to the client communication service passed to the constructor. If that
 * service is null, every call does nothing and returns a neutral result: false for saves, null for
 * opened files, and an empty selected file name.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine;

[IsScriptRelevant]
public class ClientFileHandler
{
    private IClientCommunicationService Client { get; set; }

    public ClientFileHandler(IClientCommunicationService client)
    {
        Client = client;
    }

    public void ExecuteFile(ClientFile clientFile, bool modal = false) { Client?.ExecuteFileOnClient(clientFile, modal); }

    public void ExecuteFile(string fileNameOnClient, bool modal = false) { Client?.ExecuteFileOnClient(fileNameOnClient, modal); }

    /// <summary>
    /// When there is no client, selectedFileName must still be set because it is an out parameter,
    /// so it becomes empty and the method returns false.
    /// </summary>
    public bool SaveFileAs(ClientFile clientFile, out string selectedFileName, ClientFileHandlerSaveDialogParameters options = null)
    {
        if (Client != null)
            return Client.SaveFileAsOnClient(clientFile, options, out selectedFileName);
        selectedFileName = string.Empty;
        return false;
    }

    public bool SaveFile(ClientFile clientFile) { return Client?.SaveFileOnClient(clientFile) ?? false; }

    public ClientFile OpenFile(string fileNameOnClient) { return Client?.LoadFileOnClient(fileNameOnClient); }
    
    public ClientFile OpenFileDialog(string fileName, ClientFileHandlerOpenDialogParameters options = null) { return Client?.LoadFileOnClientUsingDialog(fileName, options); }
}
