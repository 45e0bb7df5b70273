/*
 * Pairs a nullable integer inventory state ID with its name.
 */
namespace Service.Models.AppDbContext;

public partial class WebBkBookInventoryStatesGet_Result
{
    public int? ID { get; set; }

    public string? Name { get; set; }
}
