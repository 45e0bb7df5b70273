/*
 * Exposes an HTTP API under api/BookKeeping that forwards each request to one AppDbContext
 * database routine and returns the routine's rows as a list, or true for writes. Most routines
 * also receive the OwnerID taken from UserContext, so reads and writes are scoped to the caller's
 * owner. The exceptions are InventoryStates_Get, BookSearch_Get and BookToLibBooks_Post, which
 * pass no owner. Sections, cases, shelves, cells and environments share one Modify routine per
 * entity, and the HTTP verb only selects an operation code: 1 for POST, 2 for PUT and 0 for
 * DELETE. Cells have no PUT and use only 1 and 0.
 */
using Microsoft.AspNetCore.Mvc;
using Service.Core.Permission;
using Service.Core.Storage;
using Service.Controllers.Web.BookKeeping.Models;
using Service.Models.AppDbContext;
using Swashbuckle.AspNetCore.Annotations;

namespace Service.Controllers.Web.BookKeeping
{
    /// <summary>
    /// Applied at class level, so the permission check covers every action below. The route prefix
    /// joins each action's Route, giving for example GET api/BookKeeping/CaseSections.
    /// </summary>
    [Service.Core.Permission.Permission(Role.Any)]
    [Route("api/BookKeeping")]
    public class BookKeepingController : ApiController
    {
        /// <summary>
        /// The UserService is handed to the ApiController base, which supplies the UserContext and
        /// AppDbContext used by every action.
        /// </summary>
        public BookKeepingController(UserService userService) : base(userService)
        {}

        /// <summary>
        /// Получить секции
        /// </summary>
        [HttpGet]
        [Route("CaseSections")]
        [SwaggerOperation(Summary = "Получить секции")]
        public List<WebBkBookCaseSectionsGet_Result> CaseSections_Get(Guid? libraryID)
        {
            // ToList runs the query and materializes its rows here, so the response serializes a
            // finished list. A null libraryID is passed through as is, and the routine decides how
            // to treat it.
            return AppDbContext.WebBkBookCaseSectionsGet(libraryID, UserContext.OwnerID).ToList();
        }

        /// <summary>
        /// Добавить секцию
        /// </summary>
        [HttpPost]
        [Route("CaseSections")]
        [SwaggerOperation(Summary = "Добавить секцию")]
        public bool Section_Post([FromBody] SectionDTO s)
        {
            // Operation code 1 is the last argument for sections, whereas cases, shelves, cells
            // and environments take it first. Keep this order when editing these calls, because
            // the values are matched by position.
            AppDbContext.WebBkBookCaseSectionModify(s.SectionID, s.SectionName, s.LibraryID, UserContext.OwnerID, 1);
            // The routine's result is not inspected. The action reports true whenever the call
            // returns without throwing, and any database exception propagates to the caller
            // instead.
            return true;
        }

        /// <summary>
        /// Редактировать секцию
        /// </summary>
        [HttpPut]
        [Route("CaseSections")]
        [SwaggerOperation(Summary = "Редактировать секцию")]
        public bool Section_Put([FromBody] SectionDTO s)
        {
            // Uses the same routine and the same body shape as Section_Post. Only code 2 differs,
            // so the SectionID in the body picks the section to update.
            AppDbContext.WebBkBookCaseSectionModify(s.SectionID, s.SectionName, s.LibraryID, UserContext.OwnerID, 2);
            return true;
        }

        /// <summary>
        /// Удалить секцию
        /// </summary>
        [HttpDelete]
        [Route("CaseSections")]
        [SwaggerOperation(Summary = "Удалить секцию")]
        public bool Section_Delete([FromBody] SectionDTO s)
        {
            // DELETE reads a JSON body via FromBody, so clients must send the whole SectionDTO in
            // the request body rather than in the query string. Code 0 selects removal.
            AppDbContext.WebBkBookCaseSectionModify(s.SectionID, s.SectionName, s.LibraryID, UserContext.OwnerID, 0);
            return true;
        }

        /// <summary>
        /// Получить список стеллажей и полок
        /// </summary>
        [HttpGet]
        [Route("CasesAndShelves")]
        [SwaggerOperation(Summary = "Получить список стеллажей и полок")]
        public List<WebBkBookCasesAndShelvesGet_Result> CasesAndShelves_Get(int? sectionID, Guid? libraryID)
        {
            // Both filters are nullable query parameters and are forwarded unchanged alongside the
            // owner.
            return AppDbContext.WebBkBookCasesAndShelvesGet(sectionID, libraryID, UserContext.OwnerID).ToList();
        }

