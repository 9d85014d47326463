/*
 * Groups four lists of customisation DTOs so they travel as one serializable unit during import
 * and export. Each property keeps its table-style name, and every list starts null until assigned.
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport.Model;

/// <summary>
/// This class is for import/export of custom language labels
/// </summary>
[Serializable]
public class ImportExportCustomisationEntityLists
{
	public List<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewHeader> SYS_CUSTOMIZEKP { get; set; }
	public List<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem> SYS_CUSTOMIZEPO { get; set; }
	public List<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMLOCALISATION> SYS_CUSTOMLOCALISATION { get; set; }
	public List<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMLOCALISATIONKP> SYS_CUSTOMLOCALISATIONKP { get; set; }
}
