namespace Service.Models.AppDbContext;

public partial class WebReportStationsAdvancedGet_Result
{
    /// <summary>
    /// One row per station without a date range: Checkouts and Checkins counted for today, the last
    /// week, the current month, the current year and overall.
    /// </summary>
    public Guid? ID { get; set; }

    public string? Name { get; set; }

    public int? CheckoutsToday { get; set; }

    public int? CheckinsToday { get; set; }

    public int? CheckoutsByLastWeek { get; set; }

    public int? CheckinsByLastWeek { get; set; }

    public int? CheckoutsByCurrentMonth { get; set; }

    public int? CheckinsByCurrentMonth { get; set; }

    public int? CheckoutsByCurrentYear { get; set; }

    public int? CheckinsByCurrentYear { get; set; }

    public int? CheckoutsOverall { get; set; }

    public int? CheckinsOverall { get; set; }

    public DateTime? LastOperationDate { get; set; }

    public int? LastOperationEventID { get; set; }

    public string? LastBook { get; set; }
}
