// Stand-in for the Windows domain (Active Directory) behind System.DirectoryServices.AccountManagement,
// used where that package does not work (off Windows). It is not a directory server: a domain's users
// are read from the JSON file named by the environment variable DOMAIN_USERS_FILE, shaped as
// { "domain.name": [ { "SamAccountName": "...", "Password": "...", "DisplayName": "...", ... } ] }.
// A domain missing from that file fails as an unreachable domain controller does.
using System.Text.Json;

namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType
    {
        Domain
    }

    public enum IdentityType
    {
        SamAccountName
    }

    /// <summary>
    /// Thrown when the domain cannot be reached.
    /// </summary>
    public class PrincipalServerDownException : Exception
    {
        public PrincipalServerDownException(string message) : base(message) { }
    }

    /// <summary>
    /// Connection to one domain: its users as the users file lists them.
    /// </summary>
    public class PrincipalContext : IDisposable
    {
        internal readonly List<DomainUser> Users;

        public PrincipalContext(ContextType contextType, string name)
        {
            var file = Environment.GetEnvironmentVariable("DOMAIN_USERS_FILE");
            Dictionary<string, List<DomainUser>>? domains = null;
            if (!string.IsNullOrEmpty(file) && File.Exists(file))
                domains = new Dictionary<string, List<DomainUser>>(
                    JsonSerializer.Deserialize<Dictionary<string, List<DomainUser>>>(File.ReadAllText(file)) ?? [],
                    StringComparer.OrdinalIgnoreCase);

            if (domains == null || name == null || !domains.TryGetValue(name, out var users))
                throw new PrincipalServerDownException("The server could not be contacted.");
            Users = users;
        }

        internal DomainUser? Find(string userName)
            => Users.FirstOrDefault(u => string.Equals(u.SamAccountName, userName, StringComparison.OrdinalIgnoreCase));

        public bool ValidateCredentials(string userName, string password)
        {
            var user = Find(userName);
            return user != null && user.Enabled != false && user.Password == password;
        }

        public void Dispose() { }
    }

    /// <summary>
    /// A user account of the domain.
    /// </summary>
    public class UserPrincipal : IDisposable
    {
        private readonly DomainUser? _user;

        public bool? Enabled => _user?.Enabled;
        public DateTime? LastLogon => _user?.LastLogon;
        public string? DisplayName => _user?.DisplayName;
        public string? GivenName => _user?.GivenName;
        public string? MiddleName => _user?.MiddleName;
        public string? Surname => _user?.Surname;
        public string? SamAccountName => _user?.SamAccountName;
        public string? UserPrincipalName => _user?.UserPrincipalName;
        public string? EmailAddress => _user?.EmailAddress;
        public Guid? Guid => _user?.Guid;

        internal PrincipalContext Context { get; }

        /// <summary>
        /// An empty principal; given to PrincipalSearcher it matches every user of the context.
        /// </summary>
        public UserPrincipal(PrincipalContext context)
        {
            Context = context;
        }

        internal UserPrincipal(PrincipalContext context, DomainUser user) : this(context)
        {
            _user = user;
        }

        public static UserPrincipal? FindByIdentity(PrincipalContext context, IdentityType identityType, string identityValue)
        {
            var user = context.Find(identityValue);
            return user == null ? null : new UserPrincipal(context, user);
        }

        public override string? ToString() => SamAccountName;

        public void Dispose() { }
    }

    /// <summary>
    /// Finds the users of the query filter's context.
    /// </summary>
    public class PrincipalSearcher : IDisposable
    {
        private readonly UserPrincipal _queryFilter;

        public PrincipalSearcher(UserPrincipal queryFilter)
        {
            _queryFilter = queryFilter;
        }

        public IEnumerable<UserPrincipal> FindAll()
            => _queryFilter.Context.Users.Select(u => new UserPrincipal(_queryFilter.Context, u));

        public void Dispose() { }
    }

    /// <summary>
    /// A user as the users file lists it.
    /// </summary>
    internal class DomainUser
    {
        public string? SamAccountName { get; set; }
        public string? Password { get; set; }
        public bool? Enabled { get; set; }
        public DateTime? LastLogon { get; set; }
        public string? DisplayName { get; set; }
        public string? GivenName { get; set; }
        public string? MiddleName { get; set; }
        public string? Surname { get; set; }
        public string? UserPrincipalName { get; set; }
        public string? EmailAddress { get; set; }
        public Guid? Guid { get; set; }
    }
}
