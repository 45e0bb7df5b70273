/*
 * Maps vending statistics property names to Russian column titles for the Excel export of usage
 * statistics.
 */
namespace Service.Utils.ExcelDoc.Dictionaries.Vendings
{
    public static class VendingStatsColumnHeaders
    {
        /// <summary>
        /// The exporter writes raw property values and adds no units, so the values must already be
        /// in the units the titles name: seconds for session duration and percent for the two ratio
        /// columns. Entry order is the column order, and a key with no matching property is
        /// dropped.
        /// </summary>
        public static readonly Dictionary<string, string> Mapping = new()
        {
            { "AvgSessionDurationSec",          "Средняя длительность сессии (сек)" },
            { "SessionCount",                   "Количество сессий" },
            { "ReadersCount",                   "Число читателей" },
            { "ReaderDeclineCount",             "Отказы в авторизации" },
            { "ReaderAccountCount",             "Активные учётные записи" },
            { "BookBorrowCount",                "Выдач книг" },
            { "BookReturnCount",                "Возвратов книг" },
            { "BookRenewCount",                 "Продлений" },
            { "BooksPutCount",                  "Количество загрузок книг" },
            { "RateCount",                      "Оценок" },
            { "AvgBookBorrowCountDay",          "Сред. выдач в день" },
            { "AvgBookReturnCountDay",          "Сред. возвратов в день" },
            { "AvgReadersCountDay",             "Сред. читателей в день" },
            { "AvgBooksPutDay",                 "Сред. количество загрузок в день" },
            { "AvgRateCountDay",                "Сред. оценок в день" },
            { "RenewCountByAccountPercent",     "Продлений от числа аккаунтов (%)" },
            { "LoginSuccessPercent",            "Успешных входов (%)" }
        };
    }
}
