/*
 * Declares spreadsheet export of report rows, to one sheet or to several sheets keyed by name, and
 * import of one library's book catalogue from a stream, with flags telling which columns the file
 * carries.
 */
using Service.Models.AppDbContext;
using System.Collections;

namespace Service.Utils.ExcelDoc
{
    /// <summary>
    /// Excel export of report rows and import of a library's book catalogue.
    /// </summary>
    public interface IExcelReportService
    {
        byte[] GenerateExcelFromList<T>(IList<T> data, string sheetName, Dictionary<string, string> columnHeaders = null) where T : class;

        /// <summary>
        /// Each sheet pairs its row type with an untyped list, since different sheets hold rows of
        /// different types.
        /// </summary>
        byte[] GenerateMultiSheetExcel(Dictionary<string, (Type ModelType, IList DataList, Dictionary<string, string> ColumnHeaders)> sheets);

        ImportBooksResult ImportBooks(Guid libraryId, bool isAuthorsName, bool isBookName, bool isBookCode, bool isKeepingPlace, bool isReplace, string delimiter, Stream fileStream, string fileExtension);

        List<LibBookImportRecord> ParseFile(Stream stream, string extension, string delimiter, bool hasAuthors, bool hasName, bool hasCode, bool hasPlace);

        Task<(int inserted, int updated)> ProcessBatch(AppDbContext context, Guid libraryId, IReadOnlyList<LibBookImportRecord> batch, bool isReplace);
    }
}
