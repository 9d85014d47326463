/*
 * Runs repositories and a business-layer manager against a fresh TestDatabase and checks the T-SQL
 * they send: an ordered select of a limited number of rows, a next-number lookup, a
 * table-existence check and an XML bulk import. Each test seeds rows through database.Execute and
 * calls the code under test. It then checks the returned objects or reads the table back over its
 * own SqlConnection. The repositories are built without a connection string, so they reach the
 * database that TestDatabase prepares.
 */
using System.Data;
using Autofac;
using Microsoft.Data.SqlClient;
using Xunit;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.DataAccess;

// The code's own T-SQL, run by its repositories and managers against a fresh database file of the stand-in.
public class SqlServerStandInTests
{
    [Fact]
    public void A_TOP_select_returns_the_first_rows_in_order_and_ISNULL_numbers_an_empty_table_from_one()
    {
        using var database = new TestDatabase();
        // gamma goes in first, so the expected alpha, beta shows the result is sorted by OBJTEXT
        // and not returned in insert order.
        foreach (var text in new[] { "gamma", "alpha", "beta" })
        {
            database.Execute("INSERT INTO STAMM_ATTRVALDICTIONARY (STAMM_ATTRVALDICTIONARY_ID, SPRACHE, OBJTEXT) VALUES (@id, 'de', @text)",
                ("@id", Guid.NewGuid()), ("@text", text));
        }

        // Asks for two entries by OBJTEXT, and only the first two of the three rows in that order
        // come back.
        var entries = new SqlAttributeValueDictionaryRepository().SelectAttributeValueDictionary(2, null, "OBJTEXT", null, null, null, false);
        Assert.Equal(new[] { "alpha", "beta" }, entries.Select(entry => entry.Description));

        var definitions = new SqlCompanyCustomDefinitionsRepository(new SqlCoreStartupInfo());
        // An empty table numbers from 1; after a row with LFD = 4, the next number is 4 + 1 = 5.
        Assert.Equal(1, definitions.NewCompanyCustomDefinitionItem().SequentialNumber);
        database.Execute("INSERT INTO STAMM_FIRMA_CUSTOMDEFINITION (STAMM_FIRMA_CUSTOMDEFINITION_ID, LFD) VALUES (@id, 4)", ("@id", Guid.NewGuid()));
        Assert.Equal(5, definitions.NewCompanyCustomDefinitionItem().SequentialNumber);
    }

    [Fact]
    public async Task The_sys_tables_look_up_tells_a_missing_table_from_an_existing_one()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var manager = container.Resolve<FullTextSearchManager>();

        var missing = await manager.RebuildFullTextIndexAsync(new RebuildFullTextIndexArgs { TableName = "Z_DOCUMENTS" });
        // Before the table exists, the short message names it as missing; once it is created, the
        // same call must not say so, whatever else it reports.
        Assert.Contains("'Z_DOCUMENTS' does not exist", missing.ShortMessage);

        database.Execute("CREATE TABLE Z_DOCUMENTS (ID uniqueidentifier NOT NULL, CONTENT varbinary(max))");
        var existing = await manager.RebuildFullTextIndexAsync(new RebuildFullTextIndexArgs { TableName = "Z_DOCUMENTS" });
        Assert.DoesNotContain("does not exist", existing.ToString());
    }

    [Fact]
    public void A_bulk_copy_import_replaces_the_term_headers_with_the_file_rows()
    {
        using var database = new TestDatabase();
        database.Execute("INSERT INTO SYS_LOCALISATIONKP (SYS_LOCALISATIONKP_ID, TERM_ID) VALUES (@id, 'Old')", ("@id", Guid.NewGuid()));

        var table = new DataTable("SYS_LOCALISATIONKP");
        table.Columns.Add("SYS_LOCALISATIONKP_ID", typeof(Guid));
        table.Columns.Add("TERM_ID", typeof(string));
        table.Columns.Add("OBJ_TYP", typeof(string));
        table.Columns.Add("PROPERTY", typeof(string));
        table.Columns.Add("TRANSLATE_NOT", typeof(int));
        table.Rows.Add(Guid.NewGuid(), "Save", "Button", "Text", 0);
        table.Rows.Add(Guid.NewGuid(), "Cancel", "Button", "Text", 1);
        var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
        // WriteSchema stores the column types in the file beside the two rows.
        table.WriteXml(file, XmlWriteMode.WriteSchema);

        try
        {
            // The import must remove the 'Old' row already present: only the two file rows remain
            // afterwards.
            new SqlLanguageTableHeadersRepository().ImportTableFromXml("SYS_LOCALISATIONKP", file);
        }
        finally
        {
            // The temp file is deleted even when the import throws.
            File.Delete(file);
        }

        using var connection = new SqlConnection(database.ConnectionString);
        connection.Open();
        using var command = new SqlCommand("SELECT TERM_ID, TRANSLATE_NOT FROM SYS_LOCALISATIONKP ORDER BY TERM_ID", connection);
        using var reader = command.ExecuteReader();
        var rows = new List<string>();
        while (reader.Read())
        {
            rows.Add(reader.GetString(0) + ":" + reader.GetInt32(1));
        }

        // Cancel sorts before Save, and TRANSLATE_NOT survives the import as an int.
        Assert.Equal(new[] { "Cancel:1", "Save:0" }, rows);
    }
}
