/*
 * Reads and saves product groups together with their language texts from the SYS_CODES table. The
 * read methods cast the provider's current database to SqlDatabase and run raw SQL, then map rows
 * with ProductGroupItemHelper and mark each item unchanged with AcceptChanges so that later saves
 * see no pending edits. GetExtendedProductGroupsWithFilter runs two statements in one batch and
 * joins their results in memory by product group code. NewProductGroup proposes the next free
 * numbers, and Save(ExtendedProductGroupItem) checks them again inside its transaction before it
 * writes the texts, moves referencing STAMM_BASE rows when needed, and finally writes the group
 * record.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Global;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System;
using System.Linq;
using System.Collections;
using System.Data;
using System.Data.Common;
using Z.ExtensionMethods;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.ProductGroups
{
	using ProductGroups = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups.ProductGroups;
	public partial class SqlProductGroupsRepository
    {

        /// <summary>
        /// Because the attribute's error flag is true, any call to this method fails to compile.
        /// </summary>
        [Obsolete("This method don't use anymore", true)]
		public BusinessFields LoadAsBusinessFields(string language)
		{
            // Builds a three-level tree of business field, then main product group, then product
            // group, with one leaf for each PRODGRP text in the given language. Product groups
            // that have no business field land in a bucket whose Code is null, and that bucket is
            // inserted at index 0.
            BusinessFields retBusinessFields = null;
            
            // The three text lookups and the product group query run inside a single transaction
            // scope wrapper.
            using (TransactionUtils.CreateTransactionScopeWrapper())
            {
                // ToDictionary throws if a data group holds the same Code twice for this language.
                // The indexer lookups further down throw if a referenced business field or main
                // group has no text in this language.
                var businessFieldTextsDictionary = DataRepository.Repository<ISysCodesRepository>(_CoreStartupInfo).LoadSysCodes("BUSIFIELD", language).ToDictionary(x => x.Code);
                var productGroupTexts = DataRepository.Repository<ISysCodesRepository>(_CoreStartupInfo).LoadSysCodes("PRODGRP", language);
                var productGroupTextsDictionary = productGroupTexts.ToDictionary(x => x.Code);
                var mainProductGroupTextsDictionary = DataRepository.Repository<ISysCodesRepository>(_CoreStartupInfo).LoadSysCodes("PRODGRPMAIN", language).ToDictionary(x => x.Code);

                SqlDatabase db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
                var prodGroups = new ProductGroups();
                // The comma join with SYS_CODES keeps only the STAMM_PRODGRP rows whose PRODGRP
                // code has a text in this language.
                using (DbCommand dbCommand = db.GetSqlStringCommand(
                    @"Select pg.* From STAMM_PRODGRP pg, SYS_CODES sc
                                    Where pg.PRODGRP=sc.LFD and sc.SPRACHE=@SPRACHE and sc.DATAGRP='PRODGRP'"))
                {
                    db.AddInParameter(dbCommand, "@SPRACHE", DbType.String, language);

                    using (IDataReader dataReader = db.ExecuteReader(dbCommand))
                    {
                        using (NullableDataReader reader = new NullableDataReader(dataReader))
                        {
                            while (reader.Read())
                            {
                                ProductGroupItem productGroupItem = new ProductGroupItem();
                                ProductGroupItemHelper.FullMap(productGroupItem, reader);
                                productGroupItem.AcceptChanges();
                                prodGroups.Add(productGroupItem);
                            }
                        }
                    }
                }
                retBusinessFields = new BusinessFields();
                
                foreach (SysCodeItem item in productGroupTexts)
                {
                    // SingleOrDefault throws if more than one loaded row carries this code. When
                    // no row carries it, busi and prodgrpmain are null and the leaf falls into the
                    // null/null bucket.
                    var pg = prodGroups.Where(x => x.ProductGroup == item.Code).SingleOrDefault();
                    var busi = pg?.BusinessField;
                    var prodgrpmain = pg?.MainProductGroup;

                    // A null busi matches the bucket whose Code is null. For example, two codes
                    // that both lack a business field share one BusinessField created at index 0.
                    var bf = retBusinessFields.Where(x => x.Code == busi).SingleOrDefault();
                    if (bf == null)
                    {
                        bf = new BusinessField();
                        if (busi == null)
                            retBusinessFields.Insert(0, bf);
                        else 
                            retBusinessFields.Add(bf);
                    }
                    bf.Code = busi;
                    bf.Text = busi != null ? businessFieldTextsDictionary[busi].Text : null;

                    var mpg = bf.DataItems.Where(xx => xx.Code == prodgrpmain).SingleOrDefault();
                    if (mpg == null)
                    {
                        mpg = new MainProductGroup();
                        bf.DataItems.Add(mpg);
                    }
                    mpg.Code = prodgrpmain;
                    mpg.Text = prodgrpmain != null ? mainProductGroupTextsDictionary[prodgrpmain].Text : null;
                    // The leaf is a new item built from the text entry, not the loaded row pg, so
                    // it carries only codes and texts.
                    var innerp = new ProductGroupItem
                    {
                        ProductGroup = item.Code,
                        MainProductGroup = prodgrpmain,
                        MainProductGroupText = mpg.Text,
                        BusinessField = busi,
                        BusinessFieldText = bf.Text,
                        ProductGroupText = productGroupTextsDictionary[item.Code].Text

                    };
                    innerp.AcceptChanges();
                    mpg.ProductGroups.Add(innerp);
                }
            }
            return retBusinessFields;
		}

		/// <summary>
		/// Only product groups that have a PRODGRP text in the language are returned, because that
		/// join is an inner join. Missing business field or main group texts come back as null
		/// through the outer joins. Rows are ordered by the text position POSI.
		/// </summary>
		public ProductGroups GetProductGroups(string language)
		{
			SqlDatabase db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
			var prodGroups = new ProductGroups();
			using (DbCommand dbCommand = db.GetSqlStringCommand(
                @"Select pg.*, 
                        sc.DEVAL AS ProductGroupText, sc1.DEVAL as BusinessFieldText, sc2.DEVAL AS MainProductGroupText
                        From STAMM_PRODGRP pg inner join SYS_CODES sc on pg.PRODGRP=sc.LFD and sc.SPRACHE=@SPRACHE and sc.DATAGRP='PRODGRP'
                        Left outer join SYS_CODES sc1 on pg.BUSIFIELD=sc1.LFD and sc1.SPRACHE=@SPRACHE and sc1.DATAGRP='BUSIFIELD'
                        Left outer join SYS_CODES sc2 on pg.PRODGRPMAIN=sc2.LFD and sc2.SPRACHE=@SPRACHE and sc2.DATAGRP='PRODGRPMAIN' ORDER BY sc.POSI"))
			{
				db.AddInParameter(dbCommand, "@SPRACHE", DbType.String, language);

				using (IDataReader dataReader = db.ExecuteReader(dbCommand))
				{
					using (NullableDataReader reader = new NullableDataReader(dataReader))
					{
						while (reader.Read())
						{
							ProductGroupItem productGroupItem = new ProductGroupItem();
							ProductGroupItemHelper.FullMap(productGroupItem, reader);


							// These aliased columns come from the SYS_CODES joins and are not part
							// of what FullMap fills.
							productGroupItem.ProductGroupText = reader.GetNullableString("ProductGroupText");
                            productGroupItem.BusinessFieldText = reader.GetNullableString("BusinessFieldText");
							productGroupItem.MainProductGroupText = reader.GetNullableString("MainProductGroupText");
							
                            productGroupItem.AcceptChanges();
                            prodGroups.Add(productGroupItem);
						}
					}
				}
			}

			return prodGroups;
		}

        /// <summary>
        /// Filtering and ordering come from the FilterQueryBuilder. Only the second statement of
        /// the batch uses its where clause and sort, so the first result set always reads every
        /// PRODGRP text.
        /// </summary>
        public ExtendedProductGroups GetExtendedProductGroupsWithFilter(FilterQuery filterProductGroup)
		{
            FilterQueryBuilder fqb = new FilterQueryBuilder(filterProductGroup);

            string where = fqb.WhereClause;
            IParameterMapper mapper = fqb.ParamsMapper;
            object[] paramvalues = fqb.ParamsValue;
            string orderby = fqb.OrderBy;



            ExtendedProductGroups extendedProductGroups = new ExtendedProductGroups();
            // Collects the PRODGRP text rows, grouped by the value read as "LFD", for lookup by
            // product group code in the second pass.
            Hashtable hashtable = new Hashtable();

			SqlDatabase db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;

            // The first statement returns one row for each product group text in each language
            // listed under SPRACHESYS. The second adds NumberOfElements, the count of STAMM_BASE
            // rows that point at each group.
            string sql = @"
--Select sc.* From SYS_CODES sc Where sc.DATAGRP='PRODGRP'
Select distinct sc.*, sp.LFD From SYS_CODES sc, SYS_CODES sp Where sc.DATAGRP='PRODGRP'
and sp.DATAGRP='SPRACHESYS' and sc.SPRACHE = sp.DEVS order by sp.LFD;

select _main.*, a.NumberOfElements from STAMM_PRODGRP _main left outer join 
    (SELECT s.STAMM_PRODGRP_ID , COUNT(s.STAMM_PRODGRP_ID) NumberOfElements FROM STAMM_BASE s group by s.STAMM_PRODGRP_ID ) 
            a on a.STAMM_PRODGRP_ID=_main.STAMM_PRODGRP_ID " + 
            (string.IsNullOrEmpty(where) ? string.Empty : "Where " + where) +
            @" order by " + orderby + @"
";


            using (DbCommand dbCommand = db.GetSqlStringCommand(sql
                ))
			{
                mapper.AssignParameters(dbCommand, paramvalues);
                // Uses the timeout that OnCreated copied from the provider default when the
                // repository was created.
                dbCommand.CommandTimeout = this.CommandTimeout;

                using (IDataReader dataReader = db.ExecuteReader(dbCommand))
				{
					using (NullableDataReader reader = new NullableDataReader(dataReader))
					{
                        while (reader.Read())
                        {
                            // The first row for a code creates its SysCodes list, and later rows
                            // for the same code are appended to it.
                            SysCodes sc = hashtable[reader["LFD"]] as SysCodes;
                            if (sc == null)
                            {
                                sc = new SysCodes();
                                hashtable.Add(reader["LFD"], sc);
                            }
                            SysCodeItem sci = new SysCodeItem();
                            SysCodeItemHelper.FullMap(sci, reader);
                            sci.AcceptChanges();
                            sc.Add(sci);
                        }
                        // Moves to the result set of the second statement in the batch.
                        if (reader.NextResult())
                        {
                            while (reader.Read())
                            {
                                ExtendedProductGroupItem extendedProductGroupItem = new ExtendedProductGroupItem();
                                ProductGroupItemHelper.FullMap((ProductGroupItem)extendedProductGroupItem, reader);
                                

                                // The outer join yields null for groups that no STAMM_BASE row
                                // points at, and such groups get 0.
                                extendedProductGroupItem.NumberOfElements =
                                    reader.GetNullableInt32("NumberOfElements") ?? 0;


                                var tsc = hashtable[extendedProductGroupItem.ProductGroup] as SysCodes;
                                // A group with no text rows keeps an empty SysCodes list.
                                if (tsc != null)
                                    tsc.ForEach(x => extendedProductGroupItem.SysCodes.Add(x));
                                    


                                extendedProductGroupItem.AcceptChanges();
                                extendedProductGroups.Add(extendedProductGroupItem);


                            }
                        }
                    }
				}
			}

			return extendedProductGroups;
        }

        /// <summary>
        /// The inner catch rolls back and records the error. The outer catch records errors raised
        /// before the transaction exists, such as from creating the repository or the transaction.
        /// ObjectData is set to the item whether or not the save succeeded, including any
        /// renumbering done here.
        /// </summary>
        public SaveExtendedProductGroupResponse Save(ExtendedProductGroupItem item)
        {
            var ret = new SaveExtendedProductGroupResponse();
            try
            {
                

                SqlSysCodesRepository sqlSysCodesRepository = new SqlSysCodesRepository(_CoreStartupInfo);

                using (var tr = DataRepository.Provider.CreateTransaction())
                {
                    tr.BeginTransaction();
                    try
                    {

                        if (item.State() == ObjectState.Added)
                        {
                            // isNULL turns an empty table into 0, so the first group gets code 1
                            // and position 1.
                            int LastProdgroup = (int)Utility.ExecuteScalar(tr, tr.Database.GetSqlStringCommand("SELECT isNULL(MAX(LFD),0) FROM SYS_CODES WHERE DATAGRP='PRODGRP'"));
                            int LastPosi = (int)Utility.ExecuteScalar(tr, tr.Database.GetSqlStringCommand("SELECT isNULL(MAX(POSI),0) FROM STAMM_PRODGRP"));

                            // If either number is already taken, both are reassigned. For example,
                            // with LastProdgroup 12, LastPosi 40 and an item holding 12 and 45,
                            // the item becomes 13 and 41, and every text row follows.
                            if (item.ProductGroup <= LastProdgroup ||
                                item.SequentialNumber <= LastPosi)
                            {
                                item.ProductGroup = LastProdgroup + 1;
                                item.SequentialNumber = LastPosi + 1;
                                //vale anche per tutte le lingue
                                item.SysCodes.ForEach(x => { x.Code = item.ProductGroup; x.SequentialNumber = item.SequentialNumber; });
                            }
                        }


                        //qui la descrizione nel sys_codes (su tutte le lingue)
                        sqlSysCodesRepository.Save(tr, item.SysCodes);

                        // STAMM_BASE rows are moved to the target group before the group record
                        // itself is written, so that none of them is left pointing at the deleted
                        // group.
                        if (item.State() == ObjectState.Deleted && item.MoveToProductGroupID.HasValue)
                        {
                            using (DbCommand cmd = tr.Database.GetSqlStringCommand("UPDATE STAMM_BASE SET STAMM_PRODGRP_ID = @newPRODGRP_ID WHERE STAMM_PRODGRP_ID= @oldPRODGRP_ID"))
                            {
                                tr.Database.AddInParameter(cmd, "@oldPRODGRP_ID", DbType.Guid, item.ProductGroupID);
                                tr.Database.AddInParameter(cmd, "@newPRODGRP_ID", DbType.Guid, item.MoveToProductGroupID);
                                
                                Utility.ExecuteNonQuery(tr, cmd);
                            }
                        }

                        //qui il record
                        Save(tr, item);

                        // Committing here makes the text rows, the moved STAMM_BASE rows and the
                        // group record take effect together.
                        tr.Commit();
                    }
                    catch (Exception ex)
                    {
                        ret.ErrorInfo = new CoreErrorInfo(ex);
                        tr.Rollback();
                    }


                }
            }
            catch (Exception ex)
            {
                ret.ErrorInfo = new CoreErrorInfo(ex);
            }
            ret.ObjectData = item;
            return ret;
        }

        /// <summary>
        /// Proposes an unsaved group with the next code and position, without reserving them. If
        /// another save takes these numbers first, Save renumbers the item inside its own
        /// transaction.
        /// </summary>
        public ExtendedProductGroupItem NewProductGroup()
        {
            var item = new ExtendedProductGroupItem();
            using (TransactionUtils.CreateTransactionScopeWrapper())
            {
                LeegooBuilderProvider provider = DataRepository.Provider;
                int LastProdgroup = (int)provider.ExecuteScalar(CommandType.Text, "SELECT isNULL(MAX(LFD),0) FROM SYS_CODES WHERE DATAGRP='PRODGRP'");
                int LastPosi = (int)provider.ExecuteScalar(CommandType.Text, "SELECT isNULL(MAX(POSI),0) FROM STAMM_PRODGRP");

                item.ProductGroupID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
                item.ProductGroup = LastProdgroup + 1;
                item.SequentialNumber = LastPosi + 1;

                // Attaches the PRODGRP text items that NewSysCodeItemDataGroup creates for the new
                // code and position.
                foreach (var sci in DataRepository.Repository<ISysCodesRepository>(_CoreStartupInfo).NewSysCodeItemDataGroup("PRODGRP", false, item.ProductGroup, item.SequentialNumber).DicOfSysCodes.Values)
                    item.SysCodes.Add(sci);

                // This needs the repository to have been built with an ICoreStartupInfo, because
                // the parameterless constructor leaves _CoreStartupInfo null.
                _CoreStartupInfo.AssignRecControlFields(item);

            }
            return item;
        }
    }
}
