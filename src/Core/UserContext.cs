namespace Service.Core
{
    /// <summary>
    /// Context of the login that made the request, put into HttpContext.Items by the Permission
    /// filter.
    /// </summary>
    public class UserContext
    {
        /// <summary>
        /// Owner of the login; every owner-scoped database function takes it.
        /// </summary>
        public Guid OwnerID { get; set; }
    }
}
