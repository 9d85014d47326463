using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
// using ZENSANIA.DataTransfer.QueryInfo;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.DataQueries;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitionValues;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.ElementClasses {

	#region SqlElementClassesRepository
	
	public partial class SqlElementClassesRepository : IElementClassesRepository
	{
		object rec_chg_user;
		int CommandTimeout;

		private Hashtable h_tableKonfDictionary;
		private Dictionary<Guid?, Core.AttributeDefinitions.AttributeDefinitions> h_tableAttrDef;

		private ICoreStartupInfo _CoreStartupInfo;

		private static string dbTableName = DataHelper.GetTableName(typeof(ElementClassItem));
   
		private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ElementClassItem), DataHelper.KeyPropertiesCache(typeof(ElementClassItem)).Single().Name);
		private static string dbFieldNameParent = DataHelper.GetFieldName(typeof(ElementClassItem), "ParentInternalClassificationID");
		private static string dbFieldNamePosi = DataHelper.GetFieldName(typeof(ElementClassItem), "SequentialNumber");

		#region Load-method
		/// <summary>
		/// Builds the whole class tree in one pass. The two fields h_tableKonfDictionary and
		/// h_tableAttrDef exist only for the duration of this call; DoForAll reads them while the
		/// tree is being created.
		/// </summary>
		public Core.ElementClasses.ElementClasses LoadElementClasses(bool extendedLoading = false)
		{         
			Database db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;

			// Attribute definitions are loaded only for extended loading. They are grouped by
			// class key so that DoForAll can look them up per class.
			if (extendedLoading)
			{
				var attributeDefinitionsRepository = new SqlAttributeDefinitionsRepository(_CoreStartupInfo);
				h_tableAttrDef = attributeDefinitionsRepository.LoadAllAttributeDefinitions(true).GroupBy(a => a.InternalClassificationID)
					.ToDictionary(g => g.Key, g => new Core.AttributeDefinitions.AttributeDefinitions(g));
			}

			// Collects dictionary entries per class key. The key is the boxed Guid from the
			// reader, and DoForAll looks it up with the Guid of the class. The Hashtable matches
			// these through Guid equality.
			h_tableKonfDictionary = new Hashtable();

			using (var commandWrapperKonfDictionary = db.GetSqlStringCommand("Select * from dbo.STAMM_CLASSDICTIONARY"))
			{
				using (var reader = db.ExecuteReader(commandWrapperKonfDictionary))
				{
					using (var nullReader = new NullableDataReader(reader))
					{  
						while (nullReader.Read())
						{							
							var elemenDictionaryEntries = h_tableKonfDictionary[nullReader["STAMM_CLASSIFICATION_ID"]] as List<ElementClassDictionaryEntry>;
							if (elemenDictionaryEntries == null)
							{
								elemenDictionaryEntries = new List<ElementClassDictionaryEntry>();
								h_tableKonfDictionary.Add(nullReader["STAMM_CLASSIFICATION_ID"], elemenDictionaryEntries);								
							}
							var item = new ElementClassDictionaryEntry();
							ElementClassDictionaryEntryHelper.FullMap(item, nullReader);
							item.AcceptChanges();
							elemenDictionaryEntries.Add(item);
						}
					}
				}
			}

			// Rows are ordered by parent, then by sequence number, so that siblings are read in
			// POSI order. sortList is never empty, so the Order By clause is always appended.
			string sortList = string.Format("{0}, {1}", dbFieldNameParent, dbFieldNamePosi);
			string orderby = string.IsNullOrEmpty(sortList) ? string.Empty : string.Format(" Order By {0}", sortList);

			DataSet tablew;
			using (var commandWrapper = db.GetSqlStringCommand("Select * from dbo." + dbTableName + orderby))
			{
				tablew = db.ExecuteDataSet(commandWrapper);
			}

			DataTable tableToUse = tablew.Tables[0];

			Core.ElementClasses.ElementClasses retval = new Core.ElementClasses.ElementClasses();

			retval.BeginInit();
			var treeItemCreator = new TreeStructureCreator("STAMM_CLASSIFICATION_ID", "PAREN");
			treeItemCreator.CreateAllTreeStructureItems(retval, tableToUse, (x, y) => DoForAll(x, y));
			retval.EndInit();
			
			tableToUse.Dispose();
			tablew.Dispose();
			// Both lookups are released after building, so that a later call without extended
			// loading does not reuse stale attribute definitions.
			h_tableKonfDictionary = null;
			h_tableAttrDef = null;
			return retval;
		}

		#endregion

		#region Save-method

		/// <summary>
		/// Saves the classes and the attribute definitions atomically. An early return before
		/// Complete disposes the scope uncommitted, so neither part is kept.
		/// </summary>
		public CoreErrorInfo Save(Core.ElementClasses.ElementClasses classItems, IList<AttributeDefinitionItem> attrItems)
		{
			CoreErrorInfo errorInfo = null;
			var attributeDefinitionsRepository = DataRepository.Repository<IAttributeDefinitionsRepository>(_CoreStartupInfo);

			try
			{
				using (var tw = TransactionUtils.CreateTransactionScopeWrapper())
				{
					// 1. save element classes
					errorInfo = this.Save(classItems);

					if (errorInfo != null)
						return errorInfo;

					// 2. save attribute definitions
					errorInfo = attributeDefinitionsRepository.Save(attrItems);

					if (errorInfo != null)
						return errorInfo;

					tw.Complete();
				}
			}
			catch (Exception ex)
			{
				errorInfo = new CoreErrorInfo(ex);
			}
			return errorInfo;
		}
   
		
		#endregion
		
		public IList<AttrDefWhereLocalAttributeExists> GetAttrDefWhereLocalAttributeExists(Guid internalClassificationID, string language = null)
		{
			// With no language given, the login language is used; the same rule applies in
			// GetElementClassesInUse.
			if (string.IsNullOrEmpty(language)) language = _CoreStartupInfo.LoginLanguage;
			Database db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
			var retval = new List<AttrDefWhereLocalAttributeExists>();

			// The CTE walks the given class and all its descendants. level orders the result from
			// the top down, and then by POSI among classes on the same level. Only definitions
			// referenced in KONFIG_DATALOCAL are returned.
			string commandQuery =
@"WITH classtree  AS
  (SELECT p.STAMM_CLASSIFICATION_ID, p.PAREN,p.POSI,1 as level
  FROM [STAMM_CLASSIFICATION] p
    WHERE p.STAMM_CLASSIFICATION_ID = @STAMM_CLASSIFICATION_ID
  UNION all
  SELECT a.STAMM_CLASSIFICATION_ID, a.PAREN,a.POSI, level+1
  FROM [STAMM_CLASSIFICATION] a 
    INNER JOIN classtree t ON t.STAMM_CLASSIFICATION_ID= a.PAREN
    )
  SELECT m.STAMM_ATTRDEF_ID AS LocalAttributeID, cd.OBJTEXT AS DescriptionElementClass, ad.OBJTEXT AS DescriptionAttributeDefinition FROM classtree t
  LEFT OUTER JOIN  STAMM_CLASSDICTIONARY cd ON cd.STAMM_CLASSIFICATION_ID=t.STAMM_CLASSIFICATION_ID AND cd.SPRACHE=@SPRACHE
  INNER JOIN STAMM_ATTRDEF m ON m.STAMM_CLASSIFICATION_ID=t.STAMM_CLASSIFICATION_ID
  LEFT OUTER JOIN STAMM_ATTRDEFDICTIONARY ad ON ad.STAMM_ATTRDEF_ID=m.STAMM_ATTRDEF_ID AND ad.SPRACHE=@SPRACHE
  WHERE m.STAMM_ATTRDEF_ID in (select STAMM_ATTRDEF_ID from KONFIG_DATALOCAL) order by t.level,t.POSI";

			using (var commandWrapper = db.GetSqlStringCommand(commandQuery))
			{
				commandWrapper.CommandTimeout = this.CommandTimeout;

				db.AddInParameter(commandWrapper, "@STAMM_CLASSIFICATION_ID", DbType.Guid, internalClassificationID);
				db.AddInParameter(commandWrapper, "@SPRACHE", DbType.String, language);

				using (var reader = db.ExecuteReader(commandWrapper))
				{
					using (var nullReader = new NullableDataReader(reader))
					{
						while (nullReader.Read())
						{
							var x = new AttrDefWhereLocalAttributeExists();
							ElementClassItemHelper.FullMap(x, nullReader);
							retval.Add(x);
						}
					}
				}
			}
			return retval;
		}

		#region DeleteByPrimaryKey

		public CoreErrorInfo DeleteByPrimaryKey(Guid primaryKeyValue, DeleteByPrimaryKeySettings settings)
		{
			bool doubleOperation = settings.EnabledMoveElement;
			bool moveADF = settings.EnabledMoveADF;

			// Elements of the deleted class are moved to @MoveToForElement before the delete.
			// Otherwise they would still point at a class that no longer exists.
			string operationSet = doubleOperation ? @"UPDATE STAMM_BASE set STAMM_CLASSIFICATION_ID = @MoveToForElement WHERE STAMM_CLASSIFICATION_ID = @STAMM_CLASSIFICATION_ID;" : "";
			// Moved attribute definitions keep their relative order and are placed after those
			// already on the target. Each LFD is raised by the count of the target's definitions.
			// Example: the target has 3 definitions and the moved LFDs are 1 and 2, so they become
			// 4 and 5.
			string operationMoveADF = moveADF ? @"UPDATE s set s.STAMM_CLASSIFICATION_ID = @MoveToForADF, s.LFD=s.LFD+n.MaxLFD from STAMM_ATTRDEF s, (select count(LFD) as MaxLFD from STAMM_ATTRDEF WHERE STAMM_CLASSIFICATION_ID= @MoveToForADF) n WHERE STAMM_CLASSIFICATION_ID = @STAMM_CLASSIFICATION_ID;" : "";

			// The recursive CTE collects the class and every descendant through PAREN, then
			// deletes them all in one statement. The moves run first in the same batch, so only
			// rows of the given class itself are moved; rows under its descendants are not moved.
			string operationDelete = @"
BEGIN
  " + operationSet + @"
  " + operationMoveADF + @"

  WITH x(STAMM_CLASSIFICATION_ID) AS (
    SELECT @STAMM_CLASSIFICATION_ID
    UNION ALL
    SELECT STAMM_CLASSIFICATION.STAMM_CLASSIFICATION_ID
      FROM STAMM_CLASSIFICATION
      JOIN x ON PAREN = x.STAMM_CLASSIFICATION_ID
  )
DELETE STAMM_CLASSIFICATION
  FROM x
  JOIN STAMM_CLASSIFICATION ON STAMM_CLASSIFICATION.STAMM_CLASSIFICATION_ID = x.STAMM_CLASSIFICATION_ID
END
";
			CoreErrorInfo retval = null;
			try
			{
				using (var tm = DataRepository.Provider.CreateTransaction())
				{
					tm.BeginTransaction();

					using (var commandWrapper = tm.Database.GetSqlStringCommand(operationDelete))
					{
						commandWrapper.CommandTimeout = this.CommandTimeout;

						tm.Database.AddInParameter(commandWrapper, "@STAMM_CLASSIFICATION_ID", DbType.Guid, primaryKeyValue);

						// Move parameters are added only when their statement is part of the
						// batch. The SQL text and the parameter list must be switched by the same
						// flags.
						if (settings.EnabledMoveElement)
							tm.Database.AddInParameter(commandWrapper, "@MoveToForElement", DbType.Guid, settings.MoveToForElement);

						if (moveADF)
							tm.Database.AddInParameter(commandWrapper, "@MoveToForADF", DbType.Guid, settings.MoveToForADF);

						try
						{
							// Modified attribute definitions are saved before the delete batch,
							// inside the same transaction, so they are rolled back together with
							// it.
							if (moveADF && settings.ModifiedADFItems != null)
							{
								var attributeRepository = new SqlAttributeDefinitionsRepository(_CoreStartupInfo);
								attributeRepository.Save(tm, settings.ModifiedADFItems);
							}

							Utility.ExecuteNonQuery(tm, commandWrapper);
							// ModifiedItems are saved after the delete, in the same transaction.
							// They can therefore reflect the final state, for example changed
							// positions of the remaining siblings.
							DataHelper.Save(tm, settings.ModifiedItems, null, null, null, _CoreStartupInfo);
							tm.Commit();
						}
						catch (Exception)
						{
							tm.Rollback();
							throw;
						}
					}
				}
			}
			catch (Exception ex)
			{
				retval = new CoreErrorInfo(ex);
			}
			return retval;
		}

		#endregion

		/// <summary>
		/// The new item gets a fresh key, an empty dictionary and the control fields. It is not
		/// persisted here.
		/// </summary>
		public ElementClassItem NewElementClassItem()
		{
			var item = new ElementClassItem();
			item.InternalClassificationID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
			item.Dictionary = new ElementClassDictionary();
			_CoreStartupInfo.AssignRecControlFields(item);
			return item;
		}

		public IList<ElementClassItemInUse> GetElementClassesInUse(Guid internalClassificationID, string language = null)
		{
			if (string.IsNullOrEmpty(language)) language = _CoreStartupInfo.LoginLanguage;
			Database db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
			var retval = new List<ElementClassItemInUse>();

			// Lists the class and the descendants that are still referenced by elements, local
			// attributes or attribute values. The description falls back to the base language from
			// SYS_SETTINGS when there is no text in @SPRACHE.
			string commandQuery = @"
BEGIN
  DECLARE @Id uniqueidentifier;

  SET @Id = @STAMM_CLASSIFICATION_ID;

  WITH x(STAMM_CLASSIFICATION_ID, InUseByElements, InUseByLocalAttributes, InUseByAttributeDefinitionValue) AS (
    SELECT @Id,   case when exists(select b.* from STAMM_BASE b where b.STAMM_CLASSIFICATION_ID = @Id) then 1 else 0 end as InUseByElements,
                case when exists(select k.STAMM_ATTRDEF_ID from KONFIG_DATALOCAL k,STAMM_ATTRDEF a where k.STAMM_ATTRDEF_ID=a.STAMM_ATTRDEF_ID and a.STAMM_CLASSIFICATION_ID=@Id) then 1 else 0 end as InUseByLocalAttributes,
                case when exists(select v.STAMM_ATTRDEF_ID from STAMM_ATTRVAL v,STAMM_ATTRDEF a where v.STAMM_ATTRDEF_ID=a.STAMM_ATTRDEF_ID and a.STAMM_CLASSIFICATION_ID=@Id) then 1 else 0 end as InUseByAttributeDefinitionValue
    UNION ALL
    SELECT STAMM_CLASSIFICATION.STAMM_CLASSIFICATION_ID,case when exists(select b.* from STAMM_BASE b where b.STAMM_CLASSIFICATION_ID = STAMM_CLASSIFICATION.STAMM_CLASSIFICATION_ID) then 1 else 0 end as InUseByElements,
                case when exists(select k.STAMM_ATTRDEF_ID from KONFIG_DATALOCAL k,STAMM_ATTRDEF a where k.STAMM_ATTRDEF_ID=a.STAMM_ATTRDEF_ID and a.STAMM_CLASSIFICATION_ID=STAMM_CLASSIFICATION.STAMM_CLASSIFICATION_ID) then 1 else 0 end as InUseByLocalAttributes,
                case when exists(select v.STAMM_ATTRDEF_ID from STAMM_ATTRVAL v,STAMM_ATTRDEF a where v.STAMM_ATTRDEF_ID=a.STAMM_ATTRDEF_ID and a.STAMM_CLASSIFICATION_ID=STAMM_CLASSIFICATION.STAMM_CLASSIFICATION_ID) then 1 else 0 end as InUseByAttributeDefinitionValue
      FROM STAMM_CLASSIFICATION
      JOIN x ON PAREN = x.STAMM_CLASSIFICATION_ID
)
SELECT  x.STAMM_CLASSIFICATION_ID as InternalClassificationID, isNULL(d.OBJTEXT, d1.OBJTEXT) as DescriptionElementClass, 
   CAST(x.InUseByElements AS BIT) as IsUsedByElements, CAST(x.InUseByLocalAttributes AS BIT) as IsUsedByLocalAttributes, CAST(x.InUseByAttributeDefinitionValue AS BIT) as IsUsedByAttributeDefinitionValue
              FROM x   left outer join STAMM_CLASSDICTIONARY d ON d.STAMM_CLASSIFICATION_ID=x.STAMM_CLASSIFICATION_ID AND d.SPRACHE=@SPRACHE 
                left outer join STAMM_CLASSDICTIONARY d1 ON d1.STAMM_CLASSIFICATION_ID=x.STAMM_CLASSIFICATION_ID AND d1.SPRACHE in (SELECT VALUE FROM SYS_SETTINGS WHERE PARAMETER='BASISSPRACHE')
              WHERE x.InUseByElements>0 or x.InUseByLocalAttributes>0 or x.InUseByAttributeDefinitionValue>0
END";
			using (var commandWrapper = db.GetSqlStringCommand(commandQuery))
			{
				commandWrapper.CommandTimeout = this.CommandTimeout;

				db.AddInParameter(commandWrapper, "@STAMM_CLASSIFICATION_ID", DbType.Guid, internalClassificationID);
				db.AddInParameter(commandWrapper, "@SPRACHE", DbType.String, language);

				using (var reader = db.ExecuteReader(commandWrapper))
				{
					var mapper = ElementClassItemHelper.GetElementAttributeValueFullMap();
					using (var nullReader = new NullableDataReader(reader))
					{
						while (nullReader.Read())
						{
							var x = mapper.MapRow(reader);
							retval.Add(x);
						}
					}
				}
			}

			return retval;
		}

		public ElementClassItemResponse Copy(Guid copyFromClassificationID, string description, string language)
		{
			var retVal = new ElementClassItemResponse();
			try
			{
				#region Sql-Statement
				// Copies one class as a new sibling directly behind the subtree of its parent,
				// with all its attribute definitions, range values and their texts. The three
				// trailing SELECTs must stay in this order, because the reader below consumes the
				// result sets by position.
				string copyOperation =
@"BEGIN
DECLARE @oldRangeID uniqueidentifier, @newRangeID uniqueidentifier
DECLARE @POSI int, @newAttrID uniqueidentifier, @oldAttrID uniqueidentifier

IF OBJECT_ID('tempdb..#GUID_SEQ') IS NOT NULL DROP TABLE #GUID_SEQ  
CREATE TABLE #GUID_SEQ([id] [uniqueidentifier] DEFAULT (newsequentialid()),[old_id] [uniqueidentifier],[lfd] int);

WITH classtree  AS
  (SELECT p.STAMM_CLASSIFICATION_ID, p.PAREN,p.POSI
  FROM [STAMM_CLASSIFICATION] p
    WHERE p.STAMM_CLASSIFICATION_ID in (SELECT PAREN FROM STAMM_CLASSIFICATION WHERE STAMM_CLASSIFICATION_ID= @oldClassID)
  UNION all
  SELECT a.STAMM_CLASSIFICATION_ID, a.PAREN,a.POSI
  FROM [STAMM_CLASSIFICATION] a
    INNER JOIN classtree t ON t.STAMM_CLASSIFICATION_ID= a.PAREN
    )

SELECT @POSI=max(m.posi) from classtree m

UPDATE STAMM_CLASSIFICATION SET POSI= POSI+1,CHG_DATE=GETUTCDATE(),CHG_USER=@LOGUSER WHERE POSI>@POSI

INSERT INTO STAMM_CLASSIFICATION (STAMM_CLASSIFICATION_ID,PAREN,BUSIFIELD,POSI,REC_USER,CHG_USER)
      SELECT @newClassID,PAREN,BUSIFIELD, isNULL(@POSI+1, 1) ,@LOGUSER,@LOGUSER FROM STAMM_CLASSIFICATION WHERE STAMM_CLASSIFICATION_ID =@oldClassID
 INSERT INTO STAMM_CLASSDICTIONARY (STAMM_CLASSIFICATION_ID,SPRACHE,OBJTEXT,REC_USER,CHG_USER)
    VALUES( @newClassID,@SPRACHE,@newDescription,@LOGUSER,@LOGUSER)
 

 DECLARE attr CURSOR FOR SELECT  STAMM_ATTRDEF_ID  FROM STAMM_ATTRDEF WHERE STAMM_CLASSIFICATION_ID=@oldClassID
OPEN attr
FETCH NEXT FROM attr INTO @oldAttrID
WHILE @@FETCH_STATUS=0
BEGIN
      INSERT INTO #GUID_SEQ(old_id) values(@oldAttrID)
      SELECT @newAttrID=ID from #GUID_SEQ WHERE old_id=@oldAttrID

      INSERT INTO STAMM_ATTRDEF (STAMM_ATTRDEF_ID,STAMM_CLASSIFICATION_ID,NAME,LFD,SYSEINH,DATTYP,RANGEVON,RANGEBIS,FORMAT,AUSGLEV,VIEWONLY,REC_USER,CHG_USER)
            SELECT @newAttrID,@newClassID,NAME,LFD,SYSEINH,DATTYP,RANGEVON,RANGEBIS,FORMAT,AUSGLEV,VIEWONLY,@LOGUSER,@LOGUSER
            FROM STAMM_ATTRDEF WHERE STAMM_ATTRDEF_ID=@oldAttrID

      INSERT INTO STAMM_ATTRDEFDICTIONARY (STAMM_ATTRDEF_ID,SPRACHE,OBJTEXT,REC_USER,CHG_USER)
            SELECT @newAttrID,SPRACHE,OBJTEXT,@LOGUSER,@LOGUSER FROM STAMM_ATTRDEFDICTIONARY WHERE STAMM_ATTRDEF_ID=@oldAttrID

      DELETE FROM #GUID_SEQ
      INSERT INTO #GUID_SEQ(old_id, lfd) SELECT STAMM_ATTRRANGEVAL_ID, LFD FROM STAMM_ATTRRANGEVAL WHERE STAMM_ATTRDEF_ID=@oldAttrID

      DECLARE rang CURSOR FOR SELECT id,old_id from #GUID_SEQ order by LFD
      OPEN rang
      FETCH NEXT FROM rang INTO @newRangeID, @oldRangeID
      WHILE @@FETCH_STATUS=0
      BEGIN

            INSERT INTO dbo.STAMM_ATTRRANGEVAL (STAMM_ATTRRANGEVAL_ID,STAMM_ATTRDEF_ID,LFD,MWERT,REC_USER,CHG_USER)
            SELECT @newRangeID, @newAttrID,LFD,MWERT,@LOGUSER,@LOGUSER FROM STAMM_ATTRRANGEVAL WHERE STAMM_ATTRRANGEVAL_ID=@oldRangeID

            INSERT INTO dbo.STAMM_ATTRRANGEVALDICTIONARY (STAMM_ATTRRANGEVAL_ID,SPRACHE,OBJTEXT,REC_USER,CHG_USER)
            SELECT @newRangeID, SPRACHE,OBJTEXT,@LOGUSER,@LOGUSER FROM STAMM_ATTRRANGEVALDICTIONARY WHERE STAMM_ATTRRANGEVAL_ID=@oldRangeID       

            FETCH NEXT FROM rang INTO @newRangeID, @oldRangeID
      END
      CLOSE rang
      DEALLOCATE rang
      FETCH NEXT FROM attr INTO @oldAttrID
END
 CLOSE attr

DEALLOCATE attr   

-- returns  Dictionary for new ElementClassItem
  SELECT * FROM STAMM_CLASSDICTIONARY WHERE STAMM_CLASSIFICATION_ID = @newClassID
-- and new ElementClassItem
  SELECT * FROM STAMM_CLASSIFICATION WHERE STAMM_CLASSIFICATION_ID = @newClassID
-- returns all items with changed POSI
  SELECT * FROM STAMM_CLASSIFICATION  WHERE POSI>@POSI+1
END";
				#endregion

				var db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;

				using (var tm = DataRepository.Provider.CreateTransaction())
				{
					tm.BeginTransaction();
					var commandWrapper = tm.Database.GetSqlStringCommand(copyOperation);
					commandWrapper.CommandTimeout = this.CommandTimeout;

					// The new key is made up front so that the script and the returned item agree
					// on it. The script inserts the class row with this exact value.
					Guid newClassID = tm.GetNewGuid();
					var items = new List<ElementClassItem>();

					// This item stays unmapped if the second result set has no rows, for example
					// when copyFromClassificationID matches no class.
					var newElementClassItem = new ElementClassItem();

					try
					{
 						// All five parameters are needed by the script on every call. @LOGUSER is
 						// DBNull when no login user was known at construction.
 						tm.Database.AddInParameter(commandWrapper, "@newClassID", DbType.Guid, newClassID);
						tm.Database.AddInParameter(commandWrapper, "@oldClassID", DbType.Guid, copyFromClassificationID);
						tm.Database.AddInParameter(commandWrapper, "@newDescription", DbType.String, description);
						tm.Database.AddInParameter(commandWrapper, "@LOGUSER", DbType.Guid, this.rec_chg_user);
						tm.Database.AddInParameter(commandWrapper, "@SPRACHE", DbType.String, language);

						using (var reader = Utility.ExecuteReader(tm, commandWrapper))
						{
							using (var nullReader = new NullableDataReader(reader))
							{
								// 1. result Dictionary for element class
								var newElementClassDictionary = new ElementClassDictionary();
								var newItemDictionary = new ElementClassDictionaryEntry();
								
								// First result set: the dictionary rows of the new class. The
								// script inserts only the one row for @SPRACHE.
								while (nullReader.Read())
								{
									ElementClassDictionaryEntryHelper.FullMap(newItemDictionary, nullReader);
									newItemDictionary.AcceptChanges();
									newElementClassDictionary.Add(newItemDictionary);
								}

								// 2. result create new element class item
								if (nullReader.NextResult())
								{
									while (nullReader.Read())
									{
										ElementClassItemHelper.FullMap(newElementClassItem, nullReader);
										newElementClassItem.Dictionary = newElementClassDictionary;
										newElementClassItem.AcceptChanges();
									}
								}

								// 3. result corrected POSI
								if (nullReader.NextResult())
								{    
									while (nullReader.Read())
									{									
										var item = new ElementClassItem();
										ElementClassItemHelper.FullMap(item, nullReader);
										item.AcceptChanges();
										items.Add(item);
									}
								}
							}
						}

						// The commit comes only after all three result sets are read. A failure
						// while mapping therefore rolls back the whole copy.
						tm.Commit();

						// The new class always comes first in the returned list, followed by the
						// shifted classes.
						var retvale = new List<ElementClassItem>();

						retvale.Add(newElementClassItem);
						retvale.AddRange(items);

						retVal.ObjectData = retvale;
					}
					catch (Exception)
					{
						tm.Rollback();
						throw;
					}
					finally
					{
						commandWrapper.Dispose();
						commandWrapper = null;
					}
				}
			}
			catch (Exception ex)
			{
				retVal.ErrorInfo = new CoreErrorInfo(ex);
			}
			return retVal;
		}

		/// <summary>
		/// Called for each row while the tree is built. It attaches the dictionary entries,
		/// including their back-reference, and, during extended loading only, the attribute
		/// definitions.
		/// </summary>
		private void DoForAll(ElementClassItem classItem, DataRow dataRow)
		{
			ElementClassItemHelper.FullMap(classItem, dataRow);
			classItem.Dictionary = new ElementClassDictionary();

			var list = h_tableKonfDictionary[classItem.InternalClassificationID] as List<ElementClassDictionaryEntry>;
			if (list != null)
			{
				foreach (var item in list)
				{
					classItem.Dictionary.Add(item);
					item.ElementClassItem = classItem;
				}
			}

			// A null h_tableAttrDef means extended loading is off, and then AttributeDefinitions
			// is left untouched. Otherwise a class without definitions gets an empty collection
			// rather than null.
			if (h_tableAttrDef != null)
			{
				Core.AttributeDefinitions.AttributeDefinitions adf;
				if (h_tableAttrDef.TryGetValue(classItem.InternalClassificationID, out adf))
				{
					classItem.AttributeDefinitions = adf;
					return;
				}

				classItem.AttributeDefinitions = new Core.AttributeDefinitions.AttributeDefinitions();
			}
        }

		/// <summary>
		/// Saves each item together with its dictionary entries through the per-item callback.
		/// </summary>
		public CoreErrorInfo Save(IEnumerable<ElementClassItem> items)
		{
			CoreErrorInfo errorInfo = null;

			try
			{
				DataHelper.Save(items, null, (tm, p) => DataHelper.Save(tm, p.Dictionary, null, null, null, _CoreStartupInfo), null, _CoreStartupInfo);
			}
			catch (Exception ex)
			{
				errorInfo = new CoreErrorInfo(ex);
			}
			return errorInfo;
		}

		#region Constructors

		public SqlElementClassesRepository()
		{
			OnCreated();
		}

		private void OnCreated()
		{
			// With the parameterless constructor _CoreStartupInfo is still null here, so
			// rec_chg_user becomes DBNull. The same happens when no login user ID is set.
			CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
			rec_chg_user = _CoreStartupInfo?.LoginUserID;
			rec_chg_user = rec_chg_user ?? DBNull.Value;
		}

		public SqlElementClassesRepository(ICoreStartupInfo coreStartupInfo)
		{
			this._CoreStartupInfo = coreStartupInfo;
			OnCreated();
		}

		#endregion
	} // end of class

	#endregion SqlElementClassesRepository

	#region SqlElementClassesRepository queries and persistence
	
	/// <summary>
	/// SQL implementation of the <see cref="IElementClassesRepository"/> interface providing persistence for element classes. 
	/// </summary>
	
	public partial class SqlElementClassesRepository
	{	
		#region Methods

		

		#region Load By Primary Key Methods
		
		/// <summary>
		///	Returns the current <see cref="ILeegooBuilderProvider"/> for the inheriting class to use as needed.
		/// </summary>
		public virtual ILeegooBuilderProvider CurrentProvider
		{
			get
			{
				return DataRepository.Provider;
			}
		}
		
		/// <summary>
		///		Returns an <see cref="ElementClassItem"/> object using the supplied Key.
		/// </summary>
		/// <param name="primaryKeyValue">
		///		The primary key to retrieve the data with.
		///	</param>
		/// <returns>
		///		Returns an <see cref="ElementClassItem"/> object.
		///	</returns>
		/// <exception cref="System.Exception">
		///		When the query has failed.
		///	</exception>
		public ElementClassItem LoadByPrimaryKey(Guid primaryKeyValue )
		{
			// SingleOrDefault returns null when no row matches the key.
			return SelectElementClasses(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[]{ primaryKeyValue }, default(Action<ElementClassItem>)).SingleOrDefault();	
		}
		
		/// <summary>
		///	Gets a collection of ElementClassItem objects using the specified where clause and order by clause.
		/// </summary>
		/// <param name="doForAll">The delegate method instance is used to invoke a method for every loaded entity from the database.</param>
		/// <returns>A <see cref="TrackableCollection`1"/>item.</returns>
		public TrackableCollection<ElementClassItem> SelectElementClasses(string where, string orderby, Action<ElementClassItem> doForAll)
		{
			return SelectElementClasses(where, orderby, null, null, doForAll);
		}
		


		/// <summary>
		/// 	Returns an <see cref="ElementClassItem"/> object using the supplied Key.
		/// </summary>
		/// <param name="primaryKeyValue">
		///		The primary key to retrieve the data with.
		///	</param>
		/// <param name="isQueryControlFields">Indicates whether to use a different strategy for extracting the columns. If true, it expects the control fields (REC_CHG_USER etc) to be present in the resultset.</param>
		/// <returns>
		///		Returns an <see cref="ElementClassItem"/> object.
		///	</returns>
		public ElementClassItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
		{
			return SelectElementClasses(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[]{ primaryKeyValue }, default(Action<ElementClassItem>), isQueryControlFields).SingleOrDefault();	
		}
		
		/// <summary>
		///	Gets a collection of ElementClassItem objects using the specified where clause and order by clause.
		/// </summary>
		/// <param name="doForAll">The delegate method instance is used to invoke a method for every loaded entity from the database.</param>
		/// <param name="isQueryControlFields">Indicates whether to use a different strategy for extracting the columns. If true, it expects the control fields (REC_CHG_USER etc) to be present in the resultset.</param>
		/// <returns>A <see cref="TrackableCollection`1"/>item.</returns>
		public TrackableCollection<ElementClassItem> SelectElementClasses(string where, string orderby, Action<ElementClassItem> doForAll, bool isQueryControlFields)
		{
			return SelectElementClasses(where, orderby, null, null, doForAll, isQueryControlFields);
		}

		/// <summary>
		/// Gets a collection of ElementClassItem objects from a supplied FilterQueryBuilder.
		/// </summary>
		/// <param name="fqb">The FilterQueryBuilder, containing the criteria.</param>
		/// <param name="doForAll">The delegate method instance is used to invoke a method for every loaded entity from the database.</param>
		/// <param name="isQueryControlFields">Indicates whether to use a different strategy for extracting the columns. If true, it expects the control fields (REC_CHG_USER etc) to be present in the resultset.</param>
		public TrackableCollection<ElementClassItem> SelectElementClasses(Persistence.Data.FilterQueryBuilder fqb, Action<ElementClassItem> doForAll, bool isQueryControlFields)
		{
			// Unlimited maps to -1, which the core query treats as "no Top clause".
			var count = fqb.MaxRowNumberUnlimited ? -1 : (long)fqb.MaxRowNumber;
			return SelectElementClasses(count, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, isQueryControlFields);
		}

		/// <summary>
		/// Gets a collection of ElementClassItem objects using the specified where clause, order by clause, and parameter mappings.
		/// </summary>
		/// <param name="where">Where clause.</param>
		/// <param name="orderby">Order by clause.</param>
		/// <param name="parameterMapper">Parameter mappers</param>
		/// <param name="parameterValues">Parameter values</param>
		/// <param name="doForAll">The delegate method instance is used to invoke a method for every loaded entity from the database.</param>
		/// <param name="isQueryControlFields">Indicates whether to use a different strategy for extracting the columns. If true, it expects the control fields (REC_CHG_USER etc) to be present in the resultset.</param>
		public TrackableCollection<ElementClassItem> SelectElementClasses(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ElementClassItem> doForAll, bool isQueryControlFields)
		{
			return SelectElementClasses(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}
		
		/// <summary>
		/// Gets a collection of ElementClassItem objects from a supplied FilterQueryBuilder.
		/// </summary>
		/// <param name="fqb">The FilterQueryBuilder, containing the criteria.</param>
		/// <param name="doForAll">The delegate method instance is used to invoke a method for every loaded entity from the database.</param>
		public TrackableCollection<ElementClassItem> SelectElementClasses(Persistence.Data.FilterQueryBuilder fqb, Action<ElementClassItem> doForAll)
		{
			var count = fqb.MaxRowNumberUnlimited ? -1 : (long)fqb.MaxRowNumber;
			return SelectElementClasses(count, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll);
		}
		
		/// <summary>
		/// Gets a collection of ElementClassItem objects using the specified where clause, order by clause, and parameter mappings.
		/// </summary>
		/// <param name="where">Where clause.</param>
		/// <param name="orderby">Order by clause.</param>
		/// <param name="parameterMapper">Parameter mappers</param>
		/// <param name="parameterValues">Parameter values</param>
		/// <param name="doForAll">The delegate method instance is used to invoke a method for every loaded entity from the database.</param>
		public TrackableCollection<ElementClassItem> SelectElementClasses(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ElementClassItem> doForAll)
		{
			return SelectElementClasses(-1, where, orderby, parameterMapper, parameterValues, doForAll);
		}

		/// <summary>
		/// Gets a collection of ElementClassItem objects using the specified where clause, order by clause, and parameter mappings.
		/// </summary>
		/// <param name="MaxRowNumber">If non-negative, will limit the number of items returned to this maximum value.</param>
		/// <param name="where">Where clause.</param>
		/// <param name="orderby">Order by clause.</param>
		/// <param name="parameterMapper">Parameter mappers</param>
		/// <param name="parameterValues">Parameter values</param>
		/// <param name="doForAll">The delegate method instance is used to invoke a method for every loaded entity from the database.</param>
		/// <param name="isQueryControlFields">Indicates whether to use a different strategy for extracting the columns. If true, it expects the control fields (REC_CHG_USER etc) to be present in the resultset.</param>
		public TrackableCollection<ElementClassItem> SelectElementClasses(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ElementClassItem> doForAll, bool isQueryControlFields)
        {
			var mapper = isQueryControlFields ? ElementClassItemHelper.GetFullMap1() : ElementClassItemHelper.GetFullMap();
			var collection = new TrackableCollection<ElementClassItem>();

			var provider = DataRepository.Provider;
			using(var tm = provider.CreateTransaction())
			{
				// where and orderby are inserted as raw SQL text. Only values passed through
				// parameterMapper are sent as parameters.
				string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				string orderByClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
				// The control-field variant joins SYS_BENUTZER twice, to add the names of the
				// creator and the last modifier. It needs GetFullMap1 to read those columns.
				string commandText = isQueryControlFields ?
					string.Format("Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER\r\n    \t\t   \t\t   Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber, dbTableName, whereClause, orderByClause)
					: string.Format("Select {0} * from dbo.{1}{2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber, dbTableName, whereClause, orderByClause);
				using (var commandWrapper = tm.Database.GetSqlStringCommand(commandText))
				{
					commandWrapper.CommandTimeout = provider.DefaultCommandTimeout;

					if(parameterMapper != null)
						parameterMapper.AssignParameters(commandWrapper, parameterValues.Select(x => x ?? DBNull.Value).ToArray());

					using (var reader = new NullableDataReader(tm.Database.ExecuteReader(commandWrapper)))
					{
						while (reader.Read())
						{
							var item = mapper.MapRow(reader);
							// doForAll runs before AcceptChanges, so any change it makes to the
							// item is not tracked as a modification.
							if(doForAll != null)
								doForAll(item);
							item.AcceptChanges();
							collection.Add(item);
						}
					}
				}
			}
			return collection;
		}

		/// <summary>
		/// Gets a collection of ElementClassItem objects using the specified where clause, order by clause, and parameter mappings.
		/// </summary>
		/// <param name="MaxRowNumber">If non-negative, will limit the number of items returned to this maximum value.</param>
		/// <param name="where">Where clause.</param>
		/// <param name="orderby">Order by clause.</param>
		/// <param name="parameterMapper">Parameter mappers</param>
		/// <param name="parameterValues">Parameter values</param>
		/// <param name="doForAll">The delegate method instance is used to invoke a method for every loaded entity from the database.</param>
		public TrackableCollection<ElementClassItem> SelectElementClasses(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ElementClassItem> doForAll)
		{
			return SelectElementClasses(MaxRowNumber, where, orderby, parameterMapper, parameterValues, doForAll, false);
		}		
		
		#endregion
		
		#region Save Methods
		
		/// <summary>
		///	Saves an ElementClassItem object to the database
		/// </summary>
		/// <param name="elementClassItem">The <see cref="ElementClassItem"/> object to save.</param>
		public CoreErrorInfo Save(ElementClassItem elementClassItem)
		{
			CoreErrorInfo errorInfo = null;

			try
			{
				this.save(elementClassItem);
			}
			catch (Exception ex)
			{
				errorInfo = new CoreErrorInfo(ex);
			}
			return errorInfo;
		}

		/// <summary>
		/// The item is written before its dictionary entries, which reference it by key. Both
		/// happen in one transaction.
		/// </summary>
		private void save(ElementClassItem elementClassItem)
		{
			using (var tm = DataRepository.Provider.CreateTransaction())
			{
				tm.BeginTransaction();
				try
				{
					tm.Save(elementClassItem, _CoreStartupInfo);
					elementClassItem.AcceptChanges();

					DataHelper.Save(tm, elementClassItem.Dictionary, null, null, null, _CoreStartupInfo);
   
					tm.Commit();
				}
				catch (Exception)
				{
					tm.Rollback();
					throw;
				}
			}
		}

		// save whole tree with transaction
		public CoreErrorInfo Save(Core.ElementClasses.ElementClasses elementClasses)
		{
			CoreErrorInfo errorInfo = null;

			using (var tm = DataRepository.Provider.CreateTransaction())
			{
				tm.BeginTransaction();
				try
				{
					this.Save(tm, elementClasses);
					tm.Commit();
				}
				catch (Exception ex)
				{
					tm.Rollback();
					errorInfo = new CoreErrorInfo(ex);
				}
			}
			return errorInfo;
		}

		// the transactionmanager should be managed by caller
		public void Save(TransactionManager trm, Core.ElementClasses.ElementClasses elementClasses)
		{
			// The root tree item is a container, not a stored class, so Skip(1) leaves it out of
			// both passes.
			var rootItemRoot = elementClasses.Root.RootTreeItem;
			// Inserts and updates go parent before child, in depth-first order, so a new child's
			// PAREN already exists when the child is written.
			var savedItems = rootItemRoot.DepthFirstEnumerator.Skip(1).
				Where(x => x.State() != ObjectState.MarkedForDeletion);

			// save all changed and new items
			DataHelper.Save(
				trm,
				savedItems,
				null,
				(tm, p) => { return; },
				(p) =>
				{
					return;
				},
				_CoreStartupInfo);

			// Deletions run in a separate pass in reversed depth-first order, so children are
			// removed before their parents. Example: for A with child B, B is deleted, then A.
			var deletedItems = rootItemRoot.DepthFirstEnumerator.Skip(1).
				Where(x => x.State() == ObjectState.MarkedForDeletion).Reverse();

			DataHelper.Save(
				trm,
				deletedItems,
				null,
				(tm, p) => { return; },
				(p) =>
				{
					return;
				},
				_CoreStartupInfo);
		}

		#endregion
		
		#region CountAll Methods
		/// <summary>
		/// Gets the count of ElementClassItem objects using the specified where clause and parameter mappings.
		/// </summary>
		/// <param name="fqb">The FilterQueryBuilder to obtain the where clause and parameters from.</param>
		public int CountElementClasses(Persistence.Data.FilterQueryBuilder fqb)
		{
			return CountElementClasses(fqb.WhereClause, fqb.ParamsMapper, (object[])fqb.ParamsValue);
		}

		/// <summary>
		/// Gets the count of ElementClassItem objects using the specified where clause and parameter mappings.
		/// </summary>
		/// <param name="where">Where clause.</param>
		public int CountElementClasses(string where)
		{
			return CountElementClasses(where, null, null);
		}
		
		/// <summary>
		/// Gets the count of ElementClassItem objects using the specified where clause and parameter mappings.
		/// </summary>
		/// <param name="where">Where clause.</param>
		/// <param name="parameterMapper">Parameter mappers</param>
		/// <param name="parameterValues">Parameter values</param>
		public int CountElementClasses(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
			int count = -1;
			var provider = DataRepository.Provider;
			using(var tm = provider.CreateTransaction())
			{
				string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				// The filter is wrapped in a subquery aliased _main, so a where clause can refer
				// to that alias.
				using (var commandWrapper = tm.Database.GetSqlStringCommand(string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause)))
				{
					commandWrapper.CommandTimeout = provider.DefaultCommandTimeout;

					// A mapper is required whenever parameterValues is non-null.
					if(parameterValues != null)
					{
						parameterMapper.AssignParameters(commandWrapper, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					}
					// The result is cast to int; a count above int.MaxValue would not fit in
					// count(0).
					count = (int)tm.Database.ExecuteScalar(commandWrapper);
				}
			}
			return count;
		}
		#endregion

		#endregion
		

	} // end of class
	
	#endregion SqlElementClassesRepository queries and persistence
} // end of namespace
