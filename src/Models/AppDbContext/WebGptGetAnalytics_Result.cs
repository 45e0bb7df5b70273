/*
 * Carries one request record for a station: the request type, question and answer text,
 * RequestCount, an integer AvgSessionDuration and the creation time.
 */
namespace Service.Models.AppDbContext;

public partial class WebGptGetAnalytics_Result
{
    public Guid? StationID { get; set; }

    public string? StationName { get; set; }

    public string? RequestType { get; set; }

    public string? QuestionText { get; set; }

    public string? AnswerText { get; set; }

    public int? RequestCount { get; set; }

    public int? AvgSessionDuration { get; set; }

    public DateTime? DateCreated { get; set; }
}
