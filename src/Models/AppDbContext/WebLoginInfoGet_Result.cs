/*
 * Gathers one login's details: its names, creation and expiry times, and its owner by GUID, name
 * and address. It also holds the role by ID and name, Version, TS1, two flags and three further
 * dates.
 */
namespace Service.Models.AppDbContext;

public partial class WebLoginInfoGet_Result
{
    public int? ID { get; set; }

    public DateTime? DateCreated { get; set; }

    public string? Login { get; set; }

    public string? FirstName { get; set; }

    public string? SecondName { get; set; }

    public string? LastName { get; set; }

    public DateTime? Expired { get; set; }

    public Guid? OwnerID { get; set; }

    public string? OwnerName { get; set; }

    public string? OwnerAddress { get; set; }

    public int? Version { get; set; }

    public string? TS1 { get; set; }

    public int? RoleId { get; set; }

    public string? RoleName { get; set; }

    /// <summary>
    /// Both flags are nullable bools, so code must treat a missing value apart from false.
    /// </summary>
    public bool? IsUseEKP { get; set; }

    public bool? IsInternalAccessEnabled { get; set; }

    public DateTime? DateBP { get; set; }

    public DateTime? InternalDate { get; set; }

    public DateTime? PaymentDate { get; set; }
}
