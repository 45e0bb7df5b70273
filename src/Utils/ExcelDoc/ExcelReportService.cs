/*
 * Builds Excel workbooks from lists of objects by reflection, and imports library books from .xlsx
 * or CSV uploads into the database. Both export methods read public properties and pick and order
 * columns from an optional header map. They write bold titles in row 1, one object per row from
 * row 2, and return the saved workbook bytes. Import starts with ParseFile, which turns each data
 * row into a LibBookImportRecord through ParseRow, using ParseCsvLine for text input. ImportBooks
 * or ProcessBatch then matches the records to one library's stored books by book code, updating
 * matches and inserting the rest.
 */
using ClosedXML.Excel;
using Service.Models.AppDbContext;
using System.Reflection;
using System.Text;
using Microsoft.EntityFrameworkCore;
using System.IO;
using System.Collections;

namespace Service.Utils.ExcelDoc
{
    // DTO для одной строки книги
    public class LibBookImportRecord
    {
        /// <summary>
        /// AuthorsName and BookPlace stay null when their column is switched off or the cell is
        /// blank. ParseRow only returns records whose BookName and BookCode are non-blank trimmed
        /// text.
        /// </summary>
        public string AuthorsName { get; set; }
        public string BookPlace { get; set; }
        public string BookName { get; set; } = null;
        public string BookCode { get; set; } = null;
    }

    public class ExcelReportService : IExcelReportService
    {
        /// <summary>
        /// ImportBooks uses this to open its own AppDbContext per call, while ProcessBatch works on
        /// the context it is given.
        /// </summary>
        private readonly string _connectionString;

        public ExcelReportService(IConfiguration configuration)
        {
            // Construction fails when the connection string is absent, so a misconfigured host
            // errors before any import runs.
            _connectionString = configuration.GetConnectionString("AppDbContext")
                ?? throw new InvalidOperationException("Connection string 'AppDbContext' is missing.");
        }

        // ─────────────────────────────────────────────
        // Excel-генераторы отчётов
        // ─────────────────────────────────────────────

        public byte[] GenerateExcelFromList<T>(
            IList<T> data,
            string sheetName,
            Dictionary<string, string> columnHeaders = null) where T : class
        {
            using var workbook = new XLWorkbook();
            var worksheet = workbook.Worksheets.Add(sheetName);

            var type = typeof(T);
            var allProperties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead)
                .ToDictionary(p => p.Name, p => p);

            // With a header map, the columns are its keys in entry order, keeping only names that
            // match a readable public instance property by case-sensitive comparison. For example,
            // keys {"Name","Foo","ID"} on a type with ID and Name give the columns Name, ID.
            // Without a map, every readable property is exported, ordered by metadata token.
            var columnsToExport = columnHeaders != null
                ? columnHeaders.Keys
                    .Where(name => allProperties.ContainsKey(name))
                    .Select(name => allProperties[name])
                    .ToArray()
                : allProperties.Values
                    .OrderBy(p => p.MetadataToken)
                    .ToArray();

            // When no property matches, the workbook is saved with its one empty sheet and no
            // header row.
            if (columnsToExport.Length == 0)
            {
                using var emptyStream = new MemoryStream();
                workbook.SaveAs(emptyStream);
                return emptyStream.ToArray();
            }

            // Заголовки
            for (int col = 0; col < columnsToExport.Length; col++)
            {
                var propName = columnsToExport[col].Name;
                // When a map is given, every exported column comes from its keys, so the
                // property-name fallback only applies when no map is passed.
                var header = columnHeaders?.GetValueOrDefault(propName) ?? propName;
                // ClosedXML cells are 1-based, so array index col becomes column col + 1 and the
                // headers sit in row 1.
                worksheet.Cell(1, col + 1).Value = header;
                worksheet.Cell(1, col + 1).Style.Font.Bold = true;
            }

