/*
 * Turns construction kit header rows into ConstructionKitHeader objects and loads a kit into a
 * header through the repository layer. It keeps the same row-mapper and FullMap/FullMap1 pairing
 * as the sibling helpers. FullMap2 adds root element, name and configurator columns on top of
 * FullMap. LoadConstructionkit has nothing to do with the mapping: it resolves an
 * IConstructionKitRepository from the startup info and hands the header to it.
 */
using System;
using System.Data;
using System.Linq.Expressions;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Constructionkit
{
	public static class ConstructionKitHeaderHelper
	{
			/// <summary>
			/// The repository is resolved from coreStartupInfo on every call. Nothing is returned,
			/// so any result reaches the caller only through the header object passed to
			/// LoadConstructionKitToKitHeader.
			/// </summary>
			public static void LoadConstructionkit (this ConstructionKitHeader kitHeader, ICoreStartupInfo coreStartupInfo)
			{
				var repository = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Repository<IConstructionKitRepository> (coreStartupInfo);
				repository.LoadConstructionKitToKitHeader (kitHeader);
			}
		/// <summary>
		/// The reader must supply the base columns plus RootDescription, RootElementID,
		/// CreatorName, ModifierName, RootProductGroupID, ConfiguratorName and ConfiguratorVersion.
		/// Unlike FullMap1, this method sets the names through the CreatorName and ModifierName
		/// properties rather than the underscore fields.
		/// </summary>
		public static void FullMap2(this ConstructionKitHeader entity, INullableReader reader)
		{
			entity.FullMap(reader);
			entity.RootKitElementDescription = reader.GetNullableString("RootDescription");
			entity.RootKitElementID = reader.GetNullableString("RootElementID");
			// A null or empty RootElementID is replaced by the marker "??", so after this step
			// RootKitElementID is never null or empty. For example, null becomes "??", "" becomes
			// "??", and "A1" stays "A1".
			if (String.IsNullOrEmpty(entity.RootKitElementID))
			{
				entity.RootKitElementID = @"??";
			}

			entity.CreatorName = reader.GetNullableString("CreatorName");
			entity.ModifierName = reader.GetNullableString("ModifierName");
			entity.RootKitElementProductGroupID = reader.GetNullableGuid("RootProductGroupID");
			entity.ConfiguratorName = reader.GetNullableString("ConfiguratorName");
			entity.ConfiguratorVersion = reader.GetNullableString("ConfiguratorVersion");
		}
		/// <summary>
		/// Each call starts a new chain from MapNoFields. The ten column names here must stay in
		/// step with FullMap(INullableReader), which reads the same ten columns by name.
		/// </summary>
		public static IFieldMapBuilderContext<ConstructionKitHeader> GetMapContext ()
		{
			return FieldMapBuilder<ConstructionKitHeader>.MapNoFields ()
				.Map<global::System.Guid> (b => b._MasterStructureID).ToColumn ("STAMM_BAUKASTENKP_ID")
				.Map<global::System.String> (b => b._Name).ToColumn ("NAME")
				.Map<global::System.Int32?> (b => b._ReleaseStatus).ToColumn ("FREIG")
				.Map<global::System.Int32?> (b => b._TypeOfMasterStructure).ToColumn ("TYP")
				.Map<global::System.Int32?> (b => b._IsUsedForCustomerConfigurator).ToColumn ("CUSTOMERCONFIGURATOR")
				.Map<global::System.String> (b => b._STRID).ToColumn ("STRID")
				.Map<global::System.DateTime?> (b => b._CreateDate).ToColumn ("REC_DATE")
				.Map<global::System.DateTime?> (b => b._ModifyDate).ToColumn ("CHG_DATE")
				.Map<global::System.Guid?> (b => b._Creator).ToColumn ("REC_USER")
				.Map<global::System.Guid?> (b => b._Modifier).ToColumn ("CHG_USER")
			;
		}
		public static IRowMapper<ConstructionKitHeader> GetFullMap ()
		{
			return GetMapContext ().Build ();
		}
		/// <summary>
		/// Extends a fresh base context, so the result must contain CreatorName and ModifierName
		/// besides the ten base columns.
		/// </summary>
		public static IRowMapper<ConstructionKitHeader> GetFullMap1 ()
		{
			return GetMapContext ()
				.Map<global::System.String> (b => b._CreatorName).ToColumn("CreatorName")
				.Map<global::System.String> (b => b._ModifierName).ToColumn("ModifierName")
			.Build ();
		}
		/// <summary>
		/// Base fields come from FullMap first, then the two name fields, which FullMap leaves
		/// unassigned.
		/// </summary>
		public static void FullMap1(this ConstructionKitHeader entity, INullableReader reader)
		{
			entity.FullMap(reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}
		public static void FullMap1(this ConstructionKitHeader entity, DataRow dataRow)
		{
			entity.FullMap1(new NullableDataRowReader(dataRow));
		}
		public static void FullMap(this ConstructionKitHeader entity, DataRow dataRow)
		{
			entity.FullMap(new NullableDataRowReader(dataRow));
		}
		/// <summary>
		/// Only STAMM_BAUKASTENKP_ID is read as a non-nullable Guid. FREIG, TYP and
		/// CUSTOMERCONFIGURATOR are stored as nullable integers exactly as read, with no conversion
		/// here.
		/// </summary>
		public static void FullMap(this ConstructionKitHeader entity, INullableReader reader)
		{
			entity._MasterStructureID = reader.GetGuid("STAMM_BAUKASTENKP_ID");
			entity._Name = reader.GetNullableString("NAME");
			entity._ReleaseStatus = reader.GetNullableInt32("FREIG");
			entity._TypeOfMasterStructure = reader.GetNullableInt32("TYP");
			entity._IsUsedForCustomerConfigurator = reader.GetNullableInt32("CUSTOMERCONFIGURATOR");
			entity._STRID = reader.GetNullableString("STRID");
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
		}
  }
}
