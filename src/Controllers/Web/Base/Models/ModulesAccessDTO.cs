namespace Service.Controllers.Web.Base.Models
{
    public class ModulesAccessDTO
    {
        /// <summary>
        /// Модуль читателей
        /// </summary>
        public bool IsReadersEnabled { get; set; }

        /// <summary>
        /// Модуль ворот
        /// </summary>
        public bool IsGatesEnabled { get; set; }

        /// <summary>
        /// Модуль мониторинга
        /// </summary>
        public bool IsMonitoringEnabled { get; set; }

        /// <summary>
        /// Модуль шкафов хранения
        /// </summary>
        public bool IsSafeKeeperEnabled { get; set; }

        /// <summary>
        /// Модуль библиотекаря
        /// </summary>
        public bool IsLibrarianEnabled { get; set; }

        /// <summary>
        /// Модуль настольных считывателей
        /// </summary>
        public bool IsDesktopReadersEnabled { get; set; }

        /// <summary>
        /// Модуль станций самообслуживания
        /// </summary>
        public bool IsStationsEnabled { get; set; }

        /// <summary>
        /// Модуль СКУД
        /// </summary>
        public bool IsACSEnabled { get; set; }

        /// <summary>
        /// Модуль умных полок
        /// </summary>
        public bool IsSmartShelvesEnabled { get; set; }

        /// <summary>
        /// Модуль распознавания лиц
        /// </summary>
        public bool IsFaceDetectEnabled { get; set; }

        /// <summary>
        /// Модуль хранения фонда
        /// </summary>
        public bool IsBookKeepingEnabled { get; set; }

        /// <summary>
        /// Модуль персональной активности
        /// </summary>
        public bool IsPersonalActivityEnabled { get; set; }

        /// <summary>
        /// Модуль отчётов
        /// </summary>
        public bool IsReportsEnabled { get; set; }

        /// <summary>
        /// Модуль вендинговых станций
        /// </summary>
        public bool IsVendingsEnabled { get; set; }

        /// <summary>
        /// Модуль умного помощника
        /// </summary>
        public bool IsSmartAssistantEnabled { get; set; }
    }
}
