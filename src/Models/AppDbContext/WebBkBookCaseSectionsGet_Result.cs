/*
 * Summarises one book case section: its name, its case count, two book counts and the owning
 * library GUID, all nullable.
 */
namespace Service.Models.AppDbContext;

public partial class WebBkBookCaseSectionsGet_Result
{
    public int? ID { get; set; }

    public string? Name { get; set; }

    public int? BookCasesCount { get; set; }

    public int? BooksInSectionCount { get; set; }

    public int? BooksReturnedCount { get; set; }

    public Guid? LibraryID { get; set; }
}
