/*
 * Data shapes for index maintenance. FragmentationBase and IndexFragmentation carry a measured
 * fragmentation per table or index, and IndexDetails names an index. Its subclasses add the
 * defragmentation mode and elapsed time, with before and after values in the report types.
 * IndexDeFragmentationReport adds no members.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.MaintenanceServiceClasses
{
	public class FragmentationBase
	{

		public string TableName { get; set; }
		public string SchemaName { get; set; }
		public double Fragmentation { get; set; }
	}

	public class IndexFragmentation : FragmentationBase
	{
		public string IndexName { get; set; }

	}

	public class IndexDetails
	{
		public string TableName { get; set; }
		public string SchemaName { get; set; }
		public string IndexName { get; set; }
	}


	public class IndexDefragmentationDetails : IndexDetails
	{
		public DefragMode DefragMode { get; set; }
		public double ProcessingTime { get; set; }
	}

	public class DeFragmentationReport : IndexDetails
	{
		public double OldFragmentation { get; set; }
		public double NewFragmentation { get; set; }
		public DefragMode DefragMode { get; set; }
		public double ProcessingTime { get; set; }
	}
	public class IndexDeFragmentationReport : DeFragmentationReport
	{
	}





}
