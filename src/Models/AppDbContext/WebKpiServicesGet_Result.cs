/*
 * Describes one service by ID and name, whether it requires authorisation, and its type by ID and
 * name.
 */
namespace Service.Models.AppDbContext;

public partial class WebKpiServicesGet_Result
{
    public int? ServiceID { get; set; }

    public string? ServiceName { get; set; }

    public bool? IsAuthRequired { get; set; }

    public int? TypeID { get; set; }

    public string? TypeName { get; set; }
}