        /// <summary>
        /// Добавить стеллаж
        /// </summary>
        [HttpPost]
        [Route("Case")]
        [SwaggerOperation(Summary = "Добавить стеллаж")]
        public bool Case_Post([FromBody] CaseDTO c)
        {
            // Code 1 comes first here, followed by the case fields. Coordinates are forwarded as
            // received, with no parsing in this layer.
            AppDbContext.WebBkBookCaseModify(1, c.CaseID, c.CaseName, c.Coordinates, c.SectionID, c.LibraryID, UserContext.OwnerID);
            return true;
        }

        /// <summary>
        /// Редактировать стеллаж
        /// </summary>
        [HttpPut]
        [Route("Case")]
        [SwaggerOperation(Summary = "Редактировать стеллаж")]
        public bool Case_Put([FromBody] CaseDTO c)
        {
            // Identical to Case_Post apart from code 2, so CaseID picks the case that is updated.
            AppDbContext.WebBkBookCaseModify(2, c.CaseID, c.CaseName, c.Coordinates, c.SectionID, c.LibraryID, UserContext.OwnerID);
            return true;
        }

        /// <summary>
        /// Удалить стеллаж
        /// </summary>
        [HttpDelete]
        [Route("Case")]
        [SwaggerOperation(Summary = "Удалить стеллаж")]
        public bool Case_Delete([FromBody] CaseDTO c)
        {
            // The full CaseDTO is forwarded even for deletion, with code 0.
            AppDbContext.WebBkBookCaseModify(0, c.CaseID, c.CaseName, c.Coordinates, c.SectionID, c.LibraryID, UserContext.OwnerID);
            return true;
        }

        /// <summary>
        /// Добавить полку
        /// </summary>
        [HttpPost]
        [Route("Shelf")]
        [SwaggerOperation(Summary = "Добавить полку")]
        public bool Shelf_Post([FromBody] ShelfDTO s)
        {
            // A shelf is addressed by both CaseID and ShelfID. Code 1 adds it.
            AppDbContext.WebBkBookShelfModify(1, s.CaseID, s.ShelfID, s.ShelfName, UserContext.OwnerID);
            return true;
        }

        /// <summary>
        /// Редактировать полку
        /// </summary>
        [HttpPut]
        [Route("Shelf")]
        [SwaggerOperation(Summary = "Редактировать полку")]
        public bool Shelf_Put([FromBody] ShelfDTO s)
        {
            // Code 2 edits the shelf with the given ShelfID.
            AppDbContext.WebBkBookShelfModify(2, s.CaseID, s.ShelfID, s.ShelfName, UserContext.OwnerID);
            return true;
        }

        /// <summary>
        /// Удалить полку
        /// </summary>
        [HttpDelete]
        [Route("Shelf")]
        [SwaggerOperation(Summary = "Удалить полку")]
        public bool Shelf_Delete([FromBody] ShelfDTO s)
        {
            // Code 0 removes the shelf.
            AppDbContext.WebBkBookShelfModify(0, s.CaseID, s.ShelfID, s.ShelfName, UserContext.OwnerID);
            return true;
        }

        /// <summary>
        /// Добавить ячейку
        /// </summary>
        [HttpPost]
        [Route("Cells")]
        [SwaggerOperation(Summary = "Добавить ячейку")]
        public bool Cell_Post(int? shelfID, Guid? cellID)
        {
            // Unlike the other write actions, cells take shelfID and cellID from the query string
            // rather than a body. Code 1 adds the cell.
            AppDbContext.WebBkBookCellModify(1, shelfID, cellID, UserContext.OwnerID);
            return true;
        }

        /// <summary>
        /// Удалить ячейку
        /// </summary>
        [HttpDelete]
        [Route("Cells")]
        [SwaggerOperation(Summary = "Удалить ячейку")]
        public bool Cell_Delete(int? shelfID, Guid? cellID)
        {
            // Code 0 removes the cell. Both IDs are nullable and forwarded without checks.
            AppDbContext.WebBkBookCellModify(0, shelfID, cellID, UserContext.OwnerID);
            return true;
        }

        /// <summary>
        /// Получить ячейки на полке
        /// </summary>
        [HttpGet]
        [Route("Cells")]
        [SwaggerOperation(Summary = "Получить ячейки на полке")]
        public List<WebBkBookCellsOnShelfGet_Result> Cells_Get(int? shelfID)
        {
            // Returns the cells of one shelf for the current owner.
            return AppDbContext.WebBkBookCellsOnShelfGet(shelfID, UserContext.OwnerID).ToList();
        }

        /// <summary>
        /// Получить книги в ячейке
        /// </summary>
        [HttpGet]
        [Route("Cells/Books")]
        [SwaggerOperation(Summary = "Получить книги в ячейке")]
        public List<WebBkBooksOnCellGet_Result> BooksOnCell_Get(Guid? cellID, Guid? libraryID)
        {
            // Lists the books in one cell, filtered by cell, library and owner.
            return AppDbContext.WebBkBooksOnCellGet(cellID, libraryID, UserContext.OwnerID).ToList();
        }

