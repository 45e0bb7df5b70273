/*
 * Names one login by separate first, second and last names plus a FullName, with the time the
 * entry was created.
 */
namespace Service.Models.AppDbContext;

public partial class WebKpiHistoryByServiceGet_Result
{
    public int? LoginID { get; set; }

    public string? FirstName { get; set; }

    public string? SecondName { get; set; }

    public string? LastName { get; set; }

    public string? FullName { get; set; }

    public DateTime? DateCreated { get; set; }
}
