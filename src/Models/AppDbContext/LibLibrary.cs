using System;

namespace Service.Models.AppDbContext
{
    /// <summary>
    /// DAO Library
    /// </summary>
    public class LibLibrary
    {
        /// <summary>
        /// Library of an owner; the book-keeping tables belong to a library through LibraryId.
        /// </summary>
        public Guid Id { get; set; }
    }
}
