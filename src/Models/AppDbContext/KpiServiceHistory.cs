using System;

namespace Service.Models.AppDbContext
{
    /// <summary>
    /// DAO KPI service history
    /// </summary>
    public class KpiServiceHistory
    {
        /// <summary>
        /// Service record made by a login.
        /// </summary>
        public int Id { get; set; }
        public int LoginId { get; set; }

        public virtual AuthLogin Login { get; set; }
    }
}
