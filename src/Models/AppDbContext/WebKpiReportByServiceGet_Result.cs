/*
 * Pairs a date with an integer ServicesCount, the same shape as the per-employee report type.
 */
namespace Service.Models.AppDbContext;

public partial class WebKpiReportByServiceGet_Result
{
    public DateTime? Date { get; set; }

    public int? ServicesCount { get; set; }
}
