/*
 * Describes a book case in a library, with its name, a deleted flag, a coordinates string and the
 * section it belongs to (BkBookCase), and a DTO of the same seven scalars. The implicit operators
 * copy those scalars each way and map null to null. The BookCaseSection and Library references and
 * the BkBookShelves list are not part of the DTO. An entity built from a DTO therefore starts with
 * null references and an empty shelf list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.AppDbContext
{
    /// <summary>
    /// DAO Bookkeeping book case
    /// </summary>
    public class BkBookCase
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public Guid LibraryId { get; set; }
        /// <summary>
        /// Kept by both conversions, so a DTO of a case with this flag set still shows it.
        /// </summary>
        public bool IsDeleted { get; set; }
        /// <summary>
        /// Kept as one string; these classes neither parse nor validate it.
        /// </summary>
        public string Coordinates { get; set; }
        /// <summary>
        /// Non-nullable, so every case holds a section id; BkBookCaseSection keeps the reverse list
        /// of cases.
        /// </summary>
        public int BookCaseSectionId { get; set; }
        public DateTime DateCreated { get; set; }

        public virtual BkBookCaseSection BookCaseSection { get; set; }
        public virtual LibLibrary Library { get; set; }
        /// <summary>
        /// Starts as an empty list, so shelves can be added to a new case without a null check.
        /// </summary>
        public virtual ICollection<BkBookShelf> BkBookShelves { get; set; } = new List<BkBookShelf>();
    }

    /// <summary>
    /// DTO Bookkeeping book case
    /// </summary>
    public class BkBookCaseAutoDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public Guid LibraryId { get; set; }
        public bool IsDeleted { get; set; }
        public string Coordinates { get; set; }
        public int BookCaseSectionId { get; set; }
        public DateTime DateCreated { get; set; }

        /// <summary>
        /// Неявное преобразование в DTO
        /// </summary>
        public static implicit operator BkBookCaseAutoDTO(BkBookCase entity)
        {
            // Returns null for null; otherwise a new DTO with the seven scalars.
            if (entity == null) return null;
            else
                return new BkBookCaseAutoDTO()
                {
                    Id = entity.Id,
                    Name = entity.Name,
                    LibraryId = entity.LibraryId,
                    IsDeleted = entity.IsDeleted,
                    Coordinates = entity.Coordinates,
                    BookCaseSectionId = entity.BookCaseSectionId,
                    DateCreated = entity.DateCreated,
                    
                };
        }

        /// <summary>
        /// Неявное преобразование в DAO
        /// </summary>
        public static implicit operator BkBookCase(BkBookCaseAutoDTO entity)
        {
            if (entity == null) return null;
            else
                return new BkBookCase()
                {
                    Id = entity.Id,
                    Name = entity.Name,
                    LibraryId = entity.LibraryId,
                    IsDeleted = entity.IsDeleted,
                    Coordinates = entity.Coordinates,
                    BookCaseSectionId = entity.BookCaseSectionId,
                    DateCreated = entity.DateCreated
                };
        }
    }
}
