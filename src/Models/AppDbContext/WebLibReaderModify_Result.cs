/*
 * Wraps a single nullable integer, PNewId, the only member declared here.
 */
namespace Service.Models.AppDbContext;

public partial class WebLibReaderModify_Result
{
    public int? PNewId { get; set; }
}
