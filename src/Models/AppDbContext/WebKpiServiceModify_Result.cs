/*
 * Wraps a single nullable integer, NewId, the only member declared here.
 */
namespace Service.Models.AppDbContext;

public partial class WebKpiServiceModify_Result
{
    public int? NewId { get; set; }
}
