/*
 * Returns one book hit with its codes, name and authors, its cell GUID and number, shelf and case
 * names, full place text, and state ID and name.
 */
namespace Service.Models.AppDbContext;

public partial class WebBkBookSearch_Result
{
    public int? BookID { get; set; }

    public string? BookCode { get; set; }

    public string? BookName { get; set; }

    public string? AuthorsName { get; set; }

    public Guid? BookCellID { get; set; }

    public int? BookCellNumber { get; set; }

    public string? BookShelfName { get; set; }

    public string? BookCaseName { get; set; }

    public string? PlaceFullName { get; set; }

    public int? StateID { get; set; }

    public string? StateName { get; set; }
}
