/*
 * Describes one entry and exit pair: an RFID code and client name, DateIn and DateOut, an integer
 * MinutesBetween and a RowsCount, all nullable.
 */
namespace Service.Models.AppDbContext;

public partial class WebAcsEventsGet_Result
{
    public int? ID { get; set; }

    public string? RFIDCode { get; set; }

    public string? ClientName { get; set; }

    public DateTime? DateIn { get; set; }

    public DateTime? DateOut { get; set; }

    public int? MinutesBetween { get; set; }

    public int? RowsCount { get; set; }
}
