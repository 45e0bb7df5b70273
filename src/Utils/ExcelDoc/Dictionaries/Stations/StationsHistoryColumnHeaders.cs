/*
 * Maps station history row property names to Russian header titles, so the exporter writes only
 * these six properties, one column each, in this order.
 */
namespace Service.Utils.ExcelDoc.Dictionaries.Stations
{
    public static class StationsHistoryColumnHeaders
    {
        public static readonly Dictionary<string, string> Mapping = new()
        {
            { "DateEvent",      "Дата события" },
            { "StationName",    "Наименование станции" },
            { "EventName",      "Тип события" },
            { "Message",        "Сообщение" },
            { "UserCode",       "Код пользователя" },
            { "UserName",       "Имя пользователя" }
        };
    }
}
