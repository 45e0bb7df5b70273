/*
 * Links an item ID to a color, given both by ID and by HTML value, and to a Coordinates string.
 */
namespace Service.Models.AppDbContext;

public partial class WebBkEnvironmentGet_Result
{
    public int? ID { get; set; }

    public int? ColorID { get; set; }

    public string? ColorHTML { get; set; }

    public string? Coordinates { get; set; }
}
