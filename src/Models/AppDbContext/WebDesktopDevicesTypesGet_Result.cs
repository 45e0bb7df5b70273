/*
 * Lists a device type by ID and name together with its TypeCFGID and a TypeName.
 */
namespace Service.Models.AppDbContext;

public partial class WebDesktopDevicesTypesGet_Result
{
    public int? ID { get; set; }

    public string? Name { get; set; }

    public int? TypeCFGID { get; set; }

    public string? TypeName { get; set; }
}
