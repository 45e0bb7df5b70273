/*
 * Holds a voice type's ID, name and description.
 */
namespace Service.Models.AppDbContext;

public partial class WebGptGetVoiceTypes_Result
{
    public int? ID { get; set; }

    public string? Name { get; set; }

    public string? Description { get; set; }
}
