using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    /// <summary>
    /// Derives from IHostableService, so it is hosted like the other services. Every operation here
    /// has a synchronous and a Task-returning form.
    /// </summary>
    public interface ITelemetryService : IHostableService
    {
        /// <summary>
        /// Records telemetry data based on the provided parameters.
        /// </summary>
        /// <param name="parameters">The parameters for recording telemetry data.</param>
        OperationResult RecordTelemetry(RecordTelemetryParameters parameters);

        /// <summary>
        /// Records telemetry data based on the provided parameters.
        /// </summary>
        /// <param name="parameters">The parameters for recording telemetry data.</param>
        Task<OperationResult> RecordTelemetryAsync(RecordTelemetryParameters parameters);

        /// <summary>
        /// Loads all telemetry data from the db
        /// </summary>
        Result<Metric[]> GetTelemetryEntries();

        /// <summary>
        /// Loads all telemetry data from the db
        /// </summary>
        Task<Result<Metric[]>> GetTelemetryEntriesAsync();

        /// <summary>
        /// Loads the telemetry entries based on the provided parameters.
        /// </summary>
        /// <param name="parameters">The parameters for loading telemetry entries.</param>
        Result<Metric[]> LoadTelemetryEntries(LoadTelemetryEntriesParameters parameters);

        /// <summary>
        /// Loads the telemetry entries based on the provided parameters.
        /// </summary>
        /// <param name="parameters">The parameters for loading telemetry entries.</param>
        Task<Result<Metric[]>> LoadTelemetryEntriesAsync(LoadTelemetryEntriesParameters parameters);

        /// <summary>
        /// Clears the metrics with the specified item IDs.
        /// </summary>
        /// <param name="metricItemIds">The list of metric item IDs to clear.</param>
        OperationResult ClearMetrics(List<Guid> metricItemIds);

        /// <summary>
        /// Clears the metrics with the specified item IDs.
        /// </summary>
        /// <param name="metricItemIds">The list of metric item IDs to clear.</param>
        Task<OperationResult> ClearMetricsAsync(List<Guid> metricItemIds);

        /// <summary>
        /// Clears all metrics
        /// </summary>
        OperationResult ClearAllMetrics();

        /// <summary>
        /// Clears all metrics
        /// </summary>
        Task<OperationResult> ClearAllMetricsAsync();

        /// <summary>
        /// Count of stored telemetry entries, wrapped in a Result so that failures are reported
        /// instead of thrown.
        /// </summary>
        Result<int> GetTelemetryCount();

        Task<Result<int>> GetTelemetryCountAsync();

        /// <summary>
        /// Unlike ClearMetrics, which takes explicit item ids, and ClearAllMetrics, this clears by
        /// the criteria in ClearTelemetryParameters.
        /// </summary>
        OperationResult ClearTelemetry(ClearTelemetryParameters parameters);

        Task<OperationResult> ClearTelemetryAsync(ClearTelemetryParameters parameters);

        /// <summary>
        /// Takes no arguments, and the outcome is reported only through OperationResult.
        /// </summary>
        OperationResult WriteLogFile();


        Task<OperationResult> WriteLogFileAsync();

        /// <summary>
        /// Summary results are returned in their own return-parameters type rather than as raw
        /// Metric entries.
        /// </summary>
        Result<GetMetricSummaryReturnParameters> GetMetricSummary(GetMetricSummaryParameters parameters);

        Task<Result<GetMetricSummaryReturnParameters>> GetMetricSummaryAsync(GetMetricSummaryParameters parameters);
    }
}
