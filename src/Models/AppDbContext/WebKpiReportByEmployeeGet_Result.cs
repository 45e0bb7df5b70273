/*
 * Pairs a date with an integer ServicesCount.
 */
namespace Service.Models.AppDbContext;

public partial class WebKpiReportByEmployeeGet_Result
{
    public DateTime? Date { get; set; }

    public int? ServicesCount { get; set; }
}
