/*
 * Holds one fixed Guid that identifies the configurator templates category.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

public static class TemplateInventoryConstants
{
	public static readonly Guid ConfiguratorTemplatesCategoryID = Guid.Parse("C0F16B40-0000-0000-0000-C0F160000001");
}
