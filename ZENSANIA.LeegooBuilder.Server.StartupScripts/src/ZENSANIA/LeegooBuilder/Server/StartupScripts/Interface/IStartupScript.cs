/*
 * Contract for one startup migration step, run against the entity context.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Server.Entities;

namespace ZENSANIA.LeegooBuilder.Server.StartupScripts.Interface
{
  public interface IStartupScript
  {
    OperationResult Migrate(Entity entity);
  }
}
