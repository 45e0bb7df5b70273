/*
 * Lists one login with its names, expiry and creation times, a deletion flag, its role type by ID
 * and name, and an int RowsCount.
 */
namespace Service.Models.AppDbContext;

public partial class WebLoginsGet_Result
{
    public int? ID { get; set; }

    public string? Login { get; set; }

    public string? FirstName { get; set; }

    public string? SecondName { get; set; }

    public string? LastName { get; set; }

    public DateTime? Expired { get; set; }

    public DateTime? DateCreated { get; set; }

    public bool? IsDeleted { get; set; }

    public int? RoleTypeId { get; set; }

    public string? RoleTypeName { get; set; }

    public int? RowsCount { get; set; }
}
