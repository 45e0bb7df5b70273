/*
 * Holds one row of station history: event time, station, event, message and user, where every
 * value-type column is nullable and the class has no logic.
 */
using System;

namespace Service.Models.AppDbContext
{
    public class WebStationsHistoryGet_Result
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
        /// RowsCount is a column on each row, not something computed here, and it is nullable like
        /// the others.
        /// </summary>
        public Nullable<int> RowsCount { get; set; }
    }
}
