/*
 * Gives one device's GUID and name with its last device activity and last software activity times,
 * plus a RowsCount.
 */
namespace Service.Models.AppDbContext;

public partial class WebDesktopDevicesHistoryGet_Result
{
    public Guid? DeviceID { get; set; }

    public string? DeviceName { get; set; }

    public DateTime? LastDeviceActivity { get; set; }

    public DateTime? LastSoftwareActivity { get; set; }

    public int? RowsCount { get; set; }
}
