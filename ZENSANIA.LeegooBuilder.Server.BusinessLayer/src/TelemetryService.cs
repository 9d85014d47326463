/*
 * Records, reads and deletes aggregated timing metrics through TelemetryRepository, and writes the
 * global metrics to a text log file. Each public operation has a synchronous wrapper that passes
 * its async twin to SynchronousAsyncRunner. Two private flag properties, set in the constructor,
 * decide what runs: ActivatedContexts picks which contexts get recorded, and WorkMode picks
 * whether the data store and the log file are used. Metrics live in three scopes, keyed by the
 * logged-in user from IdentityService and by Environment.MachineName: global (neither key), per
 * user, and per host. Repository failures are caught and returned as Error results, and the delete
 * operations first ask IServerValidator for permission.
 */
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security;
using System.Threading.Tasks;
using LogEntry = ZENSANIA.DataTransfer.DTO.Common.LogEntry;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer
{
    public class TelemetryService : Automapper.ServiceWithIdentityCheck.ServiceBase, ITelemetryService
    {
        private readonly TelemetryRepository _repository;
        private readonly NLog.ILogger _logger;
        private readonly IServerValidator _serverValidator;
        /// <summary>
        /// Flags checked with HasFlag in RecordTelemetryAsync: a context whose bits are not all set
        /// here is dropped without an error.
        /// </summary>
        private TelemetryContext ActivatedContexts { get; set; }
        /// <summary>
        /// Flags that switch the DataStore and LogFile paths on or off; if DataStore is missing,
        /// the record and clear calls return Ok without touching the repository.
        /// </summary>
        private TelemetryServiceWorkMode WorkMode { get; set; }

        public TelemetryService(IIdentityService identityService, TelemetryRepository repository, IServerValidator serverValidator) : base(identityService)
        {
            _repository = repository;
            _logger = LogManager.GetCurrentClassLogger();
            _serverValidator = serverValidator;
            // Casting -1 sets every bit of the enum, so WorkMode.HasFlag(x) is true for any x and
            // both DataStore and LogFile are enabled. Only this constructor assigns these
            // properties in this class.
            WorkMode = (TelemetryServiceWorkMode)(-1);
            // With all bits set, every TelemetryContext passes the HasFlag check in
            // RecordTelemetryAsync, so all contexts are recorded.
            ActivatedContexts = (TelemetryContext)(-1);
        }

        public new void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Synchronous counterpart: SynchronousAsyncRunner runs the async method and returns its
        /// result. The other non-async public methods follow the same pattern.
        /// </summary>
        public OperationResult RecordTelemetry(RecordTelemetryParameters parameters)
        {
            return SynchronousAsyncRunner.Run(() => RecordTelemetryAsync(parameters));
        }

        public async Task<OperationResult> RecordTelemetryAsync(RecordTelemetryParameters parameters)
        {
            // Both gates must pass. A skipped record still returns Ok, so callers cannot tell it
            // from a stored one.
            if (!ActivatedContexts.HasFlag(parameters.Context) || !WorkMode.HasFlag(TelemetryServiceWorkMode.DataStore))
            {
                return new Ok();
            }
            try
            {
                // The global row is always updated, with null user and null host. Example: with
                // AddPerUserMetrics and AddPerHostMetrics both true and a user logged in, one call
                // makes three upserts: global, per user and per host.
                await _repository.AggregateUpsertAsync(parameters.Context, parameters.ShortName, parameters.Description, parameters.Duration, null, null);
                _logger.Debug($"Global metric aggregated: Context={parameters.Context}, ShortName={parameters.ShortName}, LastDuration={parameters.Duration}ms");
                // A null or empty login user ID skips the per-user row, so anonymous calls feed
                // only the global and host scopes.
                if (parameters.AddPerUserMetrics &&
                    IdentityService.LoginUserID.HasValue &&
                    IdentityService.LoginUserID.Value != Guid.Empty)
                {
                    await _repository.AggregateUpsertAsync(parameters.Context, parameters.ShortName, parameters.Description, parameters.Duration, IdentityService.LoginUserID.Value, null);
                    _logger.Debug($"Per-user metric aggregated: Context={parameters.Context}, ShortName={parameters.ShortName}, LastDuration={parameters.Duration}ms");
                }

                // The per-host row is keyed by the current machine name, so each server process
                // adds to its own host row.
                if (parameters.AddPerHostMetrics &&
                    !string.IsNullOrEmpty(Environment.MachineName))
                {
                    await _repository.AggregateUpsertAsync(parameters.Context, parameters.ShortName, parameters.Description, parameters.Duration, null, Environment.MachineName);
                    _logger.Debug($"Per-host metric aggregated: Context={parameters.Context}, ShortName={parameters.ShortName}, LastDuration={parameters.Duration}ms");
                }

                return new Ok();
            }
            catch (Exception ex)
            {
                // Any repository exception becomes an Error result with the exception attached, so
                // callers see a failure value instead of an exception.
                return new Error(ex, true)
                {
                    ShortMessage = "Error recording telemetry: " + ex.Message
                };
            }

        }
        public Result<Metric[]> GetTelemetryEntries()
        {
            return SynchronousAsyncRunner.Run(GetTelemetryEntriesAsync);
        }
        public async Task<Result<Metric[]>> GetTelemetryEntriesAsync()
        {
            try
            {
                // The repository picks the scope from the current login user and machine name; a
                // null LoginUserID is passed on as is.
                var entries = await _repository.LoadScopedAsync(IdentityService.LoginUserID, Environment.MachineName);
                return new Ok<Metric[]>(entries.ToArray());
            }
            catch (Exception ex)
            {
                return new Error<Metric[]>(ex, true)
                {
                    ShortMessage = "Error retrieving telemetry entries: " + ex.Message
                };

            }

        }

        public Result<Metric[]> LoadTelemetryEntries(LoadTelemetryEntriesParameters parameters)
        {
            return SynchronousAsyncRunner.Run(() => LoadTelemetryEntriesAsync(parameters));
        }
        public async Task<Result<Metric[]>> LoadTelemetryEntriesAsync(LoadTelemetryEntriesParameters parameters)
        {
            try
            {
                // A null Contexts value is treated as None, which turns the context filter off so
                // every context matches.
                var filter = parameters.Contexts ?? TelemetryContext.None;
                var hasContextFilter = filter != TelemetryContext.None;
                var userId = IdentityService.LoginUserID;
                var hostName = Environment.MachineName;
                // The predicate runs per stored metric. filter.HasFlag(entry.Context) is true when
                // all the entry's context bits are in the filter, so an entry whose Context is 0
                // always passes. Because && binds tighter than ||, LoadAllItems bypasses both the
                // user and the host test together. Example: user U on host H loads rows (U,H),
                // (U,null), (null,H) and (null,null), but not rows of other users or hosts.
                // IncludeRelatedUsers is passed through to the repository unchanged.
                var entries = await _repository.LoadAsync(entry =>
                    (!hasContextFilter || filter.HasFlag(entry.Context))
                    && (parameters.LoadAllItems
                        || (
                            (entry.RelatedUserID == userId && entry.RelatedUserID != Guid.Empty)
                            || entry.RelatedUserID == null
                        ) && (entry.RelatedHostName == hostName || entry.RelatedHostName == null))
                    , parameters.IncludeRelatedUsers);
                return new Ok<Metric[]>(entries.ToArray());
            }
            catch (Exception ex)
            {
                return new Error<Metric[]>(ex, true)
                {
                    ShortMessage = "Error loading telemetry entries: " + ex.Message
                };
            }

        }

        public OperationResult ClearMetrics(List<Guid> metricItemIds)
        {
            return SynchronousAsyncRunner.Run(() => ClearMetricsAsync(metricItemIds));
        }
        public async Task<OperationResult> ClearMetricsAsync(List<Guid> metricItemIds)
        {
            // If DataStore is off, the call returns Ok without checking permission or deleting
            // anything.
            if (WorkMode.HasFlag(TelemetryServiceWorkMode.DataStore))
            {
                // This is the same permission check that ClearAllMetrics uses. It sits before the
                // try block, so only repository failures are turned into Error results here.
                if (!_serverValidator.ValidateCanExecuteClearAllMetrics(out var reason))
                {
                    // A refusal is reported as an Error wrapping a SecurityException, with the
                    // validator's reason in ShortMessage.
                    return new Error(new SecurityException(), false)
                    {
                        ShortMessage = "Error clearing metrics: " + reason
                    };
                }
                try
                {
                    // The listed IDs are handed to the repository as given; this method does not
                    // check them for duplicates or emptiness.
                    await _repository.DeleteByIdsAsync(metricItemIds);
                    _logger.Debug("Specified metrics cleared");
                    return new Ok();
                }
                catch (Exception ex)
                {
                    return new Error(ex, true)
                    {
                        ShortMessage = "Error clearing metrics: " + ex.Message
                    };
                }
            }
            return new Ok();
        }

        public OperationResult ClearAllMetrics()
        {
            return SynchronousAsyncRunner.Run(ClearAllMetricsAsync);
        }
        public async Task<OperationResult> ClearAllMetricsAsync()
        {
            try
            {
                // Unlike ClearMetricsAsync, the permission check sits inside the try, so an
                // exception from the validator also becomes an Error result.
                if (WorkMode.HasFlag(TelemetryServiceWorkMode.DataStore))
                {
                    if (!_serverValidator.ValidateCanExecuteClearAllMetrics(out var reason))
                    {
                        return new Error(new SecurityException(), false)
                        {
                            ShortMessage = "Error clearing metrics: " + reason
                        };
                    }
                    // Every stored metric is removed, whatever its user or host scope.
                    await _repository.DeleteAllAsync();
                }
                _logger.Debug("All metrics cleared");
                return new Ok();
            }
            catch (Exception ex)
            {
                return new Error(ex, true)
                {
                    ShortMessage = "Error clearing all metrics: " + ex.Message
                };
            }
        }

        public Result<int> GetTelemetryCount()
        {
            return SynchronousAsyncRunner.Run(GetTelemetryCountAsync);
        }
        public async Task<Result<int>> GetTelemetryCountAsync()
        {
            try
            {
                // Returns the count the repository reports for the global scope, not one filtered
                // by the current user or host.
                return new Ok<int>(await _repository.GetGlobalCountAsync());
            }
            catch (Exception ex)
            {
                return new Error<int>(ex, true)
                {
                    ShortMessage = "Error getting telemetry count: " + ex.Message
                };
            }
        }
        public OperationResult ClearTelemetry(ClearTelemetryParameters parameters)
        {
            return SynchronousAsyncRunner.Run(() => ClearTelemetryAsync(parameters));
        }
        public async Task<OperationResult> ClearTelemetryAsync(ClearTelemetryParameters parameters)
        {
            if (WorkMode.HasFlag(TelemetryServiceWorkMode.DataStore))
            {
                if (!_serverValidator.ValidateCanExecuteClearAllMetrics(out var reason))
                {
                    return new Error(new SecurityException(), false)
                    {
                        ShortMessage = "Error clearing metrics: " + reason
                    };
                }
                try
                {
                    // Per-user deletion needs both the parameter flag and a non-empty login ID;
                    // otherwise personal is false and user rows are not targeted.
                    var personal = parameters.ClearPerUserMetrics &&
                        IdentityService.LoginUserID is Guid id &&
                        id != Guid.Empty;

                    // The repository gets a flag and a key for each scope. The host flag is forced
                    // to false when the machine name is empty, so an empty host key is never used
                    // as a delete target.
                    await _repository.DeleteScopedAsync(
                                personal,
                                IdentityService.LoginUserID,
                                parameters.ClearPerHostMetrics && !string.IsNullOrEmpty(Environment.MachineName),
                                Environment.MachineName);
                    _logger.Debug("Telemetry entries cleared");
                    return new Ok();
                }
                catch (Exception ex)
                {
                    return new Error(ex, true)
                    {
                        ShortMessage = "Error clearing telemetry: " + ex.Message
                    };
                }
            }
            return new Ok();
        }
        public OperationResult WriteLogFile()
        {
            return SynchronousAsyncRunner.Run(WriteLogFileAsync);
        }

        public async Task<OperationResult> WriteLogFileAsync()
        {
            // When LogFile is off, the method returns Ok and leaves any existing file untouched.
            if (!WorkMode.HasFlag(TelemetryServiceWorkMode.LogFile))
            {
                return new Ok();
            }
            try
            {
                var fileName = "telemetry.log";
                var folderPath = SpecialFolderHelper.LbNet;
                // Path.Combine drops the folder when its second argument is rooted, so a rooted
                // name would write outside the LbNet folder; the check stops that.
                if (Path.IsPathRooted(fileName))
                {
                    throw new InvalidOperationException("Expected a relative log file name, but got rooted path: " + fileName);
                }
                string logFileFullPath = Path.Combine(folderPath, fileName);
                if (!Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }
                // The old file is deleted first, so the later append-mode writer always starts an
                // empty file and each call replaces the whole report.
                if (File.Exists(logFileFullPath))
                {
                    File.Delete(logFileFullPath);
                }

                // Only global rows (no user, no host) are written; per-user and per-host
                // aggregates are left out of the report.
                var entries = await _repository.LoadAsync(entry => (entry.RelatedUserID == null && entry.RelatedHostName == null), false);

                // With await using, the writer is disposed and the file flushed when the try block
                // ends, after the debug line below.
                await using var writer = new StreamWriter(logFileFullPath, append: true);
                // Entries with a TotalDuration of zero are skipped, and the rest are sorted by
                // Context and then by ShortName, so the file order is stable between runs.
                foreach (var entry in entries
                    .Where(e => e.TotalDuration != 0)
                    .OrderBy(e => e.Context)
                    .ThenBy(e => e.ShortName))
                {
                    var description = string.IsNullOrEmpty(entry.Description) ? string.Empty : ", Description: " + entry.Description;
                    await writer.WriteLineAsync(
                        $"Context: {entry.Context}, ShortName: {entry.ShortName}{description}");
                    await writer.WriteLineAsync("  Global Metrics:");
                    // The format ",8:N0" right-aligns each value in eight characters, with group
                    // separators and no decimals in the current culture. For example, 12345.6
                    // appears as "  12,346".
                    await writer.WriteLineAsync($"    Average Duration: {entry.AverageDuration,8:N0} ms");
                    await writer.WriteLineAsync($"    Min Duration:     {entry.DurationMin,8:N0} ms");
                    await writer.WriteLineAsync($"    Max Duration:     {entry.DurationMax,8:N0} ms");
                    await writer.WriteLineAsync($"    Last Duration:    {entry.LastDuration,8:N0} ms");
                    await writer.WriteLineAsync($"    Total Duration:   {entry.TotalDuration,8:N0} ms");
                    await writer.WriteLineAsync($"    Total Values:     {entry.TotalValues,8:N0}");
                    await writer.WriteLineAsync();
                }

                _logger.Debug("Telemetry log file written to " + logFileFullPath);
            }
            catch (Exception ex)
            {
                // Unlike most methods here, this failure is also written to the NLog error log
                // before being returned.
                _logger.Error(ex, "Error writing telemetry log file: " + ex.Message);
                return new Error(ex, true)
                {
                    ShortMessage = "Error writing telemetry log file: " + ex.Message
                };
            }
            return new Ok();
        }

        public Result<GetMetricSummaryReturnParameters> GetMetricSummary(GetMetricSummaryParameters parameters)
        {
            return SynchronousAsyncRunner.Run(() => GetMetricSummaryAsync(parameters));
        }
        public async Task<Result<GetMetricSummaryReturnParameters>> GetMetricSummaryAsync(GetMetricSummaryParameters parameters)
        {
            try
            {
                // One repository call returns the three scoped aggregates for this context and
                // short name; the user and host parts may be null when no matching rows exist.
                var (globalMetric, perUserMetric, perHostMetric) = await _repository.GetSummaryAsync(
                    parameters.Context,
                    parameters.ShortName,
                    IdentityService.LoginUserID,
                    Environment.MachineName);
                // A missing global aggregate is treated as "no data" and returned as an Error with
                // no exception attached. Only the global metric is required; per-user or per-host
                // metrics may be null when it exists.
                if (globalMetric is null)
                {
                    var reason = $"No metrics data found for Context={parameters.Context}, ShortName={parameters.ShortName}";
                    _logger.Debug(reason);
                    return new Error<GetMetricSummaryReturnParameters>(null, false)
                    {
                        ShortMessage = reason
                    };
                }

                _logger.Debug($"Metrics summary created for Context={parameters.Context}, ShortName={parameters.ShortName}");

                return new Ok<GetMetricSummaryReturnParameters>(
                    new GetMetricSummaryReturnParameters()
                    {
                        GlobalMetric = globalMetric,
                        PerUserMetric = perUserMetric,
                        PerHostMetric = perHostMetric
                    });
            }
            catch (Exception ex)
            {
                // The message carries the context and short name so the logged error and the
                // returned ShortMessage point to the same metric.
                var reason = $"Error creating metrics summary for Context={parameters.Context}, ShortName={parameters.ShortName}: {ex.Message}";
                _logger.Error(ex, reason);
                return new Error<GetMetricSummaryReturnParameters>(ex, true)
                {
                    ShortMessage = reason
                };
            }
        }
    }
}
