/*
 * Reads, counts, creates and saves SystemViewColumnTemplateItem rows, and rebuilds the
 * SYS_CUSTOMIZEAVAILABLE table, whose rows pair a module name with a property, source table,
 * field, type code and position. Every select overload funnels into one method that builds a
 * "Select [Top n] … from dbo.<table> [Where …] [Order By …]" statement, binds parameters, maps
 * each row and collects the items. Saves run inside a transaction through DataHelper.Save, with a
 * hook that deletes the localisation key of items marked deleted. ResetAvailableAttribute runs one
 * long T-SQL batch in its own transaction and then re-reads the templates of a module. The login
 * user, language and timeout are captured once at construction and feed the batch's @LOGUSER and
 * @SPRACHE parameters.
 */
using System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using System.Reflection;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;


namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
	/// <summary>
	/// The table name, the primary key column and the ModuleName and SequentialNumber column names
	/// are not written anywhere in this class; the static fields below resolve them once from the
	/// mapping of SystemViewColumnTemplateItem, so every statement built here follows that mapping.
	/// Instance state is limited to the login user, language, command timeout and the optional
	/// ICoreStartupInfo, all fixed when the object is constructed and never refreshed afterwards.
	/// </summary>
	public class SqlSystemViewColumnTemplateItemsRepository : ISystemViewColumnTemplateItemsRepository, IBaseRepository
	{
		

		#region implementation of ISystemViewColumnTemplateItemsRepository

		/// <summary>
		/// Get all column template for specified system view module
		/// </summary>
		/// <returns>List of column template</returns>
		public IList<SystemViewColumnTemplateItem> GetColumnTemplates(string moduleName)
		{
			// Builds the filter "<module column>=@p1" from the mapped column name and passes
			// moduleName as the single parameter value, so the name itself never enters the SQL
			// text. Sorting by the mapped SequentialNumber column returns templates in their
			// stored order. The call goes through the five-argument overload, so no row limit
			// applies, control fields are not loaded and no per-row callback runs. A module with
			// no templates yields an empty collection, not null, because the core select always
			// returns the collection it creates.
			return SelectSystemViewColumnTemplateItems(string.Format("{0}=@p1", dbFieldNameModuleName), dbFieldNameSequentialNumber, new OneParameterMapper(), new object[] {moduleName}, null);
		}

		/// <summary>
		/// Creates a new object with specified module name.
		/// </summary>
		/// <param name="moduleName">Module name</param>
		/// <returns>New column template</returns>
		public SystemViewColumnTemplateItem NewColumnTemplate(string moduleName)
		{
			// The new item exists only in memory; nothing is written until it is passed to Save.
			// Its key comes from ICoreUtilsRepository.GetNewGuid, reached through DataRepository,
			// rather than from Guid.NewGuid, and ModuleName is the only other field set in the
			// initialiser.
			var col = new SystemViewColumnTemplateItem {
				SystemViewColumnTemplateItemID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid(),
				ModuleName = moduleName,
			};

			// Fills the record control fields from the startup info before the item is returned.
			// This needs _CoreStartupInfo, which only the constructor taking an ICoreStartupInfo
			// sets; the parameterless constructor leaves it null.
			_CoreStartupInfo.AssignRecControlFields(col);
			return col;
		}

		/// <summary>
		/// Reset available column query, because SYS_CUSTOMIZEAVAILABLE table can changed by install new module in LeegooBuilder
		/// </summary>
		/// <returns>List of column template</returns>
		public IList<SystemViewColumnTemplateItem> ResetAvailableAttribute(string moduleName)
		{

			// The rebuild gets a transaction of its own, separate from any caller's transaction,
			// so either every DELETE, INSERT and UPDATE in the batch takes effect or none does.
			// The final re-read at the end of the method runs after this block, through the
			// separate transaction object that SelectSystemViewColumnTemplateItems creates for
			// itself.
			using (var tm = DataRepository.Provider.CreateTransaction()) {
				// The transaction is begun before the command is built, so Commit and Rollback
				// further down have an open transaction to act on.
				tm.BeginTransaction();

				// The command text is one begin…end batch. Each group first deletes the
				// SYS_CUSTOMIZEAVAILABLE rows it owns, by TABNAME, FIELDNAME pattern or
				// PROPERTYNAME, and then inserts one row per field for each module named in it;
				// since every delete matches all rows its group later inserts, a second reset
				// leaves no duplicates. Custom-definition rows take POSI = group base +
				// row_number() by field name, so fields A, B, C for ProposalList get 6801, 6802,
				// 6803. Decimal places are 0 for INT, FIELDSCALE (or 2 when NULL) for FLOAT, and
				// NULL otherwise.
				using (var dbCmd = tm.Database.GetSqlStringCommand(@"
begin
DELETE FROM SYS_CUSTOMIZEAVAILABLE WHERE TABNAME='STAMM_ATTRDEF' 

INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIXED,FIELDCATEGORY,CHG_USER,REC_USER) 
SELECT a.MODNAME, a.CLASSNAME,a.PropertyName,a.TABNAME,a.FieldName,a.COMMENT,CASE a.Datatyp WHEN 'Int32Nullable' THEN 23 WHEN 'DoubleNullable' THEN 29 WHEN 'DateTimeNullable' THEN 30 WHEN 'BooleanNullable' THEN 27 WHEN 'DateNullable' THEN 36 WHEN 'GuidNullable' THEN 33 WHEN 'String' THEN 9 ELSE 0 END,200+row_number() over (order by a.fieldname) as POSI, 1 as VIEWONLY, 
CASE a.Datatyp WHEN 'Int32Nullable' THEN 0 WHEN 'DoubleNullable' THEN 2 ELSE NULL end as NACHKOMMASTELLEN,
NULL as FIXED,3 as FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM
(    select distinct N'CalculationEditor' as MODNAME,N'ConfigurationItem.LocalAttribute' as CLASSNAME,N'ConfigurationItem.LocalAttribute.'+att.Name as PropertyName,
     N'STAMM_ATTRDEF' as TABNAME, att.name as FieldName, max(att.objtext)  as COMMENT, 
     CASE min(att.dattyp) when 'I' then 'Int32Nullable' when 'R' then 'DoubleNullable' when 'D' then 'DateTimeNullable' else 'String' end as Datatyp 
     from (select attr.name, attr.dattyp, adic.OBJTEXT from STAMM_ATTRDEF attr 
            left outer join STAMM_ATTRDEFDICTIONARY adic on adic.STAMM_ATTRDEF_ID=attr.STAMM_ATTRDEF_ID and adic.SPRACHE=@SPRACHE) att group by  att.name
      ) a --200


INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIXED,FIELDCATEGORY,CHG_USER,REC_USER) 
SELECT a.MODNAME, a.CLASSNAME,a.PropertyName,a.TABNAME,a.FieldName,a.COMMENT,CASE a.Datatyp WHEN 'Int32Nullable' THEN 23 WHEN 'DoubleNullable' THEN 29 WHEN 'DateTimeNullable' THEN 30 WHEN 'BooleanNullable' THEN 27 WHEN 'DateNullable' THEN 36 WHEN 'GuidNullable' THEN 33 WHEN 'String' THEN 9 ELSE 0 END,200+row_number() over (order by a.fieldname) as POSI, 1 as VIEWONLY, 
CASE a.Datatyp WHEN 'Int32Nullable' THEN 0 WHEN 'DoubleNullable' THEN 2 ELSE NULL end as NACHKOMMASTELLEN,
NULL as FIXED,3 as FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM
(    select distinct N'CalculationCards' as MODNAME,N'ConfigurationItem.LocalAttribute' as CLASSNAME,N'ConfigurationItem.LocalAttribute.'+att.Name as PropertyName,
     N'STAMM_ATTRDEF' as TABNAME, att.name as FieldName, max(att.objtext)  as COMMENT, 
     CASE min(att.dattyp) when 'I' then 'Int32Nullable' when 'R' then 'DoubleNullable' when 'D' then 'DateTimeNullable' else 'String' end as Datatyp 
     from (select attr.name, attr.dattyp, adic.OBJTEXT from STAMM_ATTRDEF attr 
            left outer join STAMM_ATTRDEFDICTIONARY adic on adic.STAMM_ATTRDEF_ID=attr.STAMM_ATTRDEF_ID and adic.SPRACHE=@SPRACHE) att group by  att.name
      ) a --200


INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIXED,FIELDCATEGORY,CHG_USER,REC_USER) 
SELECT a.MODNAME, a.CLASSNAME,a.PropertyName,a.TABNAME,a.FieldName,a.COMMENT,CASE a.Datatyp WHEN 'Int32Nullable' THEN 23 WHEN 'DoubleNullable' THEN 29 WHEN 'DateTimeNullable' THEN 30 WHEN 'BooleanNullable' THEN 27 WHEN 'DateNullable' THEN 36 WHEN 'GuidNullable' THEN 33 WHEN 'String' THEN 9 ELSE 0 END,200+row_number() over (order by a.fieldname) as POSI, 1 as VIEWONLY, 
CASE a.Datatyp WHEN 'Int32Nullable' THEN 0 WHEN 'DoubleNullable' THEN 2 ELSE NULL end as NACHKOMMASTELLEN,
NULL as FIXED,3 as FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM
(    select distinct N'ShoppingCart' as MODNAME,N'ConfigurationItem.LocalAttribute' as CLASSNAME,N'ConfigurationItem.LocalAttribute.'+att.Name as PropertyName,
     N'STAMM_ATTRDEF' as TABNAME, att.name as FieldName, max(att.objtext)  as COMMENT, 
     CASE min(att.dattyp) when 'I' then 'Int32Nullable' when 'R' then 'DoubleNullable' when 'D' then 'DateTimeNullable' else 'String' end as Datatyp 
     from (select attr.name, attr.dattyp, adic.OBJTEXT from STAMM_ATTRDEF attr 
            left outer join STAMM_ATTRDEFDICTIONARY adic on adic.STAMM_ATTRDEF_ID=attr.STAMM_ATTRDEF_ID and adic.SPRACHE=@SPRACHE) att group by  att.name
      ) a --200


DELETE FROM SYS_CUSTOMIZEAVAILABLE WHERE TABNAME='KONFIG_BELEG_CUSTOMDEFINITION' 

INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIXED, FIELDCATEGORY,CHG_USER,REC_USER)  
SELECT a.MODNAME, a.CLASSNAME,a.PropertyName,a.TABNAME,a.FieldName,a.COMMENT,CASE a.Datatyp WHEN 'Int32Nullable' THEN 23 WHEN 'DoubleNullable' THEN 29 WHEN 'DateTimeNullable' THEN 30 WHEN 'BooleanNullable' THEN 27 WHEN 'DateNullable' THEN 36 WHEN 'GuidNullable' THEN 33 WHEN 'String' THEN 9 ELSE 0 END,6800+row_number() over (order by a.fieldname) as POSI, 0 as VIEWONLY, 
CASE a.Datatyp WHEN 'Int32Nullable' THEN 0 WHEN 'DoubleNullable' THEN isNULL(a.FIELDSCALE,2) ELSE NULL end as NACHKOMMASTELLEN,
NULL as FIXED, 6 as FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM
(	  select N'ProposalList' as MODNAME,N'Proposal.CustomDefinition' as CLASSNAME, N'Proposal.CustomDefinition.'+ cd.PROPERTYNAME  as PROPERTYNAME, N'KONFIG_BELEG_CUSTOMDEFINITION' as TABNAME,
	  cd.[FIELDNAME] as FIELDNAME,isNULL(loc.term, cd.PROPERTYNAME) as COMMENT,
	  case cd.DATATYPE when 'INT' then 'Int32Nullable' when 'FLOAT' then 'DoubleNullable' when 'DATETIME' then 'DateTimeNullable' when 'DATE' then 'DateNullable' else 'String' end as Datatyp , cd.FIELDSCALE
	  from [dbo].[KONFIG_BELEG_CUSTOMDEFINITION] cd 
	  left outer join [dbo].[SYS_CUSTOMLOCALISATIONKP] kp on cd.TERM_ID=kp.TERM_ID
	  left outer join [dbo].[SYS_CUSTOMLOCALISATION] loc on loc.SYS_CUSTOMLOCALISATIONKP_ID=kp.SYS_CUSTOMLOCALISATIONKP_ID and loc.SPRACHE=@SPRACHE
	  ) a  --6800
INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIXED,FIELDCATEGORY,CHG_USER,REC_USER)   
SELECT a.MODNAME, a.CLASSNAME,a.PropertyName,a.TABNAME,a.FieldName,a.COMMENT,CASE a.Datatyp WHEN 'Int32Nullable' THEN 23 WHEN 'DoubleNullable' THEN 29 WHEN 'DateTimeNullable' THEN 30 WHEN 'BooleanNullable' THEN 27 WHEN 'DateNullable' THEN 36 WHEN 'GuidNullable' THEN 33 WHEN 'String' THEN 9 ELSE 0 END,8800+row_number() over (order by a.fieldname) as POSI, 0 as VIEWONLY, 
CASE a.Datatyp WHEN 'Int32Nullable' THEN 0 WHEN 'DoubleNullable' THEN isNULL(a.FIELDSCALE,2) ELSE NULL end as NACHKOMMASTELLEN,
NULL as FIXED, 6 as FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM
(	  select N'ProposalEditor' as MODNAME,N'Proposal.CustomDefinition' as CLASSNAME, N'Proposal.CustomDefinition.'+ cd.PROPERTYNAME  as PROPERTYNAME, N'KONFIG_BELEG_CUSTOMDEFINITION' as TABNAME,
	  cd.[FIELDNAME] as FIELDNAME,isNULL(loc.term, cd.PROPERTYNAME) as COMMENT,
	  case cd.DATATYPE when 'INT' then 'Int32Nullable' when 'FLOAT' then 'DoubleNullable' when 'DATETIME' then 'DateTimeNullable' when 'DATE' then 'DateNullable' else 'String' end as Datatyp , cd.FIELDSCALE 
	  from [dbo].[KONFIG_BELEG_CUSTOMDEFINITION] cd 
	  left outer join [dbo].[SYS_CUSTOMLOCALISATIONKP] kp on cd.TERM_ID=kp.TERM_ID
	  left outer join [dbo].[SYS_CUSTOMLOCALISATION] loc on loc.SYS_CUSTOMLOCALISATIONKP_ID=kp.SYS_CUSTOMLOCALISATIONKP_ID and loc.SPRACHE=@SPRACHE
	  ) a  --8800

DELETE FROM SYS_CUSTOMIZEAVAILABLE WHERE TABNAME='KONFIG_PROJEKT_CUSTOMDEFINITION' 

INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIXED,FIELDCATEGORY,CHG_USER,REC_USER)   
SELECT a.MODNAME, a.CLASSNAME,a.PropertyName,a.TABNAME,a.FieldName,a.COMMENT,CASE a.Datatyp WHEN 'Int32Nullable' THEN 23 WHEN 'DoubleNullable' THEN 29 WHEN 'DateTimeNullable' THEN 30 WHEN 'BooleanNullable' THEN 27 WHEN 'DateNullable' THEN 36 WHEN 'GuidNullable' THEN 33 WHEN 'String' THEN 9 ELSE 0 END,3600+row_number() over (order by a.fieldname) as POSI, 0 as VIEWONLY, 
CASE a.Datatyp WHEN 'Int32Nullable' THEN 0 WHEN 'DoubleNullable' THEN isNULL(a.FIELDSCALE,2) ELSE NULL end as NACHKOMMASTELLEN,
NULL as FIXED, 6 as FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM
(	  select N'ProjectList' as MODNAME,N'Project.CustomDefinition' as CLASSNAME, N'Project.CustomDefinition.'+ cd.PROPERTYNAME  as PROPERTYNAME, N'KONFIG_PROJEKT_CUSTOMDEFINITION' as TABNAME,
	  cd.[FIELDNAME] as FIELDNAME,isNULL(loc.term, cd.PROPERTYNAME) as COMMENT,
	  case cd.DATATYPE when 'INT' then 'Int32Nullable' when 'FLOAT' then 'DoubleNullable' when 'DATETIME' then 'DateTimeNullable' when 'DATE' then 'DateNullable' else 'String' end as Datatyp , cd.FIELDSCALE 
	  from [dbo].[KONFIG_PROJEKT_CUSTOMDEFINITION] cd 
	  left outer join [dbo].[SYS_CUSTOMLOCALISATIONKP] kp on cd.TERM_ID=kp.TERM_ID
	  left outer join [dbo].[SYS_CUSTOMLOCALISATION] loc on loc.SYS_CUSTOMLOCALISATIONKP_ID=kp.SYS_CUSTOMLOCALISATIONKP_ID and loc.SPRACHE=@SPRACHE
	  ) a  --3600
INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIXED,FIELDCATEGORY,CHG_USER,REC_USER)  
SELECT a.MODNAME, a.CLASSNAME,a.PropertyName,a.TABNAME,a.FieldName,a.COMMENT,CASE a.Datatyp WHEN 'Int32Nullable' THEN 23 WHEN 'DoubleNullable' THEN 29 WHEN 'DateTimeNullable' THEN 30 WHEN 'BooleanNullable' THEN 27 WHEN 'DateNullable' THEN 36 WHEN 'GuidNullable' THEN 33 WHEN 'String' THEN 9 ELSE 0 END,4100+row_number() over (order by a.fieldname) as POSI, 0 as VIEWONLY, 
CASE a.Datatyp WHEN 'Int32Nullable' THEN 0 WHEN 'DoubleNullable' THEN isNULL(a.FIELDSCALE,2) ELSE NULL end as NACHKOMMASTELLEN,
NULL as FIXED, 6 as FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM
(	  select N'ProjectEditor' as MODNAME,N'Project.CustomDefinition' as CLASSNAME, N'Project.CustomDefinition.'+ cd.PROPERTYNAME  as PROPERTYNAME, N'KONFIG_PROJEKT_CUSTOMDEFINITION' as TABNAME,
	  cd.[FIELDNAME] as FIELDNAME,isNULL(loc.term, cd.PROPERTYNAME) as COMMENT,
	  case cd.DATATYPE when 'INT' then 'Int32Nullable' when 'FLOAT' then 'DoubleNullable' when 'DATETIME' then 'DateTimeNullable' when 'DATE' then 'DateNullable' else 'String' end as Datatyp , cd.FIELDSCALE 
	  from [dbo].[KONFIG_PROJEKT_CUSTOMDEFINITION] cd 
	  left outer join [dbo].[SYS_CUSTOMLOCALISATIONKP] kp on cd.TERM_ID=kp.TERM_ID
	  left outer join [dbo].[SYS_CUSTOMLOCALISATION] loc on loc.SYS_CUSTOMLOCALISATIONKP_ID=kp.SYS_CUSTOMLOCALISATIONKP_ID and loc.SPRACHE=@SPRACHE
	  ) a  --4100
INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIXED,FIELDCATEGORY,CHG_USER,REC_USER)   
SELECT a.MODNAME, a.CLASSNAME,a.PropertyName,a.TABNAME,a.FieldName,a.COMMENT,CASE a.Datatyp WHEN 'Int32Nullable' THEN 23 WHEN 'DoubleNullable' THEN 29 WHEN 'DateTimeNullable' THEN 30 WHEN 'BooleanNullable' THEN 27 WHEN 'DateNullable' THEN 36 WHEN 'GuidNullable' THEN 33 WHEN 'String' THEN 9 ELSE 0 END,11500+row_number() over (order by a.fieldname) as POSI, 1 as VIEWONLY, 
CASE a.Datatyp WHEN 'Int32Nullable' THEN 0 WHEN 'DoubleNullable' THEN isNULL(a.FIELDSCALE,2) ELSE NULL end as NACHKOMMASTELLEN,
NULL as FIXED, 6 as FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM
(	  select N'ProjectSelection' as MODNAME,N'Project.CustomDefinition' as CLASSNAME, N'Project.CustomDefinition.'+ cd.PROPERTYNAME  as PROPERTYNAME, N'KONFIG_PROJEKT_CUSTOMDEFINITION' as TABNAME,
	  cd.[FIELDNAME] as FIELDNAME,isNULL(loc.term, cd.PROPERTYNAME) as COMMENT,
	  case cd.DATATYPE when 'INT' then 'Int32Nullable' when 'FLOAT' then 'DoubleNullable' when 'DATETIME' then 'DateTimeNullable' when 'DATE' then 'DateNullable' else 'String' end as Datatyp , cd.FIELDSCALE 
	  from [dbo].[KONFIG_PROJEKT_CUSTOMDEFINITION] cd 
	  left outer join [dbo].[SYS_CUSTOMLOCALISATIONKP] kp on cd.TERM_ID=kp.TERM_ID
	  left outer join [dbo].[SYS_CUSTOMLOCALISATION] loc on loc.SYS_CUSTOMLOCALISATIONKP_ID=kp.SYS_CUSTOMLOCALISATIONKP_ID and loc.SPRACHE=@SPRACHE
	  ) a  --11500

DELETE FROM SYS_CUSTOMIZEAVAILABLE WHERE TABNAME='KONFIG_BASE_CUSTOMDEFINITION' 

INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIXED,FIELDCATEGORY,CHG_USER,REC_USER)   
SELECT a.MODNAME, a.CLASSNAME,a.PropertyName,a.TABNAME,a.FieldName,a.COMMENT,CASE a.Datatyp WHEN 'Int32Nullable' THEN 23 WHEN 'DoubleNullable' THEN 29 WHEN 'DateTimeNullable' THEN 30 WHEN 'BooleanNullable' THEN 27 WHEN 'DateNullable' THEN 36 WHEN 'GuidNullable' THEN 33 WHEN 'String' THEN 9 ELSE 0 END,400+row_number() over (order by a.fieldname) as POSI, 0 as VIEWONLY, 
CASE a.Datatyp WHEN 'Int32Nullable' THEN 0 WHEN 'DoubleNullable' THEN isNULL(a.FIELDSCALE,2) ELSE NULL end as NACHKOMMASTELLEN,
NULL as FIXED, 6 as FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM
(	  select N'CalculationEditor' as MODNAME,N'ConfigurationItem.CustomDefinition' as CLASSNAME, N'ConfigurationItem.CustomDefinition.'+ cd.PROPERTYNAME  as PROPERTYNAME, N'KONFIG_BASE_CUSTOMDEFINITION' as TABNAME,
	  cd.[FIELDNAME] as FIELDNAME,isNULL(loc.term, cd.PROPERTYNAME) as COMMENT,
	  case cd.DATATYPE when 'INT' then 'Int32Nullable' when 'FLOAT' then 'DoubleNullable' when 'DATETIME' then 'DateTimeNullable' when 'DATE' then 'DateNullable' else 'String' end as Datatyp , cd.FIELDSCALE 
	  from [dbo].[KONFIG_BASE_CUSTOMDEFINITION] cd 
	  left outer join [dbo].[SYS_CUSTOMLOCALISATIONKP] kp on cd.TERM_ID=kp.TERM_ID
	  left outer join [dbo].[SYS_CUSTOMLOCALISATION] loc on loc.SYS_CUSTOMLOCALISATIONKP_ID=kp.SYS_CUSTOMLOCALISATIONKP_ID and loc.SPRACHE=@SPRACHE
	  ) a  --400
	  

INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIXED,FIELDCATEGORY,CHG_USER,REC_USER)   
SELECT a.MODNAME, a.CLASSNAME,a.PropertyName,a.TABNAME,a.FieldName,a.COMMENT,CASE a.Datatyp WHEN 'Int32Nullable' THEN 23 WHEN 'DoubleNullable' THEN 29 WHEN 'DateTimeNullable' THEN 30 WHEN 'BooleanNullable' THEN 27 WHEN 'DateNullable' THEN 36 WHEN 'GuidNullable' THEN 33 WHEN 'String' THEN 9 ELSE 0 END,400+row_number() over (order by a.fieldname) as POSI, 0 as VIEWONLY, 
CASE a.Datatyp WHEN 'Int32Nullable' THEN 0 WHEN 'DoubleNullable' THEN isNULL(a.FIELDSCALE,2) ELSE NULL end as NACHKOMMASTELLEN,
NULL as FIXED, 6 as FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM
(	  select N'CalculationCards' as MODNAME,N'ConfigurationItem.CustomDefinition' as CLASSNAME, N'ConfigurationItem.CustomDefinition.'+ cd.PROPERTYNAME  as PROPERTYNAME, N'KONFIG_BASE_CUSTOMDEFINITION' as TABNAME,
	  cd.[FIELDNAME] as FIELDNAME,isNULL(loc.term, cd.PROPERTYNAME) as COMMENT,
	  case cd.DATATYPE when 'INT' then 'Int32Nullable' when 'FLOAT' then 'DoubleNullable' when 'DATETIME' then 'DateTimeNullable' when 'DATE' then 'DateNullable' else 'String' end as Datatyp , cd.FIELDSCALE 
	  from [dbo].[KONFIG_BASE_CUSTOMDEFINITION] cd 
	  left outer join [dbo].[SYS_CUSTOMLOCALISATIONKP] kp on cd.TERM_ID=kp.TERM_ID
	  left outer join [dbo].[SYS_CUSTOMLOCALISATION] loc on loc.SYS_CUSTOMLOCALISATIONKP_ID=kp.SYS_CUSTOMLOCALISATIONKP_ID and loc.SPRACHE=@SPRACHE
	  ) a


INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIXED,FIELDCATEGORY,CHG_USER,REC_USER)   
SELECT a.MODNAME, a.CLASSNAME,a.PropertyName,a.TABNAME,a.FieldName,a.COMMENT,CASE a.Datatyp WHEN 'Int32Nullable' THEN 23 WHEN 'DoubleNullable' THEN 29 WHEN 'DateTimeNullable' THEN 30 WHEN 'BooleanNullable' THEN 27 WHEN 'DateNullable' THEN 36 WHEN 'GuidNullable' THEN 33 WHEN 'String' THEN 9 ELSE 0 END,400+row_number() over (order by a.fieldname) as POSI, 0 as VIEWONLY, 
CASE a.Datatyp WHEN 'Int32Nullable' THEN 0 WHEN 'DoubleNullable' THEN isNULL(a.FIELDSCALE,2) ELSE NULL end as NACHKOMMASTELLEN,
NULL as FIXED, 6 as FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM
(	  select N'ShoppingCart' as MODNAME,N'ConfigurationItem.CustomDefinition' as CLASSNAME, N'ConfigurationItem.CustomDefinition.'+ cd.PROPERTYNAME  as PROPERTYNAME, N'KONFIG_BASE_CUSTOMDEFINITION' as TABNAME,
	  cd.[FIELDNAME] as FIELDNAME,isNULL(loc.term, cd.PROPERTYNAME) as COMMENT,
	  case cd.DATATYPE when 'INT' then 'Int32Nullable' when 'FLOAT' then 'DoubleNullable' when 'DATETIME' then 'DateTimeNullable' when 'DATE' then 'DateNullable' else 'String' end as Datatyp , cd.FIELDSCALE 
	  from [dbo].[KONFIG_BASE_CUSTOMDEFINITION] cd 
	  left outer join [dbo].[SYS_CUSTOMLOCALISATIONKP] kp on cd.TERM_ID=kp.TERM_ID
	  left outer join [dbo].[SYS_CUSTOMLOCALISATION] loc on loc.SYS_CUSTOMLOCALISATIONKP_ID=kp.SYS_CUSTOMLOCALISATIONKP_ID and loc.SPRACHE=@SPRACHE
	  ) a

	  
INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIXED,FIELDCATEGORY,CHG_USER,REC_USER)   
SELECT a.MODNAME, a.CLASSNAME,a.PropertyName,a.TABNAME,a.FieldName,a.COMMENT,CASE a.Datatyp WHEN 'Int32Nullable' THEN 23 WHEN 'DoubleNullable' THEN 29 WHEN 'DateTimeNullable' THEN 30 WHEN 'BooleanNullable' THEN 27 WHEN 'DateNullable' THEN 36 WHEN 'GuidNullable' THEN 33 WHEN 'String' THEN 9 ELSE 0 END,500+row_number() over (order by a.fieldname) as POSI, 0 as VIEWONLY, 
CASE a.Datatyp WHEN 'Int32Nullable' THEN 0 WHEN 'DoubleNullable' THEN isNULL(a.FIELDSCALE,2) ELSE NULL end as NACHKOMMASTELLEN,
NULL as FIXED, 6 as FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM
(	  select N'ConfigurationEditor' as MODNAME,N'ConfigurationItem.CustomDefinition' as CLASSNAME, N'ConfigurationItem.CustomDefinition.'+ cd.PROPERTYNAME  as PROPERTYNAME, N'KONFIG_BASE_CUSTOMDEFINITION' as TABNAME,
	  cd.[FIELDNAME] as FIELDNAME,isNULL(loc.term, cd.PROPERTYNAME) as COMMENT,
	  case cd.DATATYPE when 'INT' then 'Int32Nullable' when 'FLOAT' then 'DoubleNullable' when 'DATETIME' then 'DateTimeNullable' when 'DATE' then 'DateNullable' else 'String' end as Datatyp , cd.FIELDSCALE 
	  from [dbo].[KONFIG_BASE_CUSTOMDEFINITION] cd 
	  left outer join [dbo].[SYS_CUSTOMLOCALISATIONKP] kp on cd.TERM_ID=kp.TERM_ID
	  left outer join [dbo].[SYS_CUSTOMLOCALISATION] loc on loc.SYS_CUSTOMLOCALISATIONKP_ID=kp.SYS_CUSTOMLOCALISATIONKP_ID and loc.SPRACHE=@SPRACHE
	  ) a  --500
INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIXED,FIELDCATEGORY,CHG_USER,REC_USER)   
SELECT a.MODNAME, a.CLASSNAME,a.PropertyName,a.TABNAME,a.FieldName,a.COMMENT,CASE a.Datatyp WHEN 'Int32Nullable' THEN 23 WHEN 'DoubleNullable' THEN 29 WHEN 'DateTimeNullable' THEN 30 WHEN 'BooleanNullable' THEN 27 WHEN 'DateNullable' THEN 36 WHEN 'GuidNullable' THEN 33 WHEN 'String' THEN 9 ELSE 0 END,700+row_number() over (order by a.fieldname) as POSI, 0 as VIEWONLY, 
CASE a.Datatyp WHEN 'Int32Nullable' THEN 0 WHEN 'DoubleNullable' THEN isNULL(a.FIELDSCALE,2) ELSE NULL end as NACHKOMMASTELLEN,
NULL as FIXED, 6 as FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM
(	  select N'Configurator' as MODNAME,N'ConfigurationItem.CustomDefinition' as CLASSNAME, N'ConfigurationItem.CustomDefinition.'+ cd.PROPERTYNAME  as PROPERTYNAME, N'KONFIG_BASE_CUSTOMDEFINITION' as TABNAME,
	  cd.[FIELDNAME] as FIELDNAME,isNULL(loc.term, cd.PROPERTYNAME) as COMMENT,
	  case cd.DATATYPE when 'INT' then 'Int32Nullable' when 'FLOAT' then 'DoubleNullable' when 'DATETIME' then 'DateTimeNullable' when 'DATE' then 'DateNullable' else 'String' end as Datatyp , cd.FIELDSCALE 
	  from [dbo].[KONFIG_BASE_CUSTOMDEFINITION] cd 
	  left outer join [dbo].[SYS_CUSTOMLOCALISATIONKP] kp on cd.TERM_ID=kp.TERM_ID
	  left outer join [dbo].[SYS_CUSTOMLOCALISATION] loc on loc.SYS_CUSTOMLOCALISATIONKP_ID=kp.SYS_CUSTOMLOCALISATIONKP_ID and loc.SPRACHE=@SPRACHE
	  ) a  --700
INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIXED,FIELDCATEGORY,CHG_USER,REC_USER)   
SELECT a.MODNAME, a.CLASSNAME,a.PropertyName,a.TABNAME,a.FieldName,a.COMMENT,CASE a.Datatyp WHEN 'Int32Nullable' THEN 23 WHEN 'DoubleNullable' THEN 29 WHEN 'DateTimeNullable' THEN 30 WHEN 'BooleanNullable' THEN 27 WHEN 'DateNullable' THEN 36 WHEN 'GuidNullable' THEN 33 WHEN 'String' THEN 9 ELSE 0 END,900+row_number() over (order by a.fieldname) as POSI, 0 as VIEWONLY, 
CASE a.Datatyp WHEN 'Int32Nullable' THEN 0 WHEN 'DoubleNullable' THEN isNULL(a.FIELDSCALE,2) ELSE NULL end as NACHKOMMASTELLEN,
NULL as FIXED, 6 as FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM
(	  select N'PricingEditor' as MODNAME,N'ConfigurationItem.CustomDefinition' as CLASSNAME, N'ConfigurationItem.CustomDefinition.'+ cd.PROPERTYNAME  as PROPERTYNAME, N'KONFIG_BASE_CUSTOMDEFINITION' as TABNAME,
	  cd.[FIELDNAME] as FIELDNAME,isNULL(loc.term, cd.PROPERTYNAME) as COMMENT,
	  case cd.DATATYPE when 'INT' then 'Int32Nullable' when 'FLOAT' then 'DoubleNullable' when 'DATETIME' then 'DateTimeNullable' when 'DATE' then 'DateNullable' else 'String' end as Datatyp , cd.FIELDSCALE 
	  from [dbo].[KONFIG_BASE_CUSTOMDEFINITION] cd 
	  left outer join [dbo].[SYS_CUSTOMLOCALISATIONKP] kp on cd.TERM_ID=kp.TERM_ID
	  left outer join [dbo].[SYS_CUSTOMLOCALISATION] loc on loc.SYS_CUSTOMLOCALISATIONKP_ID=kp.SYS_CUSTOMLOCALISATIONKP_ID and loc.SPRACHE=@SPRACHE
	  ) a  --900
INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIXED,FIELDCATEGORY,CHG_USER,REC_USER)   
SELECT a.MODNAME, a.CLASSNAME,a.PropertyName,a.TABNAME,a.FieldName,a.COMMENT,CASE a.Datatyp WHEN 'Int32Nullable' THEN 23 WHEN 'DoubleNullable' THEN 29 WHEN 'DateTimeNullable' THEN 30 WHEN 'BooleanNullable' THEN 27 WHEN 'DateNullable' THEN 36 WHEN 'GuidNullable' THEN 33 WHEN 'String' THEN 9 ELSE 0 END,13100+row_number() over (order by a.fieldname) as POSI, 0 as VIEWONLY, 
CASE a.Datatyp WHEN 'Int32Nullable' THEN 0 WHEN 'DoubleNullable' THEN isNULL(a.FIELDSCALE,2) ELSE NULL end as NACHKOMMASTELLEN,
NULL as FIXED, 6 as FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM
(	  select N'ProductConfigurationList' as MODNAME,N'ConfigurationItem.CustomDefinition' as CLASSNAME, N'ConfigurationItem.CustomDefinition.'+ cd.PROPERTYNAME  as PROPERTYNAME, N'KONFIG_BASE_CUSTOMDEFINITION' as TABNAME,
	  cd.[FIELDNAME] as FIELDNAME,isNULL(loc.term, cd.PROPERTYNAME) as COMMENT,
	  case cd.DATATYPE when 'INT' then 'Int32Nullable' when 'FLOAT' then 'DoubleNullable' when 'DATETIME' then 'DateTimeNullable' when 'DATE' then 'DateNullable' else 'String' end as Datatyp , cd.FIELDSCALE 
	  from [dbo].[KONFIG_BASE_CUSTOMDEFINITION] cd 
	  left outer join [dbo].[SYS_CUSTOMLOCALISATIONKP] kp on cd.TERM_ID=kp.TERM_ID
	  left outer join [dbo].[SYS_CUSTOMLOCALISATION] loc on loc.SYS_CUSTOMLOCALISATIONKP_ID=kp.SYS_CUSTOMLOCALISATIONKP_ID and loc.SPRACHE=@SPRACHE
	  ) a  --13100

DELETE FROM SYS_CUSTOMIZEAVAILABLE WHERE TABNAME='STAMM_BASE_CUSTOMDEFINITION' 

INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIXED,FIELDCATEGORY,CHG_USER,REC_USER)   
SELECT a.MODNAME, a.CLASSNAME,a.PropertyName,a.TABNAME,a.FieldName,a.COMMENT,CASE a.Datatyp WHEN 'Int32Nullable' THEN 23 WHEN 'DoubleNullable' THEN 29 WHEN 'DateTimeNullable' THEN 30 WHEN 'BooleanNullable' THEN 27 WHEN 'DateNullable' THEN 36 WHEN 'GuidNullable' THEN 33 WHEN 'String' THEN 9 ELSE 0 END,1900+row_number() over (order by a.fieldname) as POSI, 0 as VIEWONLY, 
CASE a.Datatyp WHEN 'Int32Nullable' THEN 0 WHEN 'DoubleNullable' THEN isNULL(a.FIELDSCALE,2) ELSE NULL end as NACHKOMMASTELLEN,
NULL as FIXED, 6 as FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM
(	  select N'CalculationMasterData' as MODNAME,N'Element.CustomDefinition' as CLASSNAME, N'Element.CustomDefinition.'+ cd.PROPERTYNAME  as PROPERTYNAME, N'STAMM_BASE_CUSTOMDEFINITION' as TABNAME,
	  cd.[FIELDNAME] as FIELDNAME,isNULL(loc.term, cd.PROPERTYNAME) as COMMENT,
	  case cd.DATATYPE when 'INT' then 'Int32Nullable' when 'FLOAT' then 'DoubleNullable' when 'DATETIME' then 'DateTimeNullable' when 'DATE' then 'DateNullable' else 'String' end as Datatyp , cd.FIELDSCALE 
	  from [dbo].[STAMM_BASE_CUSTOMDEFINITION] cd 
	  left outer join [dbo].[SYS_CUSTOMLOCALISATIONKP] kp on cd.TERM_ID=kp.TERM_ID
	  left outer join [dbo].[SYS_CUSTOMLOCALISATION] loc on loc.SYS_CUSTOMLOCALISATIONKP_ID=kp.SYS_CUSTOMLOCALISATIONKP_ID and loc.SPRACHE=@SPRACHE
	  ) a  --1900
INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIXED,FIELDCATEGORY,CHG_USER,REC_USER)   
SELECT a.MODNAME, a.CLASSNAME,a.PropertyName,a.TABNAME,a.FieldName,a.COMMENT,CASE a.Datatyp WHEN 'Int32Nullable' THEN 23 WHEN 'DoubleNullable' THEN 29 WHEN 'DateTimeNullable' THEN 30 WHEN 'BooleanNullable' THEN 27 WHEN 'DateNullable' THEN 36 WHEN 'GuidNullable' THEN 33 WHEN 'String' THEN 9 ELSE 0 END,600+row_number() over (order by a.fieldname) as POSI, 0 as VIEWONLY, 
CASE a.Datatyp WHEN 'Int32Nullable' THEN 0 WHEN 'DoubleNullable' THEN isNULL(a.FIELDSCALE,2) ELSE NULL end as NACHKOMMASTELLEN,
NULL as FIXED, 6 as FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM
(	  select N'ConfigurationEditor' as MODNAME,N'ConfigurationItem.Element.CustomDefinition' as CLASSNAME, N'ConfigurationItem.Element.CustomDefinition.'+ cd.PROPERTYNAME  as PROPERTYNAME, N'STAMM_BASE_CUSTOMDEFINITION' as TABNAME,
	  cd.[FIELDNAME] as FIELDNAME,isNULL(loc.term, cd.PROPERTYNAME) as COMMENT,
	  case cd.DATATYPE when 'INT' then 'Int32Nullable' when 'FLOAT' then 'DoubleNullable' when 'DATETIME' then 'DateTimeNullable' when 'DATE' then 'DateNullable' else 'String' end as Datatyp , cd.FIELDSCALE 
	  from [dbo].[STAMM_BASE_CUSTOMDEFINITION] cd 
	  left outer join [dbo].[SYS_CUSTOMLOCALISATIONKP] kp on cd.TERM_ID=kp.TERM_ID
	  left outer join [dbo].[SYS_CUSTOMLOCALISATION] loc on loc.SYS_CUSTOMLOCALISATIONKP_ID=kp.SYS_CUSTOMLOCALISATIONKP_ID and loc.SPRACHE=@SPRACHE
	  ) a  --600
INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIXED,FIELDCATEGORY,CHG_USER,REC_USER)   
SELECT a.MODNAME, a.CLASSNAME,a.PropertyName,a.TABNAME,a.FieldName,a.COMMENT,CASE a.Datatyp WHEN 'Int32Nullable' THEN 23 WHEN 'DoubleNullable' THEN 29 WHEN 'DateTimeNullable' THEN 30 WHEN 'BooleanNullable' THEN 27 WHEN 'DateNullable' THEN 36 WHEN 'GuidNullable' THEN 33 WHEN 'String' THEN 9 ELSE 0 END,800+row_number() over (order by a.fieldname) as POSI, 0 as VIEWONLY, 
CASE a.Datatyp WHEN 'Int32Nullable' THEN 0 WHEN 'DoubleNullable' THEN isNULL(a.FIELDSCALE,2) ELSE NULL end as NACHKOMMASTELLEN,
NULL as FIXED, 6 as FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM
(	  select N'Configurator' as MODNAME,N'ConfigurationItem.Element.CustomDefinition' as CLASSNAME, N'ConfigurationItem.Element.CustomDefinition.'+ cd.PROPERTYNAME  as PROPERTYNAME, N'STAMM_BASE_CUSTOMDEFINITION' as TABNAME,
	  cd.[FIELDNAME] as FIELDNAME,isNULL(loc.term, cd.PROPERTYNAME) as COMMENT,
	  case cd.DATATYPE when 'INT' then 'Int32Nullable' when 'FLOAT' then 'DoubleNullable' when 'DATETIME' then 'DateTimeNullable' when 'DATE' then 'DateNullable' else 'String' end as Datatyp , cd.FIELDSCALE 
	  from [dbo].[STAMM_BASE_CUSTOMDEFINITION] cd 
	  left outer join [dbo].[SYS_CUSTOMLOCALISATIONKP] kp on cd.TERM_ID=kp.TERM_ID
	  left outer join [dbo].[SYS_CUSTOMLOCALISATION] loc on loc.SYS_CUSTOMLOCALISATIONKP_ID=kp.SYS_CUSTOMLOCALISATIONKP_ID and loc.SPRACHE=@SPRACHE
	  ) a  --800
INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIXED,FIELDCATEGORY,CHG_USER,REC_USER)   
SELECT a.MODNAME, a.CLASSNAME,a.PropertyName,a.TABNAME,a.FieldName,a.COMMENT,CASE a.Datatyp WHEN 'Int32Nullable' THEN 23 WHEN 'DoubleNullable' THEN 29 WHEN 'DateTimeNullable' THEN 30 WHEN 'BooleanNullable' THEN 27 WHEN 'DateNullable' THEN 36 WHEN 'GuidNullable' THEN 33 WHEN 'String' THEN 9 ELSE 0 END,1000+row_number() over (order by a.fieldname) as POSI, 0 as VIEWONLY, 
CASE a.Datatyp WHEN 'Int32Nullable' THEN 0 WHEN 'DoubleNullable' THEN isNULL(a.FIELDSCALE,2) ELSE NULL end as NACHKOMMASTELLEN,
NULL as FIXED, 6 as FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM
(	  select N'PricingEditor' as MODNAME,N'ConfigurationItem.Element.CustomDefinition' as CLASSNAME, N'ConfigurationItem.Element.CustomDefinition.'+ cd.PROPERTYNAME  as PROPERTYNAME, N'STAMM_BASE_CUSTOMDEFINITION' as TABNAME,
	  cd.[FIELDNAME] as FIELDNAME,isNULL(loc.term, cd.PROPERTYNAME) as COMMENT,
	  case cd.DATATYPE when 'INT' then 'Int32Nullable' when 'FLOAT' then 'DoubleNullable' when 'DATETIME' then 'DateTimeNullable' when 'DATE' then 'DateNullable' else 'String' end as Datatyp , cd.FIELDSCALE 
	  from [dbo].[STAMM_BASE_CUSTOMDEFINITION] cd 
	  left outer join [dbo].[SYS_CUSTOMLOCALISATIONKP] kp on cd.TERM_ID=kp.TERM_ID
	  left outer join [dbo].[SYS_CUSTOMLOCALISATION] loc on loc.SYS_CUSTOMLOCALISATIONKP_ID=kp.SYS_CUSTOMLOCALISATIONKP_ID and loc.SPRACHE=@SPRACHE
	  ) a  --1000
INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIXED,FIELDCATEGORY,CHG_USER,REC_USER)   
SELECT a.MODNAME, a.CLASSNAME,a.PropertyName,a.TABNAME,a.FieldName,a.COMMENT,CASE a.Datatyp WHEN 'Int32Nullable' THEN 23 WHEN 'DoubleNullable' THEN 29 WHEN 'DateTimeNullable' THEN 30 WHEN 'BooleanNullable' THEN 27 WHEN 'DateNullable' THEN 36 WHEN 'GuidNullable' THEN 33 WHEN 'String' THEN 9 ELSE 0 END,1400+row_number() over (order by a.fieldname) as POSI, 0 as VIEWONLY, 
CASE a.Datatyp WHEN 'Int32Nullable' THEN 0 WHEN 'DoubleNullable' THEN isNULL(a.FIELDSCALE,2) ELSE NULL end as NACHKOMMASTELLEN,
NULL as FIXED, 6 as FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM
(	  select N'PriceListEditor' as MODNAME,N'ConstructionKit.Element.CustomDefinition' as CLASSNAME, N'ConstructionKit.Element.CustomDefinition.'+ cd.PROPERTYNAME  as PROPERTYNAME, N'STAMM_BASE_CUSTOMDEFINITION' as TABNAME,
	  cd.[FIELDNAME] as FIELDNAME,isNULL(loc.term, cd.PROPERTYNAME) as COMMENT,
	  case cd.DATATYPE when 'INT' then 'Int32Nullable' when 'FLOAT' then 'DoubleNullable' when 'DATETIME' then 'DateTimeNullable' when 'DATE' then 'DateNullable' else 'String' end as Datatyp , cd.FIELDSCALE 
	  from [dbo].[STAMM_BASE_CUSTOMDEFINITION] cd 
	  left outer join [dbo].[SYS_CUSTOMLOCALISATIONKP] kp on cd.TERM_ID=kp.TERM_ID
	  left outer join [dbo].[SYS_CUSTOMLOCALISATION] loc on loc.SYS_CUSTOMLOCALISATIONKP_ID=kp.SYS_CUSTOMLOCALISATIONKP_ID and loc.SPRACHE=@SPRACHE
	  ) a  --1400
INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIXED,FIELDCATEGORY,CHG_USER,REC_USER)   
SELECT a.MODNAME, a.CLASSNAME,a.PropertyName,a.TABNAME,a.FieldName,a.COMMENT,CASE a.Datatyp WHEN 'Int32Nullable' THEN 23 WHEN 'DoubleNullable' THEN 29 WHEN 'DateTimeNullable' THEN 30 WHEN 'BooleanNullable' THEN 27 WHEN 'DateNullable' THEN 36 WHEN 'GuidNullable' THEN 33 WHEN 'String' THEN 9 ELSE 0 END,1900+row_number() over (order by a.fieldname) as POSI, 0 as VIEWONLY, 
CASE a.Datatyp WHEN 'Int32Nullable' THEN 0 WHEN 'DoubleNullable' THEN isNULL(a.FIELDSCALE,2) ELSE NULL end as NACHKOMMASTELLEN,
NULL as FIXED, 6 as FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM
(	  select N'ElementData' as MODNAME,N'Element.CustomDefinition' as CLASSNAME, N'Element.CustomDefinition.'+ cd.PROPERTYNAME  as PROPERTYNAME, N'STAMM_BASE_CUSTOMDEFINITION' as TABNAME,
	  cd.[FIELDNAME] as FIELDNAME,isNULL(loc.term, cd.PROPERTYNAME) as COMMENT,
	  case cd.DATATYPE when 'INT' then 'Int32Nullable' when 'FLOAT' then 'DoubleNullable' when 'DATETIME' then 'DateTimeNullable' when 'DATE' then 'DateNullable' else 'String' end as Datatyp , cd.FIELDSCALE 
	  from [dbo].[STAMM_BASE_CUSTOMDEFINITION] cd 
	  left outer join [dbo].[SYS_CUSTOMLOCALISATIONKP] kp on cd.TERM_ID=kp.TERM_ID
	  left outer join [dbo].[SYS_CUSTOMLOCALISATION] loc on loc.SYS_CUSTOMLOCALISATIONKP_ID=kp.SYS_CUSTOMLOCALISATIONKP_ID and loc.SPRACHE=@SPRACHE
	  ) a  --11900
INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIXED,FIELDCATEGORY,CHG_USER,REC_USER)   
SELECT a.MODNAME, a.CLASSNAME,a.PropertyName,a.TABNAME,a.FieldName,a.COMMENT,CASE a.Datatyp WHEN 'Int32Nullable' THEN 23 WHEN 'DoubleNullable' THEN 29 WHEN 'DateTimeNullable' THEN 30 WHEN 'BooleanNullable' THEN 27 WHEN 'DateNullable' THEN 36 WHEN 'GuidNullable' THEN 33 WHEN 'String' THEN 9 ELSE 0 END,13200+row_number() over (order by a.fieldname) as POSI, 0 as VIEWONLY, 
CASE a.Datatyp WHEN 'Int32Nullable' THEN 0 WHEN 'DoubleNullable' THEN isNULL(a.FIELDSCALE,2) ELSE NULL end as NACHKOMMASTELLEN,
NULL as FIXED, 6 as FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM
(	  select N'ProductConfigurationList' as MODNAME,N'Element.CustomDefinition' as CLASSNAME, N'Element.CustomDefinition.'+ cd.PROPERTYNAME  as PROPERTYNAME, N'STAMM_BASE_CUSTOMDEFINITION' as TABNAME,
	  cd.[FIELDNAME] as FIELDNAME,isNULL(loc.term, cd.PROPERTYNAME) as COMMENT,
	  case cd.DATATYPE when 'INT' then 'Int32Nullable' when 'FLOAT' then 'DoubleNullable' when 'DATETIME' then 'DateTimeNullable' when 'DATE' then 'DateNullable' else 'String' end as Datatyp , cd.FIELDSCALE 
	  from [dbo].[STAMM_BASE_CUSTOMDEFINITION] cd 
	  left outer join [dbo].[SYS_CUSTOMLOCALISATIONKP] kp on cd.TERM_ID=kp.TERM_ID
	  left outer join [dbo].[SYS_CUSTOMLOCALISATION] loc on loc.SYS_CUSTOMLOCALISATIONKP_ID=kp.SYS_CUSTOMLOCALISATIONKP_ID and loc.SPRACHE=@SPRACHE
	  ) a  --13200
INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIXED,FIELDCATEGORY,CHG_USER,REC_USER,STATUS)   
SELECT a.MODNAME, a.CLASSNAME,a.PropertyName,a.TABNAME,a.FieldName,a.COMMENT,CASE a.Datatyp WHEN 'Int32Nullable' THEN 23 WHEN 'DoubleNullable' THEN 29 WHEN 'DateTimeNullable' THEN 30 WHEN 'BooleanNullable' THEN 27 WHEN 'DateNullable' THEN 36 WHEN 'GuidNullable' THEN 33 WHEN 'String' THEN 9 ELSE 0 END,1900+row_number() over (order by a.fieldname) as POSI, 1 as VIEWONLY, 
CASE a.Datatyp WHEN 'Int32Nullable' THEN 0 WHEN 'DoubleNullable' THEN isNULL(a.FIELDSCALE,2) ELSE NULL end as NACHKOMMASTELLEN,
NULL as FIXED, 6 as FIELDCATEGORY,@LOGUSER,@LOGUSER,' 11'
FROM
(	  select N'Elements' as MODNAME,N'Element.CustomDefinition' as CLASSNAME, N'Element.CustomDefinition.'+ cd.PROPERTYNAME  as PROPERTYNAME, N'STAMM_BASE_CUSTOMDEFINITION' as TABNAME,
	  cd.[FIELDNAME] as FIELDNAME,isNULL(loc.term, cd.PROPERTYNAME) as COMMENT,
	  case cd.DATATYPE when 'INT' then 'Int32Nullable' when 'FLOAT' then 'DoubleNullable' when 'DATETIME' then 'DateTimeNullable' when 'DATE' then 'DateNullable' else 'String' end as Datatyp , cd.FIELDSCALE 
	  from [dbo].[STAMM_BASE_CUSTOMDEFINITION] cd 
	  left outer join [dbo].[SYS_CUSTOMLOCALISATIONKP] kp on cd.TERM_ID=kp.TERM_ID
	  left outer join [dbo].[SYS_CUSTOMLOCALISATION] loc on loc.SYS_CUSTOMLOCALISATIONKP_ID=kp.SYS_CUSTOMLOCALISATIONKP_ID and loc.SPRACHE=@SPRACHE
	  ) a  -- dev-a 26.05.2021

DELETE FROM SYS_CUSTOMIZEAVAILABLE WHERE TABNAME='STAMM_BAUKASTEN_CUSTOMDEFINITION' 

INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIXED,FIELDCATEGORY,CHG_USER,REC_USER)   
SELECT a.MODNAME, a.CLASSNAME,a.PropertyName,a.TABNAME,a.FieldName,a.COMMENT,CASE a.Datatyp WHEN 'Int32Nullable' THEN 23 WHEN 'DoubleNullable' THEN 29 WHEN 'DateTimeNullable' THEN 30 WHEN 'BooleanNullable' THEN 27 WHEN 'DateNullable' THEN 36 WHEN 'GuidNullable' THEN 33 WHEN 'String' THEN 9 ELSE 0 END,1300+row_number() over (order by a.fieldname) as POSI, 0 as VIEWONLY, 
CASE a.Datatyp WHEN 'Int32Nullable' THEN 0 WHEN 'DoubleNullable' THEN isNULL(a.FIELDSCALE,2) ELSE NULL end as NACHKOMMASTELLEN,
NULL as FIXED, 6 as FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM
(	  select N'PriceListEditor' as MODNAME,N'ConstructionKit.CustomDefinition' as CLASSNAME, N'ConstructionKit.CustomDefinition.'+ cd.PROPERTYNAME  as PROPERTYNAME, N'STAMM_BAUKASTEN_CUSTOMDEFINITION' as TABNAME,
	  cd.[FIELDNAME] as FIELDNAME,isNULL(loc.term, cd.PROPERTYNAME) as COMMENT,
	  case cd.DATATYPE when 'INT' then 'Int32Nullable' when 'FLOAT' then 'DoubleNullable' when 'DATETIME' then 'DateTimeNullable' when 'DATE' then 'DateNullable' else 'String' end as Datatyp , cd.FIELDSCALE 
	  from [dbo].[STAMM_BAUKASTEN_CUSTOMDEFINITION] cd 
	  left outer join [dbo].[SYS_CUSTOMLOCALISATIONKP] kp on cd.TERM_ID=kp.TERM_ID
	  left outer join [dbo].[SYS_CUSTOMLOCALISATION] loc on loc.SYS_CUSTOMLOCALISATIONKP_ID=kp.SYS_CUSTOMLOCALISATIONKP_ID and loc.SPRACHE=@SPRACHE
	  ) a  --1300
--dev-b. 20.09.2022 T5549 Anzeige von CustomDefinitionValues in Modul ConstructionKit 
INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIXED,FIELDCATEGORY,CHG_USER,REC_USER)   
SELECT a.MODNAME, a.CLASSNAME,a.PropertyName,a.TABNAME,a.FieldName,a.COMMENT,CASE a.Datatyp WHEN 'Int32Nullable' THEN 23 WHEN 'DoubleNullable' THEN 29 WHEN 'DateTimeNullable' THEN 30 WHEN 'BooleanNullable' THEN 27 WHEN 'DateNullable' THEN 36 WHEN 'GuidNullable' THEN 33 WHEN 'String' THEN 9 ELSE 0 END,550+row_number() over (order by a.fieldname) as POSI, 0 as VIEWONLY, 
CASE a.Datatyp WHEN 'Int32Nullable' THEN 0 WHEN 'DoubleNullable' THEN isNULL(a.FIELDSCALE,2) ELSE NULL end as NACHKOMMASTELLEN,
NULL as FIXED, 6 as FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM
(	  select N'ConstructionKit' as MODNAME,N'ConstructionKit.CustomDefinition' as CLASSNAME, N'ConstructionKit.CustomDefinition.'+ cd.PROPERTYNAME  as PROPERTYNAME, N'STAMM_BAUKASTEN_CUSTOMDEFINITION' as TABNAME,
	  cd.[FIELDNAME] as FIELDNAME,isNULL(loc.term, cd.PROPERTYNAME) as COMMENT,
	  case cd.DATATYPE when 'INT' then 'Int32Nullable' when 'FLOAT' then 'DoubleNullable' when 'DATETIME' then 'DateTimeNullable' when 'DATE' then 'DateNullable' else 'String' end as Datatyp , cd.FIELDSCALE 
	  from [dbo].[STAMM_BAUKASTEN_CUSTOMDEFINITION] cd 
	  left outer join [dbo].[SYS_CUSTOMLOCALISATIONKP] kp on cd.TERM_ID=kp.TERM_ID
	  left outer join [dbo].[SYS_CUSTOMLOCALISATION] loc on loc.SYS_CUSTOMLOCALISATIONKP_ID=kp.SYS_CUSTOMLOCALISATIONKP_ID and loc.SPRACHE=@SPRACHE
	  ) a  --550

INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIXED,FIELDCATEGORY,CHG_USER,REC_USER)   
SELECT a.MODNAME, a.CLASSNAME,a.PropertyName,a.TABNAME,a.FieldName,a.COMMENT,CASE a.Datatyp WHEN 'Int32Nullable' THEN 23 WHEN 'DoubleNullable' THEN 29 WHEN 'DateTimeNullable' THEN 30 WHEN 'BooleanNullable' THEN 27 WHEN 'DateNullable' THEN 36 WHEN 'GuidNullable' THEN 33 WHEN 'String' THEN 9 ELSE 0 END,580+row_number() over (order by a.fieldname) as POSI, 0 as VIEWONLY, 
CASE a.Datatyp WHEN 'Int32Nullable' THEN 0 WHEN 'DoubleNullable' THEN isNULL(a.FIELDSCALE,2) ELSE NULL end as NACHKOMMASTELLEN,
NULL as FIXED, 6 as FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM
(	  select N'ConstructionKit' as MODNAME,N'Element.CustomDefinition' as CLASSNAME, N'Element.CustomDefinition.'+ cd.PROPERTYNAME  as PROPERTYNAME, N'STAMM_BASE_CUSTOMDEFINITION' as TABNAME,
	  cd.[FIELDNAME] as FIELDNAME,isNULL(loc.term, cd.PROPERTYNAME) as COMMENT,
	  case cd.DATATYPE when 'INT' then 'Int32Nullable' when 'FLOAT' then 'DoubleNullable' when 'DATETIME' then 'DateTimeNullable' when 'DATE' then 'DateNullable' else 'String' end as Datatyp , cd.FIELDSCALE 
	  from [dbo].[STAMM_BASE_CUSTOMDEFINITION] cd 
	  left outer join [dbo].[SYS_CUSTOMLOCALISATIONKP] kp on cd.TERM_ID=kp.TERM_ID
	  left outer join [dbo].[SYS_CUSTOMLOCALISATION] loc on loc.SYS_CUSTOMLOCALISATIONKP_ID=kp.SYS_CUSTOMLOCALISATIONKP_ID and loc.SPRACHE=@SPRACHE
	  ) a  --580

-- dev-b 20.07.2022 Füllen SYSCODE_FUNC_TYPE für CustomDefs mit Datagrp
-- 'KONFIG_BASE_CUSTOMDEFINITION'
update av set av.SYSCODE_FUNC_TYPE=1 From SYS_CUSTOMIZEAVAILABLE av,KONFIG_BASE_CUSTOMDEFINITION cd 
where cd.DATAGRP is not null and cd.datatype='INT'
and av.TABNAME='KONFIG_BASE_CUSTOMDEFINITION' and av.FIELDNAME=cd.FIELDNAME and av.SYSCODE_FUNC_TYPE is null;

-- 'KONFIG_BELEG_CUSTOMDEFINITION'
update av set av.SYSCODE_FUNC_TYPE=1 From SYS_CUSTOMIZEAVAILABLE av,KONFIG_BELEG_CUSTOMDEFINITION cd 
where cd.DATAGRP is not null and cd.datatype='INT'
and av.TABNAME='KONFIG_BELEG_CUSTOMDEFINITION' and av.FIELDNAME=cd.FIELDNAME and av.SYSCODE_FUNC_TYPE is null;

-- 'KONFIG_PROJEKT_CUSTOMDEFINITION'
update av set av.SYSCODE_FUNC_TYPE=1 From SYS_CUSTOMIZEAVAILABLE av,KONFIG_PROJEKT_CUSTOMDEFINITION cd 
where cd.DATAGRP is not null and cd.datatype='INT'
and av.TABNAME='KONFIG_PROJEKT_CUSTOMDEFINITION' and av.FIELDNAME=cd.FIELDNAME and av.SYSCODE_FUNC_TYPE is null;

-- 'STAMM_BASE_CUSTOMDEFINITION'
update av set av.SYSCODE_FUNC_TYPE=1 From SYS_CUSTOMIZEAVAILABLE av,STAMM_BASE_CUSTOMDEFINITION cd 
where cd.DATAGRP is not null and cd.datatype='INT'
and av.TABNAME='STAMM_BASE_CUSTOMDEFINITION' and av.FIELDNAME=cd.FIELDNAME and av.SYSCODE_FUNC_TYPE is null;

-- 'STAMM_BAUKASTEN_CUSTOMDEFINITION'
update av set av.SYSCODE_FUNC_TYPE=1 From SYS_CUSTOMIZEAVAILABLE av,STAMM_BAUKASTEN_CUSTOMDEFINITION cd 
where cd.DATAGRP is not null and cd.datatype='INT'
and av.TABNAME='STAMM_BAUKASTEN_CUSTOMDEFINITION' and av.FIELDNAME=cd.FIELDNAME and av.SYSCODE_FUNC_TYPE is null;

-- 'STAMM_FIRMA_CUSTOMDEFINITION'
update av set av.SYSCODE_FUNC_TYPE=1 From SYS_CUSTOMIZEAVAILABLE av,STAMM_FIRMA_CUSTOMDEFINITION cd 
where cd.DATAGRP is not null and cd.datatype='INT'
and av.TABNAME='STAMM_FIRMA_CUSTOMDEFINITION' and av.FIELDNAME=cd.FIELDNAME and av.SYSCODE_FUNC_TYPE is null;

DELETE FROM SYS_CUSTOMIZEAVAILABLE where TABNAME='KONFIG_CALCULATIONDATA'

INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,DATATYP,POSI,COMMENT,NACHKOMMASTELLEN,FIELDCATEGORY,CHG_USER,REC_USER)
select 'CalculationEditor','ConfigurationItem.CalculationData','ConfigurationItem.CalculationData.'+c.name,'KONFIG_CALCULATIONDATA',c.name,
CASE lower(t.name) WHEN 'int' THEN 23 WHEN 'float' THEN 29 WHEN 'datetime' THEN 30 when 'date' then 36 WHEN 'numeric' THEN 32 ELSE 9 END as Datatyp,
300+c.[column_id] as SequentialNumber,c.name,
CASE lower(t.name) WHEN 'int' THEN 0 WHEN 'float' THEN 2 WHEN 'numeric' THEN c.scale ELSE NULL END,2,@LOGUSER,@LOGUSER
from [sys].[all_columns] c inner join sys.types t on c.user_type_id=t.user_type_id
where c.[object_id]= Object_Id('KONFIG_CALCULATIONDATA') and t.name !='uniqueidentifier' and c.name not in ('BAUSTEINID','CHG_DATE','REC_DATE','GUEVON','GUEBIS','PASSIV','BEMERKUNG')


INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,DATATYP,POSI,COMMENT,NACHKOMMASTELLEN,FIELDCATEGORY,CHG_USER,REC_USER)
select 'CalculationCards','ConfigurationItem.CalculationData','ConfigurationItem.CalculationData.'+c.name,'KONFIG_CALCULATIONDATA',c.name,
CASE lower(t.name) WHEN 'int' THEN 23 WHEN 'float' THEN 29 WHEN 'datetime' THEN 30 when 'date' then 36 WHEN 'numeric' THEN 32 ELSE 9 END as Datatyp,
300+c.[column_id] as SequentialNumber,c.name,
CASE lower(t.name) WHEN 'int' THEN 0 WHEN 'float' THEN 2 WHEN 'numeric' THEN c.scale ELSE NULL END,2,@LOGUSER,@LOGUSER
from [sys].[all_columns] c inner join sys.types t on c.user_type_id=t.user_type_id
where c.[object_id]= Object_Id('KONFIG_CALCULATIONDATA') and t.name !='uniqueidentifier' and c.name not in ('BAUSTEINID','CHG_DATE','REC_DATE','GUEVON','GUEBIS','PASSIV','BEMERKUNG')


INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,DATATYP,POSI,COMMENT,NACHKOMMASTELLEN,FIELDCATEGORY,CHG_USER,REC_USER)
select 'ShoppingCart','ConfigurationItem.CalculationData','ConfigurationItem.CalculationData.'+c.name,'KONFIG_CALCULATIONDATA',c.name,
CASE lower(t.name) WHEN 'int' THEN 23 WHEN 'float' THEN 29 WHEN 'datetime' THEN 30 when 'date' then 36 WHEN 'numeric' THEN 32 ELSE 9 END as Datatyp,
300+c.[column_id] as SequentialNumber,c.name,
CASE lower(t.name) WHEN 'int' THEN 0 WHEN 'float' THEN 2 WHEN 'numeric' THEN c.scale ELSE NULL END,2,@LOGUSER,@LOGUSER
from [sys].[all_columns] c inner join sys.types t on c.user_type_id=t.user_type_id
where c.[object_id]= Object_Id('KONFIG_CALCULATIONDATA') and t.name !='uniqueidentifier' and c.name not in ('BAUSTEINID','CHG_DATE','REC_DATE','GUEVON','GUEBIS','PASSIV','BEMERKUNG')


INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,DATATYP,POSI,COMMENT,NACHKOMMASTELLEN,FIELDCATEGORY,CHG_USER,REC_USER)
select 'ProductConfigurationList','ConfigurationItem.CalculationData','ConfigurationItem.CalculationData.'+c.name,'KONFIG_CALCULATIONDATA',c.name,
CASE lower(t.name) WHEN 'int' THEN 23 WHEN 'float' THEN 29 WHEN 'datetime' THEN 30 when 'date' then 36 WHEN 'numeric' THEN 32 ELSE 9 END as Datatyp,
13000+c.[column_id] as SequentialNumber,c.name,
CASE lower(t.name) WHEN 'int' THEN 0 WHEN 'float' THEN 2 WHEN 'numeric' THEN c.scale ELSE NULL END,2,@LOGUSER,@LOGUSER
from [sys].[all_columns] c inner join sys.types t on c.user_type_id=t.user_type_id
where c.[object_id]= Object_Id('KONFIG_CALCULATIONDATA') and t.name !='uniqueidentifier' and c.name not in ('BAUSTEINID','CHG_DATE','REC_DATE','GUEVON','GUEBIS','PASSIV','BEMERKUNG')

DELETE FROM [dbo].[SYS_CUSTOMIZEAVAILABLE] where [TABNAME]='STAMM_CALCULATIONDATA'

INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,DATATYP,POSI,COMMENT,NACHKOMMASTELLEN,FIELDCATEGORY,CHG_USER,REC_USER)
select 'CalculationMasterData','Element.CalculationData','Element.CalculationData.'+c.name,'STAMM_CALCULATIONDATA',c.name,
CASE lower(t.name) WHEN 'int' THEN 23 WHEN 'float' THEN 29 WHEN 'datetime' THEN 30 when 'date' then 36 WHEN 'numeric' THEN 32 ELSE 9 END as Datatyp,
1800+c.[column_id] as SequentialNumber,c.name,
CASE lower(t.name) WHEN 'int' THEN 0 WHEN 'float' THEN 2 WHEN 'numeric' THEN c.scale ELSE NULL END,2,@LOGUSER,@LOGUSER
from [sys].[all_columns] c inner join sys.types t on c.user_type_id=t.user_type_id
where c.[object_id]= Object_Id('STAMM_CALCULATIONDATA') and t.name !='uniqueidentifier' and c.name not in ('BAUSTEINID','CHG_DATE','REC_DATE','GUEVON','GUEBIS','PASSIV','BEMERKUNG')

INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,DATATYP,POSI,COMMENT,NACHKOMMASTELLEN,FIELDCATEGORY,CHG_USER,REC_USER)
select 'PriceListEditor','ConstructionKit.Element.CalculationData','ConstructionKit.Element.CalculationData.'+c.name,'STAMM_CALCULATIONDATA',c.name,
CASE lower(t.name) WHEN 'int' THEN 23 WHEN 'float' THEN 29 WHEN 'datetime' THEN 30 when 'date' then 36 WHEN 'numeric' THEN 32 ELSE 9 END as Datatyp,
1700+c.[column_id] as SequentialNumber,c.name,
CASE lower(t.name) WHEN 'int' THEN 0 WHEN 'float' THEN 2 WHEN 'numeric' THEN c.scale ELSE NULL END,1,@LOGUSER,@LOGUSER
from [sys].[all_columns] c inner join sys.types t on c.user_type_id=t.user_type_id
where c.[object_id]= Object_Id('STAMM_CALCULATIONDATA') and t.name !='uniqueidentifier' and c.name not in ('BAUSTEINID','CHG_DATE','REC_DATE','GUEVON','GUEBIS','PASSIV','BEMERKUNG')

INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,DATATYP,POSI,COMMENT,NACHKOMMASTELLEN,FIELDCATEGORY,CHG_USER,REC_USER)
select 'ElementData','Element.CalculationData','Element.CalculationData.'+c.name,'STAMM_CALCULATIONDATA',c.name,
CASE lower(t.name) WHEN 'int' THEN 23 WHEN 'float' THEN 29 WHEN 'datetime' THEN 30 when 'date' then 36 WHEN 'numeric' THEN 32 ELSE 9 END as Datatyp,
1900+c.[column_id] as SequentialNumber,c.name,
CASE lower(t.name) WHEN 'int' THEN 0 WHEN 'float' THEN 2 WHEN 'numeric' THEN c.scale ELSE NULL END,2,@LOGUSER,@LOGUSER
from [sys].[all_columns] c inner join sys.types t on c.user_type_id=t.user_type_id
where c.[object_id]= Object_Id('STAMM_CALCULATIONDATA') and t.name !='uniqueidentifier' and c.name not in ('BAUSTEINID','CHG_DATE','REC_DATE','GUEVON','GUEBIS','PASSIV','BEMERKUNG')


--GroupCharacteristics
DELETE FROM SYS_CUSTOMIZEAVAILABLE where fieldname like 'GroupCharacteristics%'

INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,DATATYP,POSI,COMMENT,NACHKOMMASTELLEN,FIELDCATEGORY,CHG_USER,REC_USER)
SELECT 'CalculationMasterData' MODNAME,'Element.GroupCharacteristics' CLASSNAME,'Element.GroupCharacteristics('+CAST(LFD as varchar(3))+')' PROPERTYNAME, 'STAMM_BASE' TABNAME,'GroupCharacteristics('+CAST(LFD as varchar(3))+')' FIELDNAME,
9 as DataTyp,1150 + LFD as POSI, DEVAL COMMENT, NULL NACHKOMMASTELLEN, 1 FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM SYS_CODES WHERE DATAGRP='CB_BASE' and SPRACHE=@SPRACHE

INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,DATATYP,POSI,COMMENT,NACHKOMMASTELLEN,FIELDCATEGORY,CHG_USER,REC_USER)
SELECT 'PriceListEditor' MODNAME,'ConfigurationItem.GroupCharacteristics' CLASSNAME,'ConfigurationItem.GroupCharacteristics('+CAST(LFD as varchar(3))+')' PROPERTYNAME, 'KONFIG_BASE' TABNAME,'GroupCharacteristics('+CAST(LFD as varchar(3))+')' FIELDNAME,
9 as DataTyp,1150 + LFD as POSI, DEVAL COMMENT, NULL NACHKOMMASTELLEN, 1 FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM SYS_CODES WHERE DATAGRP='CB_BASE' and SPRACHE=@SPRACHE

INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,DATATYP,POSI,COMMENT,NACHKOMMASTELLEN,FIELDCATEGORY,CHG_USER,REC_USER)
SELECT 'PricingEditor' MODNAME,'ConfigurationItem.GroupCharacteristics' CLASSNAME,'ConfigurationItem.GroupCharacteristics('+CAST(LFD as varchar(3))+')' PROPERTYNAME, 'KONFIG_BASE' TABNAME,'GroupCharacteristics('+CAST(LFD as varchar(3))+')' FIELDNAME,
9 as DataTyp,1150 + LFD as POSI, DEVAL COMMENT, NULL NACHKOMMASTELLEN, 1 FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM SYS_CODES WHERE DATAGRP='CB_BASE' and SPRACHE=@SPRACHE

INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,DATATYP,POSI,COMMENT,NACHKOMMASTELLEN,FIELDCATEGORY,CHG_USER,REC_USER)
SELECT 'CalculationEditor' MODNAME,'ConfigurationItem.GroupCharacteristics' CLASSNAME,'ConfigurationItem.GroupCharacteristics('+CAST(LFD as varchar(3))+')' PROPERTYNAME, 'KONFIG_BASE' TABNAME,'GroupCharacteristics('+CAST(LFD as varchar(3))+')' FIELDNAME,
9 as DataTyp,1150 + LFD as POSI, DEVAL COMMENT, NULL NACHKOMMASTELLEN, 1 FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM SYS_CODES WHERE DATAGRP='CB_BASE' and SPRACHE=@SPRACHE

INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,DATATYP,POSI,COMMENT,NACHKOMMASTELLEN,FIELDCATEGORY,CHG_USER,REC_USER)
SELECT 'CalculationCards' MODNAME,'ConfigurationItem.GroupCharacteristics' CLASSNAME,'ConfigurationItem.GroupCharacteristics('+CAST(LFD as varchar(3))+')' PROPERTYNAME, 'KONFIG_BASE' TABNAME,'GroupCharacteristics('+CAST(LFD as varchar(3))+')' FIELDNAME,
9 as DataTyp,1150 + LFD as POSI, DEVAL COMMENT, NULL NACHKOMMASTELLEN, 1 FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM SYS_CODES WHERE DATAGRP='CB_BASE' and SPRACHE=@SPRACHE

INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,DATATYP,POSI,COMMENT,NACHKOMMASTELLEN,FIELDCATEGORY,CHG_USER,REC_USER)
SELECT 'ShoppingCart' MODNAME,'ConfigurationItem.GroupCharacteristics' CLASSNAME,'ConfigurationItem.GroupCharacteristics('+CAST(LFD as varchar(3))+')' PROPERTYNAME, 'KONFIG_BASE' TABNAME,'GroupCharacteristics('+CAST(LFD as varchar(3))+')' FIELDNAME,
9 as DataTyp,1150 + LFD as POSI, DEVAL COMMENT, NULL NACHKOMMASTELLEN, 1 FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM SYS_CODES WHERE DATAGRP='CB_BASE' and SPRACHE=@SPRACHE

INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,DATATYP,POSI,COMMENT,NACHKOMMASTELLEN,FIELDCATEGORY,CHG_USER,REC_USER)
SELECT 'Configurator' MODNAME,'ConfigurationItem.GroupCharacteristics' CLASSNAME,'ConfigurationItem.GroupCharacteristics('+CAST(LFD as varchar(3))+')' PROPERTYNAME, 'KONFIG_BASE' TABNAME,'GroupCharacteristics('+CAST(LFD as varchar(3))+')' FIELDNAME,
9 as DataTyp,1150 + LFD as POSI, DEVAL COMMENT, NULL NACHKOMMASTELLEN, 1 FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM SYS_CODES WHERE DATAGRP='CB_BASE' and SPRACHE=@SPRACHE

INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,DATATYP,POSI,COMMENT,NACHKOMMASTELLEN,FIELDCATEGORY,CHG_USER,REC_USER)
SELECT 'ConfigurationEditor' MODNAME,'ConfigurationItem.GroupCharacteristics' CLASSNAME,'ConfigurationItem.GroupCharacteristics('+CAST(LFD as varchar(3))+')' PROPERTYNAME, 'KONFIG_BASE' TABNAME,'GroupCharacteristics('+CAST(LFD as varchar(3))+')' FIELDNAME,
9 as DataTyp,1150 + LFD as POSI, DEVAL COMMENT, NULL NACHKOMMASTELLEN, 1 FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM SYS_CODES WHERE DATAGRP='CB_BASE' and SPRACHE=@SPRACHE

INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,DATATYP,POSI,COMMENT,NACHKOMMASTELLEN,FIELDCATEGORY,CHG_USER,REC_USER)
SELECT 'ElementData' MODNAME,'Element.GroupCharacteristics' CLASSNAME,'Element.GroupCharacteristics('+CAST(LFD as varchar(3))+')' PROPERTYNAME, 'STAMM_BASE' TABNAME,'GroupCharacteristics('+CAST(LFD as varchar(3))+')' FIELDNAME,
9 as DataTyp,1150 + LFD as POSI, DEVAL COMMENT, NULL NACHKOMMASTELLEN, 1 FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM SYS_CODES WHERE DATAGRP='CB_BASE' and SPRACHE=@SPRACHE


-- sonstige (vergessene) Felder

-- ConfigurationItem.Position 
DELETE FROM  SYS_CUSTOMIZEAVAILABLE WHERE PROPERTYNAME='ConfigurationItem.Position'
INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,COMMENT,DATATYP,VIEWONLY,FIELDCATEGORY,CHG_USER,REC_USER) values ('ConfigurationEditor','ConfigurationItem','ConfigurationItem.Position','Position',9,1,1,@LOGUSER,@LOGUSER)
INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,COMMENT,DATATYP,VIEWONLY,FIELDCATEGORY,CHG_USER,REC_USER) values ('CalculationCards','ConfigurationItem','ConfigurationItem.Position','Position',9,1,1,@LOGUSER,@LOGUSER)
INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,COMMENT,DATATYP,VIEWONLY,FIELDCATEGORY,CHG_USER,REC_USER) values ('CalculationEditor','ConfigurationItem','ConfigurationItem.Position','Position',9,1,1,@LOGUSER,@LOGUSER)
INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,COMMENT,DATATYP,VIEWONLY,FIELDCATEGORY,CHG_USER,REC_USER) values ('Configurator','ConfigurationItem','ConfigurationItem.Position','Position',9,1,1,@LOGUSER,@LOGUSER)
INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,COMMENT,DATATYP,VIEWONLY,FIELDCATEGORY,CHG_USER,REC_USER) values ('PricingEditor','ConfigurationItem','ConfigurationItem.Position','Position',9,1,1,@LOGUSER,@LOGUSER)
INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,COMMENT,DATATYP,VIEWONLY,FIELDCATEGORY,CHG_USER,REC_USER) values ('ProductConfigurationList','ConfigurationItem','ConfigurationItem.Position','Position',9,1,1,@LOGUSER,@LOGUSER)
INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,COMMENT,DATATYP,VIEWONLY,FIELDCATEGORY,CHG_USER,REC_USER) values ('ShoppingCart','ConfigurationItem','ConfigurationItem.Position','Position',9,1,1,@LOGUSER,@LOGUSER)

-- Proposal.IsReleased (T9251)
DELETE FROM SYS_CUSTOMIZEAVAILABLE WHERE MODNAME='ProposalList' AND PROPERTYNAME='Proposal.IsReleased'
INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,COMMENT,DATATYP,VIEWONLY,FIELDCATEGORY,CHG_USER,REC_USER) values ('ProposalList','Proposal','Proposal.IsReleased','Freigegeben',27,1,1,@LOGUSER,@LOGUSER)

/* werden nicht aktualisiert, SYS_CODES.VKFIELDS wird nicht verwendet
--VKFIELDS
DELETE FROM  SYS_CUSTOMIZEAVAILABLE WHERE CLASSNAME='ConfigurationItem.VKFields'
INSERT INTO SYS_CUSTOMIZEAVAILABLE (MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIELDCATEGORY,CHG_USER,REC_USER)
	SELECT 'CalculationEditor','ConfigurationItem.VKFields','ConfigurationItem.VKFields.'+a.devs,'',a.devs,a.deval,29,10000+ Row_NUMBER() OVER (ORDER BY a.num, a.devs),NULL,2,4,@LOGUSER,@LOGUSER from
	 (select  1 as num, upper(devs) devs, deval FROM SYS_CODES WHERE DATAGRP='VKFIELDS' and SPRACHE=@SPRACHE and devs like'E__' 
	  union select  2 , replace(devs,'$','') , deval FROM SYS_CODES WHERE DATAGRP='VKFIELDS' and SPRACHE=@SPRACHE and (devs like '$%' and devs not like '$$%') ) a

INSERT INTO SYS_CUSTOMIZEAVAILABLE (MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIELDCATEGORY,CHG_USER,REC_USER)
	SELECT 'PricingEditor','ConfigurationItem.VKFields','ConfigurationItem.VKFields.'+a.devs,'',a.devs,a.deval,29,10000+ Row_NUMBER() OVER (ORDER BY a.num, a.devs),NULL,2,4,@LOGUSER,@LOGUSER from
	 (select  1 as num, upper(devs) devs, deval FROM SYS_CODES WHERE DATAGRP='VKFIELDS' and SPRACHE=@SPRACHE and devs like'E__' 
	  union select  2 , replace(devs,'$','') , deval FROM SYS_CODES WHERE DATAGRP='VKFIELDS' and SPRACHE=@SPRACHE and (devs like '$%' and devs not like '$$%') ) a

INSERT INTO SYS_CUSTOMIZEAVAILABLE (MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIELDCATEGORY,CHG_USER,REC_USER)
	SELECT 'ConfigurationEditor','ConfigurationItem.VKFields','ConfigurationItem.VKFields.'+a.devs,'',a.devs,a.deval,29,10000+ Row_NUMBER() OVER (ORDER BY a.num, a.devs),NULL,2,4,@LOGUSER,@LOGUSER from
	 (select  1 as num, upper(devs) devs, deval FROM SYS_CODES WHERE DATAGRP='VKFIELDS' and SPRACHE=@SPRACHE and devs like'E__' 
	  union select  2 , replace(devs,'$','') , deval FROM SYS_CODES WHERE DATAGRP='VKFIELDS' and SPRACHE=@SPRACHE and (devs like '$%' and devs not like '$$%') ) a

INSERT INTO SYS_CUSTOMIZEAVAILABLE (MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIELDCATEGORY,CHG_USER,REC_USER)
	SELECT 'Configurator','ConfigurationItem.VKFields','ConfigurationItem.VKFields.'+a.devs,'',a.devs,a.deval,29,10000+ Row_NUMBER() OVER (ORDER BY a.num, a.devs),NULL,2,4,@LOGUSER,@LOGUSER from
	 (select  1 as num, upper(devs) devs, deval FROM SYS_CODES WHERE DATAGRP='VKFIELDS' and SPRACHE=@SPRACHE and devs like'E__' 
	  union select  2 , replace(devs,'$','') , deval FROM SYS_CODES WHERE DATAGRP='VKFIELDS' and SPRACHE=@SPRACHE and (devs like '$%' and devs not like '$$%') ) a

--VKTEXT
DELETE FROM  SYS_CUSTOMIZEAVAILABLE WHERE CLASSNAME='ConfigurationItem.VKText'
INSERT INTO SYS_CUSTOMIZEAVAILABLE (MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIELDCATEGORY,CHG_USER,REC_USER)
	SELECT 'CalculationEditor','ConfigurationItem.VKText','ConfigurationItem.VKText.'+a.devs,'',a.devs,a.deval,9,10200+ Row_NUMBER() OVER (ORDER BY a.devs),1,NULL,5,@LOGUSER,@LOGUSER from
	 (select replace(devs,'$$','') devs, deval FROM SYS_CODES WHERE DATAGRP='VKFIELDS' and SPRACHE=@SPRACHE and (devs like '$$%') ) a

INSERT INTO SYS_CUSTOMIZEAVAILABLE (MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIELDCATEGORY,CHG_USER,REC_USER)
	SELECT 'PricingEditor','ConfigurationItem.VKText','ConfigurationItem.VKText.'+a.devs,'',a.devs,a.deval,9,10200+ Row_NUMBER() OVER (ORDER BY a.devs),1,NULL,5,@LOGUSER,@LOGUSER from
	 (select replace(devs,'$$','') devs, deval FROM SYS_CODES WHERE DATAGRP='VKFIELDS' and SPRACHE=@SPRACHE and (devs like '$$%') ) a

INSERT INTO SYS_CUSTOMIZEAVAILABLE (MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIELDCATEGORY,CHG_USER,REC_USER)
	SELECT 'ConfigurationEditor','ConfigurationItem.VKText','ConfigurationItem.VKText.'+a.devs,'',a.devs,a.deval,9,10200+ Row_NUMBER() OVER (ORDER BY a.devs),1,NULL,5,@LOGUSER,@LOGUSER from
	 (select replace(devs,'$$','') devs, deval FROM SYS_CODES WHERE DATAGRP='VKFIELDS' and SPRACHE=@SPRACHE and (devs like '$$%') ) a

INSERT INTO SYS_CUSTOMIZEAVAILABLE (MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,COMMENT,DATATYP,POSI,VIEWONLY,NACHKOMMASTELLEN,FIELDCATEGORY,CHG_USER,REC_USER)
	SELECT 'Configurator','ConfigurationItem.VKText','ConfigurationItem.VKText.'+a.devs,'',a.devs,a.deval,9,10200+ Row_NUMBER() OVER (ORDER BY a.devs),1,NULL,5,@LOGUSER,@LOGUSER from
	 (select replace(devs,'$$','') devs, deval FROM SYS_CODES WHERE DATAGRP='VKFIELDS' and SPRACHE=@SPRACHE and (devs like '$$%') ) a
*/
--TextBausteinArt
DELETE FROM SYS_CUSTOMIZEAVAILABLE where fieldname like 'Longtext(%'
INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,DATATYP,POSI,COMMENT,NACHKOMMASTELLEN,FIELDCATEGORY,CHG_USER,REC_USER)
SELECT 'CalculationEditor' MODNAME,'ConfigurationItem.Longtext' CLASSNAME,'ConfigurationItem.Longtext('+DEVS+', '+SPRACHE+')' PROPERTYNAME, 'KONFIG_BASE' TABNAME,'Longtext('+DEVS+', '+SPRACHE+')' FIELDNAME,
9 as DataTyp,2100 + LFD as POSI, DEVAL COMMENT, NULL NACHKOMMASTELLEN, 7 FIELDCATEGORY,@LOGUSER,@LOGUSER
FROM SYS_CODES WHERE DATAGRP='TEXTBAUSTEINART'



