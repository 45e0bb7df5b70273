namespace Service.Controllers.Web.BookKeeping.Models
{
    public class BackgroundOpacityDTO
    {
        /// <summary>
        /// Идентификатор заднего фона
        /// </summary>
        public int? BackgroundID { get; set; }

        /// <summary>
        /// Прозрачность заднего фона
        /// </summary>
        public double? Opacity { get; set; }

        /// <summary>
        /// Внутренний идентификатор библиотеки
        /// </summary>
        public Guid? LibraryID { get; set; }
    }
}
