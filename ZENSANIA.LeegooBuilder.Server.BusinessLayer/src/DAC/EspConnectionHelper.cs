using System;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.LB;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DAC
{
    /// <summary>
    /// Connection to the customer portal (ESP) for the customer set in the app settings (CustomerId).
    /// This server has no portal address, so a download reports the portal as not online.
    /// </summary>
    internal sealed class EspConnectionHelper : IDisposable
    {
        internal sealed class LanguageTableDownload
        {
            public LocalizationExport LocalizationExport { get; set; }
        }

        public Guid CustomerId { get; } = Guid.TryParse(StaticData.AppSettings?.CustomerId, out var id) ? id : Guid.Empty;

        public Result<LanguageTableDownload> DownloadLeegooLanguageTable()
        {
            return new Error<LanguageTableDownload>("EspNotOnline", $"The customer portal is not reachable for customer {CustomerId}.");
        }

        public void Dispose()
        {
        }
    }
}
