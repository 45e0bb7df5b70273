namespace Service.Models.AppDbContext;

public partial class WebReportSmartShelvesGet_Result
{
    /// <summary>
    /// One row per smart shelf: BooksTaken and BooksReturned counted within the requested date
    /// range.
    /// </summary>
    public Guid? ID { get; set; }

    public string? Name { get; set; }

    public int? BooksTakenByPeriod { get; set; }

    public int? BooksReturnedByPeriod { get; set; }
}
