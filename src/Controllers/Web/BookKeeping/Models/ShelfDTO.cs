namespace Service.Controllers.Web.BookKeeping.Models
{
    public class ShelfDTO
    {
        /// <summary>
        /// Идентификатор стеллажа
        /// </summary>
        public int? CaseID { get; set; }

        /// <summary>
        /// Идентификатор полки
        /// </summary>
        public int? ShelfID { get; set; }

        /// <summary>
        /// Название полки
        /// </summary>
        public string? ShelfName { get; set; }
    }
}