-- dev-a 12.01.2021 ConstructionKit {

INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,DATATYP,POSI,COMMENT,NACHKOMMASTELLEN,FIELDCATEGORY,CHG_USER,REC_USER,STATUS,VIEWONLY)
SELECT 'ConstructionKit' MODNAME,'ConstructionKitItem.Element.GroupCharacteristics' CLASSNAME,'ConstructionKitItem.Element.GroupCharacteristics('+CAST(LFD as varchar(3))+')' PROPERTYNAME, 'STAMM_BAUKASTEN' TABNAME,'GroupCharacteristics('+CAST(LFD as varchar(3))+')' FIELDNAME,
9 as DataTyp,1150 + LFD as POSI, DEVAL COMMENT, NULL NACHKOMMASTELLEN, 1 FIELDCATEGORY,@LOGUSER,@LOGUSER,' 11',1
FROM SYS_CODES WHERE DATAGRP='CB_BASE' and SPRACHE=@SPRACHE

-- }

-- dev-a 10.05.2021 Elements - GroupCharacteristics {

INSERT INTO SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,DATATYP,POSI,COMMENT,NACHKOMMASTELLEN,FIELDCATEGORY,CHG_USER,REC_USER,STATUS,VIEWONLY)
SELECT 'Elements' MODNAME,'Element.GroupCharacteristics' CLASSNAME,'Element.GroupCharacteristics('+CAST(LFD as varchar(3))+')' PROPERTYNAME, 'STAMM_BASE' TABNAME,'GroupCharacteristics('+CAST(LFD as varchar(3))+')' FIELDNAME,
9 as DataTyp,1150 + LFD as POSI, DEVAL COMMENT, NULL NACHKOMMASTELLEN, 1 FIELDCATEGORY,@LOGUSER,@LOGUSER,' 11',1
FROM SYS_CODES WHERE DATAGRP='CB_BASE' and SPRACHE=@SPRACHE

-- FullNameExtended-Sätze zusätzlich anlegen
delete from SYS_CUSTOMIZEAVAILABLE where PROPERTYNAME like '%FullNameExtended%'
insert into SYS_CUSTOMIZEAVAILABLE(MODNAME,CLASSNAME,PROPERTYNAME,TABNAME,FIELDNAME,DATATYP,POSI,COMMENT,NACHKOMMASTELLEN,FIELDCATEGORY,CHG_USER,REC_USER,STATUS,VIEWONLY)
select MODNAME,CLASSNAME,PROPERTYNAME + 'Extended',TABNAME,FIELDNAME,DATATYP,POSI,COMMENT + ' und zusätzlich der Loginname',NACHKOMMASTELLEN,FIELDCATEGORY,CHG_USER,REC_USER,STATUS,VIEWONLY from SYS_CUSTOMIZEAVAILABLE where PROPERTYNAME like '%.FullName'

-- dev-b 09.08.2022 Fill empty comments (set Propertyname)
UPDATE SYS_CUSTOMIZEAVAILABLE set COMMENT=PROPERTYNAME WHERE COMMENT is NULL;
UPDATE SYS_CUSTOMIZEPO set COMMENT=FIELDNAME WHERE COMMENT is NULL;
-- }

