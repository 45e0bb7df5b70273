using System;

namespace Service.Models.AppDbContext
{
    /// <summary>
    /// DAO Bookkeeping book state
    /// </summary>
    public class BkBookState
    {
        /// <summary>
        /// State of a book in book-keeping.
        /// </summary>
        public int Id { get; set; }
    }
}
