/*
 * Maps vending history property names to Russian header titles. The Message property is exported
 * under a book-code title, and entry order fixes the column order in the sheet.
 */
namespace Service.Utils.ExcelDoc.Dictionaries.Vendings
{
    public static class VendingsHistoryGetColumnHeaders
    {
        public static readonly Dictionary<string, string> Mapping = new()
        {
            { "DateEvent",      "Дата события" },
            { "StationID",      "ID мини-библиотеки" },
            { "StationName",    "Мини-библиотека" },
            { "EventName",      "Тип события" },
            { "Message",        "Код книги" },
            { "UserCode",       "Код пользователя" },
            { "UserName",       "Имя пользователя" },
        };
    }
}
