/*
 * Holds one row of per-section view flags for a login: seventeen booleans next to the LoginId they
 * belong to, with no separate Id, plus a DTO that mirrors them. AuthLogin refers to this class
 * through a single property rather than a collection, so in the object model each login has at
 * most one such row. The implicit operators copy LoginId and every flag both ways and map null to
 * null. The Login back-reference is not copied.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.AppDbContext
{
    /// <summary>
    /// DAO Extended user roles
    /// </summary>
    public class AuthLoginRolesExt
    {
        /// <summary>
        /// There is no separate Id property, so LoginId is the value that identifies a row here.
        /// </summary>
        public int LoginId { get; set; }
        /// <summary>
        /// Each bool defaults to false, so a newly built row has every flag off until it is set.
        /// </summary>
        public bool IsViewMonitoring { get; set; }
        public bool IsViewEas { get; set; }
        public bool IsViewSafeKeepers { get; set; }
        public bool IsViewStations { get; set; }
        public bool IsViewSmartShelves { get; set; }
        public bool IsViewDesktopReaders { get; set; }
        public bool IsViewAcs { get; set; }
        public bool IsViewLibrarian { get; set; }
        public bool IsViewBookKeeping { get; set; }
        public bool IsViewReports { get; set; }
        public bool IsViewKpiAnalytic { get; set; }
        public bool IsViewFaceDetect { get; set; }
        public bool IsViewUsers { get; set; }
        public bool IsViewSettings { get; set; }
        public bool IsViewVendings { get; set; }
        public bool IsViewSmartAssistent { get; set; }
        public bool IsViewLibraries { get; set; }

        /// <summary>
        /// Back-reference to the owning login; absent from the DTO and left null when converting
        /// from it.
        /// </summary>
        public virtual AuthLogin Login { get; set; }
    }

    /// <summary>
    /// DTO Extended user roles
    /// </summary>
    public class AuthLoginRolesExtAutoDTO
    {
        /// <summary>
        /// The DTO declares the same eighteen scalar properties. Adding a flag means adding it
        /// here, on the entity and in both conversions, or its value is dropped without any error.
        /// </summary>
        public int LoginId { get; set; }
        public bool IsViewMonitoring { get; set; }
        public bool IsViewEas { get; set; }
        public bool IsViewSafeKeepers { get; set; }
        public bool IsViewStations { get; set; }
        public bool IsViewSmartShelves { get; set; }
        public bool IsViewDesktopReaders { get; set; }
        public bool IsViewAcs { get; set; }
        public bool IsViewLibrarian { get; set; }
        public bool IsViewBookKeeping { get; set; }
        public bool IsViewReports { get; set; }
        public bool IsViewKpiAnalytic { get; set; }
        public bool IsViewFaceDetect { get; set; }
        public bool IsViewUsers { get; set; }
        public bool IsViewSettings { get; set; }
        public bool IsViewVendings { get; set; }
        public bool IsViewSmartAssistent { get; set; }
        public bool IsViewLibraries { get; set; }

        /// <summary>
        /// Неявное преобразование в DTO
        /// </summary>
        public static implicit operator AuthLoginRolesExtAutoDTO(AuthLoginRolesExt entity)
        {
            // Every flag is assigned by name; a flag left out of this initializer would read false
            // in the DTO whatever the entity held.
            if (entity == null) return null;
            else
                return new AuthLoginRolesExtAutoDTO()
                {
                    LoginId = entity.LoginId,
                    IsViewMonitoring = entity.IsViewMonitoring,
                    IsViewEas = entity.IsViewEas,
                    IsViewSafeKeepers = entity.IsViewSafeKeepers,
                    IsViewStations = entity.IsViewStations,
                    IsViewSmartShelves = entity.IsViewSmartShelves,
                    IsViewDesktopReaders = entity.IsViewDesktopReaders,
                    IsViewAcs = entity.IsViewAcs,
                    IsViewLibrarian = entity.IsViewLibrarian,
                    IsViewBookKeeping = entity.IsViewBookKeeping,
                    IsViewReports = entity.IsViewReports,
                    IsViewKpiAnalytic = entity.IsViewKpiAnalytic,
                    IsViewFaceDetect = entity.IsViewFaceDetect,
                    IsViewUsers = entity.IsViewUsers,
                    IsViewSettings = entity.IsViewSettings,
                    IsViewVendings = entity.IsViewVendings,
                    IsViewSmartAssistent = entity.IsViewSmartAssistent,
                    IsViewLibraries = entity.IsViewLibraries,
                    
                };
        }

        /// <summary>
        /// Неявное преобразование в DAO
        /// </summary>
        public static implicit operator AuthLoginRolesExt(AuthLoginRolesExtAutoDTO entity)
        {
            // The reverse mapping lists the same eighteen assignments; keep it in step with the
            // one above so a round trip keeps all flags.
            if (entity == null) return null;
            else
                return new AuthLoginRolesExt()
                {
                    LoginId = entity.LoginId,
                    IsViewMonitoring = entity.IsViewMonitoring,
                    IsViewEas = entity.IsViewEas,
                    IsViewSafeKeepers = entity.IsViewSafeKeepers,
                    IsViewStations = entity.IsViewStations,
                    IsViewSmartShelves = entity.IsViewSmartShelves,
                    IsViewDesktopReaders = entity.IsViewDesktopReaders,
                    IsViewAcs = entity.IsViewAcs,
                    IsViewLibrarian = entity.IsViewLibrarian,
                    IsViewBookKeeping = entity.IsViewBookKeeping,
                    IsViewReports = entity.IsViewReports,
                    IsViewKpiAnalytic = entity.IsViewKpiAnalytic,
                    IsViewFaceDetect = entity.IsViewFaceDetect,
                    IsViewUsers = entity.IsViewUsers,
                    IsViewSettings = entity.IsViewSettings,
                    IsViewVendings = entity.IsViewVendings,
                    IsViewSmartAssistent = entity.IsViewSmartAssistent,
                    IsViewLibraries = entity.IsViewLibraries
                };
        }
    }
}
