/*
 * Names a station by GUID and name and says whether it is active.
 */
namespace Service.Models.AppDbContext;

public partial class WebGptGetTemplateStations_Result
{
    public Guid? StationID { get; set; }

    public string? StationName { get; set; }

    public bool? IsActive { get; set; }
}
