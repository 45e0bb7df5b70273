namespace Service.Utils.ExcelDoc
{
    /// <summary>
    /// Результат импорта книг: количество добавленных и обновлённых записей.
    /// </summary>
    public record ImportBooksResult(int Added, int Updated);
}
