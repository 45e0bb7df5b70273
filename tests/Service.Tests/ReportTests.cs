/*
 * Integration tests for the device report queries, run against the shared database. Each test
 * creates its own owner and library through the fixture, adds devices and dated events with
 * Device, then calls the report methods on a new AppDbContext and checks the counts. Events are
 * given as (event id, days ago) pairs, so each expected number follows from which event id the
 * report counts and which days fall in its window. The stations test also exports its rows through
 * the service's IExcelReportService and reads the workbook back with ClosedXML.
 */
using ClosedXML.Excel;
using Microsoft.Extensions.DependencyInjection;
using Service.Utils.ExcelDoc;
using Service.Utils.ExcelDoc.Dictionaries.Stations;

namespace Service.Tests;

/// <summary>
/// One ServiceFixture instance is shared by every test in the class, so each test creates its own
/// owner and sees only its own devices. Single and the exact counts below depend on that.
/// </summary>
public class ReportTests(ServiceFixture app) : IClassFixture<ServiceFixture>
{
    /// <summary>
    /// Adds a device to a module's table and its events, each (event id, days ago); returns its id.
    /// </summary>
    private Guid Device(string table, string eventsTable, string column, Guid library, string name, params (int EventId, int DaysAgo)[] events)
    {
        // The table name is spliced into the SQL, while the name and library go in as positional
        // parameters. The RETURNING id value is cast to Guid.
        var id = (Guid)app.Scalar($"INSERT INTO {table} (name, library_id) VALUES ($1, $2) RETURNING id", name, library)!;
        // Each event's message is BOOK- plus its days-ago number, so a report's last book shows
        // which event it took as the latest. Its date is the database's localtimestamp moved back
        // that many whole days.
        foreach (var (eventId, daysAgo) in events)
            app.Scalar($"INSERT INTO {eventsTable} ({column}, event_id, message, date_event) " +
                       "VALUES ($1, $2, $3, localtimestamp - $4 * interval '1 day')", id, eventId, $"BOOK-{daysAgo}", daysAgo);
        return id;
    }

    [Fact]
    public void StationsAdvancedReportCountsEachStationAndExports()
    {
        var o = app.NewOwner();
        // Today is read from the database, so the day, month and year windows use the same clock
        // the events were stamped with.
        var today = (DateTime)app.Scalar("SELECT current_date::timestamp")!;
        (int, int)[] events = [(1, 0), (1, 0), (2, 0), (1, 3), (2, 40), (1, 400)];
        var first = Device("stations", "station_events", "station_id", o.LibraryId, "Станция 1", events);
        var second = Device("stations", "station_events", "station_id", o.LibraryId, "Станция 2", (2, 2));

        using var db = app.NewContext();
        var rows = db.WebReportStationsAdvancedGet(o.LibraryId, o.OwnerId, o.LoginId);
        Assert.Equal([first, second], rows.Select(r => r.ID));

        // Month and year totals depend on the calendar, so they are recomputed from the same
        // pairs. For example, if today is the 2nd, the 3-days-ago checkout falls in the previous
        // month and the month total is 2, not 3.
        int Count(int eventId, Func<DateTime, bool> when) => events.Count(e => e.Item1 == eventId && when(today.AddDays(-e.Item2)));
        var row = rows[0];
        Assert.Equal((2, 1), (row.CheckoutsToday, row.CheckinsToday));
        Assert.Equal((3, 1), (row.CheckoutsByLastWeek, row.CheckinsByLastWeek));
        Assert.Equal((Count(1, d => d.Month == today.Month && d.Year == today.Year), Count(2, d => d.Month == today.Month && d.Year == today.Year)),
                     (row.CheckoutsByCurrentMonth!.Value, row.CheckinsByCurrentMonth!.Value));
        Assert.Equal((Count(1, d => d.Year == today.Year), Count(2, d => d.Year == today.Year)),
                     (row.CheckoutsByCurrentYear!.Value, row.CheckinsByCurrentYear!.Value));
        Assert.Equal((4, 2), (row.CheckoutsOverall, row.CheckinsOverall));
        // The three today events have the same offset, but each insert runs on its own connection.
        // The checkin, inserted last of the three, is expected to be the latest operation.
        Assert.Equal((today, 2, "BOOK-0"), (row.LastOperationDate!.Value.Date, row.LastOperationEventID, row.LastBook));
        // The second station has one checkin two days ago, which falls in the last week but not
        // today.
        Assert.Equal((0, 1, 0, 1), (rows[1].CheckinsToday, rows[1].CheckinsByLastWeek, rows[1].CheckoutsOverall, rows[1].CheckinsOverall));

        var excel = app.Services.CreateScope().ServiceProvider.GetRequiredService<IExcelReportService>();
        using var book = new XLWorkbook(new MemoryStream(excel.GenerateExcelFromList(rows, "Станции", StationsAdvancedReportColumnHeaders.Mapping)));
        var sheet = book.Worksheet(1);
        // CellsUsed skips empty cells, so the header row must hold exactly the mapping's values in
        // order.
        Assert.Equal(StationsAdvancedReportColumnHeaders.Mapping.Values, sheet.Row(1).CellsUsed().Select(c => c.GetString()));
        // Row 2 holds rows[0]; its columns 2 to 4 are expected to be the name, today's checkouts
        // and today's checkins as text.
        Assert.Equal(["Станция 1", "2", "1"], sheet.Row(2).Cells(2, 4).Select(c => c.GetString()));
        Assert.Equal("BOOK-0", sheet.Cell(2, 15).GetString());
    }