        /// <summary>
        /// Получить инвентаризационные состояния книг
        /// </summary>
        [HttpGet]
        [Route("InventoryStates")]
        [SwaggerOperation(Summary = "Получить инвентаризационные состояния книг")]
        public List<WebBkBookInventoryStatesGet_Result> InventoryStates_Get()
        {
            // Takes no parameters, not even the owner, so every caller gets the same list of
            // states.
            return AppDbContext.WebBkBookInventoryStatesGet().ToList();
        }

        /// <summary>
        /// Удалить книгу из Хранения фонда
        /// </summary>
        [HttpDelete]
        [Route("Book")]
        [SwaggerOperation(Summary = "Удалить книгу из Хранения фонда")]
        public bool Book_Delete(int? bookID)
        {
            // Shares the Book route with BookToLibBooks_Post, and the verb alone distinguishes the
            // two. Here bookID comes from the query string.
            AppDbContext.WebBkBookRemove(bookID, UserContext.OwnerID);
            return true;
        }

        /// <summary>
        /// Привязать книгу к ячейке
        /// </summary>
        [HttpPost]
        [Route("BookToCellBind")]
        [SwaggerOperation(Summary = "Привязать книгу к ячейке")]
        public bool BookToCellBind_Post([FromBody] BookToCellBindDTO b)
        {
            // Forwards the book ID and target cell from the body together with the owner.
            AppDbContext.WebBkBookToCellBind(b.BookID, b.BookCellID, UserContext.OwnerID);
            return true;
        }

        /// <summary>
        /// Добавить запись в историю
        /// </summary>
        [HttpPost]
        [Route("History")]
        [SwaggerOperation(Summary = "Добавить запись в историю")]
        public bool History_Post([FromBody] HistoryAddDTO h)
        {
            // ExecutorID comes from the request body rather than from UserContext, so the client
            // supplies it.
            AppDbContext.WebBkHistoryAdd(h.BookID, h.BookCellID, h.InvStateID, h.ExecutorID, UserContext.OwnerID);
            return true;
        }

        /// <summary>
        /// Поиск книги по коду или названию
        /// </summary>
        [HttpGet]
        [Route("BookSearch")]
        [SwaggerOperation(Summary = "Поиск книги по коду или названию")]
        public List<WebBkBookSearch_Result> BookSearch_Get(string? searchString, Guid? libraryID)
        {
            // The search text and library are passed without the owner.
            return AppDbContext.WebBkBookSearch(searchString, libraryID).ToList();
        }

        /// <summary>
        /// Получить историю инвентаризации
        /// </summary>
        [HttpGet]
        [Route("History")]
        [SwaggerOperation(Summary = "Получить историю инвентаризации")]
        public List<WebBkHistoryGet_Result> History_Get(DateTime? dateFrom, DateTime? dateTo, Guid? libraryID, string? searchString = null, int? sortID = 0, int? sortDirection = 0, int? rowsOnPage = 20, int? rowsOffset = 0, bool? invState1 = false, bool? invState2 = false, bool? invState3 = false, bool? invState4 = false)
        {
            // Any parameter left out of the query string falls back to its default: page size 20,
            // offset 0, sort 0 and all four invState flags false. For example,
            // rowsOnPage=20&rowsOffset=40 is forwarded as 20 and 40 unchanged, and all paging is
            // left to the routine.
            return AppDbContext.WebBkHistoryGet(dateFrom, dateTo, libraryID, UserContext.OwnerID, searchString, sortID, sortDirection, rowsOnPage, rowsOffset, invState1, invState2, invState3, invState4).ToList();
        }

        /// <summary>
        /// Получить информацию о книге по EPC (с проверкой наличия в lib_books и bk_books)
        /// </summary>
        [HttpGet]
        [Route("BookInfo")]
        [SwaggerOperation(Summary = "Получить информацию о книге по EPC (с проверкой наличия в lib_books и bk_books)")]
        public List<WebBkBookInfoByEpcGet_Result> BookInfoByEpc_Get(string? bookCode, Guid? libraryID)
        {
            // bookCode is documented as the EPC in the summary above.
            return AppDbContext.WebBkBookInfoByEpcGet(bookCode, libraryID, UserContext.OwnerID).ToList();
        }

        /// <summary>
        /// Добавить книгу в lib_books
        /// </summary>
        [HttpPost]
        [Route("Book")]
        [SwaggerOperation(Summary = "Добавить книгу в lib_books")]
        public List<WebBkBookToLibBooksAdd_Result> BookToLibBooks_Post([FromBody] BookToLibBooksAddDTO b)
        {
            // Unlike the other writes, this returns the routine's result rows and passes no owner,
            // only the LibraryID from the body.
            return AppDbContext.WebBkBookToLibBooksAdd(b.BookCode, b.BookName, b.AuthorsName, b.IsBook, b.BookPlace, b.LibraryID, b.StateID).ToList();
        }

