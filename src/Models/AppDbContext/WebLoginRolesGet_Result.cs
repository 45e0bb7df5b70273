/*
 * Pairs a role ID with its name.
 */
namespace Service.Models.AppDbContext;

public partial class WebLoginRolesGet_Result
{
    public int? ID { get; set; }

    public string? Name { get; set; }
}
