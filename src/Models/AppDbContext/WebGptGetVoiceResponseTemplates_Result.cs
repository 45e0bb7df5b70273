/*
 * Holds one question and answer template for a library. It includes an active flag, an integer
 * font size, font and border colors as strings, and creation and update times.
 */
namespace Service.Models.AppDbContext;

public partial class WebGptGetVoiceResponseTemplates_Result
{
    public int? ID { get; set; }

    public Guid? LibraryID { get; set; }

    public string? QuestionText { get; set; }

    public string? AnswerText { get; set; }

    public bool? IsActive { get; set; }

    public int? FontSize { get; set; }

    public string? FontColor { get; set; }

    public string? BorderColor { get; set; }

    public DateTime? DateCreated { get; set; }

    public DateTime? DateUpdated { get; set; }
}
