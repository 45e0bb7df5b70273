/*
 * Names an owner by GUID ID and name, with its creation time.
 */
namespace Service.Models.AppDbContext;

public partial class WebOwnersGet_Result
{
    public Guid? ID { get; set; }

    public string? Name { get; set; }

    public DateTime? DateCreated { get; set; }
}
