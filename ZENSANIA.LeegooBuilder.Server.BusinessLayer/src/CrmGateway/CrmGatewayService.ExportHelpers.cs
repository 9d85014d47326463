using System.Linq;
using ZENSANIA.DataTransfer.DTO.Releaser;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.CrmGateway;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes;
using Proposal = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway
{
    public partial class CrmGatewayService
    {
        // State of one ExportData call (reset at its start): the first converter error, and the
        // properties collected for the CRM system.
        private string compileError;
        private CrmDataUpdateProperties propertiesToBeUpdated;

        // The value converter is not stored with the settings (only its id is), so it is looked up
        // again among the configuration's converters.
        private void CheckMissingInformationForAssignedDataItem(CrmGatewayAssignedDataItem assignedDataItem)
        {
            if (assignedDataItem.ValueConverter == null && assignedDataItem.ValueConverterId != null)
            {
                assignedDataItem.ValueConverter = CurrentConfiguration?.Settings?.DataValueConverters?
                    .FirstOrDefault(item => item.Id == assignedDataItem.ValueConverterId);
            }
        }

        // Exports the proposal to the CRM system of the current configuration, on its configured
        // export trigger, with the configuration's assignments.
        private ExportCrmDataResultParameters ExportCrmData(Proposal proposal, ExportCrmDataOptions options)
        {
            var client = CurrentConfiguration?.Client;
            var crmData = new CrmData(client?.CrmSystem ?? CrmSystem.Unknown,
                new ModuleVersion(client?.GetType().Assembly.GetName().Version ?? new System.Version()));
            var exportTrigger = CurrentConfiguration?.Settings?.Options?.ExportTrigger ?? default;

            return ExportData(new ExportCrmDataParameters(crmData, exportTrigger, proposal));
        }

        // One assignment of the export: the internal value (read into the local data model) is
        // converted back through the assignment's converter and queued as the new value of the
        // external property. A converter that fails sets compileError and queues nothing.
        private void HandleAgiRelevantData(CrmGatewayAssignedDataItem assignedDataItem)
        {
            CheckMissingInformationForAssignedDataItem(assignedDataItem);

            var externalItem = assignedDataItem.ExternalItem;
            if (externalItem == null || assignedDataItem.InternalItem == null)
            {
                return;
            }

            var value = assignedDataItem.InternalItem.DataValue;
            if (assignedDataItem.ValueConverter != null)
            {
                var conversion = ConvertCrmDataGatewayValue(assignedDataItem.ValueConverter, value, true);
                if (!conversion.Successful)
                {
                    compileError = $"{assignedDataItem.InternalItemFullyQualifiedPropertyName}: {conversion.ResultValue}";
                    return;
                }
                value = conversion.ResultValue;
            }

            propertiesToBeUpdated.Items.Add(new CrmDataUpdateProperty(externalItem.ClassName, externalItem.KeyValue,
                externalItem.PropertyName, value, assignedDataItem.ExternalItemFullyQualifiedPropertyName));
        }
    }
}