            // Данные
            for (int row = 0; row < data.Count; row++)
            {
                var item = data[row];
                for (int col = 0; col < columnsToExport.Length; col++)
                {
                    var value = columnsToExport[col].GetValue(item);
                    // The item at list index row lands in sheet row row + 2, below the header; for
                    // example, data[0] fills row 2.
                    var cell = worksheet.Cell(row + 2, col + 1);
                    // A null value leaves the cell empty and strips its formats instead of writing
                    // text. Other values go through XLCellValue.FromObject, so numbers, dates and
                    // booleans keep their cell types.
                    if (value == null)
                        cell.Clear(XLClearOptions.Contents | XLClearOptions.AllFormats);
                    else
                        cell.Value = XLCellValue.FromObject(value);
                }
            }

            // Widths are fitted after all rows are written, so data wider than its header is taken
            // into account.
            worksheet.Columns().AdjustToContents();

            using var stream = new MemoryStream();
            workbook.SaveAs(stream);
            return stream.ToArray();
        }

        /// <summary>
        /// Each dictionary entry becomes one sheet named by its key, in the dictionary's
        /// enumeration order. ModelType drives the property lookup, so every item in DataList must
        /// be an instance of that type for GetValue to succeed.
        /// </summary>
        public byte[] GenerateMultiSheetExcel(
            Dictionary<string, (
                Type ModelType,
                IList DataList,
                Dictionary<string, string> ColumnHeaders
            )> sheets)
        {
            using var workbook = new XLWorkbook();

            foreach (var kvp in sheets)
            {
                var (name, (modelType, dataList, columnHeaders)) = kvp;

                // A null or empty list still gets a sheet, but with no header row, so the workbook
                // has one sheet per entry either way.
                if (dataList == null || dataList.Count == 0)
                {
                    workbook.Worksheets.Add(name);
                    continue;
                }

                var worksheet = workbook.Worksheets.Add(name);
                var allProperties = modelType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.CanRead)
                    .ToDictionary(p => p.Name, p => p);

                var props = columnHeaders != null
                    ? columnHeaders.Keys
                        .Where(propName => allProperties.ContainsKey(propName))
                        .Select(propName => allProperties[propName])
                        .ToArray()
                    : allProperties.Values
                        .OrderBy(p => p.MetadataToken)
                        .ToArray();

                // The sheet already exists at this point, so a map that matches no property leaves
                // it empty rather than removing it.
                if (props.Length == 0)
                    continue;

                // Заголовки
                for (int c = 0; c < props.Length; c++)
                {
                    var propName = props[c].Name;
                    var header = columnHeaders?.GetValueOrDefault(propName) ?? propName;
                    worksheet.Cell(1, c + 1).Value = header;
                    worksheet.Cell(1, c + 1).Style.Font.Bold = true;
                }

                // Данные
                for (int r = 0; r < dataList.Count; r++)
                {
                    var item = dataList[r];
                    for (int c = 0; c < props.Length; c++)
                    {
                        var value = props[c].GetValue(item);
                        var cell = worksheet.Cell(r + 2, c + 1);
                        if (value == null)
                            cell.Clear(XLClearOptions.Contents | XLClearOptions.AllFormats);
                        else
                            cell.Value = XLCellValue.FromObject(value);
                    }
                }

                // Widths are fitted per sheet, after that sheet's rows are filled.
                worksheet.Columns().AdjustToContents();
            }

