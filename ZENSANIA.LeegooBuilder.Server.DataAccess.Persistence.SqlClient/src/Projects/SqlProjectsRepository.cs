/*
 * Reads and writes project rows and each project's custom-definition values in a SQL Server
 * database. Most reads go through the seven-argument SelectProjects. It builds a SELECT with
 * optional TOP, WHERE and ORDER BY, and optionally joins creator and modifier user names. It maps
 * each row into a Project and accepts its changes. LoadHeaders first turns the caller's
 * project-right list into an OR-joined SQL filter. Custom values come from
 * GetCustomDefinitionValues, which loads every definition and the stored values for a batch of
 * project IDs, then adds new unsaved items for definitions a project lacks. Saves go through
 * DataHelper.Save, with hooks that unlink text projects on delete and store changed custom values
 * after each project.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.Reader;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Data;
using System.Data.Common;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using Z.ExtensionMethods;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Projects
{
    /// <summary>
    /// The parameterless constructor leaves _CoreStartupInfo null. That field is passed to every
    /// repository lookup and record-control stamping call in this class.
    /// </summary>
    public class SqlProjectsRepository : IProjectsRepository, IBaseRepository
    {
        /// <summary>
        /// Set from the provider default in OnCreated. GetCustomDefinitionValues and the delete
        /// hook use it, while SelectProjects and CountProjects read the provider default directly.
        /// </summary>
        private int CommandTimeout;
        private ICoreStartupInfo _CoreStartupInfo;
    
    public bool ExistsProjectId(string projectId)
    {
        // Binds the project number as @p1 and loads the matching full rows only to test their
        // count.
        var collection = SelectProjects("(PRJNUM = @p1)", null, new OneParameterMapper(), new object[] { projectId }, null);
        return collection.Count > 0;
    }

    /// <summary>
    /// Builds a SQL predicate from the user's rights and runs it as the base filter. For example,
    /// rights [OwnProjects, OwnBusifieldProjects] with business field 3 give "(REC_USER =
    /// '&lt;id&gt;') OR (BUSIFIELD = '3')". OwnProjects assigns rather than appends, so it replaces
    /// any fragments built by rights listed before it. AllProjects removes all restriction.
    /// </summary>
    public TrackableCollection<Project> LoadHeaders(LBUser currentUser, List<LoadProjectUserRightEnums> listProjectUserRightEnums, FilterQuery filterQuery)
    {
        // Used only as a null check that enables the two user-group rights below.
        LBUsergroups ownerGroup = DataRepository.Repository<ILBUsergroupsRepository>(_CoreStartupInfo).LoadByUserID(currentUser.UserID);

        // Person and company are loaded on demand and stored on currentUser, so the company ID,
        // company type and business field below can be read from them.
        if (currentUser.Person == null && currentUser.PersonID.HasValue)
        {
            currentUser.Person = DataRepository.Repository<IPersonsRepository>(_CoreStartupInfo).LoadByPrimaryKey(currentUser.PersonID.Value);
        }

        if (currentUser.Person?.Company == null && currentUser.Person?.InternalCompanyID != null)
        {
            currentUser.Person.Company = DataRepository.Repository<ICompaniesRepository>(_CoreStartupInfo).LoadByPrimaryKey(currentUser.Person.InternalCompanyID.Value);
        }

        Guid? companyID = currentUser.Person?.Company?.InternalCompanyID;
        // With no company, the type defaults to 1, which selects column STAMM_FIRMA_ID1. A company
        // of type 2 selects STAMM_FIRMA_ID2 instead.
        int companyType = currentUser.Person?.Company?.CompanyType ?? 1;
        int? busifield = currentUser.Person?.BusinessField;

        string filter = null;

        if (listProjectUserRightEnums.Count == 0)
        {
            // A predicate that is never true, so an empty right list returns no projects.
            filter = "(1 = 2)"; // it means there is no right, so no need to continue;
        }

        foreach (LoadProjectUserRightEnums rightEnum in listProjectUserRightEnums)
        {
            if (rightEnum.ToString().Equals("AllProjects"))
            {
                // AllProjects wins over every other right, wherever it appears in the list.
                filter = null;
                break;
            }

            if (rightEnum.ToString().Equals("OwnProjects"))
            {
                filter = string.Format("(REC_USER = '{0}')", currentUser.UserID);
            }

            if (rightEnum.ToString().Equals("OwnBusifieldProjects"))
            {
                if (busifield.HasValue)
                {
                    if (!string.IsNullOrEmpty(filter))
                    {
                        filter += " OR ";
                    }
                    filter += string.Format("(BUSIFIELD = '{0}')", busifield);
                }
            }

            if (rightEnum.ToString().Equals("OwnSupplierProjects"))
            {
                if (companyID.HasValue)
                {
                    if (!string.IsNullOrEmpty(filter))
                    {
                        filter += " OR ";
                    }
                    filter += string.Format("(STAMM_FIRMA_ID" + companyType + " = '{0}')", companyID);

                }
            }

            // Subquery for the IDs of all users who share any group of GROUPTYPE '1' with the
            // current user, the current user included. It is rebuilt on each pass but only used by
            // the two user-group rights.
            string selectUserIds = string.Format("(select DISTINCT(SYS_BENUTZER_ID) from SYS_BENUTZERGRP where (SYS_USERGROUP_ID in (select SYS_USERGROUP_ID from SYS_USERGROUP where (GROUPTYPE = '1') AND (SYS_USERGROUP_ID in (select SYS_USERGROUP_ID from SYS_BENUTZERGRP where SYS_BENUTZER_ID = '{0}'  )))))", currentUser.UserID);

            if (rightEnum.ToString().Equals("OwnUserGroupProjects"))
            {
                if (ownerGroup != null)
                {
                    if (!string.IsNullOrEmpty(filter))
                    {
                        filter += " OR ";
                    }
                    // Matches projects created by those users.
                    filter += string.Format("(REC_USER in {0})", selectUserIds);
                }
            }

            if (rightEnum.ToString().Equals("OwnUserGroupProjectsRegardingOwner"))
            {
                if (ownerGroup != null)
                {
                    if (!string.IsNullOrEmpty(filter))
                    {
                        filter += " OR ";
                    }
                    // Unlike the previous right, this matches on the SYS_BENUTZER_ID column rather
                    // than the creator column.
                    filter += string.Format("(SYS_BENUTZER_ID in {0})", selectUserIds);
                }
            }
        }

        // This covers rights that were present but added no fragment. For example, a sole
        // OwnBusifieldProjects right for a person without a business field falls back to matching
        // nothing.
        if (string.IsNullOrEmpty(filter) && !listProjectUserRightEnums.Any(x => x.ToString().Equals("AllProjects")))
        {
            filter = "(1 = 2)";
        }

        if (filterQuery != null)
        {
            if (!string.IsNullOrEmpty(filter))
            {
                // Without the parentheses, the AND added by the query builder would bind only to
                // the last OR term. With them, "(A) OR (B)" becomes "((A) OR (B))" before it is
                // joined with the caller's filter.
                filter = "(" + filter + ")"; // embrace last existing 'Or' part 
            }

            var filterProject = new FilterQueryBuilder(filterQuery, filter, LogicalOperatorType.And, null);
            return SelectProjects(filterProject, null);
        }

        // With no filter query there is no ordering and no row limit.
        return SelectProjects(filter, null, null);
    }

    public TrackableCollection<Project> LoadHeadersByFilter(FilterQuery filterQuery)
    {
        // The query alone defines the filter, with no rights-based base clause.
        var filterProject = new FilterQueryBuilder(filterQuery, null, LogicalOperatorType.None, null);
        return SelectProjects(filterProject, null);
    }

    public Dictionary<Guid, ProjectCustomDefinitionValues> LoadAllCustomDefinitionValues(List<Guid> projectIDs)
    {
        return GetCustomDefinitionValues(projectIDs);
    }

    public void Save(IEnumerable<Project> projects)
    {
        // Passes no hooks, so unlike Save(Project) it does not clear text-project links or store
        // custom values.
        DataHelper.Save<Project>(projects, null, null, null, _CoreStartupInfo);
    }
    
    /// <summary>
    /// Reads the whole project table into a DataTable and builds the tree from the ID and PAREN
    /// columns. Custom values for all IDs are fetched first, so each node can receive its own
    /// values as it is mapped.
    /// </summary>
    public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.Projects LoadProjects()
    {
        DataSet dataSet = ((SqlDatabase)DataRepository.Provider.CurrentDatabase).ExecuteDataSet(CommandType.Text, "Select * from dbo." + dbTableName);

        DataTable dataTable = dataSet.Tables[0];

        ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.Projects projects = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.Projects();

        List<Guid> IDs = new List<Guid>();

        for (int i = 0; i < dataTable.Rows.Count; i++)
        {
            // The cast requires a non-null GUID in every row.
            IDs.Add((Guid)dataTable.Rows[i]["KONFIG_PROJEKT_ID"]);
        }

        Dictionary<Guid, ProjectCustomDefinitionValues> customDefValue = GetCustomDefinitionValues(IDs);

        // BeginInit and EndInit bracket the tree build.
        projects.BeginInit();
        new TreeStructureCreator("KONFIG_PROJEKT_ID", "PAREN").CreateAllTreeStructureItems(projects, dataTable, (x, y) =>
        {
            DoForAll(x, y, customDefValue);
        });
        projects.EndInit();

        dataTable.Dispose();
        dataSet.Dispose();

        return projects;
    }
    
    private void DoForAll(Project project, DataRow dataRow, Dictionary<Guid, ProjectCustomDefinitionValues> customDefValue)
    {
        ProjectHelper.FullMap(project, dataRow);

        // The indexer throws on a missing key. GetCustomDefinitionValues adds an entry for every
        // requested ID, so each row loaded above has one.
        project.ProjectCustomDefinitionValues = customDefValue[project.InternalProjectID];
    }

    public void LoadCompanies(Project project, LoadCompaniesSet companiesSet)
    {
        // BeginUpdate and EndUpdate bracket both company assignments. A flag whose ID is null
        // leaves that company property untouched.
        project.BeginUpdate();

        if ((companiesSet & LoadCompaniesSet.Company1ID) != 0)
        {
            if (project.Company1ID.HasValue)
            {
                project.Company1 = DataRepository.Repository<ICompaniesRepository>(_CoreStartupInfo).LoadByPrimaryKey(project.Company1ID.Value);
            }
        }

        if ((companiesSet & LoadCompaniesSet.Company2ID) != 0)
        {
            if (project.Company2ID.HasValue)
            {
                project.Company2 = DataRepository.Repository<ICompaniesRepository>(_CoreStartupInfo).LoadByPrimaryKey(project.Company2ID.Value);
            }
        }

        project.EndUpdate();

    }

    public void LoadCustomDefinitionValues(Project project)
    {
        // The callback links each stored value back to this project. Default items created for
        // missing values are not passed to it.
        project.ProjectCustomDefinitionValues = LoadCustomDefinitionValues(project.InternalProjectID, x => { x.Project = project; });
    }

    /// <summary>
    /// Builds one project's value collection in two reads. The first read collects definitions
    /// keyed by their ID, and for a repeated ID the first row is kept. The second read maps the
    /// stored values for the project, and then each definition without a stored value gets a new
    /// blank item.
    /// </summary>
    private ProjectCustomDefinitionValues LoadCustomDefinitionValues(Guid projectID, Action<ProjectCustomDefinitionValueItem> doForAll)
    {
        SqlDatabase database = (SqlDatabase)DataRepository.Provider.CurrentDatabase;

        Hashtable htCustomDefinition = new Hashtable();

        using (DbCommand selectCommand = database.GetSqlStringCommand("Select * From KONFIG_PROJEKT_CUSTOMDEFINITION cd"))
        {
            database.AddInParameter(selectCommand, "@KONFIG_PROJEKT_ID", DbType.Guid, projectID);
            using (IDataReader reader = database.ExecuteReader(selectCommand))
            {
                using (NullableDataReader nullableReader = new NullableDataReader(reader))
                {
                    while (nullableReader.Read())
                    {
                        ProjectCustomDefinitionItem projectCustomDefinitionItem = htCustomDefinition[nullableReader["KONFIG_PROJEKT_CUSTOMDEFINITION_ID"]] as ProjectCustomDefinitionItem;
                        if (projectCustomDefinitionItem == null)
                        {
                            projectCustomDefinitionItem = new ProjectCustomDefinitionItem();
                            ProjectCustomDefinitionItemHelper.FullMap(projectCustomDefinitionItem, nullableReader);
                            projectCustomDefinitionItem.AcceptChanges();


                            htCustomDefinition.Add(nullableReader["KONFIG_PROJEKT_CUSTOMDEFINITION_ID"], projectCustomDefinitionItem);
                        }
                    }
                }
            }
        }

        // Records which definition IDs already have a stored value for this project.
        Hashtable htCustomValue = new Hashtable();

        ProjectCustomDefinitionValues customDefinitionValues = new ProjectCustomDefinitionValues();

        using (DbCommand selectCommand = database.GetSqlStringCommand(
        "Select * From KONFIG_PROJEKT_CUSTOMVALUE cv Where cv.KONFIG_PROJEKT_ID = @KONFIG_PROJEKT_ID"))
        {
            database.AddInParameter(selectCommand, "@KONFIG_PROJEKT_ID", DbType.Guid, projectID);
            using (IDataReader reader = database.ExecuteReader(selectCommand))
            {
                using (NullableDataReader nullableReader = new NullableDataReader(reader))
                {
                    while (nullableReader.Read())
                    {
                        ProjectCustomDefinitionValueItem item = new ProjectCustomDefinitionValueItem();
                        ProjectCustomDefinitionValueItemHelper.FullMap(item, nullableReader);
                        // The definition is found by ID in the table from the first read, and it
                        // also receives a back reference to this collection.
                        item.ProjectCustomDefinitionItem = htCustomDefinition[item.ProjectCustomDefinitionID] as ProjectCustomDefinitionItem;
                        item.ProjectCustomDefinitionItem.ProjectCustomDefinitionValues = customDefinitionValues;

                        htCustomValue[item.ProjectCustomDefinitionID] = item.ProjectCustomDefinitionItem;

                        // The callback runs before AcceptChanges, so anything it sets is accepted
                        // along with the mapped columns.
                        if (doForAll != null)
                        {
                            doForAll(item);
                        }

                        item.AcceptChanges();
                        customDefinitionValues.Add(item);
                    }
                }
            }
        }

        ICoreUtilsRepository coreUtils = DataRepository.Repository<ICoreUtilsRepository>();

        // Each definition with no stored value gets a new item with a fresh ID and stamped control
        // fields. The item is not accepted, so it stays new until saved.
        foreach (DictionaryEntry entry in htCustomDefinition)
        {
            if (htCustomValue[entry.Key] == null)
            {
                ProjectCustomDefinitionValueItem item = new ProjectCustomDefinitionValueItem();

                item.ProjectCustomValuesItemID = coreUtils.GetNewGuid();

                item.ProjectID = projectID;
                item.ProjectCustomDefinitionItem = entry.Value as ProjectCustomDefinitionItem;
                _CoreStartupInfo.AssignRecControlFields(item);

                customDefinitionValues.Add(item);
            }
        }

        htCustomDefinition = null;

        return customDefinitionValues;
    }
    #region Project FilterQueryBuilder

    public TrackableCollection<Project> GetProjectsWithFilter(FilterQuery filterProject)
    {
        // Builds the WHERE, ORDER BY, row limit and parameters from the query alone.
        var fqb = new FilterQueryBuilder(filterProject, LogicalOperatorType.None);

        List<Guid> projectIDs = new List<Guid>();

        // Project IDs are collected while rows are mapped, so all custom values can be fetched in
        // one batched query afterwards.
        TrackableCollection<Project> projects = SelectProjects(fqb, x =>
            {
                projectIDs.Add(x.InternalProjectID);
            });

        Dictionary<Guid, ProjectCustomDefinitionValues> defValues = GetCustomDefinitionValues(projectIDs);
        projects.ForEach(x =>
        {
            x.ProjectCustomDefinitionValues = defValues[x.InternalProjectID];
            x.ProjectCustomDefinitionValues.ForEach(y =>
            {
                // The back link is set inside BeginUpdate and EndUpdate on each value item.
                y.BeginUpdate();
                y.Project = x;
                y.EndUpdate();
            });
        });
        return projects;
    }
    #endregion
    #region Projects

    /// <summary>
    /// Returns one value collection for every requested ID. Each collection holds the stored values
    /// plus new blank items for definitions without a value. The IDs go to the server as an XML
    /// fragment of v elements with an a attribute. The batch below copies them into a keyed temp
    /// table and returns two result sets: all definitions, then the stored values of the listed
    /// projects. An empty ID list yields an empty dictionary.
    /// </summary>
    public Dictionary<Guid, ProjectCustomDefinitionValues> GetCustomDefinitionValues(IList<Guid> projectIDs)
    {
        string xml = CoreHelper.GetXMLFragment(projectIDs, true, "v", "a");

        SqlDatabase database = (SqlDatabase)DataRepository.Provider.CurrentDatabase;

        // The temp table belongs to this connection's session, so the batch runs on its own
        // connection, which is closed at the end.
        DbConnection connection = database.CreateConnection();
        connection.Open();
        string sSQLString = @"begin
        CREATE TABLE #ProjectTempTable(
             [PROJECT_ID] [uniqueidentifier] PRIMARY KEY
        ) ON [PRIMARY]

        -- use attribute-based XML structure to improve performance when the number of identifiers increases  
        --INSERT INTO #ProjectTempTable(PROJECT_ID)
        --   SELECT [R].[nref].value('Value[1]', 'uniqueidentifier') PROJECT_ID
        --    FROM  @XML_ITEMS.nodes('/Values') AS R(nref) OPTION (OPTIMIZE FOR ( @XML_ITEMS = NULL ))
        INSERT INTO #ProjectTempTable(PROJECT_ID)
            SELECT [R].[Value].value('.', 'uniqueidentifier') PROJECT_ID
        FROM  @XML_ITEMS.nodes('vs/v/@a') AS R(Value) OPTION (OPTIMIZE FOR ( @XML_ITEMS = NULL ))

        Select * From KONFIG_PROJEKT_CUSTOMDEFINITION cd

        Select * From KONFIG_PROJEKT_CUSTOMVALUE cv, #ProjectTempTable tt Where cv.KONFIG_PROJEKT_ID = tt.PROJECT_ID

end
";

        Hashtable htCustomDefinition = new Hashtable();

        Dictionary<Guid, Hashtable> htCustomValues = new Dictionary<Guid, Hashtable>();
        Dictionary<Guid, ProjectCustomDefinitionValues> values = new Dictionary<Guid, ProjectCustomDefinitionValues>();

        using (DbCommand selectCommand = database.GetSqlStringCommand(sSQLString))
        {
            selectCommand.Connection = connection;
            selectCommand.CommandTimeout = CommandTimeout;

            DbParameter parameter = selectCommand.CreateParameter();
            parameter.DbType = DbType.Xml;
            parameter.Direction = ParameterDirection.Input;
            parameter.ParameterName = "@XML_ITEMS";
            parameter.Value = xml;

            selectCommand.Parameters.Add(parameter);

            using (IDataReader reader = selectCommand.ExecuteReader())
            {
                using (NullableDataReader nullableReader = new NullableDataReader(reader))
                {
                    while (nullableReader.Read())
                    {
                        ProjectCustomDefinitionItem projectCustomDefinitionItem = new ProjectCustomDefinitionItem();
                        ProjectCustomDefinitionItemHelper.FullMap(projectCustomDefinitionItem, nullableReader);
                        projectCustomDefinitionItem.AcceptChanges();
                        // Assigning through the indexer means a repeated definition ID keeps the
                        // last row.
                        htCustomDefinition[nullableReader["KONFIG_PROJEKT_CUSTOMDEFINITION_ID"]] = projectCustomDefinitionItem;
                    }

                    // Moves to the second result set, the stored values.
                    if (nullableReader.NextResult())
                    {
                        while (nullableReader.Read())
                        {
                            ProjectCustomDefinitionValueItem item = new ProjectCustomDefinitionValueItem();
                            ProjectCustomDefinitionValueItemHelper.FullMap(item, nullableReader);
                            item.ProjectCustomDefinitionItem = htCustomDefinition[item.ProjectCustomDefinitionID] as ProjectCustomDefinitionItem;

                            ProjectCustomDefinitionValues _ProjectCustomDefinitionValues;
                            // A project's first value creates its collection and a table of the
                            // definition IDs it covers.
                            if (!values.TryGetValue(item.ProjectID, out _ProjectCustomDefinitionValues))
                            {
                                _ProjectCustomDefinitionValues = new ProjectCustomDefinitionValues();
                                values[item.ProjectID] = _ProjectCustomDefinitionValues;

                                htCustomValues[item.ProjectID] = new Hashtable();
                            }

                            htCustomValues[item.ProjectID][item.ProjectCustomDefinitionID] = item.ProjectCustomDefinitionItem;
                            _ProjectCustomDefinitionValues.Add(item);
                            // Definition objects are shared across projects, so this back
                            // reference ends up pointing to the last collection that used the
                            // definition.
                            item.ProjectCustomDefinitionItem.ProjectCustomDefinitionValues = _ProjectCustomDefinitionValues;
                            item.AcceptChanges();
                        }
                    }
                }
            }
        }

        List<ProjectCustomDefinitionValueItem> needUpdateOIDS = new List<ProjectCustomDefinitionValueItem>();

        ICoreUtilsRepository coreUtils = DataRepository.Repository<ICoreUtilsRepository>();

        // Projects that have some stored values get blank items for each definition they lack.
        foreach (KeyValuePair<Guid, ProjectCustomDefinitionValues> entry in values)
        {
            Hashtable htCustomValue = htCustomValues[entry.Key];

            foreach (DictionaryEntry entry2 in htCustomDefinition)
            {
                if (htCustomValue[entry2.Key] == null)
                {
                    ProjectCustomDefinitionValueItem item = new ProjectCustomDefinitionValueItem();

                    item.ProjectID = entry.Key;
                    item.ProjectCustomDefinitionItem = entry2.Value as ProjectCustomDefinitionItem;

                    needUpdateOIDS.Add(item);
                    _CoreStartupInfo.AssignRecControlFields(item);

                    entry.Value.Add(item);
                }
            }
        }

        //add default custom value items
        foreach (var item in projectIDs)
        {
            ProjectCustomDefinitionValues pcdv;
            // Projects with no stored values at all get a blank item for every definition. For
            // example, with definitions d1 and d2, where project A stores only d1 and project B
            // stores nothing, A gets its stored d1 plus a new d2, and B gets new d1 and d2.
            if (!values.TryGetValue(item, out pcdv))
            {
                pcdv = new ProjectCustomDefinitionValues();
                foreach (DictionaryEntry entry in htCustomDefinition)
                {
                    ProjectCustomDefinitionValueItem projectCustomDefinitionValueItem = new ProjectCustomDefinitionValueItem();
                    projectCustomDefinitionValueItem.ProjectID = item;
                    projectCustomDefinitionValueItem.ProjectCustomDefinitionItem = entry.Value as ProjectCustomDefinitionItem;

                    needUpdateOIDS.Add(projectCustomDefinitionValueItem);
                    _CoreStartupInfo.AssignRecControlFields(projectCustomDefinitionValueItem);

                    pcdv.Add(projectCustomDefinitionValueItem);
                }
                values[item] = pcdv;
            }
        }

        if (needUpdateOIDS.Count > 0)
        {
            // New item IDs are assigned in one pass after all blank items exist.
            for (int i = 0; i < needUpdateOIDS.Count; i++)
            {
                needUpdateOIDS[i].ProjectCustomValuesItemID = DataHelper.GetNewGuid(null);
            }
        }

        htCustomDefinition = null;

        // The reader is already disposed here, so closing the connection also drops the temp
        // table.
        connection.Close();
        connection.Dispose();

        return values;
    }
    #endregion Projects

    public Project GetProjectByExternalID(string externalID)
    {
        // SingleOrDefault returns null when nothing matches and throws when more than one project
        // has the same external ID.
        return SelectProjects(dbFieldNameExteranlID + "=@p1", 
        null, new OneParameterMapper(), new object[] { externalID }, null).SingleOrDefault();
    }

    private void BeforeSave(TransactionManager tm, Project project)
    {
        // Runs only for deleted projects. It clears PARENT on the KONFIG_TEXTPROJEKT rows for this
        // project inside the same transaction, before the project row is removed.
        if (project.State() == ObjectState.Deleted)
        {
            using (DbCommand cmd = tm.Connection.CreateCommand())
            {
                cmd.CommandTimeout = CommandTimeout;
                cmd.CommandText = @"
BEGIN
update KONFIG_TEXTPROJEKT set PARENT = null where KONFIG_PROJEKT_ID = @KONFIG_PROJEKT_ID;
END";
                tm.Database.AddInParameter(cmd, "@KONFIG_PROJEKT_ID", DbType.Guid, project.InternalProjectID);
                Utility.ExecuteNonQuery(tm, cmd);
            }
        }
    }
        /// <summary>
        /// Column and table names are resolved once per type from the Project mapping metadata.
        /// </summary>
        private static string dbFieldNameExteranlID = DataHelper.GetFieldName(typeof (Project), "ExternalId");
/// <summary>
/// Single throws during type initialization unless Project has exactly one key property.
/// </summary>
private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof (Project),DataHelper.KeyPropertiesCache(typeof (Project)).Single().Name);
private static string dbTableName = DataHelper.GetTableName(typeof (Project));
public SqlProjectsRepository() : base()
{
// Copies the provider's default timeout into CommandTimeout.
OnCreated();
}

private void OnCreated()
{
CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
}

public SqlProjectsRepository(ICoreStartupInfo coreStartupInfo) : base()
{
this._CoreStartupInfo = coreStartupInfo;
OnCreated();
}

public ILeegooBuilderProvider CurrentProvider
{ 
get
{ return DataRepository.Provider;
}
}

/// <summary>
/// The predicate is qualified with the table name, so it stays unambiguous when the control-field
/// variant joins SYS_BENUTZER.
/// </summary>
public Project LoadByPrimaryKey ( Guid primaryKeyValue )
{
 return SelectProjects
 ( string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
  null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
}

/// <summary>
/// Passing -1 to the main overload means no TOP clause.
/// </summary>
public TrackableCollection<Project> SelectProjects(string where, string orderby, Action<Project> doForAll)
{
return SelectProjects(where, orderby, null, null, doForAll);
}

public Project LoadByPrimaryKey ( Guid primaryKeyValue, bool isQueryControlFields )
{
 return SelectProjects
 ( string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
  null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
}

public TrackableCollection<Project> SelectProjects(string where, string orderby, Action<Project> doForAll, bool isQueryControlFields)
{
return SelectProjects(where, orderby, null, null, doForAll, isQueryControlFields);
}

public TrackableCollection<Project> SelectProjects(FilterQueryBuilder fqb, Action<Project> doForAll, bool isQueryControlFields)
{
// An unlimited builder maps to -1, meaning no TOP clause. Otherwise its row limit is used.
long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;;
return SelectProjects(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
}

public TrackableCollection<Project> SelectProjects(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<Project> doForAll, bool isQueryControlFields)
{
return SelectProjects(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
}

public TrackableCollection<Project> SelectProjects(FilterQueryBuilder fqb, Action<Project> doForAll)
{
long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;;
return SelectProjects(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
}

public TrackableCollection<Project> SelectProjects(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<Project> doForAll)
{
return SelectProjects(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
}

public TrackableCollection<Project> SelectProjects(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<Project> doForAll, bool isQueryControlFields)
{
 IRowMapper<Project> rowMapper = isQueryControlFields?ProjectHelper.GetFullMap1():ProjectHelper.GetFullMap();

 TrackableCollection<Project> rtn = new TrackableCollection<Project>();
 
 LeegooBuilderProvider provider = DataRepository.Provider;
 
 using (TransactionManager tm = provider.CreateTransaction())
 {
  string whereClause = string.IsNullOrEmpty(where)?string.Empty:string.Format(" Where {0}", where);
  string orderByClause = string.IsNullOrEmpty(orderby)?string.Empty:string.Format(" Order By {0}", orderby);
  string fullSqlClause = isQueryControlFields?string.Format(
  @"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		   Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
  MaxRowNumber==-1?string.Empty:"Top " + MaxRowNumber, dbTableName, whereClause, orderByClause): 
  string.Format(
  @"Select {0} * from dbo.{1}{2}{3}",
  MaxRowNumber==-1?string.Empty:"Top " + MaxRowNumber, dbTableName, whereClause, orderByClause);
  using (DbCommand dbCommand = tm.Database.GetSqlStringCommand(fullSqlClause))
  {
   dbCommand.CommandTimeout = provider.DefaultCommandTimeout;
   if(parameterMapper != null)
   {
     // Null values are sent as DBNull.Value. When a mapper is given, the value array must not be
     // null.
     parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x=>x??DBNull.Value).ToArray());
   }
   using (NullableDataReader reader = new NullableDataReader(tm.Database.ExecuteReader(dbCommand)))
   {
    while (reader.Read())
    {
     Project entity = rowMapper.MapRow(reader);
     // The callback runs before AcceptChanges, so its changes do not mark the entity as modified.
     if (doForAll!=null) doForAll(entity);
     entity.AcceptChanges();
     rtn.Add(entity);
    }
   }
  }
  }
  

 return rtn;
}

/// <summary>
/// Any exception is returned as CoreErrorInfo instead of thrown, and a null result means success.
/// </summary>
public CoreErrorInfo Save ( Project project )
{
 CoreErrorInfo ret = null;
 try
 {
  save(project);
 }
 catch(Exception ex)
 {
  ret = new CoreErrorInfo(ex);
 }
 return ret;
}

private void save(Project project)
{
  // Runs BeforeSave, then the row write, then AfterSave, inside the transaction DataHelper.Save
  // supplies. The last callback does nothing.
  DataHelper.Save<Project>(new List<Project>() { project }, 
   (tm, p) => 
   {
    BeforeSave(tm, p);
   }, 
  (tm, p) => 
  {
   AfterSave(tm, p);
  }, 
    p =>
    {
    }, _CoreStartupInfo);
}

/// <summary>
/// All projects in the tree are saved in one transaction that is rolled back on any exception.
/// </summary>
public CoreErrorInfo Save ( ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.Projects projects )
{
 CoreErrorInfo ret = null;
 using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
 {
  tm.BeginTransaction();
  try
  {
    Save(tm, projects);
    tm.Commit();
  }
  catch(Exception ex)
  {
   tm.Rollback();
   ret = new CoreErrorInfo(ex);
  }
 }
 return ret;
}

private void AfterSave(TransactionManager tm, Project project)
{
    // Stores only value items that changed. Newly added items with an empty StringValue are
    // skipped, so the blank defaults from GetCustomDefinitionValues are only inserted once they
    // hold a value.
    if (project.ProjectCustomDefinitionValues != null)
    {
        DataHelper.Save(tm, project.ProjectCustomDefinitionValues.Where(x => x.State() != ObjectState.Unchanged)
            .Where(xx => xx.State() != ObjectState.Added || !string.IsNullOrEmpty(xx.StringValue)), null, null, null,
            _CoreStartupInfo);
    }
}

public void Save(TransactionManager trm, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.Projects projects)
{

// Skip(1) leaves out the root placeholder. The first pass writes live projects depth-first,
// parents before children. The second pass deletes in reversed depth-first order, so children go
// before their parents. The delete pass passes no BeforeSave hook.
TreeStructureItem<Project> root = projects.Root.RootTreeItem;
DataHelper.Save<Project>(trm, root.DepthFirstEnumerator.Skip(1).Where(x => x.State() != ObjectState.Deleted), null, 
  (tm, p) => 
  {
   AfterSave(tm, p);
  }, 
  p =>
  {
  }, _CoreStartupInfo);
DataHelper.Save<Project>(trm, root.DepthFirstEnumerator.Skip(1).Where(x => x.State() == ObjectState.Deleted).Reverse(), null, 
  (tm, p) => 
  {
   AfterSave(tm, p);
  }, 
  p =>
  {
  }, _CoreStartupInfo);
}	

public int CountProjects(FilterQueryBuilder fqb)
{
// Uses only the builder's WHERE and parameters, ignoring its ordering and row limit.
return CountProjects(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
}

public int CountProjects(string where)
{
return CountProjects(where, null, null);
}

public int CountProjects(string where, IParameterMapper parameterMapper, object[] parameterValues)
{
// The -1 is replaced by the query result whenever the command runs.
int cnt = -1;

LeegooBuilderProvider provider = DataRepository.Provider;
using (TransactionManager tm = provider.CreateTransaction())
{
string whereClause = string.IsNullOrEmpty(where)?string.Empty:string.Format(" Where {0}", where);
// The filtered SELECT is wrapped in a subquery and counted, with the table aliased as _main for
// use inside the WHERE text.
string sqlSentence = string.Format(@"select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause);
 using (DbCommand dbCommand = tm.Database.GetSqlStringCommand(sqlSentence))
 {
  dbCommand.CommandTimeout = provider.DefaultCommandTimeout;
  // Parameters are bound only when values are given, so a null mapper is only reached with
  // non-null values.
  if(parameterValues != null)
  {
    parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x=>x??DBNull.Value).ToArray());
  }
  cnt = (int)tm.Database.ExecuteScalar(dbCommand);
 }
}
return cnt;
}
}
}
