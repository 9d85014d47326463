/*
 * Combines two custom definition contracts for components and adds an optional element definition
 * ID.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions
{
	public interface IComponentBaseCustomDefinitionInfo : ICustomDefinitionInfo, IBaseCustomDefinitionInfo
	{
		Guid? ElementCustomDefinitionID { get; set; }

	}
}
