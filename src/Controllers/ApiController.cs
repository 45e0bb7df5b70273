/*
 * Base API controller that lazily fetches a database context from the injected user service and a
 * user context from the current request, caching each per controller instance.
 */
using Microsoft.AspNetCore.Mvc;
using Service.Core;
using Service.Core.Storage;
using Service.Models.AppDbContext;
using System.Text.Json;

namespace Service.Controllers
{

    [ApiController]
    [Route("api/[controller]")]
    public class ApiController : ControllerBase
    {
        AppDbContext _AppDbContext;
        protected readonly UserService _UserService;
        UserContext _UserContext;

        protected AppDbContext AppDbContext
        {
            get
            {
                // A null result is not cached, so the service is asked again on the next access.
                if (_AppDbContext == null)
                    _AppDbContext = _UserService.GetAppDbContext();

                return _AppDbContext;
            }
        }

        protected UserContext UserContext
        {
            get
            {
                // Reads from HttpContext, so this only works while a request is being handled.
                if (_UserContext == null)
                    _UserContext = UserService.UserContextRead(HttpContext);

                return _UserContext;
            }

        }

        public ApiController(UserService userService)
        {
            _UserService = userService;
        }
    }
}
