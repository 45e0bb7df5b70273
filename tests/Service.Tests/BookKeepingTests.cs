/*
 * Exercises the book-keeping API over HTTP: the floor plan hierarchy of section, case, shelf and
 * cell, catalogue books, inventory history, background, environment and station coordinates. Each
 * test makes its own owner through the shared fixture and builds rows with Build and AddBook, so
 * its assertions see only that owner's data. The last test checks that writes made by a second
 * owner with the first owner's ids leave the first owner's rows as they were.
 */
using Service.Models.AppDbContext;

namespace Service.Tests;

public class BookKeepingTests(ServiceFixture app) : IClassFixture<ServiceFixture>
{
    /// <summary>
    /// Section, case, shelf and a cell of a given id made through the API; returns their ids.
    /// </summary>
    internal static async Task<(int Section, int Case, int Shelf, Guid Cell)> Build(Owner o, string suffix = "")
    {
        // The new section is taken as the last one listed for the library, so this relies on a new
        // section being listed after older ones.
        await o.Send(HttpMethod.Post, "CaseSections", new { SectionName = "Секция" + suffix, LibraryID = o.LibraryId });
        var section = (await o.Get<List<WebBkBookCaseSectionsGet_Result>>($"CaseSections?libraryID={o.LibraryId}")).Last().ID!.Value;
        await o.Send(HttpMethod.Post, "Case", new { CaseName = "Стеллаж" + suffix, Coordinates = "1,1", SectionID = section, LibraryID = o.LibraryId });
        // Filtering by the section just made leaves only its case, so Last() picks it even when
        // the owner already has other sections.
        var caseId = (await o.Get<List<WebBkBookCasesAndShelvesGet_Result>>($"CasesAndShelves?sectionID={section}")).Last().BookCaseID!.Value;
        await o.Send(HttpMethod.Post, "Shelf", new { CaseID = caseId, ShelfName = "Полка" + suffix });
        // A second read is needed because the shelf's id exists only after the Post above.
        var shelf = (await o.Get<List<WebBkBookCasesAndShelvesGet_Result>>($"CasesAndShelves?sectionID={section}")).Last().BookShelfID!.Value;
        var cell = Guid.NewGuid();
        // The caller picks the cell's id and passes it as cellID, so it is known without a
        // read-back; a Post without cellID gets an id chosen by the server.
        await o.Send(HttpMethod.Post, $"Cells?shelfID={shelf}&cellID={cell}");
        return (section, caseId, shelf, cell);
    }

    /// <summary>
    /// Posts through the client rather than Send because the new book's id is read from the
    /// response body, a one-row list carrying NewBookID.
    /// </summary>
    private static async Task<int> AddBook(Owner o, string code, string name)
        => (await (await o.Client.PostAsJsonAsync("api/BookKeeping/Book",
                new { BookCode = code, BookName = name, AuthorsName = "Толстой", IsBook = 1, LibraryID = o.LibraryId, StateID = 1 }))
            .Content.ReadFromJsonAsync<List<WebBkBookToLibBooksAdd_Result>>())![0].NewBookID!.Value;

    [Fact]
    public async Task SectionsAreAddedRenamedCountedAndDeleted()
    {
        var o = app.NewOwner();
        var (section, _, _, _) = await Build(o, "1");
        await Build(o, "2");
        // The Put needs only SectionID and the new name; the list below is read without libraryID
        // and still returns this owner's sections.
        await o.Send(HttpMethod.Put, "CaseSections", new { SectionID = section, SectionName = "Главная", LibraryID = o.LibraryId });

        var sections = await o.Get<List<WebBkBookCaseSectionsGet_Result>>("CaseSections");
        // BookCasesCount 1 counts the single case Build put into the renamed section.
        Assert.Equal(["Главная", "Секция2"], sections.Select(s => s.Name));
        Assert.Equal(1, sections[0].BookCasesCount);

        await o.Send(HttpMethod.Delete, "CaseSections", new { SectionID = section });
        Assert.Equal(["Секция2"], (await o.Get<List<WebBkBookCaseSectionsGet_Result>>("CaseSections")).Select(s => s.Name));
    }

