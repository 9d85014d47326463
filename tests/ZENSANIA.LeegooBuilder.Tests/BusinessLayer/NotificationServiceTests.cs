/*
 * Tests storing, listing, purging and removing trace log events through INotificationService.
 * Event builds every event the same way, varying only the user and the message, so the tests tell
 * entries apart by message. Events are written with InvokeEvent and read with GetEvents, either
 * filtered to one user or unfiltered with NoFilter.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

// Sending mail goes to an SMTP host and is not tested; events are stored without a recipient list.
public class NotificationServiceTests
{
    /// <summary>
    /// The Error severity and Configurator origin set here are what the first test reads back from
    /// the stored entry.
    /// </summary>
    private static InvokeEventParameter Event(Guid user, string message) =>
        new(EventSeverity.Error, EventOrigin.Configurator) { EventType = NotificationEvent.ExceptionOccured, UserId = user, Message = message, DebugInformations = new() };

    [Fact]
    public void An_invoked_event_is_stored_for_its_user_and_listed_under_that_user_only()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var notifications = container.Resolve<INotificationService>();
        var (anna, ben) = (Guid.NewGuid(), Guid.NewGuid());
        // Both users are saved before their events are invoked; each event carries its user's id
        // as UserId.
        Assert.Null(container.Resolve<ILBUsersService>().SaveLBUser(new LBUser { UserID = anna, LoginName = "anna" }));
        Assert.Null(container.Resolve<ILBUsersService>().SaveLBUser(new LBUser { UserID = ben, LoginName = "ben" }));
        Assert.True(notifications.InvokeEvent(Event(anna, "disk full"), out _).Successful);
        Assert.True(notifications.InvokeEvent(Event(ben, "timeout"), out _).Successful);

        // Filtering with OnlyCurrentUserEvents and anna's id must return only her event, not
        // ben's.
        Assert.True(notifications.GetEvents(new GetEventsParameter(EventsFilter.OnlyCurrentUserEvents, anna), out var events).Successful);

        var entry = Assert.Single(events.TracelogEntries);
        Assert.Equal("disk full", entry.Message);
        Assert.Equal(EventSeverity.Error, entry.Severity);
        Assert.Equal(EventOrigin.Configurator, entry.Origin);
    }

    [Fact]
    public void Invoking_an_event_purges_entries_last_changed_more_than_180_days_ago()
    {
        using var database = new TestDatabase();
        var user = Guid.NewGuid();
        // Rows go straight into SYS_TRACELOG with REC_DATE and CHG_DATE both set to today minus
        // the age, for example 200 days back for old and 100 for recent, one on each side of the
        // 180-day limit the test name gives.
        foreach (var (message, age) in new[] { ("old", 200), ("recent", 100) })
        {
            database.Execute("INSERT INTO SYS_TRACELOG (SYS_TRACELOG_ID, SEVERITY, ORIGIN, MESSAGE, REC_DATE, CHG_DATE, REC_USER, CHG_USER) VALUES (@id, 'Info', 'Shell', @message, @date, @date, @user, @user)",
                ("@id", Guid.NewGuid()), ("@message", message), ("@date", DateTime.Today.AddDays(-age)), ("@user", user));
        }
        using var container = BusinessLayerContainer.Build();
        var notifications = container.Resolve<INotificationService>();

        // After this one InvokeEvent call, the 200-day row is expected to be gone and the 100-day
        // row kept, leaving exactly new and recent once sorted.
        Assert.True(notifications.InvokeEvent(Event(user, "new"), out _).Successful);

        Assert.True(notifications.GetEvents(new GetEventsParameter(EventsFilter.NoFilter), out var events).Successful);
        Assert.Equal(new[] { "new", "recent" }, events.TracelogEntries.Select(x => x.Message).OrderBy(x => x));
    }

    [Fact]
    public void An_event_removed_by_the_primary_key_it_was_listed_with_is_gone()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var notifications = container.Resolve<INotificationService>();
        var user = Guid.NewGuid();
        Assert.True(notifications.InvokeEvent(Event(user, "kept"), out _).Successful);
        Assert.True(notifications.InvokeEvent(Event(user, "removed"), out _).Successful);
        Assert.True(notifications.GetEvents(new GetEventsParameter(EventsFilter.NoFilter), out var events).Successful);

        // The key is taken from the entry as GetEvents listed it, so removal works with the
        // PrimaryKey handed out there; the parameter takes a collection of keys, here holding one.
        Assert.True(notifications.RemoveEvents(new RemoveEventsParameter(new() { events.TracelogEntries.Single(x => x.Message == "removed").PrimaryKey }), out _).Successful);

        Assert.True(notifications.GetEvents(new GetEventsParameter(EventsFilter.NoFilter), out var left).Successful);
        // Only the event that was not removed is left.
        Assert.Equal("kept", Assert.Single(left.TracelogEntries).Message);
    }
}
