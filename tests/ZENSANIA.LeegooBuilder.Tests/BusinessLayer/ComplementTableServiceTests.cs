/*
 * Checks the complement-table entries that copy and delete rows of a customer table together with
 * a proposal. The test creates its own table Z_PROPOSAL_NOTES, seeds one row for a source proposal
 * and registers an entry linking it to KONFIG_BELEG. It then calls CopyProposal and DeleteProposal
 * and reads the table directly through Rows after each call.
 */
using Autofac;
using Microsoft.Data.SqlClient;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class ComplementTableServiceTests
{
    /// <summary>
    /// Reads the rows linked to one proposal with plain SQL, bypassing the services, so the
    /// assertions see exactly what is stored.
    /// </summary>
    private static List<(string Note, Guid Id)> Rows(TestDatabase database, Guid proposalId)
    {
        using var connection = new SqlConnection(database.ConnectionString);
        connection.Open();
        using var command = new SqlCommand("SELECT NOTE, ID FROM Z_PROPOSAL_NOTES WHERE KONFIG_BELEG_ID = @id", connection);
        command.Parameters.AddWithValue("@id", proposalId);
        using var reader = command.ExecuteReader();
        var rows = new List<(string, Guid)>();
        while (reader.Read())
        {
            rows.Add((reader.GetString(0), reader.GetGuid(1)));
        }

        return rows;
    }

    [Fact]
    public void Copying_a_proposal_copies_its_complement_rows_under_a_new_key_and_deleting_removes_them()
    {
        using var database = new TestDatabase();
        database.Execute("CREATE TABLE Z_PROPOSAL_NOTES (ID uniqueidentifier NOT NULL PRIMARY KEY, KONFIG_BELEG_ID uniqueidentifier, NOTE nvarchar(50))");
        // The proposals exist only as objects, and only their InternalProposalID values reach the
        // service.
        var (source, destination) = (new Proposal { InternalProposalID = Guid.NewGuid() }, new Proposal { InternalProposalID = Guid.NewGuid() });
        var sourceRow = Guid.NewGuid();
        database.Execute("INSERT INTO Z_PROPOSAL_NOTES (ID, KONFIG_BELEG_ID, NOTE) VALUES (@id, @proposal, 'call back')",
            ("@id", sourceRow), ("@proposal", source.InternalProposalID));
        using var container = BusinessLayerContainer.Build();
        var complements = container.Resolve<IComplementTableService>();
        // Both ConductCopy and ConductDelete are 1, so this single entry drives both the copy and
        // the delete below.
        complements.SaveEntry(new ComplementTableItem
        {
            ComplementTableItemID = Guid.NewGuid(), RelatedTableName = "KONFIG_BELEG", RelatedTableLinkFieldName = "KONFIG_BELEG_ID",
            ComplementTableName = "Z_PROPOSAL_NOTES", ComplementTableLinkFieldName = "KONFIG_BELEG_ID", ComplementTableKeyFieldName = "ID",
            ConductCopy = 1, ConductDelete = 1
        }.MarkAsAdded());

        complements.CopyProposal(source, destination);

        var copied = Assert.Single(Rows(database, destination.InternalProposalID));
        Assert.Equal("call back", copied.Note);
        // The copy must get a fresh key, because ID is the primary key and the source row stays in
        // place.
        Assert.NotEqual(sourceRow, copied.Id);
        Assert.Single(Rows(database, source.InternalProposalID));

        // Only the source's rows may go, and the destination's copy must survive.
        complements.DeleteProposal(null, source);
        Assert.Empty(Rows(database, source.InternalProposalID));
        Assert.Single(Rows(database, destination.InternalProposalID));
    }
}
