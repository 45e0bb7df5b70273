using System;

namespace Service.Models.AppDbContext
{
    /// <summary>
    /// DAO Monitoring stations banner
    /// </summary>
    public class MonStationsBanner
    {
        /// <summary>
        /// Station banner set by a login.
        /// </summary>
        public int Id { get; set; }
        public int LoginId { get; set; }

        public virtual AuthLogin Login { get; set; }
    }
}
