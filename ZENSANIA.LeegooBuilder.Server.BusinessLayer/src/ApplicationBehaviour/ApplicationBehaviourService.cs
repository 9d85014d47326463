/*
 * Turns the program-event service's answer about which A/O/C/E/I/F selection values apply to a
 * configuration item into a list of codes. It also reads a customer id stored as a SYS_LOG entry.
 * The selection lookup goes through the injected program-event service. The id lookup opens its
 * own database context from the factory on each call and disposes it afterwards.
 */
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ApplicationBehaviour
{
    public class ApplicationBehaviourService : IApplicationBehaviourService
    {
        private readonly IProgramEventService _programEventService;
        private readonly LeegooContextFactory _dbFactory;

        public ApplicationBehaviourService(
            IProgramEventService programEventService,
            LeegooContextFactory dbFactory)
        {
            _programEventService = programEventService;
            _dbFactory = dbFactory;           
        }

        public IEnumerable<string> GetAoSelectValues(DataAccess.Core.Proposals.Proposal proposal, DataAccess.Core.TreeStructureItem<ConfigurationItem> configurationItem)
        {
            GetAoSelectValuesReturnArgs getAoSelectValuesReturnArgs;
            var error = _programEventService.GetAoSelectValues(
                new GetAoSelectValuesArgs(proposal, configurationItem),
                out getAoSelectValuesReturnArgs);

            // Short-circuit evaluation means the out value is read only when no error was
            // reported. An error and a result of None both fall through to the full list below.
            if (!error.HasErrors && getAoSelectValuesReturnArgs.SelectedItems != Common.CommonTypes.Enums.AoSelectItems.None)
            {
                var aoSelectValues = new List<string>();
                // The empty entry always comes first, ahead of any code.
                aoSelectValues.Add(string.Empty);

                // Codes are appended in the fixed order A, O, C, E, I, F, whatever the numeric
                // flag values. For example, A|E yields "", "A", "E".
                if ((getAoSelectValuesReturnArgs.SelectedItems & Common.CommonTypes.Enums.AoSelectItems.A) != 0)
                    aoSelectValues.Add("A");

                if ((getAoSelectValuesReturnArgs.SelectedItems & Common.CommonTypes.Enums.AoSelectItems.O) != 0)
                    aoSelectValues.Add("O");

                if ((getAoSelectValuesReturnArgs.SelectedItems & Common.CommonTypes.Enums.AoSelectItems.C) != 0)
                    aoSelectValues.Add("C");

                if ((getAoSelectValuesReturnArgs.SelectedItems & Common.CommonTypes.Enums.AoSelectItems.E) != 0)
                    aoSelectValues.Add("E");

                if ((getAoSelectValuesReturnArgs.SelectedItems & Common.CommonTypes.Enums.AoSelectItems.I) != 0)
                    aoSelectValues.Add("I");

                if ((getAoSelectValuesReturnArgs.SelectedItems & Common.CommonTypes.Enums.AoSelectItems.F) != 0)
                    aoSelectValues.Add("F");

                return aoSelectValues;
            }

            return new List<string>() { string.Empty, "A", "O", "C", "E", "I", "F" };
        }

        /// <summary>
        /// Lädt die CustomerId aus der Datenbank
        /// </summary>
        /// <returns></returns>
        public Guid? ReadCustomerIdFromDatabase()
        {
            using (var ctx = _dbFactory.Create())
            {
                var text = ctx.SYS_LOG.FirstOrDefault(item => item.EVENT == "ESPCUSTOMERID")?.DATA_1;
                // A missing row or an empty DATA_1 gives Guid.Empty rather than null. Text that is
                // not a valid Guid makes Guid.Parse throw a FormatException.
                return string.IsNullOrEmpty(text) ? 
                    Guid.Empty : 
                    Guid.Parse(text);
            }
        }
    }
}
