/*
 * Describes one desktop device with its type and CFG type by ID and name, two CFG text fields,
 * creation and last-update times, and its library GUID.
 */
namespace Service.Models.AppDbContext;

public partial class WebDesktopDevicesGet_Result
{
    public Guid? ID { get; set; }

    public string? Name { get; set; }

    public DateTime? DateCreated { get; set; }

    public DateTime? LastUpdate { get; set; }

    /// <summary>
    /// IsOnline is an int, not a bool, so callers compare its value.
    /// </summary>
    public int? IsOnline { get; set; }

    public int? TypeCFGID { get; set; }

    public string? TypeCFGName { get; set; }

    public int? TypeID { get; set; }

    public string? TypeName { get; set; }

    public string? CFG { get; set; }

    public string? CFG2 { get; set; }

    public Guid? LibraryID { get; set; }
}
