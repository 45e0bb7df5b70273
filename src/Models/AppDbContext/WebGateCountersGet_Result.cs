/*
 * Pairs a date with the integer counts ValueIn and ValueOut.
 */
namespace Service.Models.AppDbContext;

public partial class WebGateCountersGet_Result
{
    public DateTime? Date { get; set; }

    public int? ValueIn { get; set; }

    public int? ValueOut { get; set; }
}
