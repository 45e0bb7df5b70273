/*
 * Records one gate reading: a long ID, the gate GUID, its time, UID text, book name and code, an
 * int IsBook and a RowsCount.
 */
namespace Service.Models.AppDbContext;

public partial class WebGateHistoryGet_Result
{
    public long? ID { get; set; }

    public Guid? GateID { get; set; }

    public DateTime? DateValue { get; set; }

    public string? UID { get; set; }

    public string? BookName { get; set; }

    public string? BookCode { get; set; }

    public int? IsBook { get; set; }

    public int? RowsCount { get; set; }
}
