namespace Service.Controllers.Web.BookKeeping.Models
{
    public class SectionDTO
    {
        /// <summary>
        /// Идентификатор секции
        /// </summary>
        public int? SectionID { get; set; }

        /// <summary>
        /// Название секции
        /// </summary>
        public string? SectionName { get; set; }

        /// <summary>
        /// Внутренний идентификатор библиотеки
        /// </summary>
        public Guid? LibraryID { get; set; }
    }
}
