/*
 * Gives one service by ID and name, with its library GUID and two long totals, AppliedCount and
 * ReadersCount.
 */
namespace Service.Models.AppDbContext;

public partial class WebKpiReportServicesGet_Result
{
    public int? ServiceID { get; set; }

    public string? ServiceName { get; set; }

    public Guid? LibraryID { get; set; }

    public long? AppliedCount { get; set; }

    public long? ReadersCount { get; set; }
}
