/*
 * Models an API key tied to a user login (AuthApiKey) and its flat counterpart
 * (AuthApiKeyAutoDTO), converted implicitly in both directions. The conversions copy the five
 * scalar properties, including the LoginId value, but not the Login reference, so an entity built
 * from a DTO has Login null until something else sets it.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.AppDbContext
{
    /// <summary>
    /// DAO Api Key user
    /// </summary>
    public class AuthApiKey
    {
        public int Id { get; set; }
        public int LoginId { get; set; }
        /// <summary>
        /// Nullable, so a row may exist with no key value; both conversions pass null through
        /// unchanged.
        /// </summary>
        public Guid? Key { get; set; }
        public DateTime? CreatedAt { get; set; }
        public DateTime? UpdatedAt { get; set; }

        /// <summary>
        /// Navigation paired with LoginId; it has no counterpart in the DTO and is dropped on
        /// conversion.
        /// </summary>
        public virtual AuthLogin Login { get; set; }
    }

    /// <summary>
    /// DTO Api Key user
    /// </summary>
    public class AuthApiKeyAutoDTO
    {
        public int Id { get; set; }
        public int LoginId { get; set; }
        public Guid? Key { get; set; }
        public DateTime? CreatedAt { get; set; }
        public DateTime? UpdatedAt { get; set; }

        /// <summary>
        /// Неявное преобразование в DTO
        /// </summary>
        public static implicit operator AuthApiKeyAutoDTO(AuthApiKey entity)
        {
            // Null in gives null out; otherwise a fresh DTO is built field by field.
            if (entity == null) return null;
            else
                return new AuthApiKeyAutoDTO()
                {
                    Id = entity.Id,
                    LoginId = entity.LoginId,
                    Key = entity.Key,
                    CreatedAt = entity.CreatedAt,
                    UpdatedAt = entity.UpdatedAt,
                    
                };
        }

        /// <summary>
        /// Неявное преобразование в DAO
        /// </summary>
        public static implicit operator AuthApiKey(AuthApiKeyAutoDTO entity)
        {
            if (entity == null) return null;
            else
                return new AuthApiKey()
                {
                    Id = entity.Id,
                    LoginId = entity.LoginId,
                    Key = entity.Key,
                    CreatedAt = entity.CreatedAt,
                    UpdatedAt = entity.UpdatedAt
                };
        }
    }
}
