/*
 * Maps vending order property names to Russian header titles used when the order list is exported
 * to Excel.
 */
namespace Service.Utils.ExcelDoc.Dictionaries.Vendings
{
    public static class VendingOrdersGetColumnHeaders
    {
        /// <summary>
        /// Keys are matched case-sensitively against property names, so "Id" here needs a property
        /// spelled "Id". The three administrator name parts become three separate columns.
        /// </summary>
        public static readonly Dictionary<string, string> Mapping = new()
        {
            { "Id",             "ID заказа" },
            { "DateCreated",    "Дата создания" },
            { "Number",         "Номер заказа" },
            { "CellNumber",     "Номер ячейки" },
            { "StateName",      "Статус заказа" },
            { "ReaderRFID",     "RFID читателя" },
            { "SafeKeeperId",   "ID мини-библиотеки" },
            { "ReaderFIO",      "ФИО читателя (из RFID)" },
            { "LoginLastName",  "Фамилия администратора" },
            { "LoginFirstName", "Имя администратора" },
            { "LoginSecondName","Отчество администратора" },
            { "SafeKeeperName", "Мини-библиотека" },
            { "LibraryID",      "ID библиотeки" },
            { "LibraryName",    "Библиотека" },
        };
    }
}
