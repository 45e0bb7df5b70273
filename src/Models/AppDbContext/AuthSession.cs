/*
 * Represents a session of a login: creation and update dates, the client's user agent, fingerprint
 * and IP, and a refresh token with its lifetime in minutes (AuthSession). A DTO holds the same
 * nine scalars. The implicit operators copy those nine values each way and map null to null. The
 * Login navigation is not part of the DTO. No expiry moment is stored, only the minute count.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.AppDbContext
{
    /// <summary>
    /// DAO User session
    /// </summary>
    public class AuthSession
    {
        public long Id { get; set; }
        public int LoginId { get; set; }
        public DateTime DateCreated { get; set; }
        /// <summary>
        /// Non-nullable like DateCreated, so a session built without it holds DateTime.MinValue.
        /// </summary>
        public DateTime DateUpdated { get; set; }
        public string UserAgent { get; set; }
        public string Fingerprint { get; set; }
        public string Ip { get; set; }
        /// <summary>
        /// A non-nullable Guid, so every session row carries some token value.
        /// </summary>
        public Guid RefreshToken { get; set; }
        /// <summary>
        /// An int count of minutes, not a TimeSpan; for example, 1440 here equals 24 hours.
        /// </summary>
        public int RefreshTokenExpirationTimeMinutes { get; set; }

        /// <summary>
        /// Navigation paired with LoginId; dropped when converting to the DTO.
        /// </summary>
        public virtual AuthLogin Login { get; set; }
    }

    /// <summary>
    /// DTO User session
    /// </summary>
    public class AuthSessionAutoDTO
    {
        public long Id { get; set; }
        public int LoginId { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime DateUpdated { get; set; }
        public string UserAgent { get; set; }
        public string Fingerprint { get; set; }
        public string Ip { get; set; }
        public Guid RefreshToken { get; set; }
        public int RefreshTokenExpirationTimeMinutes { get; set; }

        /// <summary>
        /// Неявное преобразование в DTO
        /// </summary>
        public static implicit operator AuthSessionAutoDTO(AuthSession entity)
        {
            // Returns null for null; otherwise copies all nine scalars, including the refresh
            // token, into a new DTO.
            if (entity == null) return null;
            else
                return new AuthSessionAutoDTO()
                {
                    Id = entity.Id,
                    LoginId = entity.LoginId,
                    DateCreated = entity.DateCreated,
                    DateUpdated = entity.DateUpdated,
                    UserAgent = entity.UserAgent,
                    Fingerprint = entity.Fingerprint,
                    Ip = entity.Ip,
                    RefreshToken = entity.RefreshToken,
                    RefreshTokenExpirationTimeMinutes = entity.RefreshTokenExpirationTimeMinutes,
                    
                };
        }

        /// <summary>
        /// Неявное преобразование в DAO
        /// </summary>
        public static implicit operator AuthSession(AuthSessionAutoDTO entity)
        {
            if (entity == null) return null;
            else
                return new AuthSession()
                {
                    Id = entity.Id,
                    LoginId = entity.LoginId,
                    DateCreated = entity.DateCreated,
                    DateUpdated = entity.DateUpdated,
                    UserAgent = entity.UserAgent,
                    Fingerprint = entity.Fingerprint,
                    Ip = entity.Ip,
                    RefreshToken = entity.RefreshToken,
                    RefreshTokenExpirationTimeMinutes = entity.RefreshTokenExpirationTimeMinutes
                };
        }
    }
}
