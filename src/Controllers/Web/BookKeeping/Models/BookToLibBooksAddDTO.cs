namespace Service.Controllers.Web.BookKeeping.Models
{
    /// <summary>
    /// Body of the Book POST. IsBook is an int, so 1, 0 or null is forwarded unchanged. StateID
    /// refers to lib_book_states, and there is no owner field.
    /// </summary>
    public class BookToLibBooksAddDTO
    {
        /// <summary>
        /// EPC
        /// </summary>
        public string? BookCode { get; set; }

        /// <summary>
        /// Название
        /// </summary>
        public string? BookName { get; set; }

        /// <summary>
        /// Авторы книги
        /// </summary>
        public string? AuthorsName { get; set; }

        /// <summary>
        /// Книга = 1 (true), издание = 0 / NULL (false)
        /// </summary>
        public int? IsBook { get; set; }

        /// <summary>
        /// Место книги
        /// </summary>
        public string? BookPlace { get; set; }

        /// <summary>
        /// Внутренний идентификатор библиотеки
        /// </summary>
        public Guid? LibraryID { get; set; }

        /// <summary>
        /// Состояние книги (бд CQRSLibrary: таблица lib_book_states)
        /// </summary>
        public int? StateID { get; set; }
    }
}
