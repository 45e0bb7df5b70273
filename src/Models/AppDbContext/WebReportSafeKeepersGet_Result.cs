namespace Service.Models.AppDbContext;

public partial class WebReportSafeKeepersGet_Result
{
    /// <summary>
    /// One row per safe keeper: BooksPut and BooksTaken counted within the requested date range.
    /// </summary>
    public Guid? ID { get; set; }

    public string? Name { get; set; }

    public int? BooksPutByPeriod { get; set; }

    public int? BooksTakenByPeriod { get; set; }
}
