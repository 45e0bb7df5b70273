/*
 * Holds one device's figures for a DateValue and an HourValue. It identifies the device by GUID,
 * name, library, type and CFG type, then gives software-online, OK and error counts, an OK
 * percentage and a state ID.
 */
namespace Service.Models.AppDbContext;

public partial class WebDesktopDeviceMonitoringGet_Result
{
    public DateTime? DateValue { get; set; }

    public int? HourValue { get; set; }

    public Guid? DeviceID { get; set; }

    public string? DeviceName { get; set; }

    public Guid? LibraryID { get; set; }

    public int? DeviceTypeID { get; set; }

    public int? DeviceCFGTypeID { get; set; }

    public int? SoftOnlineCount { get; set; }

    public int? DeviceOKCount { get; set; }

    public int? DeviceErrorCount { get; set; }

    /// <summary>
    /// The percentage is decimal while the counts are int, so fractional values are kept.
    /// </summary>
    public decimal? DeviceOKCountPercent { get; set; }

    public int? DeviceStateID { get; set; }
}
