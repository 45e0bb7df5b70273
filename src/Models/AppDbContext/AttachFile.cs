/*
 * Holds the stored record of an attached file (AttachFile) and a flat copy of it
 * (AttachFileAutoDTO), with implicit conversions each way so either type can be assigned where the
 * other is expected. Both conversions copy the same seven properties one by one and turn null into
 * null, so a round trip gives back a new object with equal values.
 */
using System;

namespace Service.Models.AppDbContext
{
    /// <summary>
    /// DAO Attach File
    /// </summary>
    public class AttachFile
    {
        public Guid Uid { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public long FileSize { get; set; }
        public DateTime DateCreated { get; set; }
        /// <summary>
        /// Nullable, unlike DateCreated, so a record can lack these two timestamps, while
        /// DateCreated always holds a value (DateTime.MinValue if never set).
        /// </summary>
        public DateTime? CreatedAt { get; set; }
        public DateTime? UpdatedAt { get; set; }
    }

    /// <summary>
    /// DTO Attach File
    /// </summary>
    public class AttachFileAutoDTO
    {
        public Guid Uid { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public long FileSize { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime? CreatedAt { get; set; }
        public DateTime? UpdatedAt { get; set; }

        /// <summary>
        /// Неявное преобразование в DTO
        /// </summary>
        public static implicit operator AttachFileAutoDTO(AttachFile entity)
        {
            // A null entity converts to null rather than to an empty DTO, so callers must still
            // check the result for null.
            if (entity == null) return null;
            else
                return new AttachFileAutoDTO()
                {
                    Uid = entity.Uid,
                    FileName = entity.FileName,
                    FilePath = entity.FilePath,
                    FileSize = entity.FileSize,
                    DateCreated = entity.DateCreated,
                    CreatedAt = entity.CreatedAt,
                    UpdatedAt = entity.UpdatedAt,
                    
                };
        }

        /// <summary>
        /// Неявное преобразование в DAO
        /// </summary>
        public static implicit operator AttachFile(AttachFileAutoDTO entity)
        {
            // Builds a new AttachFile, so changing a scalar on one object afterwards does not
            // change the other.
            if (entity == null) return null;
            else
                return new AttachFile()
                {
                    Uid = entity.Uid,
                    FileName = entity.FileName,
                    FilePath = entity.FilePath,
                    FileSize = entity.FileSize,
                    DateCreated = entity.DateCreated,
                    CreatedAt = entity.CreatedAt,
                    UpdatedAt = entity.UpdatedAt
                };
        }
    }
}
