namespace Service.Controllers.Web.BookKeeping.Models
{
    public class BackgroundImageDTO
    {
        /// <summary>
        /// Идентификатор заднего фона
        /// </summary>
        public int? BackgroundID { get; set; }

        /// <summary>
        /// Изображение заднего фона (массив байтов)
        /// </summary>
        public List<int?>? BackgroundImage { get; set; }

        /// <summary>
        /// Внутренний идентификатор библиотеки
        /// </summary>
        public Guid? LibraryID { get; set; }
    }
}
