/*
 * Loads every UnitsItem row through a context the factory creates for each call, and offers a
 * blocking wrapper over the async query.
 */
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConversionUnits
{
    public class UnitsRepository
    {
        private readonly LeegooContextFactory _activeContext;

        public UnitsRepository(LeegooContextFactory dbFactory)
        {
            _activeContext = dbFactory;
        }

        internal List<UnitsItem> LoadConversionUnits()
        {
            // Blocks the caller until the async load has finished; each call still opens and
            // disposes its own context.
            return SynchronousAsyncRunner.Run(() => LoadConversionUnitsAsync());
        }

        internal async Task<List<UnitsItem>> LoadConversionUnitsAsync()
        {
            // The context is created per call and disposed asynchronously on return, after
            // ToListAsync has already materialized the rows.
            await using var ctx = _activeContext.Create();

            return await ctx.UnitsItem.ToListAsync();
        }
    }
}
