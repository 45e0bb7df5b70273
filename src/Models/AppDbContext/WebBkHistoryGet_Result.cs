/*
 * Carries one history entry for a book. It records when the entry was created and where the book
 * was by cell, shelf and case. It also gives the book's state and inventory state and who acted on
 * it, next to a set of 64-bit totals and a RowsCount.
 */
namespace Service.Models.AppDbContext;

public partial class WebBkHistoryGet_Result
{
    public int? ID { get; set; }

    public int? BookID { get; set; }

    public string? BookCode { get; set; }

    public string? BookName { get; set; }

    public DateTime? DateCreated { get; set; }

    public Guid? BookCellID { get; set; }

    public int? BookCellNumber { get; set; }

    public string? BookShelfName { get; set; }

    public string? BookCaseName { get; set; }

    public string? PlaceFullName { get; set; }

    public int? StateID { get; set; }

    public string? StateName { get; set; }

    public int? InvStateID { get; set; }

    public string? InvStateName { get; set; }

    public int? ExecutorID { get; set; }

    public string? ExecutorName { get; set; }

    /// <summary>
    /// These totals are long, unlike the int IDs above, so any code copying them into int fields
    /// must check the range.
    /// </summary>
    public long? BooksNewCount { get; set; }

    public long? BooksFoundCount { get; set; }

    public long? BooksNotFoundCount { get; set; }

    public long? BooksReplacedCount { get; set; }

    public long? QRCodesCount { get; set; }

    public long? BooksSearchCount { get; set; }

    public long? RowsCount { get; set; }
}
