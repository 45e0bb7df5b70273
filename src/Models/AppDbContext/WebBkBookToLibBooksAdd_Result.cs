/*
 * Wraps a single nullable integer, NewBookID, the only member declared here.
 */
namespace Service.Models.AppDbContext;

public partial class WebBkBookToLibBooksAdd_Result
{
    public int? NewBookID { get; set; }
}
