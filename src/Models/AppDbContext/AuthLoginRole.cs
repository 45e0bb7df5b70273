/*
 * Links a login to a role type, with a sub-role number and a creation date (AuthLoginRole), and
 * carries the same five scalar values in AuthLoginRoleAutoDTO. The implicit operators copy the ids
 * but not the Login or RoleType references. An entity built from a DTO therefore has those
 * references null while LoginId and RoleTypeId are set.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.AppDbContext
{
    /// <summary>
    /// DAO User Role
    /// </summary>
    public class AuthLoginRole
    {
        public int Id { get; set; }
        public DateTime DateCreated { get; set; }
        public int LoginId { get; set; }
        public int RoleTypeId { get; set; }
        /// <summary>
        /// A non-nullable int, so every row stores a sub-role number, zero if never set.
        /// </summary>
        public int RoleSubId { get; set; }

        /// <summary>
        /// Navigations matching LoginId and RoleTypeId; neither appears in the DTO.
        /// </summary>
        public virtual AuthLogin Login { get; set; }
        public virtual AuthRoleType RoleType { get; set; }
    }

    /// <summary>
    /// DTO User Role
    /// </summary>
    public class AuthLoginRoleAutoDTO
    {
        public int Id { get; set; }
        public DateTime DateCreated { get; set; }
        public int LoginId { get; set; }
        public int RoleTypeId { get; set; }
        public int RoleSubId { get; set; }

        /// <summary>
        /// Неявное преобразование в DTO
        /// </summary>
        public static implicit operator AuthLoginRoleAutoDTO(AuthLoginRole entity)
        {
            // Null maps to null; otherwise the five scalars are copied into a new DTO.
            if (entity == null) return null;
            else
                return new AuthLoginRoleAutoDTO()
                {
                    Id = entity.Id,
                    DateCreated = entity.DateCreated,
                    LoginId = entity.LoginId,
                    RoleTypeId = entity.RoleTypeId,
                    RoleSubId = entity.RoleSubId,
                    
                };
        }

        /// <summary>
        /// Неявное преобразование в DAO
        /// </summary>
        public static implicit operator AuthLoginRole(AuthLoginRoleAutoDTO entity)
        {
            if (entity == null) return null;
            else
                return new AuthLoginRole()
                {
                    Id = entity.Id,
                    DateCreated = entity.DateCreated,
                    LoginId = entity.LoginId,
                    RoleTypeId = entity.RoleTypeId,
                    RoleSubId = entity.RoleSubId
                };
        }
    }
}
