/*
 * Describes one library by GUID with its name, full name, manager, phone and address text, and its
 * creation time. It also carries the TagServiceCount, TagServiceCountHash and TS values.
 */
namespace Service.Models.AppDbContext;

public partial class WebLibrariesGet_Result
{
    public Guid? ID { get; set; }

    public string? Name { get; set; }

    public string? Fullname { get; set; }

    public string? Manager { get; set; }

    public string? Phone { get; set; }

    public string? Address { get; set; }

    public int? TagServiceCount { get; set; }

    public string? TagServiceCountHash { get; set; }

    public int? TS { get; set; }

    public DateTime? DateCreated { get; set; }
}
