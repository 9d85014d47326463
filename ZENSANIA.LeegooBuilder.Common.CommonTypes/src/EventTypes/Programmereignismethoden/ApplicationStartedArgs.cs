/*
 * Empty argument object for the application-started event; it holds no data at all.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class ApplicationStartedArgs
{
}
