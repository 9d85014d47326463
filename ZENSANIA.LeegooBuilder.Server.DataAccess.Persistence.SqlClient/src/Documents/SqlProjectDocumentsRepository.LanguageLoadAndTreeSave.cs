/*
 * Loads a project's documents for one language together with rows whose language column holds '*',
 * and saves a whole document tree in one transaction. Load reuses the general
 * SelectProjectDocuments query from the other part of this class. LoadHeaders builds its own
 * column list and joins the user table to get creator and modifier names. A tree save writes
 * non-deleted nodes in depth-first order and then writes deleted nodes in the reverse of that
 * order.
 */
using System;
using System.Data.Common;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Documents
{
  public partial class SqlProjectDocumentsRepository
  {
    /// <summary>
    /// Names are resolved once from the ProjectDocument mapping and shared by both parts of the
    /// class. The key lookup uses Single, so the type must map exactly one key property or type
    /// initialization throws.
    /// </summary>
    static string dbFieldNameInternalProjectID = DataHelper.GetFieldName(typeof(ProjectDocument), "InternalProjectID");
    static string dbFieldNameLanguage = DataHelper.GetFieldName(typeof(ProjectDocument), "Language");
    static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ProjectDocument), DataHelper.KeyPropertiesCache(typeof(ProjectDocument)).Single().Name);
    static string dbTableName = DataHelper.GetTableName(typeof(ProjectDocument));

    public ProjectDocuments Load(Guid InternalProjectID, String Language)
    {
      // @p1 and @p2 are bound in that order by TwoParameterMapper. No row limit, ordering or
      // control fields apply.
      return SelectProjectDocuments(String.Format("{0}=@p1 AND ({1}=@p2 OR {1}='*')", dbFieldNameInternalProjectID, dbFieldNameLanguage), null, new TwoParameterMapper(), new object[] { InternalProjectID, Language }, null);
    }

    public ProjectDocuments LoadHeaders(Guid InternalProjectID, String Language)
    {
      return LazyLoad(InternalProjectID, Language);
    }

    ProjectDocuments LazyLoad(Guid InternalProjectID, String language)
    {
      // GetFullMap2 must match the explicit column list below plus the two joined name columns.
      var rowMap = ProjectDocumentHelper.GetFullMap2();
      var transactionManager = DataRepository.Provider.CreateTransaction();

      // Columns are table-qualified because the joined user table is also in scope. A null or
      // empty language filters on the project only; the second value is still passed but no clause
      // uses it.
      var languageClause = language.IsNullOrEmpty() ? String.Format("[{1}].[{0}]=@p1", dbFieldNameInternalProjectID, dbTableName) : String.Format("[{2}].[{0}]=@p1 AND ([{2}].[{1}]=@p2 OR [{2}].[{1}]='*')", dbFieldNameInternalProjectID, dbFieldNameLanguage, dbTableName);
      var filterClause = String.IsNullOrEmpty(languageClause) ? String.Empty : " Where " + languageClause;

      var orderBy = String.Empty;

      // {0} takes a TOP clause, {1} the table, {2} the filter and {3} the ordering. The left joins
      // keep documents whose creator or modifier has no user row, and those names come back null.
      string sqlString = @"Select {0} [{1}].[KONFIG_TEXTPROJEKT_ID], [{1}].[KONFIG_PROJEKT_ID], [{1}].[POSI], [{1}].[SPRACHE]
                                            ,[{1}].[BENENNUNG],[{1}].[BEMERKUNG], [{1}].[STAMM_FIRMA_ID1], [{1}].[STAMM_KONTAKT_ID1]
                                            ,[{1}].[STAMM_FIRMA_ID2], [{1}].[STAMM_KONTAKT_ID2], [{1}].[TYPE], [{1}].[PARENT], [{1}].[COPYRELEVANT]
                                            ,[{1}].[REC_DATE], [{1}].[CHG_DATE], [{1}].[REC_USER], [{1}].[CHG_USER], [{1}].[COMPRESSED],
                    b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    				Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}";

      var maxRow = String.Empty;

      var qry = transactionManager.Database.CreateSqlStringAccessor(String.Format(sqlString, maxRow, dbTableName, filterClause, orderBy),
                                                                new TwoParameterMapper(), rowMap);

      var parameterValues = new object[] { InternalProjectID, language };

      var result = new ProjectDocuments();
      // Null values become DBNull.Value so the provider sends SQL NULL.
      foreach (var item in qry.Execute(parameterValues.Select(x => x ?? DBNull.Value).ToArray()))
      {
        // Accepting changes right after mapping keeps freshly loaded items from being treated as
        // pending edits.
        item.AcceptChanges();
        result.Add(item);
      }

      transactionManager.Dispose();

      return result;
    }

    public CoreErrorInfo DeleteProjectDocument(ProjectDocument projectDocument)
    {
      // Deletion uses the same Save path as inserts and updates; the item's deleted state decides
      // the operation.
      projectDocument.MarkAsDeleted();
      return Save(projectDocument);
    }

    public CoreErrorInfo SaveProjectDocument(ProjectDocument projectDocument)
    {
      return Save(projectDocument);
    }

    public CoreErrorInfo Save(ProjectDocumentsTree pdTree)
    {
      CoreErrorInfo ci = null;

      // Returns null on success. On any exception the whole tree is rolled back and the exception
      // is returned wrapped in CoreErrorInfo.
      using (var transactionManager = DataRepository.Provider.CreateTransaction())
      {
        transactionManager.BeginTransaction();

        try
        {
          Save(transactionManager, pdTree);

          transactionManager.Commit();
        }
        catch (Exception exc)
        {
          transactionManager.Rollback();
          ci = new CoreErrorInfo(exc);
        }
      }
      return ci;
    }

    void Save(TransactionManager trm, ProjectDocumentsTree pdTree)
    {
      // The enumerator yields the root first, so Skip(1) leaves the root item itself unsaved.
      Core.TreeStructureItem<ProjectDocument> root = pdTree.Root.RootTreeItem;

      DataHelper.Save<ProjectDocument>(trm, root.DepthFirstEnumerator.Skip(1)
                                                         .Where(x => x.State() != ObjectState.Deleted), null,
                                                                ((tm, p) => { }), ((p) => { }), this._CoreStartupInfo);

      // Reversal puts deleted children ahead of their parents. For root→A→A1 with A and A1 both
      // deleted, A1 is written before A.
      DataHelper.Save<ProjectDocument>(trm, root.DepthFirstEnumerator.Skip(1)
                                                         .Where(x => x.State() == ObjectState.Deleted)
                                                         .Reverse(), null,
                                                                ((tm, p) => { }), ((p) => { }), this._CoreStartupInfo);


    }

  }
}
