namespace Service.Models.AppDbContext;

public partial class WebReportSkudGet_Result
{
    /// <summary>
    /// One row per access control reader: Entries and Exits counted within the requested date
    /// range.
    /// </summary>
    public Guid? ID { get; set; }

    public string? Name { get; set; }

    public int? EntriesByPeriod { get; set; }

    public int? ExitsByPeriod { get; set; }
}
