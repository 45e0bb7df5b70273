/*
 * Pairs a date with an integer alarm count.
 */
namespace Service.Models.AppDbContext;

public partial class WebGateAlarmsGet_Result
{
    public DateTime? Date { get; set; }

    public int? AlarmsCount { get; set; }
}
