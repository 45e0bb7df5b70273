/*
 * Gives what is known about one book: its codes, name, authors and state. It also gives the book's
 * location from cell up through shelf, case and section, each by ID and name, plus a PlaceFullName
 * text.
 */
namespace Service.Models.AppDbContext;

public partial class WebBkBookInfoByEpcGet_Result
{
    public int? BookID { get; set; }

    public string? BookCode { get; set; }

    public string? BookName { get; set; }

    public string? AuthorsName { get; set; }

    public int? BkStateID { get; set; }

    public string? BkStateName { get; set; }

    public Guid? BookCellID { get; set; }

    public int? BookCellNumber { get; set; }

    public int? BookShelfID { get; set; }

    public string? BookShelfName { get; set; }

    public int? BookCaseID { get; set; }

    public string? BookCaseName { get; set; }

    public int? BookCaseSectionID { get; set; }

    public string? BookCaseSectionName { get; set; }

    public string? PlaceFullName { get; set; }

    /// <summary>
    /// These two flags are nullable bools, so a reader can see true, false or no value at all.
    /// </summary>
    public bool? ExistsInLibBooks { get; set; }

    public bool? ExistsInBkBooks { get; set; }
}
