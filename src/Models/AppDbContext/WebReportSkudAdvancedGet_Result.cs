namespace Service.Models.AppDbContext;

public partial class WebReportSkudAdvancedGet_Result
{
    /// <summary>
    /// One row per access control reader without a date range: Entries and Exits counted for today,
    /// the last week, the current month, the current year and overall.
    /// </summary>
    public Guid? ID { get; set; }

    public string? Name { get; set; }

    public int? EntriesToday { get; set; }

    public int? ExitsToday { get; set; }

    public int? EntriesByLastWeek { get; set; }

    public int? ExitsByLastWeek { get; set; }

    public int? EntriesByCurrentMonth { get; set; }

    public int? ExitsByCurrentMonth { get; set; }

    public int? EntriesByCurrentYear { get; set; }

    public int? ExitsByCurrentYear { get; set; }

    public int? EntriesOverall { get; set; }

    public int? ExitsOverall { get; set; }

    public DateTime? LastOperationDate { get; set; }
}