            // All sheets are saved together into one byte array, only after the loop finishes.
            using var stream = new MemoryStream();
            workbook.SaveAs(stream);
            return stream.ToArray();
        }

        // ─────────────────────────────────────────────
        // ИМПОРТ КНИГ — ОСНОВНОЙ МЕТОД
        // ─────────────────────────────────────────────

        public ImportBooksResult ImportBooks(
            Guid libraryId,
            bool isAuthorsName,
            bool isBookName,
            bool isBookCode,
            bool isKeepingPlace,
            bool isReplace,
            string delimiter,
            Stream fileStream,
            string fileExtension)
        {
            // Name and code columns are mandatory. ParseFile checks the same rule again, and only
            // hasAuthors and hasPlace affect how rows are read.
            if (!isBookName || !isBookCode)
                throw new ArgumentException("Book name and book code are required.");

            // The whole file is parsed before any database work, so an unreadable file throws
            // without touching the database.
            var records = ParseFile(fileStream, fileExtension, delimiter, isAuthorsName, isBookName, isBookCode, isKeepingPlace);

            // One context serves the lookup, every change and the single SaveChanges call below.
            using var context = new AppDbContext(_connectionString);

            // Получаем коды для проверки на существование
            var incomingCodes = records.Select(r => r.BookCode).ToHashSet();

            // Загружаем существующие книги для этой библиотеки с этими кодами
            var existingBooks = context.LibBooks
                .Where(b => b.LibraryId == libraryId && incomingCodes.Contains(b.BookCode))
                .ToList();

            // Keyed by (code, library). Only books of libraryId whose code appears in the file are
            // loaded, so one query covers every lookup below.
            var existingDict = existingBooks.ToDictionary(
                b => (b.BookCode, b.LibraryId),
                b => b
            );

            var newBooks = new List<LibBook>();
            int updatedCount = 0;

            // Records with the same code are handled in file order. The first unmatched one
            // creates a LibBook and registers it in existingDict, so later duplicates update that
            // new entity and are counted as updates instead of being inserted twice.
            foreach (var rec in records)
            {
                // libraryId is the same for every record, so matching is in effect by book code
                // alone.
                var key = (rec.BookCode, libraryId);

                // For a match, the name is always overwritten, while authors and place keep their
                // stored value when the file leaves them blank. With isReplace they are then set
                // to the file values even when those are null. For example, stored place "A1" with
                // a blank file place stays "A1" without isReplace and becomes null with it.
                if (existingDict.TryGetValue(key, out var existing))
                {
                    // Обновляем существующую книгу
                    existing.AuthorsName = rec.AuthorsName ?? existing.AuthorsName; // чтобы не затереть если не указано
                    existing.BookName = rec.BookName;
                    existing.BookPlace = rec.BookPlace ?? existing.BookPlace;

                    if (isReplace)
                    {
                        existing.AuthorsName = rec.AuthorsName;
                        existing.BookPlace = rec.BookPlace;

                    }
                    // Every matched record counts as an update, even when no value changed.
                    updatedCount++;
                }
                else
                {
                    // Новая книга
                    newBooks.Add(existingDict[key] = new LibBook
                    {
                        LibraryId = libraryId,
                        AuthorsName = rec.AuthorsName,
                        BookName = rec.BookName,
                        BookCode = rec.BookCode,
                        BookPlace = rec.BookPlace
                    });
                }
            }

            // Only new entities need adding here; matched books were tracked by the query, so
            // their edits are saved by the same call.
            if (newBooks.Count > 0)
                context.LibBooks.AddRange(newBooks);

            context.SaveChanges();

            // Returns the number of inserted books and the number of matched records, the latter
            // including duplicates within the file.
            return new ImportBooksResult(
                newBooks.Count,
                updatedCount
            );
        }

        // ─────────────────────────────────────────────
        // Парсинг файла в список записей
        // ─────────────────────────────────────────────

        public List<LibBookImportRecord> ParseFile(
            Stream stream,
            string extension,
            string delimiter,
            bool hasAuthors,
            bool hasName,
            bool hasCode,
            bool hasPlace)
        {
            var result = new List<LibBookImportRecord>();

            // hasName and hasCode are not used after this check; the row layout depends only on
            // hasAuthors and hasPlace.
            if (!hasName || !hasCode)
                throw new ArgumentException("Book name and book code are required.");

            try
            {
                // The extension picks the parser, compared without regard to case. Anything other
                // than .xlsx or .csv throws an ArgumentException, which the outer catch rethrows
                // unchanged.
                if (extension.Equals(".xlsx", StringComparison.OrdinalIgnoreCase))
                {
                    // Сначала пытаемся прочитать как настоящий Excel
                    try
                    {
                        // Rewinds in case the caller already read from the stream; a non-seekable
                        // stream is read from its current position.
                        if (stream.CanSeek) stream.Position = 0;
                        
                        using var workbook = new XLWorkbook(stream);
                        var worksheet = workbook.Worksheet(1) ?? throw new InvalidOperationException("Worksheet not found");

                        // The first used row is skipped as a header, whatever it contains.
                        var rows = worksheet.RowsUsed().Skip(1); // предполагаем первую строку как заголовок
                        // Columns span from the sheet's first to its last used column, defaulting
                        // to 1 on an empty sheet. This way ParseRow receives positional cells for
                        // the same column range on every row.
                        var firstColumn = worksheet.FirstColumnUsed()?.ColumnNumber() ?? 1;
                        var lastColumn = worksheet.LastColumnUsed()?.ColumnNumber() ?? 1;

                        foreach (var row in rows)
                        {
                            try
                            {
                                // Cells are read by position across the sheet's used columns, so a
                                // blank cell stays a blank value.
                                var cells = row.Cells(firstColumn, lastColumn)
                                    .Select(c => c.GetString() ?? "")
                                    .ToList();

                                if (cells.Count == 0) continue;

                                // Rows that do not fit the expected layout come back null and are
                                // dropped. The catch around each row swallows its exceptions, so
                                // one bad row does not stop the import.
                                var record = ParseRow(cells, hasAuthors, hasPlace);
                                if (record != null)
                                    result.Add(record);
                            }
                            catch
                            {
                                // Если конкретная строка не парсится — продолжаем с других
                            }
                        }
                    }
                    catch (Exception excelEx)
                    {
                        // Если это не Excel, то, возможно, это CSV с расширением .xlsx (частая ошибка)
                        if (stream.CanSeek) stream.Position = 0;
                        
                        // A null or empty delimiter defaults to a semicolon.
                        var delimiter_ = string.IsNullOrEmpty(delimiter) ? ";" : delimiter;
                        // The fallback reads the same stream as UTF-8 text with the CSV rules, for
                        // files named .xlsx that are really delimited text.
                        using var reader = new StreamReader(stream, Encoding.UTF8);
                        // Counts the first non-blank line as the header. Unlike the .csv branch,
                        // blank lines before it are not taken as the header.
                        int headerSkipped = 0;
                        string line;
                        
                        while ((line = reader.ReadLine()) != null)
                        {
                            if (string.IsNullOrWhiteSpace(line)) continue;
                            
                            // Если это первая строка и мы ожидаем заголовок, пропускаем
                            if (headerSkipped == 0)
                            {
                                headerSkipped++;
                                continue;
                            }
                            
                            try
                            {
                                var cells = ParseCsvLine(line, delimiter_);
                                var record = ParseRow(cells, hasAuthors, hasPlace);
                                if (record != null)
                                    result.Add(record);
                            }
                            catch
                            {
                                // Пропускаем некорректные строки
                                continue;
                            }
                        }
                        
                        // The Excel error surfaces only when the fallback produced no records, and
                        // the outer catch wraps it again under a "File parsing error" message.
                        if (result.Count == 0)
                            throw new InvalidDataException($"Failed to parse as Excel: {excelEx.Message}");
                    }
                }
                else if (extension.Equals(".csv", StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        if (stream.CanSeek) stream.Position = 0;
                        
                        var delimiter_ = string.IsNullOrEmpty(delimiter) ? ";" : delimiter;
                        // The first line is discarded as the header even if blank; blank lines
                        // after it are skipped.
                        using var reader = new StreamReader(stream, Encoding.UTF8);
                        
                        // Пропускаем заголовок
                        _ = reader.ReadLine();

                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            if (string.IsNullOrWhiteSpace(line)) continue;

                            try
                            {
                                var cells = ParseCsvLine(line, delimiter_);
                                var record = ParseRow(cells, hasAuthors, hasPlace);
                                if (record != null)
                                    result.Add(record);
                            }
                            catch
                            {
                                // Пропускаем некорректные строки
                                continue;
                            }
                        }
                    }
                    catch (Exception csvEx)
                    {
                        // A read failure becomes an InvalidDataException, which the outer catch
                        // wraps once more with the "File parsing error" prefix.
                        throw new InvalidDataException($"Failed to parse CSV: {csvEx.Message}");
                    }
                }
                else
                {
                    throw new ArgumentException($"Unsupported file format: {extension}");
                }
            }
            catch (ArgumentException)
            {
                // Keeps the unsupported-format error as an ArgumentException, so callers can tell
                // a wrong extension from unreadable content.
                throw;
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception.
                throw new InvalidDataException($"File parsing error: {ex.Message}", ex);
            }

            // The list can be empty without any error, for example from an .xlsx with only a
            // header row or a CSV whose rows all fail ParseRow.
            return result;
        }

        /// <summary>
        /// Upserts one batch of records into the caller's context and saves it. Unlike ImportBooks,
        /// it counts a matched book as updated only when some field is assigned. The caller owns
        /// the context and its lifetime.
        /// </summary>
        public async Task<(int inserted, int updated)> ProcessBatch(
            AppDbContext context,
            Guid libraryId,
            IReadOnlyList<LibBookImportRecord> batch,
            bool isReplace)
        {
            try
            {
                var incomingCodes = batch.Select(r => r.BookCode).ToHashSet();

                // Loads only this library's books whose code is in the batch, so each batch needs
                // one query.
                var existingBooks = await context.LibBooks
                    .Where(b => b.LibraryId == libraryId && incomingCodes.Contains(b.BookCode))
                    .ToListAsync();

                var existingDict = existingBooks.ToDictionary(
                    b => (b.BookCode, b.LibraryId),
                    b => b
                );

                var newBooks = new List<LibBook>();
                int updatedCount = 0;

                foreach (var rec in batch)
                {
                    var key = (rec.BookCode, libraryId);

                    if (existingDict.TryGetValue(key, out var existing))
                    {
                        // Tracks whether any field was assigned, so unchanged books are not
                        // counted.
                        bool changed = false;

                        // Если указан режим замены, всегда обновляем значения, даже если они пустые
                        if (isReplace || rec.AuthorsName != existing.AuthorsName)
                        {
                            // Without isReplace, the author is still assigned whenever it differs,
                            // including a blank file value (null) replacing a stored one.
                            // isReplace additionally marks the book as changed when the values are
                            // equal.
                            existing.AuthorsName = rec.AuthorsName;
                            changed = true;
                        }

                        // Uses ordinal string equality, so stored "War and peace" against file
                        // "War and Peace" counts as a change.
                        if (rec.BookName != existing.BookName)
                        {
                            existing.BookName = rec.BookName; // обязательно всегда обновляем название книги
                            changed = true;
                        }

                        if (isReplace || rec.BookPlace != existing.BookPlace)
                        {
                            // Follows the same rule as authors, so with isReplace every matched
                            // book counts as updated.
                            existing.BookPlace = rec.BookPlace;
                            changed = true;
                        }

                        if (changed)
                        {
                            updatedCount++;
                        }
                    }
                    else
                    {
                        // New entries are also added to existingDict, so a repeated code later in
                        // the batch updates this entity instead of inserting a second row. That
                        // update counts only if a value differs.
                        newBooks.Add(existingDict[key] = new LibBook
                        {
                            LibraryId = libraryId,
                            AuthorsName = rec.AuthorsName,
                            BookName = rec.BookName,
                            BookCode = rec.BookCode,
                            BookPlace = rec.BookPlace
                        });
                    }
                }

                if (newBooks.Count > 0)
                {
                    await context.LibBooks.AddRangeAsync(newBooks);
                }

                // One SaveChangesAsync call per batch. Matched books are already tracked, so only
                // new ones need AddRangeAsync.
                await context.SaveChangesAsync();

                return (newBooks.Count, updatedCount);
            }
            catch (Exception ex)
            {
                // Errors are written to the console and rethrown unchanged, so the caller still
                // decides how to handle a failed batch.
                System.Console.WriteLine($"Error in ProcessBatch: {ex.Message}");
                System.Console.WriteLine($"Stack trace: {ex.StackTrace}");
                throw;
            }
        }

        // ─────────────────────────────────────────────
        // Вспомогательный метод: парсинг одной строки
        // ─────────────────────────────────────────────
        private LibBookImportRecord? ParseRow(List<string> cells, bool hasAuthors, bool hasPlace)
        {
            // Maps cells by position, with A = authors, N = name, C = code and P = place. It
            // accepts the full layout for the flags, the same layout minus the leading author
            // column when hasAuthors is set, and bare N,C. For example, with hasAuthors and
            // hasPlace: 4 cells are A,N,C,P; 3 cells are N,C,P; 2 cells are N,C; 5 cells return
            // null.
            int count = cells.Count;
            if (count < 2) return null; // минимум — название + код

            int expectedMin = 2; // name + code
            if (hasAuthors) expectedMin++;
            if (hasPlace) expectedMin++;

            string? authors = null;
            string name = "";
            string code = "";
            string? place = null;

            if (count == expectedMin) // все обязательные
            {
                int idx = 0;
                // Authors and place go through NullIfEmpty, which nulls blank text but leaves
                // other text untrimmed; name and code are trimmed.
                if (hasAuthors) authors = NullIfEmpty(cells[idx++]);
                name = cells[idx++].Trim();
                code = cells[idx++].Trim();
                if (hasPlace && idx < cells.Count) place = NullIfEmpty(cells[idx]);
            }
            else if (hasAuthors && count == expectedMin - 1)
            {
                // авторов нет — сдвигаем
                int idx = 0;
                name = cells[idx++].Trim();
                code = cells[idx++].Trim();
                if (hasPlace && idx < cells.Count) place = NullIfEmpty(cells[idx]);
            }
            else if (count == 2) // крайний случай: только name + code (если всё выключено)
            {
                name = cells[0].Trim();
                code = cells[1].Trim();
            }
            else
            {
                return null; // структура не подходит
            }

            // A blank name or code rejects the row, whichever layout matched.
            if (string.IsNullOrWhiteSpace(name) || string.IsNullOrWhiteSpace(code))
                return null;

            return new LibBookImportRecord
            {
                AuthorsName = authors,
                BookName = name,
                BookCode = code,
                BookPlace = place
            };
        }

        /// <summary>
        /// Whitespace-only text becomes null; any other text is returned as is, without trimming.
        /// </summary>
        private static string? NullIfEmpty(string s) => string.IsNullOrWhiteSpace(s) ? null : s;

        // Простой парсер CSV с поддержкой кавычек и разделителя
        private static List<string> ParseCsvLine(string line, string delimiter)
        {
            // Splits one line into fields. A quote toggles quoted mode and is not kept, and a
            // doubled quote inside quotes gives one literal quote. The delimiter may be several
            // characters and splits only outside quotes. For example, with ";" the line "Tolstoy;
            // L.";"Say ""hi""";42 gives Tolstoy; L. / Say "hi" / 42.
            if (string.IsNullOrEmpty(delimiter))
                throw new ArgumentException("Delimiter cannot be null or empty.", nameof(delimiter));

            var result = new List<string>();
            bool inQuotes = false;
            var current = new StringBuilder();

            // Each line is parsed on its own, so a quoted field cannot continue onto the next
            // line; an unclosed quote simply runs to the end of the line.
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];

                if (c == '"')
                {
                    if (inQuotes && i + 1 < line.Length && line[i + 1] == '"')
                    {
                        current.Append('"');
                        i++;
                    }
                    else
                    {
                        inQuotes = !inQuotes;
                    }
                }
                else if (!inQuotes && line.Substring(i).StartsWith(delimiter))
                {
                    // Fields are trimmed, including text that was inside quotes, so leading spaces
                    // inside quotes are lost.
                    result.Add(current.ToString().Trim());
                    current.Clear();
                    // Skips the rest of a multi-character delimiter; the loop's i++ covers its
                    // first character.
                    i += delimiter.Length - 1;
                }
                else
                {
                    current.Append(c);
                }
            }

            // The last field is always added, so a trailing delimiter yields a final empty field
            // and an empty line yields one empty field.
            result.Add(current.ToString().Trim());
            return result;
        }
    }
}
