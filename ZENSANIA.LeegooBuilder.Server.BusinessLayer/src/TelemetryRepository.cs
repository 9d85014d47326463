/*
 * Keeps running duration statistics in a Metric table through Entity Framework Core, where each
 * row is keyed by context and short name and scoped as global (no user, no host), per user or per
 * host. Every method creates its own database context from the factory and disposes it before
 * returning, so calls share no tracked entities. Upserts add to totals, counts, minimum, maximum
 * and last duration. Reads use no-tracking queries and fill a display name from the related user,
 * and deletes run as set-based statements without loading rows.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer
{
    public class TelemetryRepository
    {
        /// <summary>
        /// The factory is the only state kept between calls; each method asks it for a fresh
        /// context.
        /// </summary>
        private LeegooContextFactory contextFactory;

        

        public TelemetryRepository(LeegooContextFactory dbFactory)
        {
            this.contextFactory = dbFactory;
        }

        public TelemetryRepository() : this(new LeegooContextFactory())
        {
        }

        /// <summary>
        /// Find or Create Metric and AggregateUpdate 
        /// </summary>
        public virtual async Task AggregateUpsertAsync(TelemetryContext context, string shortName, string description, int duration, Guid? relatedUserId = null, string relatedHostName = null)
        {
            
            using Entity dbContext = contextFactory.Create();
            // The enum is compared as an integer, and user and host are compared by equality, so a
            // call with both null finds the global row while a call with only a user id finds that
            // user's row.
            Metric entry = await dbContext.Metric.FirstOrDefaultAsync(e => (int)e.Context == (int)context && e.ShortName == shortName && e.RelatedUserID == relatedUserId && e.RelatedHostName == relatedHostName);
            // A first value starts the row with count 1 and minimum, maximum and last all set to
            // that one duration.
            if (entry == null)
            {
                dbContext.Metric.Add(new Metric()
                {
                    MetricId = Guid.NewGuid(),
                    Context = context,
                    ShortName = shortName,
                    Description = description,
                    TotalDuration = duration,
                    TotalValues = 1,
                    DurationMin = duration,
                    DurationMax = duration,
                    LastDuration = duration,
                    RelatedUserID = relatedUserId,
                    RelatedHostName = relatedHostName
                });
            }
            else
            {
                entry.Description = description;
                // Example: an existing row with total 120, count 1, min 120 and max 120 that
                // receives 80 becomes total 200, count 2, min 80, max 120 and last 80.
                entry.TotalDuration += duration;
                entry.TotalValues += 1;
                entry.DurationMin = Math.Min(entry.DurationMin, duration);
                entry.DurationMax = Math.Max(entry.DurationMax, duration);
                entry.LastDuration = duration;
            }

            // Nothing is persisted until this call, for both the new row and the changed row.
            await dbContext.SaveChangesAsync();
        }

        /// <summary>
        /// Get Metric Summary aggregates 
        /// </summary>
        public async Task<(Metric global, Metric user, Metric host)> GetSummaryAsync(TelemetryContext context, string shortName, Guid? userId, string hostName)
        {
            
            using var dbContext = this.contextFactory.Create();
            // Global rows always match, while per-user rows match only when userId is given and
            // per-host rows only when hostName is given; a row with both a user and a host never
            // matches.
            var all = await dbContext.Metric.AsNoTracking()
                .Where(e => (int)e.Context == (int)context && e.ShortName == shortName
                         && (
                              (e.RelatedUserID == null && e.RelatedHostName == null)
                           || (userId != null && e.RelatedUserID == userId && e.RelatedHostName == null)
                           || (hostName != null && e.RelatedUserID == null && e.RelatedHostName == hostName)
                         ))
                .ToListAsync();
            // No Include is applied here, so RelatedUser may be unloaded and the name then falls
            // back to empty.
            all.ForEach(PopulateRelatedUserName);

            Metric global = null, user = null, host = null;
            foreach (var m in all)
            {
                // If a scope has several rows, the last one in the list wins, and a scope with no
                // row stays null.
                if (m.RelatedUserID == null && m.RelatedHostName == null) global = m;
                else if (m.RelatedUserID != null && m.RelatedHostName == null) user = m;
                else if (m.RelatedUserID == null && m.RelatedHostName != null) host = m;
            }
            return (global, user, host);
        }

        private static void PopulateRelatedUserName(Metric metrics)
        {
            // A missing user or person gives an empty string, never null.
            metrics.RelatedUserName = metrics.RelatedUser?.PersonItem?.FullName ?? string.Empty;
        }

        /// <summary>
        /// List the instances matching the predicate without tracking
        /// </summary>
        /// <param name="predicate">For instance . Where predicate</param>
        /// <param name="includeRelatedUser">Tell to EF to include more properties (potentially slower) </param>
        public virtual async Task<List<Metric>> LoadAsync(Expression<Func<Metric, bool>> predicate, bool includeRelatedUser = false)
        {
            
            using var dbContext = this.contextFactory.Create();
            // EF must be able to translate the predicate to SQL, because it runs in the database.
            var query = dbContext.Metric.AsNoTracking().Where(predicate);

            // Both includes are needed for PopulateRelatedUserName to find FullName; without them
            // the name is empty.
            if (includeRelatedUser)
            {
                query = query
                    .Include(entry => entry.RelatedUser)
                    .Include(entry => entry.RelatedUser.PersonItem);
            }

            List<Metric> result = await query.ToListAsync();
            result.ForEach(PopulateRelatedUserName);
            return result;
        }

        /// <summary>
        /// Global: null,null
        /// Per user: value, null
        /// Per host: null, value
        /// </summary>
        public virtual async Task<List<Metric>> LoadScopedAsync(Guid? userId, string hostName)
        {
            
            using var dbContext = this.contextFactory.Create();
            // This is the same scope filter as GetSummaryAsync, but it spans every context and
            // short name.
            var result = await dbContext.Metric.AsNoTracking()
                .Where(e =>
                    (e.RelatedUserID == null && e.RelatedHostName == null) ||
                    (userId != null && e.RelatedUserID == userId && e.RelatedHostName == null) ||
                    (hostName != null && e.RelatedUserID == null && e.RelatedHostName == hostName))
                .ToListAsync();
            result.ForEach(PopulateRelatedUserName);
            return result;
        }

        /// <summary>
        /// Count of the global metrics
        /// </summary>
        public async Task<int> GetGlobalCountAsync()
        {
            
            using Entity dbContext = this.contextFactory.Create();
            return await dbContext.Metric.CountAsync(e => e.RelatedUserID == null && e.RelatedHostName == null);
        }

        /// <summary>
        /// Method to delete only in set of id
        /// </summary>
        public virtual async Task DeleteByIdsAsync(IEnumerable<Guid> metricItemIds)
        {
            // The ids are materialized once so the input is enumerated only a single time, and
            // empty input never reaches the database.
            var ids = metricItemIds.ToList();
            if (ids.Count == 0)
            {
                return;
            }

            using var dbContext = contextFactory.Create();
            // ExecuteDeleteAsync sends a single DELETE and bypasses the change tracker, so no
            // SaveChanges is needed.
            await dbContext.Metric.Where(x => ids.Contains(x.MetricId)).ExecuteDeleteAsync();
        }

        public async Task DeleteAllAsync()
        {
            using var dbContext = contextFactory.Create();
            // This removes every row in every scope and context.
            await dbContext.Metric.ExecuteDeleteAsync();
        }

        public async Task DeleteScopedAsync(bool clearPerUserMetrics, Guid? userId, bool clearPerHostMetrics, string hostName)
        {
            using var dbContext = contextFactory.Create();
            // Global rows are always deleted. Example: (true, id, false, "h1") deletes the global
            // rows and that user's rows, but keeps all per-host rows.
            await dbContext.Metric
                .Where(entry =>
                       (entry.RelatedUserID == null && entry.RelatedHostName == null)
                    || (clearPerUserMetrics && userId != null && entry.RelatedUserID == userId && entry.RelatedHostName == null)
                    || (clearPerHostMetrics && hostName != null && entry.RelatedUserID == null && entry.RelatedHostName == hostName))
                .ExecuteDeleteAsync();
        }
    }
}