    [Fact]
    public async Task CasesAndShelvesListOneRowPerShelfAndHideDeletedCases()
    {
        var o = app.NewOwner();
        var (section, caseId, _, _) = await Build(o);
        // Adds a second shelf to the same case and a case with no shelves and no coordinates.
        await o.Send(HttpMethod.Post, "Shelf", new { CaseID = caseId, ShelfName = "Полка 2" });
        await o.Send(HttpMethod.Post, "Case", new { CaseName = "Пустой", SectionID = section, LibraryID = o.LibraryId });

        var rows = await o.Get<List<WebBkBookCasesAndShelvesGet_Result>>($"CasesAndShelves?libraryID={o.LibraryId}");
        // Rows are one per shelf plus one per shelfless case, so the empty case gives a third row
        // with a null shelf name; both shelf rows repeat their case's BookShelvesCount of 2, and
        // the shelfless row still carries its section name.
        Assert.Equal(["Полка", "Полка 2", null], rows.Select(r => r.BookShelfName));
        Assert.All(rows.Take(2), r => Assert.Equal(2, r.BookShelvesCount));
        Assert.Equal("Секция", rows[2].BookCaseSectionName);

        var (shelf2, emptyCase) = (rows[1].BookShelfID, rows[2].BookCaseID);
        // Case fields are repeated on every shelf row, which is why both remaining rows show the
        // new name and coordinates.
        await o.Send(HttpMethod.Put, "Case", new { CaseID = caseId, CaseName = "Стеллаж А", Coordinates = "5,5", SectionID = section });
        await o.Send(HttpMethod.Put, "Shelf", new { CaseID = caseId, ShelfID = shelf2, ShelfName = "Верхняя" });
        // Deleting a case hides it from the listing but keeps its table row with is_deleted set,
        // as the raw query below shows.
        await o.Send(HttpMethod.Delete, "Case", new { CaseID = emptyCase });
        rows = await o.Get<List<WebBkBookCasesAndShelvesGet_Result>>("CasesAndShelves");
        Assert.Equal(["Полка", "Верхняя"], rows.Select(r => r.BookShelfName));
        Assert.All(rows, r => Assert.Equal(("Стеллаж А", "5,5"), (r.BookCaseName, r.Coordinates)));
        Assert.Equal(true, app.Scalar("SELECT is_deleted FROM bk_book_cases WHERE id = $1", emptyCase!));

        await o.Send(HttpMethod.Delete, "Shelf", new { CaseID = caseId, ShelfID = shelf2 });
        Assert.Single(await o.Get<List<WebBkBookCasesAndShelvesGet_Result>>("CasesAndShelves"));
    }

    [Fact]
    public async Task CellsAreNumberedOnTheirShelfListedAndDeleted()
    {
        var o = app.NewOwner();
        var (_, _, shelf, given) = await Build(o);
        // A second cell with a server-chosen id; cells are numbered on the shelf in the order they
        // were made, so the given cell is 1 and this one 2.
        await o.Send(HttpMethod.Post, $"Cells?shelfID={shelf}");
        await o.Send(HttpMethod.Post, $"BookToCellBind", new { BookID = await AddBook(o, "C1", "Книга"), BookCellID = given });

        var cells = await o.Get<List<WebBkBookCellsOnShelfGet_Result>>($"Cells?shelfID={shelf}");
        Assert.Equal([1, 2], cells.Select(c => c.Number));
        Assert.Equal(given, cells[0].ID);
        // BooksOnCellCount is 1 for the cell the book was bound to and 0 for the new one.
        Assert.Equal([1, 0], cells.Select(c => c.BooksOnCellCount));

        await o.Send(HttpMethod.Delete, $"Cells?shelfID={shelf}&cellID={cells[1].ID}");
        Assert.Equal([given], (await o.Get<List<WebBkBookCellsOnShelfGet_Result>>($"Cells?shelfID={shelf}")).Select(c => c.ID));
    }

