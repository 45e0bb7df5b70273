using System;

namespace Service.Models.AppDbContext
{
    /// <summary>
    /// DAO Bookkeeping inventory history
    /// </summary>
    public class BkHistory
    {
        /// <summary>
        /// Inventory record made by a login.
        /// </summary>
        public int Id { get; set; }
        public int LoginId { get; set; }

        public virtual AuthLogin Login { get; set; }
    }
}
