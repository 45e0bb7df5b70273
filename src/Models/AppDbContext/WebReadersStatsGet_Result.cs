/*
 * Holds three integer totals: all readers, readers with a photo, and readers with an RFID card.
 */
namespace Service.Models.AppDbContext;

public partial class WebReadersStatsGet_Result
{
    public int? ReadersCount { get; set; }

    public int? ReadersWithPhotoCount { get; set; }

    public int? ReadersWithRFIDCardCount { get; set; }
}