    [Fact]
    public async Task BooksAreAddedFoundBoundSearchedAndRemoved()
    {
        var o = app.NewOwner();
        var (_, _, _, cell) = await Build(o);
        var war = await AddBook(o, "E2001", "Война и мир");
        var anna = await AddBook(o, "E2002", "Анна Каренина");

        // A book only added to the catalogue exists in LibBooks but not in BkBooks; that flag
        // turns true only after the book is bound to a cell.
        var info = (await o.Get<List<WebBkBookInfoByEpcGet_Result>>($"BookInfo?bookCode=E2001&libraryID={o.LibraryId}")).Single();
        Assert.Equal((war, true, false), (info.BookID, info.ExistsInLibBooks, info.ExistsInBkBooks));
        // An unknown code still yields exactly one row, with null id and name and both flags
        // false, so Single() holds either way.
        var unknown = (await o.Get<List<WebBkBookInfoByEpcGet_Result>>("BookInfo?bookCode=NONE")).Single();
        Assert.Equal((null, null, false, false), (unknown.BookID, unknown.BookName, unknown.ExistsInLibBooks, unknown.ExistsInBkBooks));

        await o.Send(HttpMethod.Post, "BookToCellBind", new { BookID = war, BookCellID = cell });
        await o.Send(HttpMethod.Post, "BookToCellBind", new { BookID = anna, BookCellID = cell });
        info = (await o.Get<List<WebBkBookInfoByEpcGet_Result>>("BookInfo?bookCode=E2001")).Single();
        Assert.Equal((cell, "Полка", true), (info.BookCellID, info.BookShelfName, info.ExistsInBkBooks));
        // PlaceFullName joins section, case, shelf and the cell's number with slashes; the cell is
        // number 1 on its shelf.
        Assert.Equal("Секция / Стеллаж / Полка / 1", info.PlaceFullName);

        var onCell = await o.Get<List<WebBkBooksOnCellGet_Result>>($"Cells/Books?cellID={cell}");
        // The book added second is listed first; its StateName is that of StateID 1, which AddBook
        // sets.
        Assert.Equal(["Анна Каренина", "Война и мир"], onCell.Select(b => b.BookName));
        Assert.Equal("На месте", onCell[0].StateName);

        // The percent-encoded search string matches only the second book; an empty searchString
        // matches both books of the library.
        var found = await o.Get<List<WebBkBookSearch_Result>>($"BookSearch?searchString=%D0%B0%D0%BD%D0%BD%D0%B0&libraryID={o.LibraryId}");
        Assert.Equal([anna], found.Select(b => b.BookID));
        Assert.Equal(2, (await o.Get<List<WebBkBookSearch_Result>>($"BookSearch?searchString=&libraryID={o.LibraryId}")).Count);

        await o.Send(HttpMethod.Delete, $"Book?bookID={anna}");
        Assert.Equal([war], (await o.Get<List<WebBkBooksOnCellGet_Result>>($"Cells/Books?cellID={cell}")).Select(b => b.BookID));
    }

    [Fact]
    public async Task HistoryIsFilteredByStateSortedPagedAndCounted()
    {
        var o = app.NewOwner();
        var (_, _, _, cell) = await Build(o);
        var a = await AddBook(o, "H1", "Азбука");
        var b = await AddBook(o, "H2", "Букварь");
        // Four inventory records on one cell: state 2 twice for book a, states 0 and 3 once each
        // for book b.
        foreach (var (book, state) in new[] { (a, 2), (b, 0), (b, 3), (a, 2) })
            await o.Send(HttpMethod.Post, "History", new { BookID = book, BookCellID = cell, InvStateID = state, ExecutorID = o.LoginId });

        var all = await o.Get<List<WebBkHistoryGet_Result>>("History?rowsOnPage=100");
        Assert.Equal(4, all.Count);
        var first = all[0];
        // Totals cover every row passing the filters and are repeated on each row: 4 rows, the two
        // with state 2 give BooksFoundCount 2, states 0 and 3 give one each to BooksNotFoundCount
        // and BooksReplacedCount, and none is new.
        Assert.Equal((4L, 2L, 1L, 1L, 0L, 1L, 2L), (first.RowsCount, first.BooksFoundCount, first.BooksNotFoundCount,
            first.BooksReplacedCount, first.BooksNewCount, first.QRCodesCount, first.BooksSearchCount));
        // ExecutorName is the name of the login passed as ExecutorID.
        Assert.Equal("Иванова Анна", first.ExecutorName);

        // RowsCount stays 4 on a page of 2, so it counts rows before paging. The expected page
        // fits sorting by book name descending and skipping one row: Букварь, Букварь, Азбука,
        // Азбука gives Букварь, Азбука.
        var page = await o.Get<List<WebBkHistoryGet_Result>>("History?sortID=2&sortDirection=1&rowsOnPage=2&rowsOffset=1");
        Assert.Equal(["Букварь", "Азбука"], page.Select(h => h.BookName));
        Assert.All(page, h => Assert.Equal(4, h.RowsCount));

        // Flag invStateN selects state N-1: invState1 and invState4 keep states 0 and 3, and
        // RowsCount drops to those 2 rows.
        var notFoundOrMisplaced = await o.Get<List<WebBkHistoryGet_Result>>("History?invState1=true&invState4=true");
        Assert.Equal([0, 3], notFoundOrMisplaced.Select(h => h.InvStateID));
        Assert.All(notFoundOrMisplaced, h => Assert.Equal(2, h.RowsCount));

        // searchString H1 matches book a's code; dateTo is tomorrow so rows made today fall inside
        // the range, while the early dateTo below excludes them all.
        var searched = await o.Get<List<WebBkHistoryGet_Result>>($"History?searchString=H1&dateFrom=2000-01-01&dateTo={DateTime.Now.AddDays(1):yyyy-MM-dd}");
        Assert.Equal([a, a], searched.Select(h => h.BookID));
        Assert.Empty(await o.Get<List<WebBkHistoryGet_Result>>("History?dateTo=2000-01-01"));
    }

