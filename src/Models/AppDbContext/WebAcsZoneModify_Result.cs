/*
 * Wraps a single nullable integer, Newid, the only member declared here.
 */
namespace Service.Models.AppDbContext;

public partial class WebAcsZoneModify_Result
{
    public int? Newid { get; set; }
}
