namespace Service.Controllers.Web.BookKeeping.Models
{
    /// <summary>
    /// Body of the History POST. InvStateID takes the values 0 to 3 listed below, and ExecutorID is
    /// separate from the owner.
    /// </summary>
    public class HistoryAddDTO
    {
        /// <summary>
        /// Внутренний идентификатор книги
        /// </summary>
        public int? BookID { get; set; }

        /// <summary>
        /// Идентификатор ячейки
        /// </summary>
        public Guid? BookCellID { get; set; }

        /// <summary>
        /// Состояние книги (0: не обнаружена, 1: ожидает на месте, 2: на месте, 3: ошибочное расположение)
        /// </summary>
        public int? InvStateID { get; set; }

        /// <summary>
        /// id автора инвентаризации
        /// </summary>
        public int? ExecutorID { get; set; }
    }
}
