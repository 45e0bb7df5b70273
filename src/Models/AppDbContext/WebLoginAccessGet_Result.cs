/*
 * Says, for one module ID and name, whether access is allowed.
 */
namespace Service.Models.AppDbContext;

public partial class WebLoginAccessGet_Result
{
    public int? ID { get; set; }

    public string? ModuleName { get; set; }

    public bool? IsAllowed { get; set; }
}
