/*
 * Has the same ten columns, names and types as WebStationsHistoryGet_Result, but the two are
 * separate classes, so one cannot be assigned to the other.
 */
using System;

namespace Service.Models.AppDbContext
{
    public class WebVendingsHistoryGet_Result
    {
        public Nullable<int> ID { get; set; }
        public Nullable<System.DateTime> DateEvent { get; set; }
        public Nullable<System.Guid> StationID { get; set; }
        public string StationName { get; set; }
        public Nullable<int> EventID { get; set; }
        public string EventName { get; set; }
        public string Message { get; set; }
        public string UserCode { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// RowsCount is a nullable per-row column; this class does not derive it.
        /// </summary>
        public Nullable<int> RowsCount { get; set; }
    }
}
