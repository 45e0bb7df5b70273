/*
 * Describes one book in a vending station cell. It gives the station GUID and cell number, the
 * book name and code, MasterID and user code, the time in, and two integer rating fields.
 */
namespace Service.Models.AppDbContext;

public partial class WebBooksOnVendingStationGet_Result
{
    public int? ID { get; set; }

    public Guid? VendingStationID { get; set; }

    public int? CellNumber { get; set; }

    public string? BookName { get; set; }

    public string? BookCode { get; set; }

    public int? MasterID { get; set; }

    public string? UserCode { get; set; }

    public DateTime? DateIn { get; set; }

    public int? BookRate { get; set; }

    public int? BookRateCount { get; set; }
}
