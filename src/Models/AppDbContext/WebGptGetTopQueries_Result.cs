/*
 * Pairs a question text with an integer request count.
 */
namespace Service.Models.AppDbContext;

public partial class WebGptGetTopQueries_Result
{
    public string? QuestionText { get; set; }

    public int? RequestCount { get; set; }
}