        /// <summary>
        /// Установить координаты станции СО
        /// </summary>
        [HttpPut]
        [Route("StationCoordinates")]
        [SwaggerOperation(Summary = "Установить координаты станции СО")]
        public bool StationCoordinates_Set(Guid? stationID, string? coordinates)
        {
            // The station ID and coordinate string come from the query string.
            AppDbContext.WebBkStationCoordinatesSet(stationID, coordinates, UserContext.OwnerID);
            return true;
        }

        /// <summary>
        /// Получить задний фон
        /// </summary>
        [HttpGet]
        [Route("Background")]
        [SwaggerOperation(Summary = "Получить задний фон")]
        public List<WebBkBackgroundGet_Result> Background_Get(Guid? libraryID)
        {
            // Returns the background rows for the library and owner.
            return AppDbContext.WebBkBackgroundGet(libraryID, UserContext.OwnerID).ToList();
        }

        /// <summary>
        /// Изменить задний фон
        /// </summary>
        [HttpPut]
        [Route("Background")]
        [SwaggerOperation(Summary = "Изменить задний фон")]
        public bool Background_Modify([FromBody] BackgroundImageDTO b)
        {
            // Converts the incoming element list to a byte array by taking each element's Value
            // and casting it. For integer values, an explicit cast in the default unchecked
            // context keeps only the low eight bits, so 255 stays 255 and 256 becomes 0. A null
            // element makes .Value throw InvalidOperationException.
            byte[]? array = b != null ? b.BackgroundImage!.Select(i => (byte)i!.Value).ToArray() : null;
            // The converted bytes are sent as the image, together with the BackgroundID and
            // LibraryID from the same body.
            AppDbContext.WebBkBackgroundModify(b!.BackgroundID, array, b.LibraryID, UserContext.OwnerID);
            return true;
        }

        /// <summary>
        /// Изменить прозрачность заднего фона
        /// </summary>
        [HttpPut]
        [Route("BackgroundOpacity")]
        [SwaggerOperation(Summary = "Изменить прозрачность заднего фона")]
        public bool BackgroundOpacity_Modify([FromBody] BackgroundOpacityDTO b)
        {
            // Opacity is forwarded as received. Any range check is left to the routine.
            AppDbContext.WebBkBackgroundOpacityModify(b.BackgroundID, b.Opacity, b.LibraryID, UserContext.OwnerID);
            return true;
        }

        /// <summary>
        /// Получить список окружения
        /// </summary>
        [HttpGet]
        [Route("Environment")]
        [SwaggerOperation(Summary = "Получить список окружения")]
        public List<WebBkEnvironmentGet_Result> Environment_Get(Guid? libraryID)
        {
            // Returns the environment items for the library and owner.
            return AppDbContext.WebBkEnvironmentGet(libraryID, UserContext.OwnerID).ToList();
        }

        /// <summary>
        /// Добавить окружение
        /// </summary>
        [HttpPost]
        [Route("Environment")]
        [SwaggerOperation(Summary = "Добавить окружение")]
        public bool Environment_Post([FromBody] EnvironmentDTO e)
        {
            // Environments follow the same code scheme as cases, with code 1 meaning add.
            AppDbContext.WebBkEnvironmentModify(1, e.EnvironmentID, e.ColorID, e.Coordinates, e.LibraryID, UserContext.OwnerID);
            return true;
        }

        /// <summary>
        /// Изменить окружение
        /// </summary>
        [HttpPut]
        [Route("Environment")]
        [SwaggerOperation(Summary = "Изменить окружение")]
        public bool Environment_Put([FromBody] EnvironmentDTO e)
        {
            // Code 2 updates the item selected by EnvironmentID.
            AppDbContext.WebBkEnvironmentModify(2, e.EnvironmentID, e.ColorID, e.Coordinates, e.LibraryID, UserContext.OwnerID);
            return true;
        }

        /// <summary>
        /// Удалить окружение
        /// </summary>
        [HttpDelete]
        [Route("Environment")]
        [SwaggerOperation(Summary = "Удалить окружение")]
        public bool Environment_Delete([FromBody] EnvironmentDTO e)
        {
            // Code 0 deletes the item, and the full EnvironmentDTO is read from the DELETE body.
            AppDbContext.WebBkEnvironmentModify(0, e.EnvironmentID, e.ColorID, e.Coordinates, e.LibraryID, UserContext.OwnerID);
            return true;
        }
    }
}
