/*
 * Tests the Excel report service resolved from the shared fixture: exporting typed rows to
 * workbooks, parsing book lists from xlsx or delimited text, and importing them into a library's
 * books. Workbooks are read back with ClosedXML and compared cell by cell. Import, batch, edit and
 * search tests each create a fresh owner, so counts in its library start from zero, and they then
 * check the stored rows through new contexts or raw SQL.
 */
using System.Collections;
using System.Text;
using ClosedXML.Excel;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Service.Models.AppDbContext;
using Service.Utils.ExcelDoc;
using Service.Utils.ExcelDoc.Dictionaries.Stations;

namespace Service.Tests;

public class LibraryBooksTests(ServiceFixture app) : IClassFixture<ServiceFixture>
{
    /// <summary>
    /// Each access resolves the service from a new scope.
    /// </summary>
    private IExcelReportService Excel => app.Services.CreateScope().ServiceProvider.GetRequiredService<IExcelReportService>();

    private static IXLWorksheet Sheet(byte[] bytes, int index = 1) => new XLWorkbook(new MemoryStream(bytes)).Worksheet(index);

    /// <summary>
    /// Reads from column 1 to the sheet's last used column, so empty cells inside that width come
    /// back as "".
    /// </summary>
    private static string[] Row(IXLWorksheet sheet, int row)
        => sheet.Row(row).Cells(1, sheet.LastColumnUsed()!.ColumnNumber()).Select(c => c.GetString()).ToArray();

    private static MemoryStream Text(string text) => new(Encoding.UTF8.GetBytes(text));

    /// <summary>
    /// The second row leaves UserName unset so the exports can show how a missing value is written.
    /// </summary>
    private static readonly WebStationsHistoryGet_Result[] History =
    [
        new() { DateEvent = new DateTime(2026, 1, 2), StationName = "Станция 1", EventName = "Выдача", Message = "E1", UserName = "Иванов" },
        new() { DateEvent = new DateTime(2026, 1, 3), StationName = "Станция 2", EventName = "Возврат", Message = "E2" },
    ];

    [Fact]
    public void ExportFollowsTheHeaderMapOrElseThePropertyOrder()
    {
        var sheet = Sheet(Excel.GenerateExcelFromList(History, "История", StationsHistoryColumnHeaders.Mapping));
        Assert.Equal("История", sheet.Name);
        // With a header map, row 1 holds the map's values in their order, and only mapped
        // properties become columns.
        Assert.Equal(StationsHistoryColumnHeaders.Mapping.Values, Row(sheet, 1));
        // Row 3 is the second record; its unset fields give two empty strings at the end of the
        // row.
        Assert.Equal(["Станция 2", "Возврат", "E2", "", ""], Row(sheet, 3)[1..]);
        // Dates stay date cells instead of being written as text.
        Assert.Equal(new DateTime(2026, 1, 2), sheet.Cell(2, 1).GetDateTime());
        Assert.True(sheet.Cell(3, 6).IsEmpty());

        sheet = Sheet(Excel.GenerateExcelFromList(History, "Все"));
        // Without a map the headers are property names in declaration order, starting with ID.
        Assert.Equal(["ID", "DateEvent", "StationID", "StationName"], Row(sheet, 1)[..4]);
    }

    [Fact]
    public void MultiSheetExportGivesOneSheetPerEntry()
    {
        // Each entry supplies sheet name, element type, rows and an optional header map; sheets
        // follow insertion order.
        var bytes = Excel.GenerateMultiSheetExcel(new Dictionary<string, (Type, IList, Dictionary<string, string>)>
        {
            ["История"] = (typeof(WebStationsHistoryGet_Result), History, StationsHistoryColumnHeaders.Mapping),
            ["Пусто"] = (typeof(WebStationsHistoryGet_Result), new List<WebStationsHistoryGet_Result>(), null!),
        });
        using var book = new XLWorkbook(new MemoryStream(bytes));
        Assert.Equal(["История", "Пусто"], book.Worksheets.Select(w => w.Name));
        Assert.Equal("Станция 1", book.Worksheet(1).Cell(2, 2).GetString());
        // An empty list with no map gives a sheet with no used cells, not even a header row.
        Assert.Null(book.Worksheet(2).LastCellUsed());
    }

