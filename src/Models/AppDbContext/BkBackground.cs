/*
 * Stores a background image as raw bytes, with an opacity value, for one library (BkBackground),
 * along with a DTO of the same five fields. The conversions copy each field and map null to null.
 * The Background array is shared by reference rather than cloned, and the Library navigation is
 * not carried over.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.AppDbContext
{
    /// <summary>
    /// DAO Background of library
    /// </summary>
    public class BkBackground
    {
        public int Id { get; set; }
        public byte[] Background { get; set; }
        /// <summary>
        /// A double with no range check here; whatever value is set passes through both conversions
        /// unchanged.
        /// </summary>
        public double Opacity { get; set; }
        public Guid LibraryId { get; set; }
        public DateTime DateCreated { get; set; }

        /// <summary>
        /// Navigation matching LibraryId; absent from the DTO.
        /// </summary>
        public virtual LibLibrary Library { get; set; }
    }

    /// <summary>
    /// DTO Background of library
    /// </summary>
    public class BkBackgroundAutoDTO
    {
        public int Id { get; set; }
        public byte[] Background { get; set; }
        public double Opacity { get; set; }
        public Guid LibraryId { get; set; }
        public DateTime DateCreated { get; set; }

        /// <summary>
        /// Неявное преобразование в DTO
        /// </summary>
        public static implicit operator BkBackgroundAutoDTO(BkBackground entity)
        {
            // Background is assigned by reference, so the DTO and the entity point at the same
            // byte array.
            if (entity == null) return null;
            else
                return new BkBackgroundAutoDTO()
                {
                    Id = entity.Id,
                    Background = entity.Background,
                    Opacity = entity.Opacity,
                    LibraryId = entity.LibraryId,
                    DateCreated = entity.DateCreated,
                    
                };
        }

        /// <summary>
        /// Неявное преобразование в DAO
        /// </summary>
        public static implicit operator BkBackground(BkBackgroundAutoDTO entity)
        {
            if (entity == null) return null;
            else
                return new BkBackground()
                {
                    Id = entity.Id,
                    Background = entity.Background,
                    Opacity = entity.Opacity,
                    LibraryId = entity.LibraryId,
                    DateCreated = entity.DateCreated
                };
        }
    }
}
