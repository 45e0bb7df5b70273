/*
 * Describes a user login record (AuthLogin) with name parts, password fields, expiry, token
 * lifetime and flags, plus the related records hanging off it, and a DTO that carries only the
 * scalar fields. The two implicit operators copy all fifteen scalar properties each way and return
 * null for null. None of the five single references or the seven collections crosses into the DTO.
 * Data loaded into them is therefore dropped on conversion, and a DTO turned back into an
 * AuthLogin starts with null references and empty lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.AppDbContext
{
    /// <summary>
    /// DAO Login user
    /// </summary>
    public class AuthLogin
    {
        public int Id { get; set; }
        public DateTime DateCreated { get; set; }
        public string Login { get; set; }
        public string FirstName { get; set; }
        public string SecondName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// PassMd5, PassSalt and Pass are plain strings that the conversions copy as they are;
        /// nothing in this model computes or checks them.
        /// </summary>
        public string PassMd5 { get; set; }
        public string PassSalt { get; set; }
        /// <summary>
        /// Non-nullable, so an entity built without setting it holds DateTime.MinValue rather than
        /// an empty value.
        /// </summary>
        public DateTime Expired { get; set; }
        /// <summary>
        /// A byte array is assigned by reference in both conversions, so an entity and its DTO
        /// share one array, and a change to its contents through either shows in the other.
        /// </summary>
        public byte[] Stamp { get; set; }
        public Guid OwnerId { get; set; }
        public string Pass { get; set; }
        /// <summary>
        /// Whole minutes as an int; nothing here limits the range, so zero or negative values are
        /// kept as given.
        /// </summary>
        public int TokenLifeMinutes { get; set; }
        /// <summary>
        /// Carried across both conversions, so a DTO built from a login with this flag set still
        /// reports it.
        /// </summary>
        public bool IsDeleted { get; set; }
        public bool IsInternalAccessEnabled { get; set; }

        /// <summary>
        /// Single related records, one of each kind; none of them is present in the DTO.
        /// </summary>
        public virtual AuthLoginRolesExt AuthLoginRolesExt { get; set; }
        public virtual PropCommon PropCommon { get; set; }
        public virtual PropEmail PropEmail { get; set; }
        public virtual PropFaceDetect PropFaceDetect { get; set; }
        public virtual PropProxyServer PropProxyServer { get; set; }
        /// <summary>
        /// Each collection starts as an empty list, so a freshly built entity, including one made
        /// from a DTO, can be enumerated or added to without a null check.
        /// </summary>
        public virtual ICollection<AuthApiKey> AuthApiKeys { get; set; } = new List<AuthApiKey>();
        public virtual ICollection<AuthLoginRole> AuthLoginRoles { get; set; } = new List<AuthLoginRole>();
        public virtual ICollection<AuthSession> AuthSessions { get; set; } = new List<AuthSession>();
        public virtual ICollection<BkHistory> BkHistories { get; set; } = new List<BkHistory>();
        public virtual ICollection<KpiServiceHistory> KpiServiceHistories { get; set; } = new List<KpiServiceHistory>();
        public virtual ICollection<MonStationsBanner> MonStationsBanners { get; set; } = new List<MonStationsBanner>();
        public virtual ICollection<SkOrder> SkOrders { get; set; } = new List<SkOrder>();
    }

    /// <summary>
    /// DTO Login user
    /// </summary>
    public class AuthLoginAutoDTO
    {
        public int Id { get; set; }
        public DateTime DateCreated { get; set; }
        public string Login { get; set; }
        public string FirstName { get; set; }
        public string SecondName { get; set; }
        public string LastName { get; set; }
        public string PassMd5 { get; set; }
        public string PassSalt { get; set; }
        public DateTime Expired { get; set; }
        /// <summary>
        /// Same array reference as the entity's Stamp after conversion, not a copy.
        /// </summary>
        public byte[] Stamp { get; set; }
        public Guid OwnerId { get; set; }
        public string Pass { get; set; }
        public int TokenLifeMinutes { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsInternalAccessEnabled { get; set; }

        /// <summary>
        /// Неявное преобразование в DTO
        /// </summary>
        public static implicit operator AuthLoginAutoDTO(AuthLogin entity)
        {
            // Null maps to null; otherwise every scalar is copied, and the navigation properties
            // are ignored.
            if (entity == null) return null;
            else
                return new AuthLoginAutoDTO()
                {
                    Id = entity.Id,
                    DateCreated = entity.DateCreated,
                    Login = entity.Login,
                    FirstName = entity.FirstName,
                    SecondName = entity.SecondName,
                    LastName = entity.LastName,
                    PassMd5 = entity.PassMd5,
                    PassSalt = entity.PassSalt,
                    Expired = entity.Expired,
                    Stamp = entity.Stamp,
                    OwnerId = entity.OwnerId,
                    Pass = entity.Pass,
                    TokenLifeMinutes = entity.TokenLifeMinutes,
                    IsDeleted = entity.IsDeleted,
                    IsInternalAccessEnabled = entity.IsInternalAccessEnabled,
                    
                };
        }

        /// <summary>
        /// Неявное преобразование в DAO
        /// </summary>
        public static implicit operator AuthLogin(AuthLoginAutoDTO entity)
        {
            // The new entity gets default navigation values: null references and the empty lists
            // from the property initializers.
            if (entity == null) return null;
            else
                return new AuthLogin()
                {
                    Id = entity.Id,
                    DateCreated = entity.DateCreated,
                    Login = entity.Login,
                    FirstName = entity.FirstName,
                    SecondName = entity.SecondName,
                    LastName = entity.LastName,
                    PassMd5 = entity.PassMd5,
                    PassSalt = entity.PassSalt,
                    Expired = entity.Expired,
                    Stamp = entity.Stamp,
                    OwnerId = entity.OwnerId,
                    Pass = entity.Pass,
                    TokenLifeMinutes = entity.TokenLifeMinutes,
                    IsDeleted = entity.IsDeleted,
                    IsInternalAccessEnabled = entity.IsInternalAccessEnabled
                };
        }
    }
}
