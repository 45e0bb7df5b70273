/*
 * Gives one station's voice assistant state. It covers an enabled flag, voice type and language by
 * ID and name, a type by ID and name, SN text and the last update time.
 */
namespace Service.Models.AppDbContext;

public partial class WebGptGetVoiceAssistantSettings_Result
{
    public Guid? StationID { get; set; }

    public string? StationName { get; set; }

    public bool? IsEnabled { get; set; }

    public int? VoiceTypeID { get; set; }

    public string? VoiceTypeName { get; set; }

    public int? LanguageID { get; set; }

    public string? LanguageName { get; set; }

    public DateTime? LastUpdated { get; set; }

    public int? TypeID { get; set; }

    public string? TypeName { get; set; }

    public string? SN { get; set; }
}
