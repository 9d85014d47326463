/*
 * Carries the header of a master structure: the required MasterStructureID key, a name, the STRID
 * text, a type, a release status and a nullable int IsUsedForCustomerConfigurator flag.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces {
	public interface IConstructionKitHeader : ICreatorModifier
	{
		int? IsUsedForCustomerConfigurator { get; set; }

		System.Guid MasterStructureID { get; set; }

		string Name { get; set; }

        int? ReleaseStatus { get; set; }

    	string STRID { get; set; }

		int? TypeOfMasterStructure { get; set; }
	}
}
