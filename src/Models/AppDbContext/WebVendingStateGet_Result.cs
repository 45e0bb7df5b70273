/*
 * One row with a book name and code, plus a nullable cell number and row count; no logic.
 */
using System;

namespace Service.Models.AppDbContext
{
    public class WebVendingStateGet_Result
    {
        public Nullable<int> ID { get; set; }
        public string BookName { get; set; }
        public string BookCode { get; set; }
        public Nullable<int> CellNumber { get; set; }
        public Nullable<int> RowsCount { get; set; }
    }
}
