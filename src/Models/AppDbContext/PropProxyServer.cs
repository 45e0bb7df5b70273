using System;

namespace Service.Models.AppDbContext
{
    /// <summary>
    /// DAO Proxy server settings of login
    /// </summary>
    public class PropProxyServer
    {
        /// <summary>
        /// One row per login. LoginId is both the key and the link to AuthLogin, as in
        /// AuthLoginRolesExt.
        /// </summary>
        public int LoginId { get; set; }

        public virtual AuthLogin Login { get; set; }
    }
}
