/*
 * Records one login attempt: the login text entered, the matching login id if any, request details
 * such as IP, source URL, user agent and fingerprint, whether it succeeded, and a summary hash.
 * AuthLoginLogAutoDTO mirrors all twelve properties, and the implicit operators copy them field by
 * field in each direction, mapping null to null. The class has no navigation property, so LoginId
 * is a bare value and conversion loses nothing.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.AppDbContext
{
    /// <summary>
    /// DAO User login log
    /// </summary>
    public class AuthLoginLog
    {
        /// <summary>
        /// A long rather than an int, so its range is wider than the int keys of AuthLogin and
        /// AuthLoginLogWarning.
        /// </summary>
        public long Id { get; set; }
        public string Login { get; set; }
        /// <summary>
        /// Nullable and separate from the Login string, so a row can hold the entered name with no
        /// login id.
        /// </summary>
        public int? LoginId { get; set; }
        /// <summary>
        /// Stored and copied unchanged by both conversions like every other field.
        /// </summary>
        public string Password { get; set; }
        public DateTime DateCreated { get; set; }
        public string Ip { get; set; }
        public string LoginFromUrl { get; set; }
        public string UserAgent { get; set; }
        public string Fingerprint { get; set; }
        public bool IsSuccess { get; set; }
        public string SummaryHash { get; set; }
        /// <summary>
        /// CreatedAt is nullable while DateCreated is not; both are copied as they are.
        /// </summary>
        public DateTime? CreatedAt { get; set; }
    }

    /// <summary>
    /// DTO User login log
    /// </summary>
    public class AuthLoginLogAutoDTO
    {
        public long Id { get; set; }
        public string Login { get; set; }
        public int? LoginId { get; set; }
        public string Password { get; set; }
        public DateTime DateCreated { get; set; }
        public string Ip { get; set; }
        public string LoginFromUrl { get; set; }
        public string UserAgent { get; set; }
        public string Fingerprint { get; set; }
        public bool IsSuccess { get; set; }
        public string SummaryHash { get; set; }
        public DateTime? CreatedAt { get; set; }

        /// <summary>
        /// Неявное преобразование в DTO
        /// </summary>
        public static implicit operator AuthLoginLogAutoDTO(AuthLoginLog entity)
        {
            // Returns null for null; otherwise a new DTO holding the same twelve values.
            if (entity == null) return null;
            else
                return new AuthLoginLogAutoDTO()
                {
                    Id = entity.Id,
                    Login = entity.Login,
                    LoginId = entity.LoginId,
                    Password = entity.Password,
                    DateCreated = entity.DateCreated,
                    Ip = entity.Ip,
                    LoginFromUrl = entity.LoginFromUrl,
                    UserAgent = entity.UserAgent,
                    Fingerprint = entity.Fingerprint,
                    IsSuccess = entity.IsSuccess,
                    SummaryHash = entity.SummaryHash,
                    CreatedAt = entity.CreatedAt,
                    
                };
        }

        /// <summary>
        /// Неявное преобразование в DAO
        /// </summary>
        public static implicit operator AuthLoginLog(AuthLoginLogAutoDTO entity)
        {
            // Builds a new log entity from the DTO; with no navigation properties, the result
            // matches the source field for field.
            if (entity == null) return null;
            else
                return new AuthLoginLog()
                {
                    Id = entity.Id,
                    Login = entity.Login,
                    LoginId = entity.LoginId,
                    Password = entity.Password,
                    DateCreated = entity.DateCreated,
                    Ip = entity.Ip,
                    LoginFromUrl = entity.LoginFromUrl,
                    UserAgent = entity.UserAgent,
                    Fingerprint = entity.Fingerprint,
                    IsSuccess = entity.IsSuccess,
                    SummaryHash = entity.SummaryHash,
                    CreatedAt = entity.CreatedAt
                };
        }
    }
}
