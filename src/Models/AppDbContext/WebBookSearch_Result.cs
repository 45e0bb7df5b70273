/*
 * Returns one book hit located by cell, shelf, case, section and SmartShelfName. Each level has an
 * ID and a name, except the cell, which has a GUID and a number.
 */
namespace Service.Models.AppDbContext;

public partial class WebBookSearch_Result
{
    public int? BookID { get; set; }

    public string? BookName { get; set; }

    public Guid? BookCellID { get; set; }

    public int? BookCellNumber { get; set; }

    public int? BookShelfID { get; set; }

    public string? BookShelfName { get; set; }

    public int? BookCaseID { get; set; }

    public string? BookCaseName { get; set; }

    public int? BookCaseSectionID { get; set; }

    public string? BookCaseSectionName { get; set; }

    public string? SmartShelfName { get; set; }
}