    [Fact]
    public void ParseReadsXlsxCsvAndCsvNamedXlsx()
    {
        using var workbook = new XLWorkbook();
        var sheet = workbook.AddWorksheet("Книги");
        sheet.Cell(1, 1).Value = "Автор"; sheet.Cell(1, 2).Value = "Название"; sheet.Cell(1, 3).Value = "Код"; sheet.Cell(1, 4).Value = "Место";
        sheet.Cell(2, 1).Value = "Пушкин"; sheet.Cell(2, 2).Value = "Онегин"; sheet.Cell(2, 3).Value = "X1"; sheet.Cell(2, 4).Value = "Зал";
        sheet.Cell(3, 1).Value = "Гоголь Н.В."; sheet.Cell(3, 2).Value = "Нос"; sheet.Cell(3, 3).Value = "BK-005";
        var xlsx = new MemoryStream();
        workbook.SaveAs(xlsx);
        // The header row is skipped; with the first flag true the first column is read as authors.
        var fromXlsx = Excel.ParseFile(xlsx, ".xlsx", null!, true, true, true, true);
        // The second data row has no place cell, so BookPlace is null, printed here as "-".
        Assert.Equal(["Пушкин Онегин X1 Зал", "Гоголь Н.В. Нос BK-005 -"],
                     fromXlsx.Select(r => $"{r.AuthorsName} {r.BookName} {r.BookCode} {r.BookPlace ?? "-"}"));

        var csv = "Название|Код|Место\nОнегин|X1|Зал 1\n\nДубровский|X2|\n";
        // The extension matches regardless of case; the blank line is skipped and an empty last
        // field gives a null place.
        var fromCsv = Excel.ParseFile(Text(csv), ".CSV", "|", false, true, true, true);
        Assert.Equal(["X1 Зал 1", "X2 -"], fromCsv.Select(r => $"{r.BookCode} {r.BookPlace ?? "-"}"));

        // Delimited text is still read under an .xlsx name, here split on ';' though no delimiter
        // is passed.
        var csvAsXlsx = Excel.ParseFile(Text(csv.Replace('|', ';')), ".xlsx", null!, false, true, true, true);
        Assert.Equal(["Онегин", "Дубровский"], csvAsXlsx.Select(r => r.BookName));

        // A .txt extension is rejected with ArgumentException before any row is read.
        Assert.Throws<ArgumentException>(() => Excel.ParseFile(Text(csv), ".txt", ";", false, true, true, false));
        Assert.Throws<ArgumentException>(() => Excel.ParseFile(Text(csv), ".csv", ";", false, true, false, false));
        // Text that is neither a workbook nor such delimited content fails with
        // InvalidDataException.
        Assert.Throws<InvalidDataException>(() => Excel.ParseFile(Text("not a workbook"), ".xlsx", ";", false, true, true, false));
    }

    [Fact]
    public void ParseShiftsColumnsWithoutAuthorsReadsQuotesAndSkipsBadRows()
    {
        // Quoted fields keep the delimiter, and a doubled quote becomes one quote.
        var csv = "Автор;Название;Код;Место\n" +
                  "\"Толстой; Л. Н.\";\"Война \"\"и\"\" мир\";T1;Зал\n" +
                  "Анна Каренина;T2;Полка 3\n" +
                  "один\n" +
                  ";;T3;\n";
        var rows = Excel.ParseFile(Text(csv), ".csv", ";", true, true, true, true);
        // The one-field row and the row with an empty name are dropped, leaving two.
        Assert.Equal(2, rows.Count);
        Assert.Equal(("Толстой; Л. Н.", "Война \"и\" мир", "T1", "Зал"), (rows[0].AuthorsName, rows[0].BookName, rows[0].BookCode, rows[0].BookPlace));
        Assert.Equal((null, "Анна Каренина", "T2", "Полка 3"), (rows[1].AuthorsName, rows[1].BookName, rows[1].BookCode, rows[1].BookPlace));
    }

    [Fact]
    public void ImportBooksInsertsNewAndUpdatesExistingByCode()
    {
        var library = app.NewOwner().LibraryId;
        var first = Excel.ImportBooks(library, true, true, true, true, false, ";",
            Text("a;n;c;p\nПушкин;Онегин;I1;Зал\nГоголь;Нос;I2;Зал\nГоголь;Нос;I2;\n"), ".csv");
        // The result is (inserted, updated): I1 and I2 are new, and the repeated I2 row counts as
        // one update, not a third insert.
        Assert.Equal(new ImportBooksResult(2, 1), first);

        var merged = Excel.ImportBooks(library, true, true, true, true, false, ";", Text("n;c;p\nЕвгений Онегин;I1;\nВий;I3;\n"), ".csv");
        // I1 already exists and is updated; I3 is inserted.
        Assert.Equal(new ImportBooksResult(1, 1), merged);
        using (var db = app.NewContext())
        {
            var book = db.LibBooks.Single(b => b.LibraryId == library && b.BookCode == "I1");
            // Without replace, the new name is taken while the empty author and place keep the
            // stored values.
            Assert.Equal(("Евгений Онегин", "Пушкин", "Зал"), (book.BookName, book.AuthorsName, book.BookPlace));
        }

        // With the fifth flag true, the empty author and place overwrite the stored ones with
        // null.
        Excel.ImportBooks(library, true, true, true, true, true, ";", Text("n;c;p\nОнегин;I1;\n"), ".csv");
        using (var db = app.NewContext())
        {
            var book = db.LibBooks.Single(b => b.LibraryId == library && b.BookCode == "I1");
            Assert.Equal(("Онегин", null, null), (book.BookName, book.AuthorsName, book.BookPlace));
            // Rows are matched by code, so three imports leave only I1, I2 and I3.
            Assert.Equal(3, db.LibBooks.Count(b => b.LibraryId == library));
        }
        // Changing the second flag makes even empty input fail with ArgumentException.
        Assert.Throws<ArgumentException>(() => Excel.ImportBooks(library, true, false, true, true, false, ";", Text(""), ".csv"));
    }

