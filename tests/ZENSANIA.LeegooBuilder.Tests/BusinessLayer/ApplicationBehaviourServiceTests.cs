/*
 * Checks that ReadCustomerIdFromDatabase returns Guid.Empty while no SYS_LOG row with event
 * ESPCUSTOMERID exists, and the Guid kept as text in DATA_1 once such a row is inserted.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class ApplicationBehaviourServiceTests
{
    [Fact]
    public void The_customer_id_is_read_from_its_log_entry_and_is_empty_without_one()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var behaviour = container.Resolve<IApplicationBehaviourService>();
        // Asserted before any insert, so the empty result comes from a log without that entry.
        Assert.Equal(Guid.Empty, behaviour.ReadCustomerIdFromDatabase());

        var customer = Guid.NewGuid();
        // DATA_1 receives the id as a string, so the service has to turn that text back into the
        // Guid compared below.
        database.Execute("INSERT INTO SYS_LOG (SYS_LOG_ID, EVENT, DATA_1) VALUES (@id, 'ESPCUSTOMERID', @customer)",
            ("@id", Guid.NewGuid()), ("@customer", customer.ToString()));

        Assert.Equal(customer, behaviour.ReadCustomerIdFromDatabase());
    }
}
