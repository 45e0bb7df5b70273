namespace Service.Controllers.Web.BookKeeping.Models
{
    public class CaseDTO
    {
        /// <summary>
        /// Идентификатор стеллажа
        /// </summary>
        public int? CaseID { get; set; }

        /// <summary>
        /// Название стеллажа
        /// </summary>
        public string? CaseName { get; set; }

        /// <summary>
        /// Координаты стеллажа на плане
        /// </summary>
        public string? Coordinates { get; set; }

        /// <summary>
        /// Идентификатор секции
        /// </summary>
        public int? SectionID { get; set; }

        /// <summary>
        /// Внутренний идентификатор библиотеки
        /// </summary>
        public Guid? LibraryID { get; set; }
    }
}
