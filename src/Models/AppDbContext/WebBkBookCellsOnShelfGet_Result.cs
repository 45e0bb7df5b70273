/*
 * Describes one cell by a GUID ID and an integer Number, with the shelf it belongs to and two book
 * counts.
 */
namespace Service.Models.AppDbContext;

public partial class WebBkBookCellsOnShelfGet_Result
{
    public Guid? ID { get; set; }

    public int? Number { get; set; }

    public int? BookShelfID { get; set; }

    public int? BooksOnCellCount { get; set; }

    public int? BooksReturnedCount { get; set; }
}