    [Fact]
    public async Task ProcessBatchCountsOnlyRealChanges()
    {
        var library = app.NewOwner().LibraryId;
        LibBookImportRecord Rec(string code, string name, string? authors = null, string? place = null)
            => new() { BookCode = code, BookName = name, AuthorsName = authors!, BookPlace = place! };
        using var db = app.NewContext();

        // The repeated B2 is inserted once, giving two inserts.
        Assert.Equal((2, 0), await Excel.ProcessBatch(db, library, [Rec("B1", "Один", "А"), Rec("B2", "Два"), Rec("B2", "Два")], false));
        // B1 is unchanged and not counted, the new B2 name is one update, and B3 is one insert.
        Assert.Equal((1, 1), await Excel.ProcessBatch(db, library, [Rec("B1", "Один", "А"), Rec("B2", "Два!"), Rec("B3", "Три")], false));
        // Replace mode writes authors and place of every matched book, so both count.
        Assert.Equal((0, 2), await Excel.ProcessBatch(db, library, [Rec("B1", "Один"), Rec("B3", "Три")], true));
        using var check = app.NewContext();
        Assert.Equal(["Один", "Два!", "Три"], check.LibBooks.Where(b => b.LibraryId == library).OrderBy(b => b.BookCode).Select(b => b.BookName));
        // Replace mode cleared B1's authors, which the record leaves null.
        Assert.Null(check.LibBooks.Single(b => b.LibraryId == library && b.BookCode == "B1").AuthorsName);
    }

    [Fact]
    public void BookModifyEditsOnlyTheBookOfItsLibrary()
    {
        var o = app.NewOwner();
        var id = (int)app.Scalar("INSERT INTO lib_books (library_id, book_code, book_name) VALUES ($1, 'M1', 'Старое') RETURNING id", o.LibraryId)!;
        using var db = app.NewContext();
        db.WebBookModify(id, "M1", "Новое", "Автор", "Описание", true, [1, 2], o.LibraryId);
        // The second call passes another owner's library, so it must leave the book untouched.
        db.WebBookModify(id, "M1", "Чужое", "", "", false, null!, app.NewOwner().LibraryId);

        // The stored row keeps the first call's values: is_special true and a two-byte cover.
        Assert.Equal("Новое|Автор|Описание|t|2",
            app.Scalar("SELECT concat_ws('|', book_name, authors_name, description, is_special, length(cover)) FROM lib_books WHERE id = $1", id));
    }

    [Fact]
    public async Task BookSearchGivesThePlaceAndTheSmartShelfOfTheLastReturn()
    {
        var o = app.NewOwner();
        // Build provides a cell under the shelf, case and section named in the assertion below.
        var (_, _, _, cell) = await BookKeepingTests.Build(o);

        int Book(string code, string name) => (int)app.Scalar(
            "INSERT INTO lib_books (library_id, book_code, book_name) VALUES ($1, $2, $3) RETURNING id", o.LibraryId, code, name)!;
        var placed = Book("S1", "Сказки");
        var returned = Book("S2", "Сказания");
        var taken = Book("S3", "Сказы");
        Book("Z9", "Другое");
        await o.Send(HttpMethod.Post, "BookToCellBind", new { BookID = placed, BookCellID = cell });
        var smartShelf = app.Scalar("INSERT INTO smart_shelves (name, library_id) VALUES ('Умная полка', $1) RETURNING id", o.LibraryId)!;
        // Each event's message is a book code; S2's newest event has id 2 and S3's newest has id
        // 1.
        foreach (var (code, eventId, daysAgo) in new[] { ("S2", 1, 2), ("S2", 2, 1), ("S3", 2, 2), ("S3", 1, 1) })
            app.Scalar("INSERT INTO smart_shelf_events (smart_shelf_id, event_id, message, date_event) VALUES ($1, $2, $3, localtimestamp - $4 * interval '1 day')",
                smartShelf, eventId, code, daysAgo);

        using var db = app.NewContext();
        // The lower-case query matches names starting with "Сказ", so matching ignores case, and
        // "Другое" is left out.
        var found = db.WebBookSearch("сказ", o.LibraryId);
        Assert.Equal([returned, placed, taken], found.Select(b => b.BookID));
        // Only the book bound through the API reports its cell and the names of the shelf, case
        // and section above it.
        Assert.Equal((cell, "Полка", "Стеллаж", "Секция"), (found[1].BookCellID, found[1].BookShelfName, found[1].BookCaseName, found[1].BookCaseSectionName));
        // The smart shelf shows only for S2, whose newest event has id 2; S3's older id 2 event is
        // ignored.
        Assert.Equal(["Умная полка", null, null], found.Select(b => b.SmartShelfName));
        // An empty query returns all four books of the library.
        Assert.Equal(4, db.WebBookSearch("", o.LibraryId).Count);
    }
}
