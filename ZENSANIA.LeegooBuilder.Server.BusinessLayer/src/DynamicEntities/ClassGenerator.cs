using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine;
using ZENSANIA.SqlServerAndDatabaseHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DynamicEntities
{
	/// <summary>
	/// Generates the source code of the dynamic entity classes for a database structure
	/// </summary>
	public class ClassGenerator
	{
		private DataStructureInfo CurrentDataStructureInfo { get; set; }
		private IComplementTableService ComplementTableService { get; set; }

		public ClassGenerator(DataStructureInfo dataStructureInfo, IComplementTableService complementTableService)
		{
			CurrentDataStructureInfo = dataStructureInfo;
			ComplementTableService = complementTableService;
		}

		/// <summary>
		/// Generates the source for all the tables
		/// </summary>
		/// <returns>The code for all the tables inside the given namespace</returns>
		public string Generate(int version, List<string> additionalUsings, string connectionString)
		{
			StringBuilder fullClassSource = new StringBuilder();
			StringBuilder tableClassSourceDefinitions = new StringBuilder();
			//Since we need to add the RelationShipMapping which is defined on the 
			//EF Entity. We gather these mapping information if we have a FK to another table.
			//During the table source generation. This will be addded in the
			//EF Entity. 
			StringBuilder relationShipMappingDefinitions = new StringBuilder();
			CurrentDataStructureInfo.Tables.ForEach(table =>
			{
				GenerateTableClassSource(version, CurrentDataStructureInfo.Tables, table, tableClassSourceDefinitions, relationShipMappingDefinitions);
			});

			GenerateDynamicEntitySource(fullClassSource, connectionString, relationShipMappingDefinitions);

			fullClassSource.Append(tableClassSourceDefinitions);
			GenerateCopyProposalDynamicTableHandlerSource(fullClassSource);
			return ScriptingService.WrapUsingsAndNamespace(fullClassSource.ToString(), "DynamicEntities", additionalUsings);
		}


		private void GenerateDynamicEntitySource(StringBuilder source, string connectionString, StringBuilder relationShipMappingDefinitions)
		{
			source.AppendLine("	[IsScriptRelevant]");
			source.AppendLine("	public sealed class DynamicEntity : DynamicEntityBase");
			source.AppendLine("	{");

			source.AppendLine("		[Obsolete(\"use overload with identityService as first parameter to enable automatic filling of REC_USER, CHG_USR, REC_DATE and CHG_DATE\")]");
			source.AppendLine("		public DynamicEntity(bool setDatabase, string connectionString) : base(setDatabase, connectionString) { }");
			source.AppendLine("		[Obsolete(\"use overload with identityService as first parameter to enable automatic filling of REC_USER, CHG_USR, REC_DATE and CHG_DATE\")]");
			source.AppendLine("		public DynamicEntity(bool setDatabase) : base(setDatabase) { }");
			source.AppendLine("		[Obsolete(\"use overload with identityService as first parameter to enable automatic filling of REC_USER, CHG_USR, REC_DATE and CHG_DATE\")]");
			source.AppendLine("		public DynamicEntity(bool setDatabase, bool disableProxiesAndChangetracking) : base(setDatabase, disableProxiesAndChangetracking)  { }");
			source.AppendLine("		[Obsolete(\"use overload with identityService as first parameter to enable automatic filling of REC_USER, CHG_USR, REC_DATE and CHG_DATE\")]");
			source.AppendLine("		public DynamicEntity(bool setDatabase, bool disableProxiesAndChangetracking, string connectionstring) : base(setDatabase, disableProxiesAndChangetracking, connectionstring) { }");
			source.AppendLine();

			source.AppendLine("		public DynamicEntity(IIdentityService identityService, bool setDatabase, string connectionString) : base(identityService, setDatabase, connectionString) { }");
			source.AppendLine("		public DynamicEntity(IIdentityService identityService, bool setDatabase) : base(identityService, setDatabase) { }");
			source.AppendLine("		public DynamicEntity(IIdentityService identityService, bool setDatabase, bool disableProxiesAndChangetracking) : base(identityService, setDatabase, disableProxiesAndChangetracking)  { }");
			source.AppendLine("		public DynamicEntity(IIdentityService identityService, bool setDatabase, bool disableProxiesAndChangetracking, string connectionstring) : base(identityService, setDatabase, disableProxiesAndChangetracking, connectionstring) { }");
			source.AppendLine();

			source.AppendLine("		[Obsolete(\"Use DynamicEntity instead!\")]");
			source.AppendLine("		public DynamicEntity Instance => this;");
			source.AppendLine();
			source.AppendLine();

			CurrentDataStructureInfo.Tables.ForEach(table =>
			{
				source.AppendLine($"		public DbSet<{table.Name}> {table.Name} {{ get; set; }}");
			});

			GenerateOnModelCreating(CurrentDataStructureInfo.Tables, source);
			GenerateMappings(CurrentDataStructureInfo.Tables, source);
			GenerateRelationshipsMapping(relationShipMappingDefinitions, CurrentDataStructureInfo.Tables, source);

			source.AppendLine("	}");
			source.AppendLine();

			GenerateExtensionsMethods(CurrentDataStructureInfo.Tables, source);
		}

		private void GenerateExtensionsSource(StringBuilder source)
		{
			source.AppendLine("public static class Extensions");
			source.AppendLine("{");
			source.AppendLine("     public static List<PropertyInfo> GetDbSetProperties(this DbContext context)");
			source.AppendLine("     {");
			source.AppendLine("         var dbSetProperties = new List<PropertyInfo>();");
			source.AppendLine("         var properties = context.GetType().GetProperties();");
			source.AppendLine("         foreach (var property in properties)");
			source.AppendLine("         {");
			source.AppendLine("             var setType = property.PropertyType;");
			source.AppendLine("             var isDbSet = setType.IsGenericType && (typeof(DbSet<>).IsAssignableFrom(setType.GetGenericTypeDefinition()));");
			source.AppendLine("             if (isDbSet)");
			source.AppendLine("             {");
			source.AppendLine("                 dbSetProperties.Add(property);");
			source.AppendLine("             }");
			source.AppendLine("         }");
			source.AppendLine("         return dbSetProperties;");
			source.AppendLine("     }");
			source.AppendLine("}");
		}

		private void GenerateCopyProposalDynamicTableHandlerSource(StringBuilder source)
		{
			// Kopiert die dynamischen Daten KONFIG_CALCULATIONDATA/KONFIG_MATERIALDATA von der Quell- auf die Zielkalkulation
			source.AppendLine();
			source.AppendLine();
			source.AppendLine("	public class CopyProposalDynamicTableHandler : IDisposable");
			source.AppendLine("	{");
			source.AppendLine("		private Proposal SourceProposal { get; set; }");
			source.AppendLine("		private Proposal DestinationProposal { get; set; }");
			source.AppendLine("		private Dictionary<Guid, Guid> KonfigBaseChanges { get; set; }");
			source.AppendLine("		private CopyProposalData CopyProposalData { get; set; }");
			source.AppendLine("		private List<Guid?> KonfigBaseIds { get; set; }");
			source.AppendLine("		private DynamicEntity Entity { get; set; }");
			source.AppendLine();
			source.AppendLine("		public CopyProposalDynamicTableHandler(IIdentityService identityService, Proposal sourceProposal, Proposal destinationProposal, Dictionary<Guid, Guid> konfigBaseChanges)");
			source.AppendLine("		{");
			source.AppendLine("			SourceProposal = sourceProposal;");
			source.AppendLine("			DestinationProposal = destinationProposal;");
			source.AppendLine("			KonfigBaseChanges = konfigBaseChanges;");
			source.AppendLine("			CopyProposalData = new CopyProposalData(sourceProposal, destinationProposal);");
			source.AppendLine("			Entity = new DynamicEntity(identityService, true);");
			source.AppendLine("			var konfigBase = Entity.KONFIG_BASE.AsNoTracking().AsQueryable().Where(x => x.KONFIG_BELEG_ID == sourceProposal.InternalProposalID).OrderBy(x => x.REC_DATE);");
			source.AppendLine("			KonfigBaseIds = konfigBase.Select(x => (Guid?)x.KONFIG_BASE_ID).ToList();");
			source.AppendLine("		}");
			source.AppendLine();
			source.AppendLine("		public void Dispose()");
			source.AppendLine("		{");
			source.AppendLine("			Entity.Dispose();");
			source.AppendLine("			GC.SuppressFinalize(this);");
			source.AppendLine("		}");
			source.AppendLine();
			source.AppendLine("		public void CopyDynamicTables()");
			source.AppendLine("		{");
			source.AppendLine("			var konfigCalculationData = Entity.KONFIG_CALCULATIONDATA.AsNoTracking().AsQueryable().Where(x => KonfigBaseIds.Contains(x.KONFIG_BASE_ID)).OrderBy(x => x.REC_DATE).ToList();");
			source.AppendLine("			CopyProposalData.ChangeEntityId(konfigCalculationData, DestinationProposal.InternalProposalID, KonfigBaseChanges);");
			source.AppendLine("			Entity.BulkInsert(konfigCalculationData, options => options.InsertKeepIdentity = true);");
			source.AppendLine("			var konfigMaterialData = Entity.KONFIG_MATERIALDATA.AsNoTracking().AsQueryable().Where(x => KonfigBaseIds.Contains(x.KONFIG_BASE_ID)).OrderBy(x => x.REC_DATE).ToList();");
			source.AppendLine("			CopyProposalData.ChangeEntityId(konfigMaterialData, DestinationProposal.InternalProposalID, KonfigBaseChanges);");
			source.AppendLine("			Entity.BulkInsert(konfigMaterialData, options => options.InsertKeepIdentity = true);");
			source.AppendLine("		}");
			source.AppendLine("	}");
		}

		/// <summary>
		/// Gets order of key (if its part of a key)
		/// </summary>
		/// <param name="column">Column to check if its part of a key</param>
		/// <param name="primaryKeys">List of primary key columns</param>
		private int GetKeyOrder(SqlColumn column, SqlPrimaryKeys primaryKeys)
		{
			var indexOfOrder = 0;
			var isPartOfKey = false;
			primaryKeys.ForEach(pk =>
			{
				if (pk.Name.Equals(column.Name, StringComparison.InvariantCultureIgnoreCase))
				{
					isPartOfKey = true;
					return;
				}
				if (!isPartOfKey)
				{
					indexOfOrder++;
				}
			});
			return isPartOfKey ? indexOfOrder : -1;
		}

		private bool IsPartOfPrimaryKey(SqlTable table, SqlColumn column)
		{
			return table.PrimaryKeys.Any(key => key.Name.Equals(column.Name, StringComparison.InvariantCultureIgnoreCase));
		}

		/// <summary>
		/// Generate the code for the given table
		/// </summary>
		/// <param name="version">the version of the generated table</param>
		/// <param name="tables">all the tables available on the database</param>
		/// <param name="table">the table which is being generated</param>
		/// <param name="source">the resulting generated source</param>
		/// <param name="relationShipMappingDefinitions">the code for the RelationShipMapping which will be used for the EF entity</param>

		private void GenerateTableClassSource(int version, SqlTables tables, SqlTable table, StringBuilder source, StringBuilder relationShipMappingDefinitions)
		{
			source.AppendLine();
			source.AppendLine($"	[GeneratedCode(\"ZENSANIA.LeegooBuilder.Server.BusinessLayer.DynamicEntities.ClassGenerator\", \"{version}\")]");
			source.AppendLine($"	[SqlTable(\"{table.Name}\")]");
			source.AppendLine("	[DataContract(IsReference=true)]");
			source.AppendLine("	[Serializable()]");
			source.AppendLine("	[IsScriptRelevant]");
			source.AppendLine($"	public partial class {table.Name} : INotifyPropertyChanging, INotifyPropertyChanged");
			source.AppendLine("	{");
			source.AppendLine("		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);");
			source.AppendLine("");

			//Generate properties for columns
			StringBuilder columnDefinitions = new StringBuilder();
			StringBuilder columnProperties = new StringBuilder();
			List<string> propertyList = new List<string>();
			List<string> otherTablesForeignKeys = new List<string>();
			table.Columns.ForEach(column =>
			{
				string type = string.Empty;
				bool isFieldNullable = true;

				var propertyName = column.Name;
				while (propertyName.Contains("-"))
				{
					propertyName = propertyName.Replace("-", "_");
				}

				while (propertyName.Contains(" "))
				{
					propertyName = propertyName.Replace(" ", "_");
				}

				if (propertyName.First().IsNumber())
				{
					propertyName = "Field_" + propertyName;
				}

				try
				{
					ConvertSqlDataType(column.DataType, out type, out isFieldNullable);
				}
				catch
				{
					throw new NotSupportedException($"Unsupported data type in column '{table.Name}.{propertyName}' ({column.DataType})");
				}

				if (column.IsNullable && isFieldNullable)
				{
					type += "?";
				}

				var isLEEGOOBuilderEntity = !table.Name.StartsWith("Z", StringComparison.InvariantCultureIgnoreCase) &&
					!table.Name.Equals("KONFIG_CALCULATIONDATA", StringComparison.InvariantCultureIgnoreCase) &&
					!table.Name.Equals("STAMM_CALCULATIONDATA", StringComparison.InvariantCultureIgnoreCase) &&
					!table.Name.Equals("KONFIG_MATERIALDATA", StringComparison.InvariantCultureIgnoreCase) &&
					!table.Name.Equals("STAMM_MATERIALDATA", StringComparison.InvariantCultureIgnoreCase);

				columnDefinitions.AppendLine($"		private {type} _{propertyName};");
				propertyList.Add($"{table.Name}_{column.Name}");

				columnProperties.AppendLine($"		[SqlColumn(\"{propertyName}\")]");
				if (IsPartOfPrimaryKey(table, column))
				{
					columnProperties.AppendLine("		[Key]");
					columnProperties.AppendLine("		[Required]");
				}

				if (column.HasMaximumLength(out int maxLength))
				{
					columnProperties.AppendLine($"		[StringLength({maxLength})]");
				}

				columnProperties.AppendLine("		[DataMember]");
				columnProperties.AppendLine($"		public virtual {type} {propertyName}");
				columnProperties.AppendLine("		{");
				columnProperties.AppendLine($"			get => this._{propertyName};");
				if (!isLEEGOOBuilderEntity)
				{
					columnProperties.AppendLine("			set");
					columnProperties.AppendLine("			{");
					columnProperties.AppendLine($"				if (this._{propertyName} != value)");
					columnProperties.AppendLine("				 {");
					columnProperties.AppendLine($"					this.SendPropertyChanging(\"{propertyName}\");");
					columnProperties.AppendLine($"					this._{propertyName} = value;");
					columnProperties.AppendLine($"					this.SendPropertyChanged(\"{propertyName}\");");
					columnProperties.AppendLine("				}");
					columnProperties.AppendLine("			}");
				}

				columnProperties.AppendLine("		}");
				columnProperties.AppendLine("");
			});

			StringBuilder privatePropertyDefinitions = new StringBuilder();
			var emptyLineAdded = false;
			StringBuilder propertyDefinitions = new StringBuilder();
			StringBuilder initialisationsForConstructor = new StringBuilder();

			bool hasRelationShipMapping = false;

			//Create the ForeignKeys for the given table
			table.ForeignKeys.Where(item => item.Table == table).ForEach(foreignKey =>
			{
				propertyDefinitions.AppendLine($"		public virtual {foreignKey.Table.Name} {table.Name}_{foreignKey.Column.Name} {{ get; set; }} // own table's field");
				var onDelete = foreignKey.DeleteReferentialAction == DeleteReferentialAction.Cascade ? ".OnDelete(DeleteBehavior.Cascade)" : string.Empty;
				var isRequired = $"{!foreignKey.IsNullable}".ToLower();


				relationShipMappingDefinitions.AppendLine($"			modelBuilder.Entity<{table.Name}>().HasOne(x => x.{foreignKey.ReferencedTable.Name}_{foreignKey.Column.Name}).WithMany(op => op.{FindCorrectPropertyName(table, foreignKey, out var dummy, table, otherTablesForeignKeys, propertyList, doNotRemember: true)}){onDelete}.HasForeignKey(@\"{foreignKey.Column.Name}\").IsRequired({isRequired}); // own table's key");
			});

			var fkProperties = new HashSet<string>();
			//Generate the ForeignKeys from other tables which points to the
			//current table
			tables.Where(item => !item.Name.Equals(table.Name)).ForEach(otherTable =>
			{
				//Get the ForeignKeys of other tables which point to this
				//table
				var otherTablesForeignKeysToOurTable = otherTable.ForeignKeys.Where(item => item.Table.Name.Equals(table.Name)).ToList();
				otherTablesForeignKeysToOurTable.ForEach(otherTablesForeignKey =>
				{
					if (!emptyLineAdded)
					{
						propertyDefinitions.AppendLine();
						emptyLineAdded = true;
					}

					//Get the necessary information
					var isStampmReferenced = table.ForeignKeys.Count(item => item.Table.Name.Equals(otherTable.Name)) >= 1 && otherTable.ForeignKeys.Count(item => item.Table.Name.Equals(table.Name)) >= 1;
					var typeName = otherTablesForeignKey.ReferencedTable.Name;
					var referencedTable = otherTablesForeignKeysToOurTable.Count() > 1 ? $"{typeName}_{otherTablesForeignKey.Column.Name}" : typeName;
					if (isStampmReferenced)
					{
						this.FindCorrectPropertyName(otherTable, otherTablesForeignKey, out var referencedTableWithoutNumbering, table, otherTablesForeignKeys, propertyList, doNotRemember: true);
						if (table.ForeignKeys.Count(item => item.Table.Name.Equals(otherTablesForeignKey.Table.Name)) <= 1 && referencedTableWithoutNumbering != "Creator" && referencedTableWithoutNumbering != "Modifier" && !referencedTableWithoutNumbering.Contains("_WEB_ID"))
						{
							referencedTableWithoutNumbering = $"{referencedTableWithoutNumbering}_{otherTablesForeignKey.Column.Name}";
						}

						referencedTable = referencedTable != referencedTableWithoutNumbering ? referencedTableWithoutNumbering : referencedTable;
					}

					var fa = $"		private {typeName} _{referencedTable}; // other table's field ({typeName})";
					if (!fkProperties.Contains(fa))
					{
						privatePropertyDefinitions.AppendLine(fa);
						propertyDefinitions.AppendLine($"		public virtual {typeName} {referencedTable} // other table's field ({typeName})");
						propertyDefinitions.AppendLine("		{");
						propertyDefinitions.AppendLine($"			get => _{referencedTable};");
						propertyDefinitions.AppendLine("			set");
						propertyDefinitions.AppendLine("			{");
						propertyDefinitions.AppendLine($"				if (this._{referencedTable} != value)");
						propertyDefinitions.AppendLine("				{");
						propertyDefinitions.AppendLine($"					this.SendPropertyChanging(\"{referencedTable}\");");
						propertyDefinitions.AppendLine($"					this._{referencedTable} = value;");
						propertyDefinitions.AppendLine($"					this.SendPropertyChanged(\"{referencedTable}\");");
						propertyDefinitions.AppendLine("				}");
						propertyDefinitions.AppendLine("			}");
						propertyDefinitions.AppendLine("		}");

						var onDelete = otherTablesForeignKey.DeleteReferentialAction == DeleteReferentialAction.Cascade ? ".OnDelete(DeleteBehavior.Cascade)" : string.Empty;
						var isRequired = $"{!otherTablesForeignKey.IsNullable}".ToLower();
						var rt = otherTablesForeignKey.ReferencedTable.Name;
						var tn = table.Name;

						if (otherTable.ForeignKeys.Count(item => item.Table.Name.Equals(table.Name)) > 1 || isStampmReferenced)
						{
							rt = $"{otherTablesForeignKey.ReferencedTable.Name}_{otherTablesForeignKey.Column.Name}";
							this.FindCorrectPropertyName(table, otherTablesForeignKey, out var tnWithoutNumbering, table, otherTablesForeignKeys, propertyList, doNotRemember: true);
							tn = tn != tnWithoutNumbering ? tnWithoutNumbering : tn;
						}

						if (table.Name == "STAMM_KONTAKT" || table.Name == "SYS_CUSTOMIZEKP" || table.Name == "SYS_PROFILE")
						{
							if (rt == "SYS_BENUTZER_CHG_USER")
							{
								rt = "Modifier";
							}

							if (rt == "SYS_BENUTZER_REC_USER")
							{
								rt = "Creator";
							}
						}

						relationShipMappingDefinitions.AppendLine($"			modelBuilder.Entity<{table.Name}>().HasOne(x => x.{rt}).WithMany(op => op.{tn}){onDelete}.HasForeignKey(@\"{otherTablesForeignKey.Column.Name}\").IsRequired({isRequired}); // other table's key ({typeName})");
						hasRelationShipMapping = true;
						otherTablesForeignKeys.Add(typeName); // add name to restrict doubled fields
					}

					fkProperties.Add(fa);
				});
			});
			//Now write out the ForeignKeys for the current table
			table.ForeignKeys.ForEach(foreignKey =>
			{
				if (!emptyLineAdded)
				{
					propertyDefinitions.AppendLine();
					emptyLineAdded = true;
				}

				var relatedTable = foreignKey.Table;
				var referencedTableWithoutNumbering = string.Empty;
				var propertyName = FindCorrectPropertyName(relatedTable, foreignKey, out referencedTableWithoutNumbering, table, otherTablesForeignKeys, propertyList);

				propertyDefinitions.AppendLine($"		public virtual IList<{relatedTable.Name}> {propertyName} {{ get; set; }}");
				initialisationsForConstructor.AppendLine($"			this.{propertyName} = new List<{relatedTable.Name}>(); // test");

				var onDelete = foreignKey.DeleteReferentialAction == DeleteReferentialAction.Cascade ? ".OnDelete(DeleteBehavior.Cascade)" : string.Empty;
				var isRequired = $"{!foreignKey.IsNullable}".ToLower();
				var tn = propertyName != referencedTableWithoutNumbering ? referencedTableWithoutNumbering : table.Name;
				if (table.ForeignKeys.Count(item => item.Table.Name.Equals(foreignKey.Table.Name)) > 1)
				{
					tn = $"{foreignKey.ReferencedTable.Name}_{foreignKey.Column.Name}";
				}

				if (table.ForeignKeys.Count(item => item.Table.Name.Equals(relatedTable.Name)) >= 1 && relatedTable.ForeignKeys.Count(item => item.Table.Name.Equals(table.Name)) >= 1)
				{
					FindCorrectPropertyName(table, foreignKey, out var tnWithoutNumbering, table, otherTablesForeignKeys, propertyList, doNotRemember: true);
					tn = tn != tnWithoutNumbering ? tnWithoutNumbering : tn;
				}


				// The following piece of code is a bit tricky to understand. But explanation below.
				// EF and some database (MSSQL for instance) bring up problems when setting up relationship without
				// specifying what the other relationship (defined via fk or opposite class member property) is.
				// 
				// See the following entity classes:

				// [SqlTable("MY_TABLE")]
				// public class MY_TABLE
				// {
				//    public string TES_BENUTZER_ID { get; set; } = { plus getter setter and tons of irrelevant code otherwise };
				// }
				// 
				// [SqlTable("TES_BENUTZER")]
				// public class TES_BENUTZER
				// { 
				//     public IList<MY_TABLE> MY_TABLEs_from_TES_BENUTZER_ID { get; set; }
				// }
				// 
				// Here we have a TES_BENUTZER.TES_BENUTZER.MY_TABLE -> MY_TABLE.TES_BENUTZER_ID -> TES_BENUTZER.ID relationship
				// So when querying the TES_BENUTZER with its ID we have now an additional reference referring to the MY_TABLE objects and
				// their TES_BENUTZER_ID.
				//
				// Without saying what would be the opposite relationship of MY_TABLE.TES_BENUTZER_ID we need to set this up as below in the code line:
				//	modelBuilder.Entity<MY_TABLE>().HasOne(x => x.TES_BENUTZER_ID).WithMany(op => op.MY_TABLEs_from_TES_BENUTZER_ID).OnDelete(DeleteBehavior.Cascade).HasForeignKey("TES_BENUTZER_ID").IsRequired(false);

				// The first "WithMany And op.MY_TABLEs_from_TES_BENUTZER_ID" part of the line is indispensible to have it precisely here, otherwise things will break easily.
				// If you want to understand this phenomenons one single line: Database schema is not the same as entity code structure. (i.e. - in db we have just that - table and fk - the above code, however in EF (or Linq2SQL) you can't have column in table reference Table2 and 
				// have a reference from Table2 to the first table (like e.g. it was possible in the TES_BENUTZER.ID -> TES_BENUTZER.ID relationship via own class members with own table mapping and class member
				// named just ID).
				relationShipMappingDefinitions.AppendLine($"			modelBuilder.Entity<{table.Name}>().HasMany(x => x.{propertyName}).WithOne(op => op.{tn}){onDelete}.HasForeignKey(@\"{foreignKey.Column.Name}\").IsRequired({isRequired}); // own table's key");
				hasRelationShipMapping = true;
			});

			propertyDefinitions.AppendLine();
			propertyDefinitions.AppendLine();

			if (hasRelationShipMapping)
			{
				relationShipMappingDefinitions.AppendLine();
			}

			var constructor = new StringBuilder();
			constructor.AppendLine($"		public {table.Name}()");
			constructor.AppendLine("		{");
			if (initialisationsForConstructor.Length > 0)
			{
				constructor.Append(initialisationsForConstructor);
				constructor.AppendLine();
			}

			StringBuilder eventHandlers = new StringBuilder();
			eventHandlers.AppendLine();
			eventHandlers.AppendLine("		public virtual event PropertyChangingEventHandler PropertyChanging;");
			eventHandlers.AppendLine("		public virtual event PropertyChangedEventHandler PropertyChanged;");
			eventHandlers.AppendLine();
			eventHandlers.AppendLine("		protected virtual void SendPropertyChanging()");
			eventHandlers.AppendLine("		{");
			eventHandlers.AppendLine("			var handler = this.PropertyChanging;");
			eventHandlers.AppendLine("			if (handler != null)");
			eventHandlers.AppendLine("				handler(this, emptyChangingEventArgs);");
			eventHandlers.AppendLine("		}");
			eventHandlers.AppendLine();
			eventHandlers.AppendLine("		protected virtual void SendPropertyChanging(System.String propertyName)");
			eventHandlers.AppendLine("		{");
			eventHandlers.AppendLine("			var handler = this.PropertyChanging;");
			eventHandlers.AppendLine("			if (handler != null)");
			eventHandlers.AppendLine("				handler(this, new PropertyChangingEventArgs(propertyName));");
			eventHandlers.AppendLine("		}");
			eventHandlers.AppendLine();
			eventHandlers.AppendLine("		protected virtual void SendPropertyChanged(System.String propertyName)");
			eventHandlers.AppendLine("		{");
			eventHandlers.AppendLine("			var handler = this.PropertyChanged;");
			eventHandlers.AppendLine("			if (handler != null)");
			eventHandlers.AppendLine("				handler(this, new PropertyChangedEventArgs(propertyName));");
			eventHandlers.AppendLine("		}");
			eventHandlers.AppendLine();
			constructor.AppendLine("			OnCreated();");
			constructor.AppendLine("		}");
			constructor.AppendLine();

			source.Append(columnDefinitions);
			source.Append(privatePropertyDefinitions);
			source.AppendLine();
			source.Append(constructor);
			source.Append(propertyDefinitions);

			source.AppendLine();
			source.AppendLine();
			source.AppendLine("		partial void OnCreated();");
			source.AppendLine();
			source.AppendLine();
			source.Append(columnProperties);
			source.Append(eventHandlers);

			source.AppendLine("	}");
		}

		private string FindCorrectPropertyName(SqlTable relatedTable, SqlForeignKey foreignKey, out string propertyNameWithoutNumbering, SqlTable table, List<string> otherTablesForeignKeys, List<string> propertyList, bool doNotRemember = false)
		{
			var propertyName = relatedTable.Name;

			if (table.Name.Equals(relatedTable.Name))
			{
				propertyName = propertyName + "_" + foreignKey.Column.Name;
			}
			else if (table.ForeignKeys.Count(item => item.Table.Name.Equals(foreignKey.Table.Name)) > 1)
			{
				propertyName = propertyName + "_" + foreignKey.Column.Name;
			}

			if (otherTablesForeignKeys.Contains(propertyName))
			{
				propertyName = propertyName + "_" + foreignKey.Column.Name;
			}

			if (Regex.IsMatch(foreignKey.Name, "^.*_REC_USER$", RegexOptions.IgnoreCase) &&
				relatedTable.Name.Equals("SYS_BENUTZER"))
			{
				propertyName = "Creator";
			}

			if (Regex.IsMatch(foreignKey.Name, "^.*_CHG_USER$", RegexOptions.IgnoreCase) &&
				relatedTable.Name.Equals("SYS_BENUTZER"))
			{
				propertyName = "Modifier";
			}

			propertyNameWithoutNumbering = propertyName;

			if (propertyList.Contains(propertyName))
			{
				propertyName = $"{propertyName}{propertyList.Count(item => item.StartsWith(propertyName))}";
				if (doNotRemember)
				{
					return propertyName;
				}
			}

			propertyList.Add(propertyName);
			return propertyName;
		}

		private void GenerateOnModelCreating(SqlTables tables, StringBuilder source)
		{
			source.AppendLine($"\n		protected override void OnModelCreating(ModelBuilder modelBuilder)");
			source.AppendLine("		{");
			source.AppendLine("			base.OnModelCreating(modelBuilder);");
			source.AppendLine();

			tables.ForEach(table =>
			{
				source.AppendLine($"			this.{table.Name}Mapping(modelBuilder);");
			});

			source.AppendLine();
			source.AppendLine("			RelationshipsMapping(modelBuilder);");

			source.AppendLine("		}");
		}

		private void GenerateRelationshipsMapping(StringBuilder relationShipsMappingDefinitions, SqlTables tables, StringBuilder source)
		{
			source.AppendLine($"\n		private void RelationshipsMapping(ModelBuilder modelBuilder)");
			source.AppendLine("		{");

			source.Append(relationShipsMappingDefinitions);

			source.AppendLine("		}");
		}

		private void GenerateExtensionsMethods(SqlTables tables, StringBuilder source)
		{
			source.AppendLine($"\n	/// For backward compatibility of old scripts. Something like 'var x = Entity.SYS_LOG.Create();' should still work.");
			source.AppendLine("	public static class DbSetExtensions");
			source.AppendLine("	{");

			tables.ForEach(table =>
			{
				source.AppendLine($"		[Obsolete(\"Use 'new {table.Name}()' to create a new entity instead!\")]");
				source.AppendLine($"		public static {table.Name} Create(this DbSet<{table.Name}> tableSet) => new {table.Name}();");
				source.AppendLine();
			});

			source.AppendLine("	}\n");
		}

		private void GenerateMappings(SqlTables tables, StringBuilder source)
		{
			StringBuilder mappingsSource = new StringBuilder();
			tables.ForEach(table =>
			{
				mappingsSource.Append(GenerateTableMapping(table));
			});

			source.Append(mappingsSource);
		}

		/// <summary>
		/// Gets if a datatype needs a specific precision attribute
		/// </summary>
		/// <param name="column">column which could be adjusted</param>
		/// <param name="precision">the specific precision for the given datatype (out)</param>
		/// <returns>true, if the datatype needs a specific precision</returns>
		bool MustHavePrecision(SqlColumn column, out string precision)
		{
			switch (column.DataType.ToUpper())
			{
				case "INT": precision = 10.ToString() + ", " + 0; return true;
				case "TINYINT":
				case "BIT": precision = string.Empty; return false;
				case "BIGINT": precision = 19.ToString() + ", " + 0; return true;
				case "SMALLINT": precision = 6.ToString() + ", " + 0; return true;
				case "DATETIME":
				case "NVARCHAR":
				case "NCHAR":
				case "NTEXT":
				case "CHAR":
				case "TEXT":
				case "VARCHAR":
				case "IMAGE":
				case "UNIQUEIDENTIFIER":
				case "DATE":
				case "VARBINARY":
				case "DATETIME2":
				case "NVARCHAR(MAX)":
				case "SMALLDATETIME": precision = string.Empty; return false;
				case "FLOAT": precision = 53.ToString(); return true;
				case "DECIMAL":
				case "NUMERIC": precision = column.NumericPrecision.ToString() + ", " + column.NumericScale; return true;
				default: throw new NotSupportedException("Datatype '" + column.DataType + "' is not supported, yet.");
			}
		}

		/// <summary>
		/// Gets if a datatype needs a specific max length attribute
		/// </summary>
		/// <param name="column">column which could be adjusted</param>
		/// <param name="maxLength">the specific length for the given datatype (out)</param>
		/// <returns>true, if the datatype needs a specific max length</returns>
		bool MustHaveMaxLength(SqlColumn column, out int maxLength)
		{
			switch (column.DataType.ToUpper())
			{
				case "INT": maxLength = 0; return false;
				case "BIT":
				case "TINYINT":
				case "BIGINT": maxLength = 0; return false;
				case "SMALLINT": maxLength = 0; return false;
				case "DATETIME": maxLength = 0; return false;
				case "NVARCHAR":
				case "NCHAR":
				case "NTEXT": maxLength = column.CharacterMaximumLength; return column.CharacterMaximumLength == -1 ? false : true;
				case "CHAR":
				case "TEXT":
				case "VARCHAR": maxLength = column.CharacterMaximumLength; return column.CharacterMaximumLength == -1 ? false : true;
				case "FLOAT": maxLength = 0; return false;
				case "IMAGE": maxLength = 0; return false;
				case "UNIQUEIDENTIFIER": maxLength = 0; return false;
				case "DATE": maxLength = 0; return false;
				case "VARBINARY": maxLength = 0; return false;
				case "DATETIME2": maxLength = 0; return false;
				case "DECIMAL":
				case "NUMERIC": maxLength = 0; return false;
				case "SMALLDATETIME": maxLength = 0; return false;
				default: throw new NotSupportedException("Datatype '" + column.DataType + "' is not supported, yet.");
			}
		}

		/// <summary>
		/// Gets if a datatype needs a specific length attribute
		/// </summary>
		/// <param name="column">column which could be adjusted</param>
		/// <param name="explicitLengthResult">the specific length for the given datatype (out)</param>
		/// <returns>true, if the datatype needs a length definition</returns>
		bool MustHaveExplicitLength(SqlColumn column, out string explicitLengthResult)
		{
			switch (column.DataType.ToUpper())
			{
				case "INT": explicitLengthResult = string.Empty; return false;
				case "BIT":
				case "TINYINT":
				case "BIGINT": explicitLengthResult = string.Empty; return false;
				case "SMALLINT": explicitLengthResult = string.Empty; return false;
				case "DATETIME": explicitLengthResult = string.Empty; return false;
				case "NVARCHAR":
				case "NCHAR":
				case "NTEXT":
				case "CHAR":
				case "TEXT":
				case "VARCHAR": explicitLengthResult = column.CharacterMaximumLength != -1 ? $"({column.CharacterMaximumLength})" : "(max)"; return true;
				case "FLOAT": explicitLengthResult = string.Empty; return false;
				case "IMAGE": explicitLengthResult = string.Empty; return false;
				case "UNIQUEIDENTIFIER": explicitLengthResult = string.Empty; return false;
				case "DATE": explicitLengthResult = string.Empty; return false;
				case "VARBINARY": explicitLengthResult = string.Empty; return false;
				case "DATETIME2": explicitLengthResult = string.Empty; return false;
				case "DECIMAL":
				case "NUMERIC": explicitLengthResult = string.Empty; return false;
				case "SMALLDATETIME": explicitLengthResult = string.Empty; return false;
				default: throw new NotSupportedException("Datatype '" + column.DataType + "' is not supported, yet.");
			}
		}

		private string GenerateTableMapping(SqlTable table)
		{
			StringBuilder source = new StringBuilder();
			source.AppendLine($"\n		private void {table.Name}Mapping(ModelBuilder modelBuilder)");
			source.AppendLine("		{");
			source.AppendLine($"			modelBuilder.Entity<{table.Name}>().ToTable(@\"{table.Name}\", @\"dbo\");");

			table.Columns.ForEach(column =>
			{
				var isNullable = !column.IsNullable ? ".IsRequired()" : string.Empty;
				var hasDefaultOnAdd = !string.IsNullOrEmpty(column.Default) ? ".ValueGeneratedOnAdd().HasDefaultValueSql(@\"" + column.Default + "\")" : ".ValueGeneratedNever()";

				string precision = string.Empty;
				var specificPrecision = MustHavePrecision(column, out precision) ? ".HasPrecision(" + precision + ")" : string.Empty;

				var hasMaxLength = MustHaveMaxLength(column, out int maxLength) ? $".HasMaxLength({maxLength})" : string.Empty;

				string explicitLengthResult = string.Empty;
				var mustHaveExplicitLength = MustHaveExplicitLength(column, out explicitLengthResult) ? explicitLengthResult : string.Empty;

				var propertyDefinition = $"			modelBuilder.Entity<{table.Name}>().Property(x => x.{(char.IsNumber(column.Name.First()) ? "Field_" : string.Empty)}{column.Name.Replace("-", "_").Replace(" ", "_")}).HasColumnName(@\"{column.Name}\").HasColumnType(@\"{column.DataType}{mustHaveExplicitLength}\"){isNullable}{hasDefaultOnAdd}{specificPrecision}{hasMaxLength};";
				source.AppendLine(propertyDefinition);
			});


			if (table.PrimaryKeys.Count == 1)
			{
				source.AppendLine($"			modelBuilder.Entity<{table.Name}>().HasKey(x => x.{table.PrimaryKeys.FirstOrDefault().Name});");
			}
			else
			{
				source.AppendLine($"			modelBuilder.Entity<{table.Name}>().HasKey(x => new {{ {string.Join(", ", table.PrimaryKeys.Select(item => "x." + item.Name))} }});");
			}

			source.AppendLine("		}");

			return source.ToString();
		}

		private string GenerateCustomizeTableMapping(SqlTable table)
		{
			// obsolete legacy stuff which was intended to ever be a quick fix for upgrades. It ultimately
			// is not used anymore and probably doesn't fit more into todays EF Core feature regarding modelling.
			var result = $"\npartial void Customize{table.Name}Mapping(ModelBuilder modelBuilder);\n";

			return result;
		}

		private void ConvertSqlDataType(string sqlDataType, out string resultDataType, out bool isNullable)
		{
			resultDataType = "n/a";
			isNullable = true;

			switch (sqlDataType)
			{
				case ("uniqueidentifier"): resultDataType = "System.Guid"; break;
				case ("nvarchar"):
				case ("nchar"):
				case ("ntext"): resultDataType = "string"; isNullable = false; break;
				case ("int"): resultDataType = "int"; break;
				case ("bigint"): resultDataType = "Int64"; break;
				case ("smallint"): resultDataType = "Int16"; break;
				case ("tinyint"): resultDataType = "Byte"; break;
				case ("datetime"):
				case ("datetime2"):
				case ("date"):
				case ("smalldatetime"): resultDataType = "System.DateTime"; break;
				case ("datetimeoffset"): resultDataType = "DateTimeOffset"; break;
				case ("time"): resultDataType = "TimeSpan"; break;
				case ("image"):
				case ("binary"):
				case ("varbinary"): // DT_SynchronizedData.Data has type varbinary
				case ("timestamp"):
				case ("rowversion"): resultDataType = "byte[]"; isNullable = false; break;
				case ("float"): resultDataType = "double"; break;
				case ("varchar"):
				case ("text"): resultDataType = "string"; isNullable = false; break; // CRM.LG_BUILDER_CONTEXT_PCK.PTYPE_DESCRIPTION is declared with type text - this is not allowed to be null in your EF entity
				case ("char"): resultDataType = "char"; break;
				case ("real"): resultDataType = "Single"; break;
				case ("bit"): resultDataType = "Boolean"; break;
				case ("money"): // Until online we have STAMM_USAGERULE.RULEPERSONIMPORTANCE4 of type money.
				case ("decimal"):
				case ("numeric"):
				case ("smallmoney"): resultDataType = "decimal"; break;
				case ("xml"): resultDataType = "XML"; break;
				default: throw new NotSupportedException();
			}
		}
	}
}
