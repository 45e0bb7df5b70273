/*
 * Runs reporting functions stored in the PostgreSQL database and turns their rows into typed lists
 * through EF Core. Each report has a blocking method and an Async twin. The twins build the same
 * parameters and SQL and differ only in ToList versus ToListAsync. Each method passes its
 * arguments through SqlNullIfEmpty, wraps them in named NpgsqlParameter objects, and calls one
 * database function in the FROM clause with a fixed SQL string. FromSqlRaw then maps the returned
 * columns onto the result type registered with this context. Date-range reports take five
 * arguments, while the advanced variants take only the library, owner and login filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Npgsql;
using System.Threading.Tasks;

namespace Service.Models.AppDbContext
{
    // EF Core
    public partial class AppDbContext : DbContext
    {
        /// <summary>
        /// Blocks the calling thread until the whole result set has been read, because ToList runs
        /// the query at once and fills the list before returning.
        /// </summary>
        public List<WebReportDesktopReadersGet_Result> WebReportDesktopReadersGet(DateTime? pDateFrom, DateTime? pDateTo, Guid? pLibraryId, Guid? pOwnerId, Int32? pLoginId)
        {
            // Each argument is bound to the value SqlNullIfEmpty returns for it, so that value is
            // what the database function receives. No NpgsqlDbType is set, so Npgsql infers the
            // database type from the value itself.
            var pDateFromParameter = new NpgsqlParameter("@p_date_from", SqlNullIfEmpty(pDateFrom));
            var pDateToParameter = new NpgsqlParameter("@p_date_to", SqlNullIfEmpty(pDateTo));
            var pLibraryIdParameter = new NpgsqlParameter("@p_library_id", SqlNullIfEmpty(pLibraryId));
            var pOwnerIdParameter = new NpgsqlParameter("@p_owner_id", SqlNullIfEmpty(pOwnerId));
            var pLoginIdParameter = new NpgsqlParameter("@p_login_id", SqlNullIfEmpty(pLoginId));

            // Only the bound values change between calls; no caller input is spliced into this
            // text. The function's arguments are positional, so the placeholders must stay in the
            // order of its signature (date from, date to, library, owner, login), or values land
            // in the wrong argument.
            var sql = @"SELECT * FROM public.web_report_desktop_readers_get(@p_date_from, @p_date_to, @p_library_id, @p_owner_id, @p_login_id)";

            // Set<T>() works only if WebReportDesktopReadersGet_Result is part of this context's
            // model; otherwise EF Core throws. FromSqlRaw needs the SELECT * columns to supply
            // every mapped property of that type. A column renamed or dropped in the database
            // function therefore breaks the mapping at run time, not at compile time.
            return this.Set<WebReportDesktopReadersGet_Result>().FromSqlRaw(sql, pDateFromParameter, pDateToParameter, pLibraryIdParameter, pOwnerIdParameter, pLoginIdParameter).ToList();
        }

        /// <summary>
        /// Returns the Task from ToListAsync without awaiting it, so this method is not async and a
        /// query failure shows up only when the caller awaits the task. Don't start another query
        /// on this context before that task finishes, since a DbContext does not support concurrent
        /// operations.
        /// </summary>
        public Task<List<WebReportDesktopReadersGet_Result>> WebReportDesktopReadersGetAsync(DateTime? pDateFrom, DateTime? pDateTo, Guid? pLibraryId, Guid? pOwnerId, int? pLoginId)
        {
            // The parameter objects are built anew here rather than shared with the synchronous
            // twin, so each executed command gets its own instances.
            var pDateFromParameter = new NpgsqlParameter("@p_date_from", SqlNullIfEmpty(pDateFrom));
            var pDateToParameter = new NpgsqlParameter("@p_date_to", SqlNullIfEmpty(pDateTo));
            var pLibraryIdParameter = new NpgsqlParameter("@p_library_id", SqlNullIfEmpty(pLibraryId));
            var pOwnerIdParameter = new NpgsqlParameter("@p_owner_id", SqlNullIfEmpty(pOwnerId));
            var pLoginIdParameter = new NpgsqlParameter("@p_login_id", SqlNullIfEmpty(pLoginId));

            // Must match the text in WebReportDesktopReadersGet word for word. Change both when
            // the database function's signature changes.
            var sql = @"SELECT * FROM public.web_report_desktop_readers_get(@p_date_from, @p_date_to, @p_library_id, @p_owner_id, @p_login_id)";

            return this.Set<WebReportDesktopReadersGet_Result>().FromSqlRaw(sql, pDateFromParameter, pDateToParameter, pLibraryIdParameter, pOwnerIdParameter, pLoginIdParameter).ToListAsync();
        }

        /// <summary>
        /// Advanced variant with no date window, so web_report_gates_advanced_get takes three
        /// arguments. For example, WebReportGatesAdvancedGet(libraryId, null, 7) binds
        /// p_library_id, p_owner_id and p_login_id from SqlNullIfEmpty of those three values and
        /// returns every row the function yields for them.
        /// </summary>
        public List<WebReportGatesAdvancedGet_Result> WebReportGatesAdvancedGet(Guid? pLibraryId, Guid? pOwnerId, Int32? pLoginId)
        {
            // These are bound in the same order as the placeholders in the SQL below: library,
            // owner, login.
            var pLibraryIdParameter = new NpgsqlParameter("@p_library_id", SqlNullIfEmpty(pLibraryId));
            var pOwnerIdParameter = new NpgsqlParameter("@p_owner_id", SqlNullIfEmpty(pOwnerId));
            var pLoginIdParameter = new NpgsqlParameter("@p_login_id", SqlNullIfEmpty(pLoginId));

            var sql = @"SELECT * FROM public.web_report_gates_advanced_get(@p_library_id, @p_owner_id, @p_login_id)";

            // Every placeholder in the SQL needs a matching parameter passed here. A placeholder
            // without one makes the command fail when it executes.
            return this.Set<WebReportGatesAdvancedGet_Result>().FromSqlRaw(sql, pLibraryIdParameter, pOwnerIdParameter, pLoginIdParameter).ToList();
        }

        /// <summary>
        /// Returns the unawaited ToListAsync task, with the same single-operation-per-context rule
        /// as the other Async methods.
        /// </summary>
        public Task<List<WebReportGatesAdvancedGet_Result>> WebReportGatesAdvancedGetAsync(Guid? pLibraryId, Guid? pOwnerId, int? pLoginId)
        {
            var pLibraryIdParameter = new NpgsqlParameter("@p_library_id", SqlNullIfEmpty(pLibraryId));
            var pOwnerIdParameter = new NpgsqlParameter("@p_owner_id", SqlNullIfEmpty(pOwnerId));
            var pLoginIdParameter = new NpgsqlParameter("@p_login_id", SqlNullIfEmpty(pLoginId));

            var sql = @"SELECT * FROM public.web_report_gates_advanced_get(@p_library_id, @p_owner_id, @p_login_id)";

            return this.Set<WebReportGatesAdvancedGet_Result>().FromSqlRaw(sql, pLibraryIdParameter, pOwnerIdParameter, pLoginIdParameter).ToListAsync();
        }

        /// <summary>
        /// Date-range report for gates. With pDateFrom and pDateTo both null, both date
        /// placeholders are still bound, and the database function decides what a missing bound
        /// means.
        /// </summary>
        public List<WebReportGatesGet_Result> WebReportGatesGet(DateTime? pDateFrom, DateTime? pDateTo, Guid? pLibraryId, Guid? pOwnerId, Int32? pLoginId)
        {
            // No check here that pDateFrom precedes pDateTo, so an inverted range reaches the
            // database unchanged.
            var pDateFromParameter = new NpgsqlParameter("@p_date_from", SqlNullIfEmpty(pDateFrom));
            var pDateToParameter = new NpgsqlParameter("@p_date_to", SqlNullIfEmpty(pDateTo));
            var pLibraryIdParameter = new NpgsqlParameter("@p_library_id", SqlNullIfEmpty(pLibraryId));
            var pOwnerIdParameter = new NpgsqlParameter("@p_owner_id", SqlNullIfEmpty(pOwnerId));
            var pLoginIdParameter = new NpgsqlParameter("@p_login_id", SqlNullIfEmpty(pLoginId));

            // Same five-argument order as the other date-range reports, so all of them can be
            // called with the same argument list.
            var sql = @"SELECT * FROM public.web_report_gates_get(@p_date_from, @p_date_to, @p_library_id, @p_owner_id, @p_login_id)";

            return this.Set<WebReportGatesGet_Result>().FromSqlRaw(sql, pDateFromParameter, pDateToParameter, pLibraryIdParameter, pOwnerIdParameter, pLoginIdParameter).ToList();
        }

        /// <summary>
        /// Async twin of WebReportGatesGet. Its SQL and parameters must be edited together with the
        /// blocking version.
        /// </summary>
        public Task<List<WebReportGatesGet_Result>> WebReportGatesGetAsync(DateTime? pDateFrom, DateTime? pDateTo, Guid? pLibraryId, Guid? pOwnerId, int? pLoginId)
        {
            var pDateFromParameter = new NpgsqlParameter("@p_date_from", SqlNullIfEmpty(pDateFrom));
            var pDateToParameter = new NpgsqlParameter("@p_date_to", SqlNullIfEmpty(pDateTo));
            var pLibraryIdParameter = new NpgsqlParameter("@p_library_id", SqlNullIfEmpty(pLibraryId));
            var pOwnerIdParameter = new NpgsqlParameter("@p_owner_id", SqlNullIfEmpty(pOwnerId));
            var pLoginIdParameter = new NpgsqlParameter("@p_login_id", SqlNullIfEmpty(pLoginId));

            var sql = @"SELECT * FROM public.web_report_gates_get(@p_date_from, @p_date_to, @p_library_id, @p_owner_id, @p_login_id)";

            // The list is filled only when the returned task completes. Until then the context is
            // busy with this query.
            return this.Set<WebReportGatesGet_Result>().FromSqlRaw(sql, pDateFromParameter, pDateToParameter, pLibraryIdParameter, pOwnerIdParameter, pLoginIdParameter).ToListAsync();
        }

        /// <summary>
        /// Three-filter report for safe keepers. The result columns must match the properties of
        /// WebReportSafeKeepersAdvancedGet_Result, not those of the date-range safe-keepers type.
        /// </summary>
        public List<WebReportSafeKeepersAdvancedGet_Result> WebReportSafeKeepersAdvancedGet(Guid? pLibraryId, Guid? pOwnerId, Int32? pLoginId)
        {
            var pLibraryIdParameter = new NpgsqlParameter("@p_library_id", SqlNullIfEmpty(pLibraryId));
            var pOwnerIdParameter = new NpgsqlParameter("@p_owner_id", SqlNullIfEmpty(pOwnerId));
            var pLoginIdParameter = new NpgsqlParameter("@p_login_id", SqlNullIfEmpty(pLoginId));

            // The function name alone decides which report runs. Pointing it at another function
            // also requires a result type whose properties match that function's columns.
            var sql = @"SELECT * FROM public.web_report_safe_keepers_advanced_get(@p_library_id, @p_owner_id, @p_login_id)";

            return this.Set<WebReportSafeKeepersAdvancedGet_Result>().FromSqlRaw(sql, pLibraryIdParameter, pOwnerIdParameter, pLoginIdParameter).ToList();
        }

        /// <summary>
        /// Async twin of WebReportSafeKeepersAdvancedGet, returning the ToListAsync task directly.
        /// </summary>
        public Task<List<WebReportSafeKeepersAdvancedGet_Result>> WebReportSafeKeepersAdvancedGetAsync(Guid? pLibraryId, Guid? pOwnerId, int? pLoginId)
        {
            var pLibraryIdParameter = new NpgsqlParameter("@p_library_id", SqlNullIfEmpty(pLibraryId));
            var pOwnerIdParameter = new NpgsqlParameter("@p_owner_id", SqlNullIfEmpty(pOwnerId));
            var pLoginIdParameter = new NpgsqlParameter("@p_login_id", SqlNullIfEmpty(pLoginId));

            var sql = @"SELECT * FROM public.web_report_safe_keepers_advanced_get(@p_library_id, @p_owner_id, @p_login_id)";

            return this.Set<WebReportSafeKeepersAdvancedGet_Result>().FromSqlRaw(sql, pLibraryIdParameter, pOwnerIdParameter, pLoginIdParameter).ToListAsync();
        }

        /// <summary>
        /// Date-range safe-keepers report. It maps into WebReportSafeKeepersGet_Result, which is a
        /// different result type from the advanced one.
        /// </summary>
        public List<WebReportSafeKeepersGet_Result> WebReportSafeKeepersGet(DateTime? pDateFrom, DateTime? pDateTo, Guid? pLibraryId, Guid? pOwnerId, Int32? pLoginId)
        {
            // Both dates pass through SqlNullIfEmpty like the other filters, so the function
            // receives whatever that helper returns for them.
            var pDateFromParameter = new NpgsqlParameter("@p_date_from", SqlNullIfEmpty(pDateFrom));
            var pDateToParameter = new NpgsqlParameter("@p_date_to", SqlNullIfEmpty(pDateTo));
            var pLibraryIdParameter = new NpgsqlParameter("@p_library_id", SqlNullIfEmpty(pLibraryId));
            var pOwnerIdParameter = new NpgsqlParameter("@p_owner_id", SqlNullIfEmpty(pOwnerId));
            var pLoginIdParameter = new NpgsqlParameter("@p_login_id", SqlNullIfEmpty(pLoginId));

            var sql = @"SELECT * FROM public.web_report_safe_keepers_get(@p_date_from, @p_date_to, @p_library_id, @p_owner_id, @p_login_id)";

            // Runs synchronously. FromSqlRaw ignores the parameter variable names; only the names
            // given to the NpgsqlParameter objects must match the placeholders.
            return this.Set<WebReportSafeKeepersGet_Result>().FromSqlRaw(sql, pDateFromParameter, pDateToParameter, pLibraryIdParameter, pOwnerIdParameter, pLoginIdParameter).ToList();
        }

        /// <summary>
        /// Async twin of WebReportSafeKeepersGet. Awaiting it yields the same rows the blocking
        /// call would return for the same arguments.
        /// </summary>
        public Task<List<WebReportSafeKeepersGet_Result>> WebReportSafeKeepersGetAsync(DateTime? pDateFrom, DateTime? pDateTo, Guid? pLibraryId, Guid? pOwnerId, int? pLoginId)
        {
            var pDateFromParameter = new NpgsqlParameter("@p_date_from", SqlNullIfEmpty(pDateFrom));
            var pDateToParameter = new NpgsqlParameter("@p_date_to", SqlNullIfEmpty(pDateTo));
            var pLibraryIdParameter = new NpgsqlParameter("@p_library_id", SqlNullIfEmpty(pLibraryId));
            var pOwnerIdParameter = new NpgsqlParameter("@p_owner_id", SqlNullIfEmpty(pOwnerId));
            var pLoginIdParameter = new NpgsqlParameter("@p_login_id", SqlNullIfEmpty(pLoginId));

            var sql = @"SELECT * FROM public.web_report_safe_keepers_get(@p_date_from, @p_date_to, @p_library_id, @p_owner_id, @p_login_id)";

            return this.Set<WebReportSafeKeepersGet_Result>().FromSqlRaw(sql, pDateFromParameter, pDateToParameter, pLibraryIdParameter, pOwnerIdParameter, pLoginIdParameter).ToListAsync();
        }

        /// <summary>
        /// Advanced Skud report with the library, owner and login filters only.
        /// </summary>
        public List<WebReportSkudAdvancedGet_Result> WebReportSkudAdvancedGet(Guid? pLibraryId, Guid? pOwnerId, Int32? pLoginId)
        {
            var pLibraryIdParameter = new NpgsqlParameter("@p_library_id", SqlNullIfEmpty(pLibraryId));
            var pOwnerIdParameter = new NpgsqlParameter("@p_owner_id", SqlNullIfEmpty(pOwnerId));
            var pLoginIdParameter = new NpgsqlParameter("@p_login_id", SqlNullIfEmpty(pLoginId));

            // The database function is called positionally with three arguments, so its signature
            // must keep that order.
            var sql = @"SELECT * FROM public.web_report_skud_advanced_get(@p_library_id, @p_owner_id, @p_login_id)";

            return this.Set<WebReportSkudAdvancedGet_Result>().FromSqlRaw(sql, pLibraryIdParameter, pOwnerIdParameter, pLoginIdParameter).ToList();
        }

        /// <summary>
        /// Async twin of WebReportSkudAdvancedGet, returning the unawaited ToListAsync task.
        /// </summary>
        public Task<List<WebReportSkudAdvancedGet_Result>> WebReportSkudAdvancedGetAsync(Guid? pLibraryId, Guid? pOwnerId, int? pLoginId)
        {
            var pLibraryIdParameter = new NpgsqlParameter("@p_library_id", SqlNullIfEmpty(pLibraryId));
            var pOwnerIdParameter = new NpgsqlParameter("@p_owner_id", SqlNullIfEmpty(pOwnerId));
            var pLoginIdParameter = new NpgsqlParameter("@p_login_id", SqlNullIfEmpty(pLoginId));

            var sql = @"SELECT * FROM public.web_report_skud_advanced_get(@p_library_id, @p_owner_id, @p_login_id)";

            return this.Set<WebReportSkudAdvancedGet_Result>().FromSqlRaw(sql, pLibraryIdParameter, pOwnerIdParameter, pLoginIdParameter).ToListAsync();
        }

        /// <summary>
        /// Date-range Skud report, taking the same five filters in the same order as the other
        /// date-range methods.
        /// </summary>
        public List<WebReportSkudGet_Result> WebReportSkudGet(DateTime? pDateFrom, DateTime? pDateTo, Guid? pLibraryId, Guid? pOwnerId, Int32? pLoginId)
        {
            var pDateFromParameter = new NpgsqlParameter("@p_date_from", SqlNullIfEmpty(pDateFrom));
            var pDateToParameter = new NpgsqlParameter("@p_date_to", SqlNullIfEmpty(pDateTo));
            var pLibraryIdParameter = new NpgsqlParameter("@p_library_id", SqlNullIfEmpty(pLibraryId));
            var pOwnerIdParameter = new NpgsqlParameter("@p_owner_id", SqlNullIfEmpty(pOwnerId));
            var pLoginIdParameter = new NpgsqlParameter("@p_login_id", SqlNullIfEmpty(pLoginId));

            // Changing the number of arguments here also requires new parameter objects and
            // matching entries in the FromSqlRaw call below.
            var sql = @"SELECT * FROM public.web_report_skud_get(@p_date_from, @p_date_to, @p_library_id, @p_owner_id, @p_login_id)";

            return this.Set<WebReportSkudGet_Result>().FromSqlRaw(sql, pDateFromParameter, pDateToParameter, pLibraryIdParameter, pOwnerIdParameter, pLoginIdParameter).ToList();
        }

        /// <summary>
        /// Async twin of WebReportSkudGet. The caller must await it before issuing another query on
        /// this context.
        /// </summary>
        public Task<List<WebReportSkudGet_Result>> WebReportSkudGetAsync(DateTime? pDateFrom, DateTime? pDateTo, Guid? pLibraryId, Guid? pOwnerId, int? pLoginId)
        {
            var pDateFromParameter = new NpgsqlParameter("@p_date_from", SqlNullIfEmpty(pDateFrom));
            var pDateToParameter = new NpgsqlParameter("@p_date_to", SqlNullIfEmpty(pDateTo));
            var pLibraryIdParameter = new NpgsqlParameter("@p_library_id", SqlNullIfEmpty(pLibraryId));
            var pOwnerIdParameter = new NpgsqlParameter("@p_owner_id", SqlNullIfEmpty(pOwnerId));
            var pLoginIdParameter = new NpgsqlParameter("@p_login_id", SqlNullIfEmpty(pLoginId));

            var sql = @"SELECT * FROM public.web_report_skud_get(@p_date_from, @p_date_to, @p_library_id, @p_owner_id, @p_login_id)";

            return this.Set<WebReportSkudGet_Result>().FromSqlRaw(sql, pDateFromParameter, pDateToParameter, pLibraryIdParameter, pOwnerIdParameter, pLoginIdParameter).ToListAsync();
        }

        /// <summary>
        /// Advanced smart-shelves report without a date window. It maps into
        /// WebReportSmartShelvesAdvancedGet_Result.
        /// </summary>
        public List<WebReportSmartShelvesAdvancedGet_Result> WebReportSmartShelvesAdvancedGet(Guid? pLibraryId, Guid? pOwnerId, Int32? pLoginId)
        {
            var pLibraryIdParameter = new NpgsqlParameter("@p_library_id", SqlNullIfEmpty(pLibraryId));
            var pOwnerIdParameter = new NpgsqlParameter("@p_owner_id", SqlNullIfEmpty(pOwnerId));
            var pLoginIdParameter = new NpgsqlParameter("@p_login_id", SqlNullIfEmpty(pLoginId));

            // Constant SQL; only the three bound values vary between calls.
            var sql = @"SELECT * FROM public.web_report_smart_shelves_advanced_get(@p_library_id, @p_owner_id, @p_login_id)";

            return this.Set<WebReportSmartShelvesAdvancedGet_Result>().FromSqlRaw(sql, pLibraryIdParameter, pOwnerIdParameter, pLoginIdParameter).ToList();
        }

        /// <summary>
        /// Async twin of WebReportSmartShelvesAdvancedGet, returning the task from ToListAsync.
        /// </summary>
        public Task<List<WebReportSmartShelvesAdvancedGet_Result>> WebReportSmartShelvesAdvancedGetAsync(Guid? pLibraryId, Guid? pOwnerId, int? pLoginId)
        {
            var pLibraryIdParameter = new NpgsqlParameter("@p_library_id", SqlNullIfEmpty(pLibraryId));
            var pOwnerIdParameter = new NpgsqlParameter("@p_owner_id", SqlNullIfEmpty(pOwnerId));
            var pLoginIdParameter = new NpgsqlParameter("@p_login_id", SqlNullIfEmpty(pLoginId));

            var sql = @"SELECT * FROM public.web_report_smart_shelves_advanced_get(@p_library_id, @p_owner_id, @p_login_id)";

            return this.Set<WebReportSmartShelvesAdvancedGet_Result>().FromSqlRaw(sql, pLibraryIdParameter, pOwnerIdParameter, pLoginIdParameter).ToListAsync();
        }

        /// <summary>
        /// Date-range smart-shelves report. Example: WebReportSmartShelvesGet(from, to, null,
        /// ownerId, null) still binds all five parameters, leaving library and login to
        /// SqlNullIfEmpty's result for null.
        /// </summary>
        public List<WebReportSmartShelvesGet_Result> WebReportSmartShelvesGet(DateTime? pDateFrom, DateTime? pDateTo, Guid? pLibraryId, Guid? pOwnerId, Int32? pLoginId)
        {
            var pDateFromParameter = new NpgsqlParameter("@p_date_from", SqlNullIfEmpty(pDateFrom));
            var pDateToParameter = new NpgsqlParameter("@p_date_to", SqlNullIfEmpty(pDateTo));
            var pLibraryIdParameter = new NpgsqlParameter("@p_library_id", SqlNullIfEmpty(pLibraryId));
            var pOwnerIdParameter = new NpgsqlParameter("@p_owner_id", SqlNullIfEmpty(pOwnerId));
            var pLoginIdParameter = new NpgsqlParameter("@p_login_id", SqlNullIfEmpty(pLoginId));

            var sql = @"SELECT * FROM public.web_report_smart_shelves_get(@p_date_from, @p_date_to, @p_library_id, @p_owner_id, @p_login_id)";

            // Every column the function returns has to line up with a mapped property of
            // WebReportSmartShelvesGet_Result.
            return this.Set<WebReportSmartShelvesGet_Result>().FromSqlRaw(sql, pDateFromParameter, pDateToParameter, pLibraryIdParameter, pOwnerIdParameter, pLoginIdParameter).ToList();
        }

        /// <summary>
        /// Async twin of WebReportSmartShelvesGet. Its parameters and SQL must stay identical to
        /// the blocking version.
        /// </summary>
        public Task<List<WebReportSmartShelvesGet_Result>> WebReportSmartShelvesGetAsync(DateTime? pDateFrom, DateTime? pDateTo, Guid? pLibraryId, Guid? pOwnerId, int? pLoginId)
        {
            var pDateFromParameter = new NpgsqlParameter("@p_date_from", SqlNullIfEmpty(pDateFrom));
            var pDateToParameter = new NpgsqlParameter("@p_date_to", SqlNullIfEmpty(pDateTo));
            var pLibraryIdParameter = new NpgsqlParameter("@p_library_id", SqlNullIfEmpty(pLibraryId));
            var pOwnerIdParameter = new NpgsqlParameter("@p_owner_id", SqlNullIfEmpty(pOwnerId));
            var pLoginIdParameter = new NpgsqlParameter("@p_login_id", SqlNullIfEmpty(pLoginId));

            var sql = @"SELECT * FROM public.web_report_smart_shelves_get(@p_date_from, @p_date_to, @p_library_id, @p_owner_id, @p_login_id)";

            return this.Set<WebReportSmartShelvesGet_Result>().FromSqlRaw(sql, pDateFromParameter, pDateToParameter, pLibraryIdParameter, pOwnerIdParameter, pLoginIdParameter).ToListAsync();
        }

        /// <summary>
        /// Advanced stations report. It is the only stations report in this context, and it takes
        /// no dates.
        /// </summary>
        public List<WebReportStationsAdvancedGet_Result> WebReportStationsAdvancedGet(Guid? pLibraryId, Guid? pOwnerId, Int32? pLoginId)
        {
            var pLibraryIdParameter = new NpgsqlParameter("@p_library_id", SqlNullIfEmpty(pLibraryId));
            var pOwnerIdParameter = new NpgsqlParameter("@p_owner_id", SqlNullIfEmpty(pOwnerId));
            var pLoginIdParameter = new NpgsqlParameter("@p_login_id", SqlNullIfEmpty(pLoginId));

            // Calls web_report_stations_advanced_get with library, owner and login in that
            // positional order.
            var sql = @"SELECT * FROM public.web_report_stations_advanced_get(@p_library_id, @p_owner_id, @p_login_id)";

            return this.Set<WebReportStationsAdvancedGet_Result>().FromSqlRaw(sql, pLibraryIdParameter, pOwnerIdParameter, pLoginIdParameter).ToList();
        }

        /// <summary>
        /// Async twin of WebReportStationsAdvancedGet. Any failure surfaces when the caller awaits
        /// the returned task.
        /// </summary>
        public Task<List<WebReportStationsAdvancedGet_Result>> WebReportStationsAdvancedGetAsync(Guid? pLibraryId, Guid? pOwnerId, int? pLoginId)
        {
            var pLibraryIdParameter = new NpgsqlParameter("@p_library_id", SqlNullIfEmpty(pLibraryId));
            var pOwnerIdParameter = new NpgsqlParameter("@p_owner_id", SqlNullIfEmpty(pOwnerId));
            var pLoginIdParameter = new NpgsqlParameter("@p_login_id", SqlNullIfEmpty(pLoginId));

            var sql = @"SELECT * FROM public.web_report_stations_advanced_get(@p_library_id, @p_owner_id, @p_login_id)";

            // ToListAsync reads every row before the task completes, so the caller receives a
            // complete list.
            return this.Set<WebReportStationsAdvancedGet_Result>().FromSqlRaw(sql, pLibraryIdParameter, pOwnerIdParameter, pLoginIdParameter).ToListAsync();
        }
    }
}
