/*
 * Pairs a LoginID with the EployeeName text.
 */
namespace Service.Models.AppDbContext;

public partial class WebKpiEployeesGet_Result
{
    public int? LoginID { get; set; }

    public string? EployeeName { get; set; }
}
