using System;

namespace Service.Models.AppDbContext
{
    /// <summary>
    /// DAO Safe keeper order
    /// </summary>
    public class SkOrder
    {
        /// <summary>
        /// Safe keeper order of a login.
        /// </summary>
        public int Id { get; set; }
        public int LoginId { get; set; }

        public virtual AuthLogin Login { get; set; }
    }
}
