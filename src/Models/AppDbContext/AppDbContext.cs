/*
 * Opens an Entity Framework Core session on a PostgreSQL database, set up from a raw connection
 * string with snake_case column naming, and wraps a set of database functions in the public
 * schema. Every wrapper passes each argument through SqlNullIfEmpty into a fresh Npgsql parameter,
 * puts the parameters into a fixed SELECT * FROM public.function(...) text and runs it. Readers
 * map the returned columns onto keyless result types registered in OnModelCreating and copy the
 * rows into a List. Writers run the same kind of SELECT through ExecuteSqlRaw and return only its
 * int. Async twins build identical parameters and return the task without awaiting it, so the same
 * context must not start another operation until that task has finished.
 */
using Microsoft.EntityFrameworkCore;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Service.Models.AppDbContext;

public partial class AppDbContext : DbContext
{
    /// <summary>
    /// OnConfiguring hands this string to Npgsql. The context has no DbContextOptions constructor,
    /// so this string is the only source of connection settings.
    /// </summary>
    private readonly string _connectionString;

    /// <summary>
    /// Only stores the string. No connection is opened until the first query or command runs on
    /// this instance.
    /// </summary>
    public AppDbContext(string connectionString)
    {
        _connectionString = connectionString;
    }

    /// <summary>
    /// Table-backed sets whose columns are named by the snake_case convention, so a property such
    /// as LoginId is read from column login_id.
    /// </summary>
    public virtual DbSet<AuthApiKey> AuthApiKeys { get; set; }

    public virtual DbSet<AuthLogin> AuthLogins { get; set; }

    public virtual DbSet<LibBook> LibBooks { get; set; }

    /// <summary>
    /// EF Core calls this when the context is first used. UseSnakeCaseNamingConvention renames
    /// every table and column it derives, so the columns returned by the functions below must also
    /// use snake_case names to fill the result properties.
    /// </summary>
    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        => optionsBuilder.UseNpgsql(_connectionString).UseSnakeCaseNamingConvention();

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // Function results have no key and map their columns by the snake_case property names.
        modelBuilder.Entity<WebBkBackgroundGet_Result>().HasNoKey();
        // Keyless types are never change-tracked. Rows returned by these functions are read-only
        // snapshots, and editing them and calling SaveChanges writes nothing back.
        modelBuilder.Entity<WebBkBookCaseSectionsGet_Result>().HasNoKey();
        modelBuilder.Entity<WebBkBookCasesAndShelvesGet_Result>().HasNoKey();
        modelBuilder.Entity<WebBkBookCellsOnShelfGet_Result>().HasNoKey();
        modelBuilder.Entity<WebBkBookInfoByEpcGet_Result>().HasNoKey();
        modelBuilder.Entity<WebBkBookInventoryStatesGet_Result>().HasNoKey();
        modelBuilder.Entity<WebBkBookSearch_Result>().HasNoKey();
        modelBuilder.Entity<WebBkBookToLibBooksAdd_Result>().HasNoKey();
        modelBuilder.Entity<WebBkBooksOnCellGet_Result>().HasNoKey();
        modelBuilder.Entity<WebBkEnvironmentGet_Result>().HasNoKey();
        modelBuilder.Entity<WebBkHistoryGet_Result>().HasNoKey();
        modelBuilder.Entity<WebBookSearch_Result>().HasNoKey();
        // Set<T>() in the wrappers only works for types in the model. A result type missing from
        // this list cannot be queried, even though its function exists in the database.
        modelBuilder.Entity<WebReportDesktopReadersGet_Result>().HasNoKey();
        modelBuilder.Entity<WebReportGatesAdvancedGet_Result>().HasNoKey();
        modelBuilder.Entity<WebReportGatesGet_Result>().HasNoKey();
        modelBuilder.Entity<WebReportSafeKeepersAdvancedGet_Result>().HasNoKey();
        modelBuilder.Entity<WebReportSafeKeepersGet_Result>().HasNoKey();
        modelBuilder.Entity<WebReportSkudAdvancedGet_Result>().HasNoKey();
        modelBuilder.Entity<WebReportSkudGet_Result>().HasNoKey();
        modelBuilder.Entity<WebReportSmartShelvesAdvancedGet_Result>().HasNoKey();
        modelBuilder.Entity<WebReportSmartShelvesGet_Result>().HasNoKey();
        modelBuilder.Entity<WebReportStationsAdvancedGet_Result>().HasNoKey();

        // A login may have no stamp yet; NextStamp skips those.
        modelBuilder.Entity<AuthLogin>().Property(x => x.Stamp).IsRequired(false);

