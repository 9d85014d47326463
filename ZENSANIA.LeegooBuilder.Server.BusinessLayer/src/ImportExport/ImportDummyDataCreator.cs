/*
 * Empty class with no members, state or behaviour.
 */
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport.Model;
using ZENSANIA.LeegooBuilder.Server.Entities;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport
{
	public class ImportDummyDataCreator
	{
	}
}
