/*
 * Plain data holder for one text element of a component: its ID, language, element type and
 * optional status.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    public class ConfigItemTextInfo
	{
		public Guid Id { get; set; }
		public Guid ComponentId { get; set; }
		public string Language { get; set; }
		public int TextElementType { get; set; }
		public int? TextStatus { get; set; }
	}
}
