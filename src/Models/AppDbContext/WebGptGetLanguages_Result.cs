/*
 * Holds a language ID with its name and code text.
 */
namespace Service.Models.AppDbContext;

public partial class WebGptGetLanguages_Result
{
    public int? ID { get; set; }

    public string? Name { get; set; }

    public string? Code { get; set; }
}
