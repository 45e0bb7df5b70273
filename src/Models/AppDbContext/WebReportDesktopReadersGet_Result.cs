namespace Service.Models.AppDbContext;

public partial class WebReportDesktopReadersGet_Result
{
    /// <summary>
    /// One row per desktop reader: Checkouts and Checkins counted within the requested date range.
    /// </summary>
    public Guid? ID { get; set; }

    public string? Name { get; set; }

    public int? CheckoutsByPeriod { get; set; }

    public int? CheckinsByPeriod { get; set; }
}
