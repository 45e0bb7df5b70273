/*
 * Lists one book with its state and its location from cell through shelf and case, ending in a
 * place text. That text is spelled FullPlaceName here, whereas the search types use PlaceFullName.
 */
namespace Service.Models.AppDbContext;

public partial class WebBkBooksOnCellGet_Result
{
    public int? BookID { get; set; }

    public string? BookName { get; set; }

    public string? BookCode { get; set; }

    public int? StateID { get; set; }

    public string? StateName { get; set; }

    public Guid? BookCellID { get; set; }

    public int? BookCellNumber { get; set; }

    public int? BookShelfID { get; set; }

    public string? BookShelfName { get; set; }

    public int? BookCaseID { get; set; }

    public string? BookCaseName { get; set; }

    public string? FullPlaceName { get; set; }
}
