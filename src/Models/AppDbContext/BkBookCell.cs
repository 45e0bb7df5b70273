using System;

namespace Service.Models.AppDbContext
{
    /// <summary>
    /// DAO Bookkeeping book cell
    /// </summary>
    public class BkBookCell
    {
        /// <summary>
        /// Cell of a shelf that books are bound to.
        /// </summary>
        public Guid Id { get; set; }
    }
}
