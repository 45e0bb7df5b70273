/*
 * Describes one library book with its name, code, authors, place text, special flag and
 * description. Alongside these it carries a rating, usage totals, the library GUID and a
 * RowsCount.
 */
namespace Service.Models.AppDbContext;

public partial class WebLibBooksGet_Result
{
    public int? BookID { get; set; }

    public string? BookName { get; set; }

    public string? BookCode { get; set; }

    public string? AuthorsName { get; set; }

    public string? BookPlace { get; set; }

    public bool? IsSpecial { get; set; }

    public string? Description { get; set; }

    /// <summary>
    /// BookRate is decimal while the counts are long, so fractional ratings are kept.
    /// </summary>
    public decimal? BookRate { get; set; }

    public long? BookRateCount { get; set; }

    public long? BookCheckOutCount { get; set; }

    public long? BookCheckInCount { get; set; }

    public long? BookProlongCount { get; set; }

    public Guid? LibraryID { get; set; }

    public long? RowsCount { get; set; }
}
