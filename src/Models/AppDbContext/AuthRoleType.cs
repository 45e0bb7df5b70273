/*
 * Defines a role type with an id, a name and a HasSubRole flag (AuthRoleType), plus a DTO of those
 * three fields. The implicit conversions copy the three values each way and map null to null. The
 * AuthLoginRoles collection, which starts empty, is not carried over.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.AppDbContext
{
    /// <summary>
    /// DAO Types of roles users
    /// </summary>
    public class AuthRoleType
    {
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Only stored and copied; nothing in these classes checks it against
        /// AuthLoginRole.RoleSubId.
        /// </summary>
        public bool HasSubRole { get; set; }

        /// <summary>
        /// The login-role links that use this type; starts as an empty list, never null, on a new
        /// instance.
        /// </summary>
        public virtual ICollection<AuthLoginRole> AuthLoginRoles { get; set; } = new List<AuthLoginRole>();
    }

    /// <summary>
    /// DTO Types of roles users
    /// </summary>
    public class AuthRoleTypeAutoDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool HasSubRole { get; set; }

        /// <summary>
        /// Неявное преобразование в DTO
        /// </summary>
        public static implicit operator AuthRoleTypeAutoDTO(AuthRoleType entity)
        {
            // Null maps to null; otherwise Id, Name and HasSubRole go into a new DTO.
            if (entity == null) return null;
            else
                return new AuthRoleTypeAutoDTO()
                {
                    Id = entity.Id,
                    Name = entity.Name,
                    HasSubRole = entity.HasSubRole,
                    
                };
        }

        /// <summary>
        /// Неявное преобразование в DAO
        /// </summary>
        public static implicit operator AuthRoleType(AuthRoleTypeAutoDTO entity)
        {
            if (entity == null) return null;
            else
                return new AuthRoleType()
                {
                    Id = entity.Id,
                    Name = entity.Name,
                    HasSubRole = entity.HasSubRole
                };
        }
    }
}
