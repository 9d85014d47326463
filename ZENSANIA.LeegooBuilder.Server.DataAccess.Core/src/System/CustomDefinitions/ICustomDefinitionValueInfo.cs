/*
 * Adds a begin/end update pair and a flag that reports whether updates are locked.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions
{
	public interface ICustomDefinitionValueInfo : IBaseCustomDefinitionValueInfo
    {
        void BeginUpdate();
		void EndUpdate();
        bool IsLockUpdate { get; }
    }
}