    [Fact]
    public async Task FloorPlanBackgroundEnvironmentAndStationCoordinates()
    {
        var o = app.NewOwner();
        // A Put without BackgroundID creates the owner's background; the image goes out as a list
        // of ints and comes back as bytes, values from 0 to 255 unchanged.
        await o.Send(HttpMethod.Put, "Background", new { BackgroundImage = new[] { 1, 2, 255 }, LibraryID = o.LibraryId });
        var background = (await o.Get<List<WebBkBackgroundGet_Result>>($"Background?libraryID={o.LibraryId}")).Single();
        Assert.Equal(new byte[] { 1, 2, 255 }, background.Background);
        // With BackgroundID the Put replaces that row's image; opacity is set by its own call,
        // which keeps the new image.
        await o.Send(HttpMethod.Put, "Background", new { BackgroundID = background.ID, BackgroundImage = new[] { 7 }, LibraryID = o.LibraryId });
        await o.Send(HttpMethod.Put, "BackgroundOpacity", new { BackgroundID = background.ID, Opacity = 0.25, LibraryID = o.LibraryId });
        background = (await o.Get<List<WebBkBackgroundGet_Result>>("Background")).Single();
        Assert.Equal(new byte[] { 7 }, background.Background);
        Assert.Equal(0.25, background.Opacity);

        await o.Send(HttpMethod.Post, "Environment", new { ColorID = 3, Coordinates = "1,2", LibraryID = o.LibraryId });
        await o.Send(HttpMethod.Post, "Environment", new { ColorID = 4, Coordinates = "3,4", LibraryID = o.LibraryId });
        var environment = await o.Get<List<WebBkEnvironmentGet_Result>>("Environment");
        // environment[0] is taken as the first one posted; updating it and deleting the other
        // leaves one row, whose ColorHTML follows from ColorID 5.
        await o.Send(HttpMethod.Put, "Environment", new { EnvironmentID = environment[0].ID, ColorID = 5, Coordinates = "9,9", LibraryID = o.LibraryId });
        await o.Send(HttpMethod.Delete, "Environment", new { EnvironmentID = environment[1].ID, LibraryID = o.LibraryId });
        environment = await o.Get<List<WebBkEnvironmentGet_Result>>($"Environment?libraryID={o.LibraryId}");
        Assert.Equal(("#0000FF", "9,9"), (environment.Single().ColorHTML, environment.Single().Coordinates));

        // The station is inserted with raw SQL through the fixture, and RETURNING id yields its
        // new id.
        var station = (Guid)app.Scalar("INSERT INTO stations (name, library_id) VALUES ('Станция', $1) RETURNING id", o.LibraryId)!;
        await o.Send(HttpMethod.Put, $"StationCoordinates?stationID={station}&coordinates=10,20");
        // StationCoordinates takes both values from the query string and writes
        // stations.coordinates.
        Assert.Equal("10,20", app.Scalar("SELECT coordinates FROM stations WHERE id = $1", station));
    }

