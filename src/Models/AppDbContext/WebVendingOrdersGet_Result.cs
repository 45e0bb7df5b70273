/*
 * Carries one order row joined with the reader, login name parts, state, safe keeper and library
 * names. Every id column is nullable, so any of them can be empty, and the class only stores
 * values.
 */
using System;

namespace Service.Models.AppDbContext
{
    public class WebVendingOrdersGet_Result
    {
        public Nullable<int> Id { get; set; }
        public Nullable<System.DateTime> DateCreated { get; set; }
        public string Number { get; set; }
        public Nullable<int> CellNumber { get; set; }
        public string ReaderRFID { get; set; }
        public Nullable<int> StateId { get; set; }
        public Nullable<System.Guid> SafeKeeperId { get; set; }
        public string ReaderFIO { get; set; }
        public Nullable<int> LoginId { get; set; }
        public string LoginLastName { get; set; }
        public string LoginFirstName { get; set; }
        public string LoginSecondName { get; set; }
        public string StateName { get; set; }
        public string SafeKeeperName { get; set; }
        public Nullable<System.Guid> LibraryID { get; set; }
        public string LibraryName { get; set; }
        /// <summary>
        /// RowsCount is read per row like the other columns; nothing in this class fills or totals
        /// it.
        /// </summary>
        public Nullable<int> RowsCount { get; set; }
    }
}
