using Service.Models.AppDbContext;

namespace Service.Core.Storage
{
    /// <summary>
    /// Per-request access to the database context and to the context of the signed-in login.
    /// </summary>
    public class UserService
    {
        private readonly AppDbContext _appDbContext;

        public UserService(AppDbContext appDbContext)
        {
            _appDbContext = appDbContext;
        }

        public AppDbContext GetAppDbContext() => _appDbContext;

        /// <summary>
        /// Reads what the Permission filter stored; null when the request passed no filter.
        /// </summary>
        public static UserContext? UserContextRead(HttpContext httpContext)
            => httpContext.Items[nameof(UserContext)] as UserContext;
    }
}