    [Fact]
    public void OtherReportsCountTheirTwoOperationsInTheirRange()
    {
        var o = app.NewOwner();
        (int, int)[] events = [(1, 0), (1, 0), (2, 0), (1, 10), (2, 100)];
        Guid Add(string table, string eventsTable, string column) => Device(table, eventsTable, column, o.LibraryId, table, events);
        var gate = Add("gates", "gate_events", "gate_id");
        var acs = Add("acs_readers", "acs_reader_events", "acs_reader_id");
        var keeper = Add("safe_keepers", "safe_keeper_events", "safe_keeper_id");
        var shelf = Add("smart_shelves", "smart_shelf_events", "smart_shelf_id");
        var reader = Add("desktop_readers", "desktop_reader_events", "desktop_reader_id");
        using var db = app.NewContext();

        var gates = db.WebReportGatesAdvancedGet(o.LibraryId, o.OwnerId, null).Single();
        Assert.Equal((gate, 2, 1, 2, 1, 3, 2), (gates.ID!.Value, gates.EntriesToday!.Value, gates.ExitsToday!.Value,
            gates.EntriesByLastWeek!.Value, gates.ExitsByLastWeek!.Value, gates.EntriesOverall!.Value, gates.ExitsOverall!.Value));
        // The SKUD report is filtered by owner alone, with no library.
        var skud = db.WebReportSkudAdvancedGet(null, o.OwnerId, null).Single();
        Assert.Equal((acs, 2, 1, 3, 2), (skud.ID!.Value, skud.EntriesToday!.Value, skud.ExitsToday!.Value, skud.EntriesOverall!.Value, skud.ExitsOverall!.Value));
        var keepers = db.WebReportSafeKeepersAdvancedGet(o.LibraryId, o.OwnerId, null).Single();
        Assert.Equal((keeper, 2, 1, 3, 2), (keepers.ID!.Value, keepers.BooksPutToday!.Value, keepers.BooksTakenToday!.Value,
            keepers.BooksPutOverall!.Value, keepers.BooksTakenOverall!.Value));
        var shelves = db.WebReportSmartShelvesAdvancedGet(o.LibraryId, o.OwnerId, null).Single();
        Assert.Equal((shelf, 2, 1, 3, 2), (shelves.ID!.Value, shelves.BooksTakenToday!.Value, shelves.BooksReturnedToday!.Value,
            shelves.BooksTakenOverall!.Value, shelves.BooksReturnedOverall!.Value));
        Assert.NotNull(shelves.LastOperationDate);

        // The range from 20 days back to tomorrow takes all three event-1 rows and today's event
        // 2, leaving out the 100-day one.
        var (from, to) = (DateTime.Now.AddDays(-20), DateTime.Now.AddDays(1));
        var readers = db.WebReportDesktopReadersGet(from, to, o.LibraryId, o.OwnerId, null).Single();
        Assert.Equal((reader, 3, 1), (readers.ID!.Value, readers.CheckoutsByPeriod!.Value, readers.CheckinsByPeriod!.Value));
        // A lower bound of 5 days back with no upper bound keeps only today's events, 2 and 1.
        var gatesByPeriod = db.WebReportGatesGet(DateTime.Now.AddDays(-5), null, o.LibraryId, o.OwnerId, null).Single();
        Assert.Equal((gate, 2, 1), (gatesByPeriod.ID!.Value, gatesByPeriod.EntriesByPeriod!.Value, gatesByPeriod.ExitsByPeriod!.Value));
        // With no lower bound and an upper bound 5 days back, only the 10-day event 1 and the
        // 100-day event 2 remain, one each.
        var skudByPeriod = db.WebReportSkudGet(null, DateTime.Now.AddDays(-5), o.LibraryId, o.OwnerId, null).Single();
        Assert.Equal((acs, 1, 1), (skudByPeriod.ID!.Value, skudByPeriod.EntriesByPeriod!.Value, skudByPeriod.ExitsByPeriod!.Value));
        // With no bounds, every event is counted: 3 and 2.
        var keepersByPeriod = db.WebReportSafeKeepersGet(null, null, o.LibraryId, o.OwnerId, null).Single();
        Assert.Equal((keeper, 3, 2), (keepersByPeriod.ID!.Value, keepersByPeriod.BooksPutByPeriod!.Value, keepersByPeriod.BooksTakenByPeriod!.Value));
        var shelvesByPeriod = db.WebReportSmartShelvesGet(from, to, o.LibraryId, o.OwnerId, null).Single();
        Assert.Equal((shelf, 3, 1), (shelvesByPeriod.ID!.Value, shelvesByPeriod.BooksTakenByPeriod!.Value, shelvesByPeriod.BooksReturnedByPeriod!.Value));
    }

    [Fact]
    public void AnotherOwnersAndAnotherLibrarysDevicesAreNotReported()
    {
        var owner = app.NewOwner();
        Device("stations", "station_events", "station_id", owner.LibraryId, "Своя", (1, 0));
        Device("gates", "gate_events", "gate_id", owner.LibraryId, "Свои", (1, 0));
        var other = app.NewOwner();
        using var db = app.NewContext();

        // The library alone is not enough: the owner's library queried under another owner id
        // returns nothing.
        Assert.Empty(db.WebReportStationsAdvancedGet(owner.LibraryId, other.OwnerId, null));
        Assert.Empty(db.WebReportGatesGet(null, null, null, other.OwnerId, null));
        // Another owner's library filters out this owner's gate, while passing no library returns
        // it.
        Assert.Empty(db.WebReportGatesGet(null, null, other.LibraryId, owner.OwnerId, null));
        Assert.Single(db.WebReportGatesGet(null, null, null, owner.OwnerId, null));
    }
}
