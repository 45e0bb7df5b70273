namespace Service.Controllers.Web.BookKeeping.Models
{
    /// <summary>
    /// Body of the BookToCellBind POST; the owner is not part of it and comes from the user
    /// context.
    /// </summary>
    public class BookToCellBindDTO
    {
        /// <summary>
        /// Внутренний идентификатор книги
        /// </summary>
        public int? BookID { get; set; }

        /// <summary>
        /// Идентификатор ячейки, к которой надо привязать книгу
        /// </summary>
        public Guid? BookCellID { get; set; }
    }
}
