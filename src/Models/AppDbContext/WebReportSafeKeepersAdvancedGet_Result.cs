namespace Service.Models.AppDbContext;

public partial class WebReportSafeKeepersAdvancedGet_Result
{
    /// <summary>
    /// One row per safe keeper without a date range: BooksPut and BooksTaken counted for today, the
    /// last week, the current month, the current year and overall.
    /// </summary>
    public Guid? ID { get; set; }

    public string? Name { get; set; }

    public int? BooksPutToday { get; set; }

    public int? BooksTakenToday { get; set; }

    public int? BooksPutByLastWeek { get; set; }

    public int? BooksTakenByLastWeek { get; set; }

    public int? BooksPutByCurrentMonth { get; set; }

    public int? BooksTakenByCurrentMonth { get; set; }

    public int? BooksPutByCurrentYear { get; set; }

    public int? BooksTakenByCurrentYear { get; set; }

    public int? BooksPutOverall { get; set; }

    public int? BooksTakenOverall { get; set; }

    public DateTime? LastOperationDate { get; set; }
}
