/*
 * Places a book in a cell with a state (BkBook) and carries the same four values in a DTO. The
 * conversions copy BookId, DateCreated, StateId and CellId and map null to null. The Book, Cell
 * and State references are left out, so only their key values survive a round trip.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.AppDbContext
{
    /// <summary>
    /// DAO Relations of books and bookkeeping
    /// </summary>
    public class BkBook
    {
        /// <summary>
        /// No separate Id is declared; BookId is the value that names the book this row is about.
        /// </summary>
        public int BookId { get; set; }
        public DateTime DateCreated { get; set; }
        public int StateId { get; set; }
        public Guid CellId { get; set; }

        /// <summary>
        /// Navigations matching BookId, CellId and StateId; none of them reaches the DTO.
        /// </summary>
        public virtual LibBook Book { get; set; }
        public virtual BkBookCell Cell { get; set; }
        public virtual BkBookState State { get; set; }
    }

    /// <summary>
    /// DTO Relations of books and bookkeeping
    /// </summary>
    public class BkBookAutoDTO
    {
        public int BookId { get; set; }
        public DateTime DateCreated { get; set; }
        public int StateId { get; set; }
        public Guid CellId { get; set; }

        /// <summary>
        /// Неявное преобразование в DTO
        /// </summary>
        public static implicit operator BkBookAutoDTO(BkBook entity)
        {
            // Null maps to null; otherwise the four scalars are copied into a new DTO.
            if (entity == null) return null;
            else
                return new BkBookAutoDTO()
                {
                    BookId = entity.BookId,
                    DateCreated = entity.DateCreated,
                    StateId = entity.StateId,
                    CellId = entity.CellId,
                    
                };
        }

        /// <summary>
        /// Неявное преобразование в DAO
        /// </summary>
        public static implicit operator BkBook(BkBookAutoDTO entity)
        {
            if (entity == null) return null;
            else
                return new BkBook()
                {
                    BookId = entity.BookId,
                    DateCreated = entity.DateCreated,
                    StateId = entity.StateId,
                    CellId = entity.CellId
                };
        }
    }
}
