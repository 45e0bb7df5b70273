using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.EntityFrameworkCore;
using Service.Models.AppDbContext;

namespace Service.Core.Permission
{
    /// <summary>
    /// Authorization filter. A request passes only when its X-Api-Key header holds the key of a
    /// login that is neither deleted nor expired; otherwise it gets 401. The login's UserContext
    /// is put into HttpContext.Items for UserService.UserContextRead.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class Permission : Attribute, IAuthorizationFilter
    {
        public Role Role { get; }

        public Permission(Role role)
        {
            Role = role;
        }

        public void OnAuthorization(AuthorizationFilterContext context)
        {
            var httpContext = context.HttpContext;
            if (!Guid.TryParse(httpContext.Request.Headers["X-Api-Key"], out var key))
            {
                context.Result = new UnauthorizedResult();
                return;
            }

            var db = httpContext.RequestServices.GetRequiredService<AppDbContext>();
            // Role.Any is the only role, so any valid login is let in.
            var ownerId = db.AuthApiKeys
                .Where(k => k.Key == key && !k.Login.IsDeleted && k.Login.Expired > DateTime.UtcNow)
                .Select(k => (Guid?)k.Login.OwnerId)
                .FirstOrDefault();

            if (ownerId == null)
            {
                context.Result = new UnauthorizedResult();
                return;
            }

            httpContext.Items[nameof(UserContext)] = new UserContext { OwnerID = ownerId.Value };
        }
    }
}
