using System;

namespace Service.Models.AppDbContext
{
    /// <summary>
    /// DAO Bookkeeping book shelf
    /// </summary>
    public class BkBookShelf
    {
        /// <summary>
        /// Shelf of a book case.
        /// </summary>
        public int Id { get; set; }
    }
}
