/*
 * Maps station report property names to Russian column titles for the exported Excel sheet.
 */
namespace Service.Utils.ExcelDoc.Dictionaries.Stations
{
    public static class StationsReportColumnHeaders
    {
        /// <summary>
        /// Entry order sets the column order in the export. Any property of the exported row type
        /// not listed here is left out, and any key without a matching property is skipped without
        /// error.
        /// </summary>
        public static readonly Dictionary<string, string> Mapping = new()
        {
            { "CheckinsPerDay",             "Возвратов в день (сред.)" },
            { "CheckoutsByPeriod",          "Выдач за период" },
            { "CheckinsByPeriod",           "Возвратов за период" },
            { "MaxAVGCheckinsPerDay",       "Макс. сред. возвратов в день" },
            { "MinAVGCheckinsPerDay",       "Мин. сред. возвратов в день" },
            { "ReadersByPeriod",            "Читателей за период" },
            { "MostActiveStation",          "Самая активная станция" },
            { "LeastActiveStation",         "Наименее активная станция" },
            { "LastStation",                "Последняя станция" },
            { "LastStationID",              "ID последней станции" },
            { "LastStationLibraryID",       "ID библиотеки последней станции" },
            { "LastCheckinDate",            "Дата последнего возврата" }
        };
    }
}
