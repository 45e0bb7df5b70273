/*
 * Describes one reader by creation time, name, AbisCode, RFID code, serial number and email. It
 * also has flags for having a photo and a card, and a long RowsCount.
 */
namespace Service.Models.AppDbContext;

public partial class WebLibReadersGet_Result
{
    public int? ID { get; set; }

    public DateTime? DateCreated { get; set; }

    public string? Name { get; set; }

    public string? AbisCode { get; set; }

    public string? RFIDCode { get; set; }

    public string? SerialNumber { get; set; }

    public string? Email { get; set; }

    public bool? IsHavePhoto { get; set; }

    public bool? IsHaveCard { get; set; }

    public long? RowsCount { get; set; }
}
