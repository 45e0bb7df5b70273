/*
 * Maps property names of an advanced station report row to the Russian column titles written in
 * the header row of its Excel export.
 */
namespace Service.Utils.ExcelDoc.Dictionaries.Stations
{
    public static class StationsAdvancedReportColumnHeaders
    {
        /// <summary>
        /// Keys must match public readable property names exactly. The exporter uses only the keys
        /// that match, writes columns in this entry order, and drops any property that has no key.
        /// </summary>
        public static readonly Dictionary<string, string> Mapping = new()
        {
            { "ID",                         "ID" },
            { "Name",                       "Наименование" },
            { "CheckoutsToday",             "Выдач сегодня" },
            { "CheckinsToday",              "Возвратов сегодня" },
            { "CheckoutsByLastWeek",        "Выдач за последнюю неделю" },
            { "CheckinsByLastWeek",         "Возвратов за последнюю неделю" },
            { "CheckoutsByCurrentMonth",    "Выдач за текущий месяц" },
            { "CheckinsByCurrentMonth",     "Возвратов за текущий месяц" },
            { "CheckoutsByCurrentYear",     "Выдач за текущий год" },
            { "CheckinsByCurrentYear",      "Возвратов за текущий год" },
            { "CheckoutsOverall",           "Всего выдач" },
            { "CheckinsOverall",            "Всего возвратов" },
            { "LastOperationDate",          "Дата последней операции" },
            { "LastOperationEventID",       "ID последнего события" },
            { "LastBook",                   "Последняя книга" }
        };
    }
}
