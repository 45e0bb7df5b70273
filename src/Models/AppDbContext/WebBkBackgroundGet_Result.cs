/*
 * Holds a background image as raw bytes, with a double opacity and the library GUID it belongs to.
 */
namespace Service.Models.AppDbContext;

public partial class WebBkBackgroundGet_Result
{
    public int? ID { get; set; }

    public byte[]? Background { get; set; }

    public double? Opacity { get; set; }

    public Guid? LibraryID { get; set; }
}
