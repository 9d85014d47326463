/*
 * A named collection of DataGroupItem objects; each constructor passes its argument, if any,
 * straight to LeegooBuilderContainer: empty, from a list, or from a sequence.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global
{
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

    [IsScriptRelevant]
	public class DataGroups : LeegooBuilderContainer<DataGroupItem>
    {
		public DataGroups()
			: base()
		{
		}
		public DataGroups(global::System.Collections.Generic.List<DataGroupItem> list)
			: base(list)
		{
		}
		public DataGroups(global::System.Collections.Generic.IEnumerable<DataGroupItem> collection)
			: base(collection)
		{
		}
     }
}
