/*
 * Pairs a nullable integer ID with a nullable display name.
 */
namespace Service.Models.AppDbContext;

public partial class WebAcsDirectionTypesGet_Result
{
    public int? ID { get; set; }

    public string? Name { get; set; }
}
