/*
 * Stores a warning entry made of a login name, a summary hash and creation dates
 * (AuthLoginLogWarning), together with a DTO of the same five properties. The implicit operators
 * copy those five values each way and turn null into null. There is no navigation property, so
 * nothing is dropped on conversion.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.AppDbContext
{
    /// <summary>
    /// DAO Warning of brute force user login
    /// </summary>
    public class AuthLoginLogWarning
    {
        public int Id { get; set; }
        public DateTime DateCreated { get; set; }
        public string Login { get; set; }
        /// <summary>
        /// A plain string with the same name as the field on AuthLoginLog; nothing in this model
        /// links the two rows.
        /// </summary>
        public string SummaryHash { get; set; }
        public DateTime? CreatedAt { get; set; }
    }

    /// <summary>
    /// DTO Warning of brute force user login
    /// </summary>
    public class AuthLoginLogWarningAutoDTO
    {
        public int Id { get; set; }
        public DateTime DateCreated { get; set; }
        public string Login { get; set; }
        public string SummaryHash { get; set; }
        public DateTime? CreatedAt { get; set; }

        /// <summary>
        /// Неявное преобразование в DTO
        /// </summary>
        public static implicit operator AuthLoginLogWarningAutoDTO(AuthLoginLogWarning entity)
        {
            // Null maps to null; otherwise a new DTO with the five values copied.
            if (entity == null) return null;
            else
                return new AuthLoginLogWarningAutoDTO()
                {
                    Id = entity.Id,
                    DateCreated = entity.DateCreated,
                    Login = entity.Login,
                    SummaryHash = entity.SummaryHash,
                    CreatedAt = entity.CreatedAt,
                    
                };
        }

        /// <summary>
        /// Неявное преобразование в DAO
        /// </summary>
        public static implicit operator AuthLoginLogWarning(AuthLoginLogWarningAutoDTO entity)
        {
            // Creates a fresh entity from the DTO values; its Id is whatever the DTO carried.
            if (entity == null) return null;
            else
                return new AuthLoginLogWarning()
                {
                    Id = entity.Id,
                    DateCreated = entity.DateCreated,
                    Login = entity.Login,
                    SummaryHash = entity.SummaryHash,
                    CreatedAt = entity.CreatedAt
                };
        }
    }
}
