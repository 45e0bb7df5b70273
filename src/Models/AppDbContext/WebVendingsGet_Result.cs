/*
 * Holds one device row: id, name, dates, online state, serial, type and library, plus six nullable
 * status flags, with no behaviour of its own.
 */
using System;

namespace Service.Models.AppDbContext
{
    public class WebVendingsGet_Result
    {
        public Nullable<System.Guid> ID { get; set; }
        public string Name { get; set; }
        public Nullable<System.DateTime> DateCreated { get; set; }
        public Nullable<System.DateTime> LastUpdate { get; set; }
        public Nullable<bool> IsOnline { get; set; }
        public string SN { get; set; }
        public Nullable<int> TypeID { get; set; }
        public string TypeName { get; set; }
        public Nullable<System.Guid> LibraryID { get; set; }
        /// <summary>
        /// Each status flag is bool?, so null stays distinct from false when reading these columns.
        /// </summary>
        public Nullable<bool> IsReaderOk { get; set; }
        public Nullable<bool> IsCardReaderOk { get; set; }
        public Nullable<bool> IsPrinterOk { get; set; }
        public Nullable<bool> IsABISOk { get; set; }
        public Nullable<bool> IsControllerOk { get; set; }
        public Nullable<bool> IsConveyorOk { get; set; }
    }
}
