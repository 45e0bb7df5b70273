/*
 * Carries one domain account's directory fields as nullable values, so an account lacking any of
 * them, such as one with no e-mail, no middle name or no last logon, still builds, with null in
 * that property.
 */
namespace Service.Core.Models
{
    /// <summary>
    /// Windows-domain account as AuthWindowsHelper reads it from the directory.
    /// </summary>
    public class AuthWindowsUser
    {
        public bool? IsActive { get; set; }
        public DateTime? LastLogon { get; set; }
        public string? DisplayName { get; set; }
        public string? GivenName { get; set; }
        public string? MiddleName { get; set; }
        public string? Surname { get; set; }
        public string? SamAccountName { get; set; }
        public string? UserPrincipalName { get; set; }
        public string? Email { get; set; }
        public Guid? WindowsGuid { get; set; }

        /// <summary>
        /// Arguments are assigned one to one in declaration order. Several adjacent parameters are
        /// strings, so swapping two of them, say givenName and surname, still compiles.
        /// </summary>
        public AuthWindowsUser(bool? isActive, DateTime? lastLogon, string? displayName, string? givenName,
                               string? middleName, string? surname, string? samAccountName,
                               string? userPrincipalName, string? email, Guid? windowsGuid)
        {
            IsActive = isActive;
            LastLogon = lastLogon;
            DisplayName = displayName;
            GivenName = givenName;
            MiddleName = middleName;
            Surname = surname;
            SamAccountName = samAccountName;
            UserPrincipalName = userPrincipalName;
            Email = email;
            WindowsGuid = windowsGuid;
        }
    }
}
