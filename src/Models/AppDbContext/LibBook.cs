using System;

namespace Service.Models.AppDbContext
{
    /// <summary>
    /// DAO Book of a library catalogue
    /// </summary>
    public class LibBook
    {
        /// <summary>
        /// Catalogue book of one library; ExcelReportService upserts these rows by BookCode within
        /// a library. The other columns of lib_books are written by the database functions.
        /// </summary>
        public int Id { get; set; }
        public Guid LibraryId { get; set; }
        public string BookCode { get; set; }
        public string BookName { get; set; }
        public string? AuthorsName { get; set; }
        public string? BookPlace { get; set; }
    }
}
