/*
 * Gives a reader type's ID, its name and an integer PortsCount.
 */
namespace Service.Models.AppDbContext;

public partial class WebAcsReadersTypesGet_Result
{
    public int? ID { get; set; }

    public string? Name { get; set; }

    public int? PortsCount { get; set; }
}
