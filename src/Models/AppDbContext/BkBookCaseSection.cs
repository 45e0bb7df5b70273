/*
 * Groups the book cases of one library under a named section. BkBookCases starts empty and is the
 * other side of BkBookCase.BookCaseSection. This class has no DTO or conversions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Service.Models.AppDbContext
{
    /// <summary>
    /// DAO Bookkeeping book case section
    /// </summary>
    public class BkBookCaseSection
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public Guid LibraryId { get; set; }
        public DateTime DateCreated { get; set; }

        public virtual LibLibrary Library { get; set; }
        public virtual ICollection<BkBookCase> BkBookCases { get; set; } = new List<BkBookCase>();
    }
}
