/*
 * Pairs a color ID with its HTML color string.
 */
namespace Service.Models.AppDbContext;

public partial class WebColorsGet_Result
{
    public int? ID { get; set; }

    public string? ColorHTML { get; set; }
}
