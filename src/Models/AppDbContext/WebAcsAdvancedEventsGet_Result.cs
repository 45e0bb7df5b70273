/*
 * Carries one access event: its time, RFID code, client name, reader and direction IDs, and a
 * RowsCount. Every member is nullable, so code reading it must allow for missing values.
 */
namespace Service.Models.AppDbContext;

public partial class WebAcsAdvancedEventsGet_Result
{
    public int? ID { get; set; }

    public DateTime? EventDate { get; set; }

    public string? RFIDCode { get; set; }

    public string? ClientName { get; set; }

    public int? ReaderID { get; set; }

    public int? DirectionTypeID { get; set; }

    public int? RowsCount { get; set; }
}
