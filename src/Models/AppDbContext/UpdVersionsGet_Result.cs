/*
 * Holds one version entry as four nullable values: an integer ID, the version text, its creation
 * time and a description.
 */
namespace Service.Models.AppDbContext;

public partial class UpdVersionsGet_Result
{
    public int? VersionID { get; set; }

    public string? Version { get; set; }

    public DateTime? DateCreated { get; set; }

    public string? VersionDescription { get; set; }
}