end
")) {
							// Uses the timeout copied from the provider at construction. The whole
							// batch is one command, so this value bounds the entire rebuild rather
							// than any single statement inside it.
							dbCmd.CommandTimeout = CommandTimeout;
							// @LOGUSER is written to CHG_USER and REC_USER of every inserted row.
							// rec_chg_user holds the boxed login user id, or DBNull.Value when the
							// repository was built without startup info, in which case those
							// columns are inserted as NULL.
							tm.Database.AddInParameter(dbCmd, "@LOGUSER", DbType.Guid, rec_chg_user);
							// @SPRACHE chooses the language in the STAMM_ATTRDEFDICTIONARY join
							// for attribute comments, the SYS_CUSTOMLOCALISATION join for
							// custom-definition comments, and the SYS_CODES filter for
							// GroupCharacteristics rows. Both joins are left outer joins, so a
							// missing translation drops no row: custom definitions fall back to
							// PROPERTYNAME through isNULL, and attribute rows whose COMMENT stays
							// NULL are filled from PROPERTYNAME by the last UPDATE of the batch.
							// The Longtext rows are not filtered by language and get one row per
							// code in every language.
							tm.Database.AddInParameter(dbCmd, "@SPRACHE", DbType.String, language);

							// The batch runs in this order: attribute definitions, the
							// custom-definition tables, SYSCODE_FUNC_TYPE updates,
							// calculation-data columns, GroupCharacteristics, fixed properties,
							// Longtext, FullNameExtended copies, and finally the COMMENT fills.
							// The order matters at the end: every row whose PROPERTYNAME ends in
							// ".FullName" is copied with "Extended" appended before empty comments
							// are filled, so a copy whose COMMENT plus suffix comes out NULL under
							// SQL Server's default null concatenation still gets its PROPERTYNAME
							// as comment.
							try {
								// ExecuteNonQuery sends the batch as a single command. In it,
								// attribute definitions are grouped by name, so a name defined
								// several times gives one row per module, with min(dattyp)
								// choosing the type letter and max(objtext) the comment. The
								// calculation-data groups read sys.all_columns of their own table
								// instead, skipping uniqueidentifier columns and a fixed list of
								// names; POSI is base + column_id, so column 5 under base 300 gets
								// 305, and numeric columns keep their declared scale. Adding a
								// column to such a table therefore changes the rows produced by
								// the next reset.
								Utility.ExecuteNonQuery(tm, dbCmd);
								// Commit runs only when ExecuteNonQuery returned without throwing.
								// Inside the batch, the SYSCODE_FUNC_TYPE updates set 1 only where
								// the value is still NULL and the definition is INT with DATAGRP
								// set; for STAMM_FIRMA_CUSTOMDEFINITION, whose rows the batch
								// never deletes, a value already present is kept.
								tm.Commit();
							}
							catch (Exception) {
								// Rolling back undoes every DELETE already executed, so a failed
								// rebuild leaves the previous SYS_CUSTOMIZEAVAILABLE contents in
								// place instead of a partly emptied table.
								tm.Rollback();
								// A bare throw rethrows the original exception with its stack
								// trace, so callers see the database error itself; unlike Save,
								// this method does not wrap it, and the re-read at the end of the
								// method is skipped.
								throw;
							}
							finally {
								// Runs on both the success and the failure path, so the command is
								// released even while the exception propagates.
								dbCmd.Dispose();
							}

						}
					}

			// After the commit the templates of the requested module are read again with the same
			// module filter as GetColumnTemplates, but with no ORDER BY, so rows come back in
			// whatever order the database returns them.
			return SelectSystemViewColumnTemplateItems(string.Format("{0}=@p1", dbFieldNameModuleName), null, new OneParameterMapper(), new object[] { moduleName }, null);


		}

		#endregion


		#region Constructors
		private object rec_chg_user;
		private string language;
		/// <summary>
		/// Copied from the provider's DefaultCommandTimeout at construction and used only by the
		/// reset batch; the select and count methods read the provider's value afresh on each call.
		/// </summary>
		private int CommandTimeout;
		/// <summary>
		/// Optional; set only by the constructor that takes it. NewColumnTemplate uses it and
		/// DataHelper.Save receives it.
		/// </summary>
		private ICoreStartupInfo _CoreStartupInfo;
		/// <summary>
		/// Static names are resolved once, when the class is first used, from the mapping of
		/// SystemViewColumnTemplateItem; every SQL string built in this class is composed from
		/// them.
		/// </summary>
		private static string dbFieldNameModuleName = DataHelper.GetFieldName(typeof(SystemViewColumnTemplateItem), "ModuleName");
		private static string dbFieldNameSequentialNumber = DataHelper.GetFieldName(typeof(SystemViewColumnTemplateItem), "SequentialNumber");
		/// <summary>
		/// Single() requires exactly one key property on the mapped type; with none or several it
		/// throws, which surfaces as a TypeInitializationException the first time the class is
		/// used.
		/// </summary>
		private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(SystemViewColumnTemplateItem),
			DataHelper.KeyPropertiesCache(typeof(SystemViewColumnTemplateItem)).Single().Name);
		/// <summary>
		/// The table name is placed after "dbo." in every SELECT and COUNT statement built here.
		/// </summary>
		private static string dbTableName = DataHelper.GetTableName(typeof(SystemViewColumnTemplateItem));

		
		/// <summary>
		/// This constructor leaves _CoreStartupInfo unset, so OnCreated leaves user and language empty.
		/// </summary>
		public SqlSystemViewColumnTemplateItemsRepository()
		{
			// Runs the shared initialisation while _CoreStartupInfo is still null.
			OnCreated();
		}

		/// <summary>
		/// Shared by both constructors and called after _CoreStartupInfo is assigned, so the user
		/// and language it copies reflect the startup info when there is one. The values are
		/// copied, so later changes on the startup info do not reach an existing repository.
		/// </summary>
		private void OnCreated()
		{
			// Stored once here; only the reset batch uses this copy.
			CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
			var ci = _CoreStartupInfo;
			// The cast to object boxes the id so both branches of the conditional share one type;
			// without startup info the field starts as null.
			this.rec_chg_user = ci != null ? (object)ci.LoginUserID : null;
			// Replaces null with DBNull.Value because ADO.NET parameters need DBNull, not null, to
			// send SQL NULL.
			this.rec_chg_user = this.rec_chg_user ?? DBNull.Value;
			// Without startup info the language stays null and is passed unchanged as the @SPRACHE
			// value.
			this.language = ci != null ? ci.LoginLanguage : null;

		}

		/// <summary>
		/// Use this constructor when items are created or saved: the startup info is needed by
		/// NewColumnTemplate and handed to DataHelper.Save.
		/// </summary>
		public SqlSystemViewColumnTemplateItemsRepository(ICoreStartupInfo coreStartupInfo)
		{
			// Assigned before OnCreated so that method can read the login user and language from
			// it.
			_CoreStartupInfo = coreStartupInfo;
			// Captures user and language from the startup info just assigned.
			OnCreated();
		}

		#endregion
		

		#region Properties
		
		/// <summary>
		/// Get current provider
		/// </summary>
		public ILeegooBuilderProvider CurrentProvider {
			get
			{
				// Resolved on every access, so a provider replaced in DataRepository is seen at
				// once.
				return DataRepository.Provider;
			}
		}
		#endregion
		
		#region Methods

		/// <summary>
		/// Selects an object by primary key.
		/// </summary>
		/// <param name="primaryKey">The primary key value.</param>
		/// <returns>An SystemViewColumnTemplateItem object.</returns>
		public SystemViewColumnTemplateItem LoadByPrimaryKey(Guid primaryKeyValue)
		{
			 // The key column is qualified with the table name so the filter stays unambiguous
			 // when the control-field query joins SYS_BENUTZER. SingleOrDefault returns null when
			 // no row matches and throws if more than one does.
			 return SelectSystemViewColumnTemplateItems(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
				null,
				new PrimaryKeyParameterMapper(),
				new object[] { primaryKeyValue }, doForAll:null)
				.SingleOrDefault();
		}

		/// <summary>
		/// Selects a collection of objects.
		/// </summary>
		/// <param name="where">The SQL WHERE clause. Optional, can be a null reference.</param>
		/// <param name="orderby">The SQL ORDER BY clause. Optional, can be a null reference.</param>
		/// <param name="doForAll">An Action delegate to call for each result row, or a null reference.</param>
		/// <returns>An SystemViewColumnTemplateItems object.</returns>
		public SystemViewColumnTemplateItems SelectSystemViewColumnTemplateItems(string where, string orderby, Action<SystemViewColumnTemplateItem> doForAll)
		{
			// Passes no parameter mapper or values, so where must be complete SQL without @
			// placeholders; no row limit applies and control fields are not loaded.
			return SelectSystemViewColumnTemplateItems(where, orderby, null, null, doForAll);
		}
		
		/// <summary>
		/// Selects an object by primary key.
		/// </summary>
		/// <param name="primaryKey">The primary key value.</param>
		/// <param name="isQueryControlFields">true if you want load data with controlfields, for example with CreatorName and ModifierName</param>
		/// <returns>An SystemViewColumnTemplateItem object.</returns>
		public SystemViewColumnTemplateItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
		{
			// Same key filter as the overload above, but forwards isQueryControlFields, so when it
			// is true the row is read together with ModifierName and CreatorName from the user
			// joins.
			return SelectSystemViewColumnTemplateItems(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
				null,
				new PrimaryKeyParameterMapper(),
				new object[] { primaryKeyValue }, 
				doForAll:null, 
				isQueryControlFields:isQueryControlFields)
				.SingleOrDefault();
		}
			
		/// <summary>
		/// Selects a collection of objects.
		/// </summary>
		/// <param name="where">The SQL WHERE clause. Optional, can be a null reference.</param>
		/// <param name="orderby">The SQL ORDER BY clause. Optional, can be a null reference.</param>
		/// <param name="isQueryControlFields">true if you want load data with controlfields, for example with CreatorName and ModifierName</param>
		/// <param name="doForAll">An Action delegate to call for each result row, or a null reference.</param>
		/// <returns>An SystemViewColumnTemplateItems object.</returns>
		public SystemViewColumnTemplateItems SelectSystemViewColumnTemplateItems(string where, string orderby, Action<SystemViewColumnTemplateItem> doForAll, bool isQueryControlFields)
		{
			// Like the overload above but forwards isQueryControlFields; still no parameters are
			// bound, so where must carry its values inline.
			return SelectSystemViewColumnTemplateItems(where, orderby, null, null, doForAll, isQueryControlFields);
		}

		/// <summary>
		/// Selects a collection of objects.
		/// </summary>
		/// <param name="fqb">FilterQueryBuilder</param>
		/// <param name="doForAll">An Action delegate to call for each result row, or a null reference.</param>
		/// <param name="isQueryControlFields">true if you want load data with controlfields, for example with CreatorName and ModifierName</param>
		/// <returns>An SystemViewColumnTemplateItems object.</returns>
		public SystemViewColumnTemplateItems SelectSystemViewColumnTemplateItems(FilterQueryBuilder fqb, Action<SystemViewColumnTemplateItem> doForAll, bool isQueryControlFields)
		{
			// -1 is the sentinel for no limit: the core method omits the Top clause for it. A
			// limited builder with MaxRowNumber 50 yields "Select Top 50 * from …".
			long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			// The builder supplies WHERE text, ORDER BY text, mapper and values; its clauses are
			// inserted into the SQL verbatim, so they must name columns of the mapped table.
			return SelectSystemViewColumnTemplateItems(
				maxRowNumber,
				fqb.WhereClause,
				fqb.OrderBy,
				fqb.ParamsMapper,
				fqb.ParamsValue,
				doForAll,
				isQueryControlFields);
		}

		/// <summary>
		/// Selects a collection of objects.
		/// </summary>
		/// <param name="where">The SQL WHERE clause. Optional, can be a null reference.</param>
		/// <param name="orderby">The SQL ORDER BY clause. Optional, can be a null reference.</param>
		/// <param name="parameterMapper">An IParameterMapper used to map parameter values onto the WHERE clause.</param>
		/// <param name="parameterValues">An array of parameter values.</param>
		/// <param name="doForAll">An Action delegate to call for each result row, or a null reference.</param>
		/// <param name="isQueryControlFields">true if you want load data with controlfields, for example with CreatorName and ModifierName</param>
		/// <returns>An SystemViewColumnTemplateItems object.</returns>
		public SystemViewColumnTemplateItems SelectSystemViewColumnTemplateItems(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<SystemViewColumnTemplateItem> doForAll, bool isQueryControlFields)
		{
			// Fixes the row limit at -1, so all matching rows are returned.
			return SelectSystemViewColumnTemplateItems(-1, @where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}

		/// <summary>
		/// Selects a collection of objects.
		/// </summary>
		/// <param name="fqb">FilterQueryBuilder</param>
		/// <param name="doForAll">An Action delegate to call for each result row, or a null reference.</param>
		/// <returns>An SystemViewColumnTemplateItems object.</returns>
		public SystemViewColumnTemplateItems SelectSystemViewColumnTemplateItems(FilterQueryBuilder fqb, Action<SystemViewColumnTemplateItem> doForAll)
		{
			// Same limit rule as the builder overload above, with control fields always off.
			long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectSystemViewColumnTemplateItems(
				maxRowNumber,
				fqb.WhereClause,
				fqb.OrderBy,
				fqb.ParamsMapper,
				fqb.ParamsValue,
				doForAll, false);
		}

		/// <summary>
		/// Selects a collection of objects.
		/// </summary>
		/// <param name="where">The SQL WHERE clause. Optional, can be a null reference.</param>
		/// <param name="orderby">The SQL ORDER BY clause. Optional, can be a null reference.</param>
		/// <param name="parameterMapper">An IParameterMapper used to map parameter values onto the WHERE clause.</param>
		/// <param name="parameterValues">An array of parameter values.</param>
		/// <param name="doForAll">An Action delegate to call for each result row, or a null reference.</param>
		/// <returns>An SystemViewColumnTemplateItems object.</returns>
		public SystemViewColumnTemplateItems SelectSystemViewColumnTemplateItems(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<SystemViewColumnTemplateItem> doForAll)
		{
			// Used by GetColumnTemplates, LoadByPrimaryKey and ResetAvailableAttribute: no row
			// limit and no control fields.
			return SelectSystemViewColumnTemplateItems(-1, @where, orderby, parameterMapper, parameterValues, doForAll, false);
		}
            
		/// <summary>
		/// Selects a collection of SystemViewColumnTemplateItem objects.
		/// </summary>
		/// <param name="MaxRowNumber">Maximum row number</param>
		/// <param name="where">An SQL WHERE clause. Optional, can be a null reference.</param>
		/// <param name="orderby">An SQL ORDER BY clause. Optional, can be a null reference.</param>
		/// <param name="parameterMapper">An IParameterMapper used to map parameter values onto the WHERE clause.</param>
		/// <param name="parameterValues">An array of parameter values.</param>
		/// <param name="doForAll">An Action delegate to call for each result row, or a null reference.</param>
		/// <param name="isQueryControlFields">true if you want load data with controlfields, for example with CreatorName and ModifierName</param>
		/// <returns>An SystemViewColumnTemplateItems object.</returns>
		public SystemViewColumnTemplateItems SelectSystemViewColumnTemplateItems(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<SystemViewColumnTemplateItem> doForAll, bool isQueryControlFields)
		{

			// The mapper must match the columns selected below: the control-field query adds
			// ModifierName and CreatorName, so it gets the other full map.
			var rowMapper = isQueryControlFields ? SystemViewColumnTemplateItemHelper.GetFullMap1() : SystemViewColumnTemplateItemHelper.GetFullMap();
			// Created before the query so an empty result still returns an empty collection rather
			// than null.
			var systemViewColumnTemplateItems = new SystemViewColumnTemplateItems();
			
			// Read once so the same provider supplies both the transaction object and the timeout.
			var provider = DataRepository.Provider;
			// No BeginTransaction is called; the object is used only to reach its Database for
			// this read and is disposed at the end of the block.
			using (var dbManager = provider.CreateTransaction())
			{
			    // A null or empty filter drops the clause entirely; otherwise the text gets a
			    // leading space and keyword, so "X=@p1" becomes " Where X=@p1" and joins directly
			    // after the table name.
			    string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
		        // Same rule for sorting: null or empty means no Order By clause, and the database
		        // decides the row order.
		        string orderByClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
		        string sql;
		        // Control fields need two joins on SYS_BENUTZER, one through CHG_USER for the
		        // modifier name and one through REC_USER for the creator name.
		        if(isQueryControlFields) //Create column ModifierName and CreatorName
		        {
		            // The select list is <table>.* so only the template columns plus the two user
		            // names come back. Left outer joins keep rows whose user ids match no user,
		            // giving NULL names. Filters and sort keys naming a column that SYS_BENUTZER
		            // also has must be qualified with the table name. With limit 10 the text
		            // starts "Select Top 10 T.*, b.USERNAME As ModifierName, c.USERNAME As
		            // CreatorName from dbo.T Left Outer Join …".
		            sql = string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", 
		                                (MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString()), dbTableName, whereClause , orderByClause);
		        }
                else
                {
                    // Plain form: with no limit, filter or sort this becomes "Select  * from
                    // dbo.T"; SQL ignores the doubled space left by the empty Top part.
                    sql = string.Format("Select {0} * from dbo.{1}{2}{3}", 
		                                (MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString()), dbTableName, whereClause , orderByClause);
                }

				// The command is disposed at the end of the block, after all rows have been read.
				using (DbCommand cmd = dbManager.Database.GetSqlStringCommand(sql))
				{
					// Uses the provider's current default, not the CommandTimeout field captured
					// at construction.
					cmd.CommandTimeout = provider.DefaultCommandTimeout;
					// Parameters are bound only when a mapper is given; the WHERE text must then
					// use the placeholders that mapper assigns, such as @p1.
					if(parameterMapper != null)
					    parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					// The reader lives only inside this block; every row is materialised before it
					// closes, so the returned collection holds no open reader.
					using (NullableDataReader reader = new NullableDataReader(dbManager.Database.ExecuteReader(cmd)))
					{
						// Rows are processed one at a time in the order the query returns them.
						while (reader.Read())
						{
							// The mapper chosen above turns the current row into a new item.
							var item = rowMapper.MapRow(reader);

							// The optional callback sees each item before AcceptChanges is called
							// on it, so whatever it changes is already in place when the item's
							// changes are accepted.
							if (doForAll != null)
								doForAll(item);

							// Called on every loaded item, so an item read here is added only
							// after its changes have been accepted.
							item.AcceptChanges();
							// Items are added in read order, so the collection keeps the ORDER BY
							// of the query.
							systemViewColumnTemplateItems.Add(item);
						}
					}
				}
			}
			return systemViewColumnTemplateItems;
		}
			

		/// <summary>
		/// Updates the provided object in its persistent store. 
		/// </summary>
		/// <param name="systemViewColumnTemplateItem">The SystemViewColumnTemplateItem to Update.</param>
		/// <returns>CoreErrorInfo with <b>true</b> If the object was updated and <b>false</b> otherwise.</returns>
		public CoreErrorInfo Save(SystemViewColumnTemplateItem systemViewColumnTemplateItem)
		{
			// Wraps the single item in a list so it takes the same transactional path as a list
			// save.
			var systemViewColumnTemplateItems = new List<SystemViewColumnTemplateItem> { systemViewColumnTemplateItem };
			return Save(systemViewColumnTemplateItems);
		}


		/// <summary>
		/// Saves the collection object in its persistent store. 
		/// </summary>
		/// <param name="systemViewColumnTemplateItems">The SystemViewColumnTemplateItems to Save.</param>
		/// <returns>CoreErrorInfo with <b>true</b> If the object was updated and <b>false</b> otherwise.</returns>
		public CoreErrorInfo Save(IList<SystemViewColumnTemplateItem> systemViewColumnTemplateItems)
		{
			// Stays null on success; only a failure replaces it with a CoreErrorInfo, so callers
			// test the result for null.
			CoreErrorInfo ret = null;
			// Each call opens its own transaction; the internal overloads taking a
			// TransactionManager save inside a caller's transaction instead.
			using (var tm = DataRepository.Provider.CreateTransaction())
			{
				// Started before any save work so all items and the BeforeSave deletes share one
				// transaction.
				tm.BeginTransaction();
				try
				{
					// Delegates to the internal overload, which hands the list to DataHelper.Save
					// with the BeforeSave hook.
					Save(tm, systemViewColumnTemplateItems);
					// One commit for the whole list, so either all items are saved or none.
					tm.Commit();
				}
				catch (Exception exp)
				{
					// Any exception rolls back every item of the list, including localisation keys
					// already deleted by BeforeSave.
					tm.Rollback();
					// The exception is wrapped, not rethrown, so callers learn of a failure only
					// from the returned object.
					ret = new CoreErrorInfo(exp);
				}
			}
			return ret;
		}

		/// <summary>
		/// For callers that already own a transaction: nothing is committed or rolled back here,
		/// which stays with the owner of trm.
		/// </summary>
		internal void Save(TransactionManager trm, SystemViewColumnTemplateItem systemViewColumnTemplateItem)
		{
			var systemViewColumnTemplateItems = new List<SystemViewColumnTemplateItem> { systemViewColumnTemplateItem };
			Save(trm, systemViewColumnTemplateItems);
		}


		/// <summary>
		/// Core save step shared by every Save overload; it runs in the given transaction and
		/// neither commits nor catches.
		/// </summary>
		internal void Save(TransactionManager trm, IList<SystemViewColumnTemplateItem> systemViewColumnTemplateItems)
		{
			// DataHelper.Save gets the list, three callbacks and the startup info. Only the first
			// callback does work, calling BeforeSave with the transaction and the item; the other
			// two are empty. When each callback runs is decided by DataHelper.Save.
			DataHelper.Save(trm,
				systemViewColumnTemplateItems,
				(tm, p) => { BeforeSave(tm, p); },
				(tm, p) => { },
				p => { },
				_CoreStartupInfo);
		}


		/// <summary>
		/// Called through DataHelper.Save's first callback with the same transaction, so a later
		/// rollback restores any row it deletes.
		/// </summary>
		private void BeforeSave(TransactionManager tm, SystemViewColumnTemplateItem systemViewColumnTemplateItem)
		{
			// Only items in the Deleted state are touched; new and modified items pass through
			// unchanged.
			if (systemViewColumnTemplateItem.State() == ObjectState.Deleted)
			{
				// Deletes every SYS_CUSTOMLOCALISATIONKP row with the item's term id; if none
				// exists the statement affects zero rows and raises no error.
				using (var dbCmd = tm.Database.GetSqlStringCommand("DELETE FROM SYS_CUSTOMLOCALISATIONKP where TERM_ID = @termid"))
				{
					// The term id is bound as a string parameter rather than written into the SQL
					// text.
					tm.Database.AddInParameter(dbCmd, "@termid", DbType.String, systemViewColumnTemplateItem.GetTermID());
					// Executed with tm passed along, so it belongs to the same transaction as the
					// rest of the save.
					Utility.ExecuteNonQuery(tm, dbCmd);
				}
			}
		}

		/// <summary>
		/// Return current count rows in table
		/// </summary>
		/// <param name="where">An SQL WHERE clause. Optional, can be a null reference.</param>
		/// <returns>Count rows</returns>
		public int CountSystemViewColumnTemplateItems(FilterQueryBuilder fqb)
		{
			// Uses only the builder's filter, mapper and values; its row limit and sort order do
			// not affect a count.
			return CountSystemViewColumnTemplateItems(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
		}
		
		/// <summary>
		/// Return current count rows in table
		/// </summary>
		/// <param name="where">An SQL WHERE clause. Optional, can be a null reference.</param>
		/// <returns>Count rows</returns>
		public int CountSystemViewColumnTemplateItems(string where)
		{
			// No mapper or values, so where must contain no parameter placeholders.
			return CountSystemViewColumnTemplateItems(where, null, null);
		}
		
		/// <summary>
		/// Return current count rows in table
		/// </summary>
		/// <param name="where">An SQL WHERE clause. Optional, can be a null reference.</param>
		/// <param name="parameterMapper">An IParameterMapper used to map parameter values onto the WHERE clause.</param>
		/// <param name="parameterValues">An array of parameter values.</param>
		/// <returns>count rows</returns>
		public int CountSystemViewColumnTemplateItems(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			// -1 is only an initial value; it is overwritten by the scalar, or the method throws
			// before returning.
			int accounts = -1;
			var provider = DataRepository.Provider;
			// As in the select method, the transaction object only supplies the Database; no
			// transaction is begun.
			using (var dbManager = provider.CreateTransaction())
			{
				// Same clause rule as the select: null or empty gives no Where, otherwise a
				// leading space and the keyword are added.
				string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", @where);
				// The filter sits inside a subquery that aliases the table as _main, so filter
				// text may qualify columns with _main. Example: where "X=@p1" gives "select
				// count(0) from (Select * from dbo.T as _main Where X=@p1) as _sq_", and count(0)
				// counts every row of that subquery.
				string sql = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_"
					, dbTableName, whereClause);
				using (DbCommand cmd = dbManager.Database.GetSqlStringCommand(sql))
				{
					// Provider default timeout, read afresh on each call.
					cmd.CommandTimeout = provider.DefaultCommandTimeout;
					// Parameters are bound whenever values are given, and the mapper is used in
					// that case, so a caller passing values must also pass a mapper; null values
					// become DBNull.Value.
					if (parameterValues != null)
						parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					// COUNT returns an int in SQL Server, which the cast unboxes; an empty table
					// or a filter matching nothing yields 0.
					accounts = (int)dbManager.Database.ExecuteScalar(cmd);
				}
			}
			return accounts;
		}
		#endregion

	}
}
