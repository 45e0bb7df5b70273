/*
 * Pairs a safe keeper id and name with a nullable IsAllow, where null stays distinct from false.
 */
using System;

namespace Service.Models.AppDbContext
{
    public class WebVendingsByMasterIdGet_Result
    {
        public Nullable<System.Guid> SafeKeeperID { get; set; }
        public string SafeKeeperName { get; set; }
        public Nullable<bool> IsAllow { get; set; }
    }
}
