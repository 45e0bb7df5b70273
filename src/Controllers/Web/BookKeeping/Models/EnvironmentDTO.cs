namespace Service.Controllers.Web.BookKeeping.Models
{
    public class EnvironmentDTO
    {
        /// <summary>
        /// Идентификатор окружения
        /// </summary>
        public int? EnvironmentID { get; set; }

        /// <summary>
        /// Идентификатор цвета
        /// </summary>
        public int? ColorID { get; set; }

        /// <summary>
        /// Координаты окружения на плане
        /// </summary>
        public string? Coordinates { get; set; }

        /// <summary>
        /// Внутренний идентификатор библиотеки
        /// </summary>
        public Guid? LibraryID { get; set; }
    }
}
