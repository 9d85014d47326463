namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
	using System.Collections.Generic;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;

	/// <summary>Data Filter for a Element Type Page</summary>
	public interface IDataFilterElement : IDataFilter
	{
        #region Properties
        /// <summary>
        /// Edited Element
        /// </summary>
        object EditObject { get; }

        /// <summary>System codes dictionary</summary>
		object SysCodesDic { get; }

        /// <summary>List of all product groups</summary>
        ProductGroups ListOfProductGroups { get; }


        /// <summary>List of all available element classes</summary>
        IList<ElementClassItem> ListOfElementClasses { get; }


        /// <summary>List of available kit headers</summary>
        ConstructionKitHeaders ListOfKitHeader { get; }


        /// <summary>List of element custom definition infos</summary>
        CustomDefinitionInfos ElementCustomDefinitionInfos { get; }

        #endregion
    }
}