    [Fact]
    public async Task AnotherOwnersRowsAreInvisibleAndUntouched()
    {
        var owner = app.NewOwner();
        // The first owner builds one row of every kind that the second owner then targets.
        var (section, caseId, shelf, cell) = await Build(owner);
        var book = await AddBook(owner, "OWN1", "Своя");
        await owner.Send(HttpMethod.Post, "BookToCellBind", new { BookID = book, BookCellID = cell });
        await owner.Send(HttpMethod.Post, "Environment", new { ColorID = 3, Coordinates = "1,2", LibraryID = owner.LibraryId });
        var environment = (await owner.Get<List<WebBkEnvironmentGet_Result>>("Environment")).Single().ID;
        await owner.Send(HttpMethod.Put, "Background", new { BackgroundImage = new[] { 1 }, LibraryID = owner.LibraryId });
        var background = (await owner.Get<List<WebBkBackgroundGet_Result>>("Background")).Single().ID;
        var station = (Guid)app.Scalar("INSERT INTO stations (name, library_id) VALUES ('Станция', $1) RETURNING id", owner.LibraryId)!;

        var other = app.NewOwner();
        Assert.Empty(await other.Get<List<WebBkBookCaseSectionsGet_Result>>("CaseSections"));
        // Passing the first owner's libraryID explicitly still yields nothing, so rows are limited
        // to the caller's owner, not only to the library asked for.
        Assert.Empty(await other.Get<List<WebBkBookCasesAndShelvesGet_Result>>($"CasesAndShelves?libraryID={owner.LibraryId}"));
        Assert.Empty(await other.Get<List<WebBkBookCellsOnShelfGet_Result>>($"Cells?shelfID={shelf}"));
        // The lookup still answers with one row, but reports the code as absent from this owner's
        // catalogue.
        Assert.False((await other.Get<List<WebBkBookInfoByEpcGet_Result>>("BookInfo?bookCode=OWN1")).Single().ExistsInLibBooks);

        // Every write below uses the first owner's ids; their responses are not checked, only the
        // first owner's data afterwards.
        await other.Send(HttpMethod.Put, "CaseSections", new { SectionID = section, SectionName = "Чужая" });
        await other.Send(HttpMethod.Post, "CaseSections", new { SectionName = "Чужая", LibraryID = owner.LibraryId });
        await other.Send(HttpMethod.Delete, "Case", new { CaseID = caseId });
        await other.Send(HttpMethod.Delete, "Shelf", new { CaseID = caseId, ShelfID = shelf });
        await other.Send(HttpMethod.Post, "BookToCellBind", new { BookID = book, BookCellID = cell });
        await other.Send(HttpMethod.Post, "History", new { BookID = book, BookCellID = cell, InvStateID = 2 });
        await other.Send(HttpMethod.Delete, $"Book?bookID={book}");
        await other.Send(HttpMethod.Delete, $"Cells?shelfID={shelf}&cellID={cell}");
        await other.Send(HttpMethod.Post, $"Cells?shelfID={shelf}");
        await other.Send(HttpMethod.Post, "Environment", new { ColorID = 4, LibraryID = owner.LibraryId });
        await other.Send(HttpMethod.Put, "Environment", new { EnvironmentID = environment, ColorID = 5, Coordinates = "9,9" });
        await other.Send(HttpMethod.Delete, "Environment", new { EnvironmentID = environment });
        await other.Send(HttpMethod.Put, "Background", new { BackgroundID = background, BackgroundImage = new[] { 2 } });
        await other.Send(HttpMethod.Put, "BackgroundOpacity", new { BackgroundID = background, Opacity = 0.5 });
        await other.Send(HttpMethod.Put, $"StationCoordinates?stationID={station}&coordinates=10,20");

        var rows = await owner.Get<List<WebBkBookCasesAndShelvesGet_Result>>("CasesAndShelves");
        // One row with the original section and shelf and one book on it shows the rename,
        // deletes, rebinding and book delete had no effect.
        Assert.Equal(("Секция", shelf, 1), (rows.Single().BookCaseSectionName, rows.Single().BookShelfID, rows.Single().BooksOnShelfCount));
        Assert.Single(await owner.Get<List<WebBkBookCaseSectionsGet_Result>>("CaseSections"));
        Assert.Empty(await owner.Get<List<WebBkHistoryGet_Result>>("History"));
        // Only the original cell is listed: the delete left it and the Post added none.
        Assert.Equal([cell], (await owner.Get<List<WebBkBookCellsOnShelfGet_Result>>($"Cells?shelfID={shelf}")).Select(c => c.ID));
        var unchanged = (await owner.Get<List<WebBkEnvironmentGet_Result>>("Environment")).Single();
        Assert.Equal((environment, 3, "1,2"), (unchanged.ID, unchanged.ColorID, unchanged.Coordinates));
        var backgroundRow = (await owner.Get<List<WebBkBackgroundGet_Result>>("Background")).Single();
        Assert.Equal(new byte[] { 1 }, backgroundRow.Background);
        // Opacity stays 1, the value a new background has when no opacity was set.
        Assert.Equal(1, backgroundRow.Opacity);
        // Coordinates stay SQL NULL, which comes back as DBNull.Value.
        Assert.Equal(DBNull.Value, app.Scalar("SELECT coordinates FROM stations WHERE id = $1", station));
    }
}
