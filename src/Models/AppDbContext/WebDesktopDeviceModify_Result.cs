/*
 * Wraps a single nullable GUID, NewId, rather than the integer ids returned by the other modify
 * types.
 */
namespace Service.Models.AppDbContext;

public partial class WebDesktopDeviceModify_Result
{
    public Guid? NewId { get; set; }
}
