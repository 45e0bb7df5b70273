/*
 * Gives one row that names a section, a case and a shelf together, each by ID and name. Book
 * counts appear separately at case level and at shelf level, next to a shelf count, a Coordinates
 * text and the library GUID.
 */
namespace Service.Models.AppDbContext;

public partial class WebBkBookCasesAndShelvesGet_Result
{
    public int? BookCaseSectionID { get; set; }

    public string? BookCaseSectionName { get; set; }

    public int? BookCaseID { get; set; }

    public string? BookCaseName { get; set; }

    public int? BooksOnCaseCount { get; set; }

    public int? BooksOnCaseReturnedCount { get; set; }

    public int? BookShelvesCount { get; set; }

    public int? BookShelfID { get; set; }

    public string? BookShelfName { get; set; }

    public int? BooksOnShelfCount { get; set; }

    public int? BooksOnShelfReturnedCount { get; set; }

    /// <summary>
    /// Coordinates is plain text, so any structure in it is left to the code that reads it.
    /// </summary>
    public string? Coordinates { get; set; }

    public Guid? LibraryID { get; set; }
}
