namespace Service.Models.AppDbContext;

public partial class WebReportSmartShelvesAdvancedGet_Result
{
    /// <summary>
    /// One row per smart shelf without a date range: BooksTaken and BooksReturned counted for
    /// today, the last week, the current month, the current year and overall.
    /// </summary>
    public Guid? ID { get; set; }

    public string? Name { get; set; }

    public int? BooksTakenToday { get; set; }

    public int? BooksReturnedToday { get; set; }

    public int? BooksTakenByLastWeek { get; set; }

    public int? BooksReturnedByLastWeek { get; set; }

    public int? BooksTakenByCurrentMonth { get; set; }

    public int? BooksReturnedByCurrentMonth { get; set; }

    public int? BooksTakenByCurrentYear { get; set; }

    public int? BooksReturnedByCurrentYear { get; set; }

    public int? BooksTakenOverall { get; set; }

    public int? BooksReturnedOverall { get; set; }

    public DateTime? LastOperationDate { get; set; }
}
