/*
 * Holds only two strings: a library name and a workplace name.
 */
namespace Service.Models.AppDbContext;

public partial class WebDesktopDeviceCurrentGet_Result
{
    public string? LibraryName { get; set; }

    public string? WorkplaceName { get; set; }
}