        // One-to-one extensions of a login share its id as their key.
        OneToOne<AuthLoginRolesExt>(modelBuilder, x => x.Login, x => x.AuthLoginRolesExt);
        // Each call configures one extension type. A new extension needs a navigation back to
        // AuthLogin and a matching navigation on AuthLogin, because the two expressions must name
        // both ends.
        OneToOne<PropCommon>(modelBuilder, x => x.Login, x => x.PropCommon);
        OneToOne<PropEmail>(modelBuilder, x => x.Login, x => x.PropEmail);
        OneToOne<PropFaceDetect>(modelBuilder, x => x.Login, x => x.PropFaceDetect);
        OneToOne<PropProxyServer>(modelBuilder, x => x.Login, x => x.PropProxyServer);
    }

    /// <summary>
    /// Makes LoginId both the primary key and the foreign key of T, so at most one row of T can
    /// exist per login id. It also pairs the navigation on T with the one on AuthLogin, so EF Core
    /// sees one relationship rather than two. Because a key column cannot be null, EF Core treats
    /// the relationship as required.
    /// </summary>
    private static void OneToOne<T>(ModelBuilder modelBuilder, Expression<Func<T, AuthLogin?>> login,
                                    Expression<Func<AuthLogin, T?>> extension) where T : class
    {
        modelBuilder.Entity<T>().HasKey("LoginId");
        // HasForeignKey<T> marks T as the dependent end. In a one-to-one relationship EF Core
        // cannot always tell which side holds the foreign key, and without this the model can be
        // rejected as ambiguous.
        modelBuilder.Entity<T>().HasOne(login).WithOne(extension).HasForeignKey<T>("LoginId");
    }

    /// <summary>
    /// Null and empty strings go to the database as NULL; every other value is passed as it is.
    /// </summary>
    public static object SqlNullIfEmpty(object? value)
        => value == null || value is string s && s.Length == 0 ? DBNull.Value : value;

    /// <summary>
    /// A Guid? with no value boxes to null, so SqlNullIfEmpty turns it into SQL NULL. Guid.Empty is
    /// not null and is sent as a real id.
    /// </summary>
    public List<WebBkBackgroundGet_Result> WebBkBackgroundGet(Guid? pLibraryid, Guid? pOwnerid)
    {
        // Each call creates new parameter objects, so no parameter is shared between commands. The
        // name after @ is what the placeholder in sql refers to.
        var pLibraryidParam = new NpgsqlParameter("@p_libraryid", SqlNullIfEmpty(pLibraryid));
        var pOwneridParam = new NpgsqlParameter("@p_ownerid", SqlNullIfEmpty(pOwnerid));

        // The function receives its arguments by position in this text, so the placeholder order
        // decides which argument each value fills. Values never enter the text itself, only the
        // named placeholders do.
        var sql = "SELECT * FROM public.web_bk_background_get(@p_libraryid, @p_ownerid)";
        // ToList runs the query now, so the list is complete before the method returns. A function
        // that yields no rows gives an empty list, not null.
        return this.Set<WebBkBackgroundGet_Result>().FromSqlRaw(sql, pLibraryidParam, pOwneridParam).ToList();

    }

    /// <summary>
    /// ExecuteSqlRaw does not read the rows this SELECT returns. The int is the count the provider
    /// reports for the command, not a value computed by the function.
    /// </summary>
    public int WebBkBackgroundModify(int? pBackgroundid, byte[] pBackground, Guid? pLibraryid, Guid? pOwnerid)
    {
        var pBackgroundidParam = new NpgsqlParameter("@p_backgroundid", SqlNullIfEmpty(pBackgroundid));
        // A null array is sent as NULL. An empty array is not a string, so SqlNullIfEmpty passes
        // it through as zero bytes.
        var pBackgroundParam = new NpgsqlParameter("@p_background", SqlNullIfEmpty(pBackground));
        var pLibraryidParam = new NpgsqlParameter("@p_libraryid", SqlNullIfEmpty(pLibraryid));
        var pOwneridParam = new NpgsqlParameter("@p_ownerid", SqlNullIfEmpty(pOwnerid));

        var sql = "SELECT * FROM public.web_bk_background_modify(@p_backgroundid, @p_background, @p_libraryid, @p_ownerid)";
        return this.Database.ExecuteSqlRaw(sql, pBackgroundidParam, pBackgroundParam, pLibraryidParam, pOwneridParam);

    }

    /// <summary>
    /// An opacity of 0 is a value, not empty, so it is sent as 0. Only a null opacity becomes NULL.
    /// </summary>
    public int WebBkBackgroundOpacityModify(int? pBackgroundid, double? pOpacity, Guid? pLibraryid, Guid? pOwnerid)
    {
        var pBackgroundidParam = new NpgsqlParameter("@p_backgroundid", SqlNullIfEmpty(pBackgroundid));
        var pOpacityParam = new NpgsqlParameter("@p_opacity", SqlNullIfEmpty(pOpacity));
        var pLibraryidParam = new NpgsqlParameter("@p_libraryid", SqlNullIfEmpty(pLibraryid));
        var pOwneridParam = new NpgsqlParameter("@p_ownerid", SqlNullIfEmpty(pOwnerid));

        var sql = "SELECT * FROM public.web_bk_background_opacity_modify(@p_backgroundid, @p_opacity, @p_libraryid, @p_ownerid)";
        return this.Database.ExecuteSqlRaw(sql, pBackgroundidParam, pOpacityParam, pLibraryidParam, pOwneridParam);

    }

    /// <summary>
    /// Strings follow the SqlNullIfEmpty rule: pName = "" and pName = null both reach the function
    /// as NULL, while " " is sent unchanged.
    /// </summary>
    public int WebBkBookCaseModify(int? pOpid, int? pBookcaseid, string pName, string pCoordinates, int? pSectionid, Guid? pLibraryid, Guid? pOwnerid)
    {
        var pOpidParam = new NpgsqlParameter("@p_opid", SqlNullIfEmpty(pOpid));
        var pBookcaseidParam = new NpgsqlParameter("@p_bookcaseid", SqlNullIfEmpty(pBookcaseid));
        var pNameParam = new NpgsqlParameter("@p_name", SqlNullIfEmpty(pName));
        var pCoordinatesParam = new NpgsqlParameter("@p_coordinates", SqlNullIfEmpty(pCoordinates));
        var pSectionidParam = new NpgsqlParameter("@p_sectionid", SqlNullIfEmpty(pSectionid));
        var pLibraryidParam = new NpgsqlParameter("@p_libraryid", SqlNullIfEmpty(pLibraryid));
        var pOwneridParam = new NpgsqlParameter("@p_ownerid", SqlNullIfEmpty(pOwnerid));

        var sql = "SELECT * FROM public.web_bk_book_case_modify(@p_opid, @p_bookcaseid, @p_name, @p_coordinates, @p_sectionid, @p_libraryid, @p_ownerid)";
        return this.Database.ExecuteSqlRaw(sql, pOpidParam, pBookcaseidParam, pNameParam, pCoordinatesParam, pSectionidParam, pLibraryidParam, pOwneridParam);

    }

    /// <summary>
    /// pOpid is the last argument here, whereas WebBkBookCaseModify takes it first. Only its
    /// position inside sql decides which function argument it fills, so keep that order when
    /// editing.
    /// </summary>
    public int WebBkBookCaseSectionModify(int? pSectionid, string pName, Guid? pLibraryid, Guid? pOwnerid, int? pOpid)
    {
        var pSectionidParam = new NpgsqlParameter("@p_sectionid", SqlNullIfEmpty(pSectionid));
        var pNameParam = new NpgsqlParameter("@p_name", SqlNullIfEmpty(pName));
        var pLibraryidParam = new NpgsqlParameter("@p_libraryid", SqlNullIfEmpty(pLibraryid));
        var pOwneridParam = new NpgsqlParameter("@p_ownerid", SqlNullIfEmpty(pOwnerid));
        var pOpidParam = new NpgsqlParameter("@p_opid", SqlNullIfEmpty(pOpid));

        var sql = "SELECT * FROM public.web_bk_book_case_section_modify(@p_sectionid, @p_name, @p_libraryid, @p_ownerid, @p_opid)";
        return this.Database.ExecuteSqlRaw(sql, pSectionidParam, pNameParam, pLibraryidParam, pOwneridParam, pOpidParam);

    }

    /// <summary>
    /// Works the same way as WebBkBackgroundGet: two optional ids go in, and a fully materialised
    /// list comes out.
    /// </summary>
    public List<WebBkBookCaseSectionsGet_Result> WebBkBookCaseSectionsGet(Guid? pLibraryid, Guid? pOwnerid)
    {
        var pLibraryidParam = new NpgsqlParameter("@p_libraryid", SqlNullIfEmpty(pLibraryid));
        var pOwneridParam = new NpgsqlParameter("@p_ownerid", SqlNullIfEmpty(pOwnerid));

        var sql = "SELECT * FROM public.web_bk_book_case_sections_get(@p_libraryid, @p_ownerid)";
        return this.Set<WebBkBookCaseSectionsGet_Result>().FromSqlRaw(sql, pLibraryidParam, pOwneridParam).ToList();

    }

    /// <summary>
    /// A null section id is sent as NULL. Any filtering by section happens inside the database
    /// function, not here.
    /// </summary>
    public List<WebBkBookCasesAndShelvesGet_Result> WebBkBookCasesAndShelvesGet(int? pSectionid, Guid? pLibraryid, Guid? pOwnerid)
    {
        var pSectionidParam = new NpgsqlParameter("@p_sectionid", SqlNullIfEmpty(pSectionid));
        var pLibraryidParam = new NpgsqlParameter("@p_libraryid", SqlNullIfEmpty(pLibraryid));
        var pOwneridParam = new NpgsqlParameter("@p_ownerid", SqlNullIfEmpty(pOwnerid));

        var sql = "SELECT * FROM public.web_bk_book_cases_and_shelves_get(@p_sectionid, @p_libraryid, @p_ownerid)";
        return this.Set<WebBkBookCasesAndShelvesGet_Result>().FromSqlRaw(sql, pSectionidParam, pLibraryidParam, pOwneridParam).ToList();

    }

    /// <summary>
    /// The cell is addressed by a Guid while the shelf uses an int id. A missing value of either
    /// kind is sent as NULL.
    /// </summary>
    public int WebBkBookCellModify(int? pOpid, int? pBookshelfid, Guid? pCellid, Guid? pOwnerid)
    {
        var pOpidParam = new NpgsqlParameter("@p_opid", SqlNullIfEmpty(pOpid));
        var pBookshelfidParam = new NpgsqlParameter("@p_bookshelfid", SqlNullIfEmpty(pBookshelfid));
        var pCellidParam = new NpgsqlParameter("@p_cellid", SqlNullIfEmpty(pCellid));
        var pOwneridParam = new NpgsqlParameter("@p_ownerid", SqlNullIfEmpty(pOwnerid));

        var sql = "SELECT * FROM public.web_bk_book_cell_modify(@p_opid, @p_bookshelfid, @p_cellid, @p_ownerid)";
        return this.Database.ExecuteSqlRaw(sql, pOpidParam, pBookshelfidParam, pCellidParam, pOwneridParam);

    }

    /// <summary>
    /// Both arguments may be null. The list returned holds exactly the rows the function produced,
    /// in the order it produced them.
    /// </summary>
    public List<WebBkBookCellsOnShelfGet_Result> WebBkBookCellsOnShelfGet(int? pBookshelfid, Guid? pOwnerid)
    {
        var pBookshelfidParam = new NpgsqlParameter("@p_bookshelfid", SqlNullIfEmpty(pBookshelfid));
        var pOwneridParam = new NpgsqlParameter("@p_ownerid", SqlNullIfEmpty(pOwnerid));

        var sql = "SELECT * FROM public.web_bk_book_cells_on_shelf_get(@p_bookshelfid, @p_ownerid)";
        return this.Set<WebBkBookCellsOnShelfGet_Result>().FromSqlRaw(sql, pBookshelfidParam, pOwneridParam).ToList();

    }

    /// <summary>
    /// pBookcode is a string, so an empty code is sent as NULL rather than as empty text.
    /// </summary>
    public List<WebBkBookInfoByEpcGet_Result> WebBkBookInfoByEpcGet(string pBookcode, Guid? pLibraryid, Guid? pOwnerid)
    {
        var pBookcodeParam = new NpgsqlParameter("@p_bookcode", SqlNullIfEmpty(pBookcode));
        var pLibraryidParam = new NpgsqlParameter("@p_libraryid", SqlNullIfEmpty(pLibraryid));
        var pOwneridParam = new NpgsqlParameter("@p_ownerid", SqlNullIfEmpty(pOwnerid));

        var sql = "SELECT * FROM public.web_bk_book_info_by_epc_get(@p_bookcode, @p_libraryid, @p_ownerid)";
        return this.Set<WebBkBookInfoByEpcGet_Result>().FromSqlRaw(sql, pBookcodeParam, pLibraryidParam, pOwneridParam).ToList();

    }

    /// <summary>
    /// Takes no arguments, so FromSqlRaw gets no parameters. The empty parentheses in sql are still
    /// required to call the function.
    /// </summary>
    public List<WebBkBookInventoryStatesGet_Result> WebBkBookInventoryStatesGet()
    {
        var sql = "SELECT * FROM public.web_bk_book_inventory_states_get()";
        return this.Set<WebBkBookInventoryStatesGet_Result>().FromSqlRaw(sql).ToList();

    }

    /// <summary>
    /// The result is the provider's count for the SELECT, not a report of whether a book was
    /// removed. An error raised inside the function surfaces as an exception from ExecuteSqlRaw.
    /// </summary>
    public int WebBkBookRemove(int? pBookid, Guid? pOwnerid)
    {
        var pBookidParam = new NpgsqlParameter("@p_bookid", SqlNullIfEmpty(pBookid));
        var pOwneridParam = new NpgsqlParameter("@p_ownerid", SqlNullIfEmpty(pOwnerid));

        var sql = "SELECT * FROM public.web_bk_book_remove(@p_bookid, @p_ownerid)";
        return this.Database.ExecuteSqlRaw(sql, pBookidParam, pOwneridParam);

    }

    /// <summary>
    /// Takes no owner id, only a search string and a library. An empty search string reaches the
    /// function as NULL.
    /// </summary>
    public List<WebBkBookSearch_Result> WebBkBookSearch(string pSearchstring, Guid? pLibraryid)
    {
        var pSearchstringParam = new NpgsqlParameter("@p_searchstring", SqlNullIfEmpty(pSearchstring));
        var pLibraryidParam = new NpgsqlParameter("@p_libraryid", SqlNullIfEmpty(pLibraryid));

        var sql = "SELECT * FROM public.web_bk_book_search(@p_searchstring, @p_libraryid)";
        return this.Set<WebBkBookSearch_Result>().FromSqlRaw(sql, pSearchstringParam, pLibraryidParam).ToList();

    }

    /// <summary>
    /// Synchronous form. It blocks the calling thread until the database call finishes.
    /// </summary>
    public int WebBkBookShelfModify(int? pOpid, int? pBookcaseid, int? pBookshelfid, string pName, Guid? pOwnerid)
    {
        var pOpidParam = new NpgsqlParameter("@p_opid", SqlNullIfEmpty(pOpid));
        var pBookcaseidParam = new NpgsqlParameter("@p_bookcaseid", SqlNullIfEmpty(pBookcaseid));
        var pBookshelfidParam = new NpgsqlParameter("@p_bookshelfid", SqlNullIfEmpty(pBookshelfid));
        var pNameParam = new NpgsqlParameter("@p_name", SqlNullIfEmpty(pName));
        var pOwneridParam = new NpgsqlParameter("@p_ownerid", SqlNullIfEmpty(pOwnerid));

        var sql = "SELECT * FROM public.web_bk_book_shelf_modify(@p_opid, @p_bookcaseid, @p_bookshelfid, @p_name, @p_ownerid)";
        return this.Database.ExecuteSqlRaw(sql, pOpidParam, pBookcaseidParam, pBookshelfidParam, pNameParam, pOwneridParam);

    }
    /// <summary>
    /// Builds the same parameters as WebBkBookShelfModify synchronously, then returns the
    /// ExecuteSqlRawAsync task unawaited. A DbContext allows one operation at a time, so the caller
    /// must await this task before issuing anything else on the same context.
    /// </summary>
    public Task<int> WebBkBookShelfModifyAsync(int? pOpid, int? pBookcaseid, int? pBookshelfid, string pName, Guid? pOwnerid)
    {
        var pOpidParam = new NpgsqlParameter("@p_opid", SqlNullIfEmpty(pOpid));
        var pBookcaseidParam = new NpgsqlParameter("@p_bookcaseid", SqlNullIfEmpty(pBookcaseid));
        var pBookshelfidParam = new NpgsqlParameter("@p_bookshelfid", SqlNullIfEmpty(pBookshelfid));
        var pNameParam = new NpgsqlParameter("@p_name", SqlNullIfEmpty(pName));
        var pOwneridParam = new NpgsqlParameter("@p_ownerid", SqlNullIfEmpty(pOwnerid));

        var sql = "SELECT * FROM public.web_bk_book_shelf_modify(@p_opid, @p_bookcaseid, @p_bookshelfid, @p_name, @p_ownerid)";
        return this.Database.ExecuteSqlRawAsync(sql, pOpidParam, pBookcaseidParam, pBookshelfidParam, pNameParam, pOwneridParam);

    }

    /// <summary>
    /// The book id is an int and the cell id a Guid. A null in either goes to the function as NULL,
    /// and any check that both are present is left to the database.
    /// </summary>
    public int WebBkBookToCellBind(int? pBookid, Guid? pBookcellid, Guid? pOwnerid)
    {
        var pBookidParam = new NpgsqlParameter("@p_bookid", SqlNullIfEmpty(pBookid));
        var pBookcellidParam = new NpgsqlParameter("@p_bookcellid", SqlNullIfEmpty(pBookcellid));
        var pOwneridParam = new NpgsqlParameter("@p_ownerid", SqlNullIfEmpty(pOwnerid));

        var sql = "SELECT * FROM public.web_bk_book_to_cell_bind(@p_bookid, @p_bookcellid, @p_ownerid)";
        return this.Database.ExecuteSqlRaw(sql, pBookidParam, pBookcellidParam, pOwneridParam);

    }

    /// <summary>
    /// Async twin of WebBkBookToCellBind. The sql text is repeated here rather than shared, so the
    /// two stay in step only if both are edited.
    /// </summary>
    public Task<int> WebBkBookToCellBindAsync(int? pBookid, Guid? pBookcellid, Guid? pOwnerid)
    {
        var pBookidParam = new NpgsqlParameter("@p_bookid", SqlNullIfEmpty(pBookid));
        var pBookcellidParam = new NpgsqlParameter("@p_bookcellid", SqlNullIfEmpty(pBookcellid));
        var pOwneridParam = new NpgsqlParameter("@p_ownerid", SqlNullIfEmpty(pOwnerid));

        var sql = "SELECT * FROM public.web_bk_book_to_cell_bind(@p_bookid, @p_bookcellid, @p_ownerid)";
        return this.Database.ExecuteSqlRawAsync(sql, pBookidParam, pBookcellidParam, pOwneridParam);

    }

    /// <summary>
    /// Unlike the other writers, this one reads its function's rows through the keyless
    /// WebBkBookToLibBooksAdd_Result set, so whatever the function returns comes back to the caller
    /// as a list.
    /// </summary>
    public List<WebBkBookToLibBooksAdd_Result> WebBkBookToLibBooksAdd(string pBookcode, string pBookname, string pAuthorsname, int? pIsbook, string pBookplace, Guid? pLibraryid, int? pStateid)
    {
        var pBookcodeParam = new NpgsqlParameter("@p_bookcode", SqlNullIfEmpty(pBookcode));
        var pBooknameParam = new NpgsqlParameter("@p_bookname", SqlNullIfEmpty(pBookname));
        var pAuthorsnameParam = new NpgsqlParameter("@p_authorsname", SqlNullIfEmpty(pAuthorsname));
        // pIsbook is an int?, not a bool, so 0 is sent as 0. Only null becomes NULL.
        var pIsbookParam = new NpgsqlParameter("@p_isbook", SqlNullIfEmpty(pIsbook));
        var pBookplaceParam = new NpgsqlParameter("@p_bookplace", SqlNullIfEmpty(pBookplace));
        var pLibraryidParam = new NpgsqlParameter("@p_libraryid", SqlNullIfEmpty(pLibraryid));
        var pStateidParam = new NpgsqlParameter("@p_stateid", SqlNullIfEmpty(pStateid));

        var sql = "SELECT * FROM public.web_bk_book_to_lib_books_add(@p_bookcode, @p_bookname, @p_authorsname, @p_isbook, @p_bookplace, @p_libraryid, @p_stateid)";
        return this.Set<WebBkBookToLibBooksAdd_Result>().FromSqlRaw(sql, pBookcodeParam, pBooknameParam, pAuthorsnameParam, pIsbookParam, pBookplaceParam, pLibraryidParam, pStateidParam).ToList();

    }

    /// <summary>
    /// Parameters are built before the task starts. ToListAsync completes with the full list, or
    /// faults with the database error.
    /// </summary>
    public Task<List<WebBkBookToLibBooksAdd_Result>> WebBkBookToLibBooksAddAsync(string pBookcode, string pBookname, string pAuthorsname, int? pIsbook, string pBookplace, Guid? pLibraryid, int? pStateid)
    {
        var pBookcodeParam = new NpgsqlParameter("@p_bookcode", SqlNullIfEmpty(pBookcode));
        var pBooknameParam = new NpgsqlParameter("@p_bookname", SqlNullIfEmpty(pBookname));
        var pAuthorsnameParam = new NpgsqlParameter("@p_authorsname", SqlNullIfEmpty(pAuthorsname));
        var pIsbookParam = new NpgsqlParameter("@p_isbook", SqlNullIfEmpty(pIsbook));
        var pBookplaceParam = new NpgsqlParameter("@p_bookplace", SqlNullIfEmpty(pBookplace));
        var pLibraryidParam = new NpgsqlParameter("@p_libraryid", SqlNullIfEmpty(pLibraryid));
        var pStateidParam = new NpgsqlParameter("@p_stateid", SqlNullIfEmpty(pStateid));

        var sql = "SELECT * FROM public.web_bk_book_to_lib_books_add(@p_bookcode, @p_bookname, @p_authorsname, @p_isbook, @p_bookplace, @p_libraryid, @p_stateid)";
        return this.Set<WebBkBookToLibBooksAdd_Result>().FromSqlRaw(sql, pBookcodeParam, pBooknameParam, pAuthorsnameParam, pIsbookParam, pBookplaceParam, pLibraryidParam, pStateidParam).ToListAsync();

    }

    /// <summary>
    /// Each of the three Guid? filters may be null. A null filter is passed as NULL and interpreted
    /// by the function.
    /// </summary>
    public List<WebBkBooksOnCellGet_Result> WebBkBooksOnCellGet(Guid? pCellid, Guid? pLibraryid, Guid? pOwnerid)
    {
        var pCellidParam = new NpgsqlParameter("@p_cellid", SqlNullIfEmpty(pCellid));
        var pLibraryidParam = new NpgsqlParameter("@p_libraryid", SqlNullIfEmpty(pLibraryid));
        var pOwneridParam = new NpgsqlParameter("@p_ownerid", SqlNullIfEmpty(pOwnerid));

        var sql = "SELECT * FROM public.web_bk_books_on_cell_get(@p_cellid, @p_libraryid, @p_ownerid)";
        return this.Set<WebBkBooksOnCellGet_Result>().FromSqlRaw(sql, pCellidParam, pLibraryidParam, pOwneridParam).ToList();

    }

    /// <summary>
    /// Same text and parameters as WebBkBooksOnCellGet, but it returns the ToListAsync task without
    /// awaiting it.
    /// </summary>
    public Task<List<WebBkBooksOnCellGet_Result>> WebBkBooksOnCellGetAsync(Guid? pCellid, Guid? pLibraryid, Guid? pOwnerid)
    {
        var pCellidParam = new NpgsqlParameter("@p_cellid", SqlNullIfEmpty(pCellid));
        var pLibraryidParam = new NpgsqlParameter("@p_libraryid", SqlNullIfEmpty(pLibraryid));
        var pOwneridParam = new NpgsqlParameter("@p_ownerid", SqlNullIfEmpty(pOwnerid));

        var sql = "SELECT * FROM public.web_bk_books_on_cell_get(@p_cellid, @p_libraryid, @p_ownerid)";
        return this.Set<WebBkBooksOnCellGet_Result>().FromSqlRaw(sql, pCellidParam, pLibraryidParam, pOwneridParam).ToListAsync();

    }

    /// <summary>
    /// Reads through the keyless WebBkEnvironmentGet_Result type, so the rows are snapshots that EF
    /// Core does not track.
    /// </summary>
    public List<WebBkEnvironmentGet_Result> WebBkEnvironmentGet(Guid? pLibraryid, Guid? pOwnerid)
    {
        var pLibraryidParam = new NpgsqlParameter("@p_libraryid", SqlNullIfEmpty(pLibraryid));
        var pOwneridParam = new NpgsqlParameter("@p_ownerid", SqlNullIfEmpty(pOwnerid));

        var sql = "SELECT * FROM public.web_bk_environment_get(@p_libraryid, @p_ownerid)";
        return this.Set<WebBkEnvironmentGet_Result>().FromSqlRaw(sql, pLibraryidParam, pOwneridParam).ToList();

    }

    /// <summary>
    /// Async twin. Awaiting it is required before the context is used for another query.
    /// </summary>
    public Task<List<WebBkEnvironmentGet_Result>> WebBkEnvironmentGetAsync(Guid? pLibraryid, Guid? pOwnerid)
    {
        var pLibraryidParam = new NpgsqlParameter("@p_libraryid", SqlNullIfEmpty(pLibraryid));
        var pOwneridParam = new NpgsqlParameter("@p_ownerid", SqlNullIfEmpty(pOwnerid));

        var sql = "SELECT * FROM public.web_bk_environment_get(@p_libraryid, @p_ownerid)";
        return this.Set<WebBkEnvironmentGet_Result>().FromSqlRaw(sql, pLibraryidParam, pOwneridParam).ToListAsync();

    }

    /// <summary>
    /// pCoordinates is passed as text exactly as given, apart from "" becoming NULL. No parsing or
    /// validation happens here.
    /// </summary>
    public int WebBkEnvironmentModify(int? pOpid, int? pEnvironmentid, int? pColorid, string pCoordinates, Guid? pLibraryid, Guid? pOwnerid)
    {
        var pOpidParam = new NpgsqlParameter("@p_opid", SqlNullIfEmpty(pOpid));
        var pEnvironmentidParam = new NpgsqlParameter("@p_environmentid", SqlNullIfEmpty(pEnvironmentid));
        var pColoridParam = new NpgsqlParameter("@p_colorid", SqlNullIfEmpty(pColorid));
        var pCoordinatesParam = new NpgsqlParameter("@p_coordinates", SqlNullIfEmpty(pCoordinates));
        var pLibraryidParam = new NpgsqlParameter("@p_libraryid", SqlNullIfEmpty(pLibraryid));
        var pOwneridParam = new NpgsqlParameter("@p_ownerid", SqlNullIfEmpty(pOwnerid));

        var sql = "SELECT * FROM public.web_bk_environment_modify(@p_opid, @p_environmentid, @p_colorid, @p_coordinates, @p_libraryid, @p_ownerid)";
        return this.Database.ExecuteSqlRaw(sql, pOpidParam, pEnvironmentidParam, pColoridParam, pCoordinatesParam, pLibraryidParam, pOwneridParam);

    }

    /// <summary>
    /// Returns the ExecuteSqlRawAsync task. Its int has the same meaning as in the synchronous
    /// method.
    /// </summary>
    public Task<int> WebBkEnvironmentModifyAsync(int? pOpid, int? pEnvironmentid, int? pColorid, string pCoordinates, Guid? pLibraryid, Guid? pOwnerid)
    {
        var pOpidParam = new NpgsqlParameter("@p_opid", SqlNullIfEmpty(pOpid));
        var pEnvironmentidParam = new NpgsqlParameter("@p_environmentid", SqlNullIfEmpty(pEnvironmentid));
        var pColoridParam = new NpgsqlParameter("@p_colorid", SqlNullIfEmpty(pColorid));
        var pCoordinatesParam = new NpgsqlParameter("@p_coordinates", SqlNullIfEmpty(pCoordinates));
        var pLibraryidParam = new NpgsqlParameter("@p_libraryid", SqlNullIfEmpty(pLibraryid));
        var pOwneridParam = new NpgsqlParameter("@p_ownerid", SqlNullIfEmpty(pOwnerid));

        var sql = "SELECT * FROM public.web_bk_environment_modify(@p_opid, @p_environmentid, @p_colorid, @p_coordinates, @p_libraryid, @p_ownerid)";
        return this.Database.ExecuteSqlRawAsync(sql, pOpidParam, pEnvironmentidParam, pColoridParam, pCoordinatesParam, pLibraryidParam, pOwneridParam);

    }

    /// <summary>
    /// All five arguments are optional on the C# side. A missing one is sent as NULL, and no check
    /// for required values is made before the call.
    /// </summary>
    public int WebBkHistoryAdd(int? pBookid, Guid? pBookcellid, int? pInvstateid, int? pExecutorid, Guid? pOwnerid)
    {
        var pBookidParam = new NpgsqlParameter("@p_bookid", SqlNullIfEmpty(pBookid));
        var pBookcellidParam = new NpgsqlParameter("@p_bookcellid", SqlNullIfEmpty(pBookcellid));
        var pInvstateidParam = new NpgsqlParameter("@p_invstateid", SqlNullIfEmpty(pInvstateid));
        var pExecutoridParam = new NpgsqlParameter("@p_executorid", SqlNullIfEmpty(pExecutorid));
        var pOwneridParam = new NpgsqlParameter("@p_ownerid", SqlNullIfEmpty(pOwnerid));

        var sql = "SELECT * FROM public.web_bk_history_add(@p_bookid, @p_bookcellid, @p_invstateid, @p_executorid, @p_ownerid)";
        return this.Database.ExecuteSqlRaw(sql, pBookidParam, pBookcellidParam, pInvstateidParam, pExecutoridParam, pOwneridParam);

    }

    /// <summary>
    /// Async twin of WebBkHistoryAdd with the same five parameters in the same order.
    /// </summary>
    public Task<int> WebBkHistoryAddAsync(int? pBookid, Guid? pBookcellid, int? pInvstateid, int? pExecutorid, Guid? pOwnerid)
    {
        var pBookidParam = new NpgsqlParameter("@p_bookid", SqlNullIfEmpty(pBookid));
        var pBookcellidParam = new NpgsqlParameter("@p_bookcellid", SqlNullIfEmpty(pBookcellid));
        var pInvstateidParam = new NpgsqlParameter("@p_invstateid", SqlNullIfEmpty(pInvstateid));
        var pExecutoridParam = new NpgsqlParameter("@p_executorid", SqlNullIfEmpty(pExecutorid));
        var pOwneridParam = new NpgsqlParameter("@p_ownerid", SqlNullIfEmpty(pOwnerid));

        var sql = "SELECT * FROM public.web_bk_history_add(@p_bookid, @p_bookcellid, @p_invstateid, @p_executorid, @p_ownerid)";
        return this.Database.ExecuteSqlRawAsync(sql, pBookidParam, pBookcellidParam, pInvstateidParam, pExecutoridParam, pOwneridParam);

    }

    /// <summary>
    /// Sorting and paging values are passed through unchanged. For example, pRowsonpage = 20 and
    /// pRowsoffset = 40 reach the function as 20 and 40, and no limit is applied in C#, so the list
    /// holds whatever rows the function returns.
    /// </summary>
    public List<WebBkHistoryGet_Result> WebBkHistoryGet(DateTime? pDatefrom, DateTime? pDateto, Guid? pLibraryid, Guid? pOwnerid, string pSearchstring, int? pSortid, int? pSortdirection, int? pRowsonpage, int? pRowsoffset, bool? pInvstate1, bool? pInvstate2, bool? pInvstate3, bool? pInvstate4)
    {
        // A null date bound is sent as NULL rather than being replaced by a minimum or maximum
        // date.
        var pDatefromParam = new NpgsqlParameter("@p_datefrom", SqlNullIfEmpty(pDatefrom));
        var pDatetoParam = new NpgsqlParameter("@p_dateto", SqlNullIfEmpty(pDateto));
        var pLibraryidParam = new NpgsqlParameter("@p_libraryid", SqlNullIfEmpty(pLibraryid));
        var pOwneridParam = new NpgsqlParameter("@p_ownerid", SqlNullIfEmpty(pOwnerid));
        var pSearchstringParam = new NpgsqlParameter("@p_searchstring", SqlNullIfEmpty(pSearchstring));
        var pSortidParam = new NpgsqlParameter("@p_sortid", SqlNullIfEmpty(pSortid));
        var pSortdirectionParam = new NpgsqlParameter("@p_sortdirection", SqlNullIfEmpty(pSortdirection));
        var pRowsonpageParam = new NpgsqlParameter("@p_rowsonpage", SqlNullIfEmpty(pRowsonpage));
        var pRowsoffsetParam = new NpgsqlParameter("@p_rowsoffset", SqlNullIfEmpty(pRowsoffset));
        // The four flags are bool?, so false is sent as false. SqlNullIfEmpty only replaces null
        // and empty strings, so only a null flag becomes NULL.
        var pInvstate1Param = new NpgsqlParameter("@p_invstate1", SqlNullIfEmpty(pInvstate1));
        var pInvstate2Param = new NpgsqlParameter("@p_invstate2", SqlNullIfEmpty(pInvstate2));
        var pInvstate3Param = new NpgsqlParameter("@p_invstate3", SqlNullIfEmpty(pInvstate3));
        var pInvstate4Param = new NpgsqlParameter("@p_invstate4", SqlNullIfEmpty(pInvstate4));

        var sql = "SELECT * FROM public.web_bk_history_get(@p_datefrom, @p_dateto, @p_libraryid, @p_ownerid, @p_searchstring, @p_sortid, @p_sortdirection, @p_rowsonpage, @p_rowsoffset, @p_invstate1, @p_invstate2, @p_invstate3, @p_invstate4)";
        return this.Set<WebBkHistoryGet_Result>().FromSqlRaw(sql, pDatefromParam, pDatetoParam, pLibraryidParam, pOwneridParam, pSearchstringParam, pSortidParam, pSortdirectionParam, pRowsonpageParam, pRowsoffsetParam, pInvstate1Param, pInvstate2Param, pInvstate3Param, pInvstate4Param).ToList();

    }

    /// <summary>
    /// Takes the same thirteen parameters in the same order as WebBkHistoryGet. The two sql strings
    /// are separate copies and must be edited together.
    /// </summary>
    public Task<List<WebBkHistoryGet_Result>> WebBkHistoryGetAsync(DateTime? pDatefrom, DateTime? pDateto, Guid? pLibraryid, Guid? pOwnerid, string pSearchstring, int? pSortid, int? pSortdirection, int? pRowsonpage, int? pRowsoffset, bool? pInvstate1, bool? pInvstate2, bool? pInvstate3, bool? pInvstate4)
    {
        var pDatefromParam = new NpgsqlParameter("@p_datefrom", SqlNullIfEmpty(pDatefrom));
        var pDatetoParam = new NpgsqlParameter("@p_dateto", SqlNullIfEmpty(pDateto));
        var pLibraryidParam = new NpgsqlParameter("@p_libraryid", SqlNullIfEmpty(pLibraryid));
        var pOwneridParam = new NpgsqlParameter("@p_ownerid", SqlNullIfEmpty(pOwnerid));
        var pSearchstringParam = new NpgsqlParameter("@p_searchstring", SqlNullIfEmpty(pSearchstring));
        var pSortidParam = new NpgsqlParameter("@p_sortid", SqlNullIfEmpty(pSortid));
        var pSortdirectionParam = new NpgsqlParameter("@p_sortdirection", SqlNullIfEmpty(pSortdirection));
        var pRowsonpageParam = new NpgsqlParameter("@p_rowsonpage", SqlNullIfEmpty(pRowsonpage));
        var pRowsoffsetParam = new NpgsqlParameter("@p_rowsoffset", SqlNullIfEmpty(pRowsoffset));
        var pInvstate1Param = new NpgsqlParameter("@p_invstate1", SqlNullIfEmpty(pInvstate1));
        var pInvstate2Param = new NpgsqlParameter("@p_invstate2", SqlNullIfEmpty(pInvstate2));
        var pInvstate3Param = new NpgsqlParameter("@p_invstate3", SqlNullIfEmpty(pInvstate3));
        var pInvstate4Param = new NpgsqlParameter("@p_invstate4", SqlNullIfEmpty(pInvstate4));

        var sql = "SELECT * FROM public.web_bk_history_get(@p_datefrom, @p_dateto, @p_libraryid, @p_ownerid, @p_searchstring, @p_sortid, @p_sortdirection, @p_rowsonpage, @p_rowsoffset, @p_invstate1, @p_invstate2, @p_invstate3, @p_invstate4)";
        return this.Set<WebBkHistoryGet_Result>().FromSqlRaw(sql, pDatefromParam, pDatetoParam, pLibraryidParam, pOwneridParam, pSearchstringParam, pSortidParam, pSortdirectionParam, pRowsonpageParam, pRowsoffsetParam, pInvstate1Param, pInvstate2Param, pInvstate3Param, pInvstate4Param).ToListAsync();

    }

    /// <summary>
    /// Sets coordinates for a station addressed by Guid. An empty coordinates string reaches the
    /// function as NULL rather than as "".
    /// </summary>
    public int WebBkStationCoordinatesSet(Guid? pStationid, string pCoordinates, Guid? pOwnerid)
    {
        var pStationidParam = new NpgsqlParameter("@p_stationid", SqlNullIfEmpty(pStationid));
        var pCoordinatesParam = new NpgsqlParameter("@p_coordinates", SqlNullIfEmpty(pCoordinates));
        var pOwneridParam = new NpgsqlParameter("@p_ownerid", SqlNullIfEmpty(pOwnerid));

        var sql = "SELECT * FROM public.web_bk_station_coordinates_set(@p_stationid, @p_coordinates, @p_ownerid)";
        return this.Database.ExecuteSqlRaw(sql, pStationidParam, pCoordinatesParam, pOwneridParam);

    }

    /// <summary>
    /// Async twin. The returned task must complete before the context runs its next operation.
    /// </summary>
    public Task<int> WebBkStationCoordinatesSetAsync(Guid? pStationid, string pCoordinates, Guid? pOwnerid)
    {
        var pStationidParam = new NpgsqlParameter("@p_stationid", SqlNullIfEmpty(pStationid));
        var pCoordinatesParam = new NpgsqlParameter("@p_coordinates", SqlNullIfEmpty(pCoordinates));
        var pOwneridParam = new NpgsqlParameter("@p_ownerid", SqlNullIfEmpty(pOwnerid));

        var sql = "SELECT * FROM public.web_bk_station_coordinates_set(@p_stationid, @p_coordinates, @p_ownerid)";
        return this.Database.ExecuteSqlRawAsync(sql, pStationidParam, pCoordinatesParam, pOwneridParam);

    }

    /// <summary>
    /// pIsspecial is bool?, so false reaches the function as false. pCover follows the array rule,
    /// so null becomes NULL but an empty array is sent as zero bytes.
    /// </summary>
    public int WebBookModify(int? pBookid, string pBookcode, string pBookname, string pAuthorsname, string pDescription, bool? pIsspecial, byte[] pCover, Guid? pLibraryid)
    {
        var pBookidParam = new NpgsqlParameter("@p_bookid", SqlNullIfEmpty(pBookid));
        var pBookcodeParam = new NpgsqlParameter("@p_bookcode", SqlNullIfEmpty(pBookcode));
        var pBooknameParam = new NpgsqlParameter("@p_bookname", SqlNullIfEmpty(pBookname));
        var pAuthorsnameParam = new NpgsqlParameter("@p_authorsname", SqlNullIfEmpty(pAuthorsname));
        var pDescriptionParam = new NpgsqlParameter("@p_description", SqlNullIfEmpty(pDescription));
        var pIsspecialParam = new NpgsqlParameter("@p_isspecial", SqlNullIfEmpty(pIsspecial));
        var pCoverParam = new NpgsqlParameter("@p_cover", SqlNullIfEmpty(pCover));
        var pLibraryidParam = new NpgsqlParameter("@p_libraryid", SqlNullIfEmpty(pLibraryid));

        var sql = "SELECT * FROM public.web_book_modify(@p_bookid, @p_bookcode, @p_bookname, @p_authorsname, @p_description, @p_isspecial, @p_cover, @p_libraryid)";
        return this.Database.ExecuteSqlRaw(sql, pBookidParam, pBookcodeParam, pBooknameParam, pAuthorsnameParam, pDescriptionParam, pIsspecialParam, pCoverParam, pLibraryidParam);

    }

    /// <summary>
    /// Async twin of WebBookModify. It builds the same eight parameters and returns the unawaited
    /// ExecuteSqlRawAsync task.
    /// </summary>
    public Task<int> WebBookModifyAsync(int? pBookid, string pBookcode, string pBookname, string pAuthorsname, string pDescription, bool? pIsspecial, byte[] pCover, Guid? pLibraryid)
    {
        var pBookidParam = new NpgsqlParameter("@p_bookid", SqlNullIfEmpty(pBookid));
        var pBookcodeParam = new NpgsqlParameter("@p_bookcode", SqlNullIfEmpty(pBookcode));
        var pBooknameParam = new NpgsqlParameter("@p_bookname", SqlNullIfEmpty(pBookname));
        var pAuthorsnameParam = new NpgsqlParameter("@p_authorsname", SqlNullIfEmpty(pAuthorsname));
        var pDescriptionParam = new NpgsqlParameter("@p_description", SqlNullIfEmpty(pDescription));
        var pIsspecialParam = new NpgsqlParameter("@p_isspecial", SqlNullIfEmpty(pIsspecial));
        var pCoverParam = new NpgsqlParameter("@p_cover", SqlNullIfEmpty(pCover));
        var pLibraryidParam = new NpgsqlParameter("@p_libraryid", SqlNullIfEmpty(pLibraryid));

        var sql = "SELECT * FROM public.web_book_modify(@p_bookid, @p_bookcode, @p_bookname, @p_authorsname, @p_description, @p_isspecial, @p_cover, @p_libraryid)";
        return this.Database.ExecuteSqlRawAsync(sql, pBookidParam, pBookcodeParam, pBooknameParam, pAuthorsnameParam, pDescriptionParam, pIsspecialParam, pCoverParam, pLibraryidParam);

    }

    /// <summary>
    /// Calls web_book_search, a different function from the web_bk_book_search used by
    /// WebBkBookSearch, and maps onto its own result type.
    /// </summary>
    public List<WebBookSearch_Result> WebBookSearch(string pSearchstring, Guid? pLibraryid)
    {
        var pSearchstringParam = new NpgsqlParameter("@p_searchstring", SqlNullIfEmpty(pSearchstring));
        var pLibraryidParam = new NpgsqlParameter("@p_libraryid", SqlNullIfEmpty(pLibraryid));

        var sql = "SELECT * FROM public.web_book_search(@p_searchstring, @p_libraryid)";
        return this.Set<WebBookSearch_Result>().FromSqlRaw(sql, pSearchstringParam, pLibraryidParam).ToList();

    }

    /// <summary>
    /// Async twin of WebBookSearch. The list is available only once the returned task completes.
    /// </summary>
    public Task<List<WebBookSearch_Result>> WebBookSearchAsync(string pSearchstring, Guid? pLibraryid)
    {
        var pSearchstringParam = new NpgsqlParameter("@p_searchstring", SqlNullIfEmpty(pSearchstring));
        var pLibraryidParam = new NpgsqlParameter("@p_libraryid", SqlNullIfEmpty(pLibraryid));

        var sql = "SELECT * FROM public.web_book_search(@p_searchstring, @p_libraryid)";
        return this.Set<WebBookSearch_Result>().FromSqlRaw(sql, pSearchstringParam, pLibraryidParam).ToListAsync();

    }
}
