/*
 * Holds four integer counts: today, last week, last month and the current year.
 */
namespace Service.Models.AppDbContext;

public partial class WebKpiServicesCountByEmployeeGet_Result
{
    public int? TodayCount { get; set; }

    public int? LastWeekCount { get; set; }

    public int? LastMonthCount { get; set; }

    public int? CurrentYearCount { get; set; }
}
