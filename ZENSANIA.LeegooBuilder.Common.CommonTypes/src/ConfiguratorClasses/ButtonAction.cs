/*
 * Lists the two button actions: file upload and file download.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    public enum ButtonAction
    {
        FileUpload,
        FileDownload
    }
}
