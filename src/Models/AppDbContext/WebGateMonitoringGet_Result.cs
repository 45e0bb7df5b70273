/*
 * Records one gate event by gate GUID and time. The event and its event type are each given by ID
 * and name, with a Count and a RowsCount.
 */
namespace Service.Models.AppDbContext;

public partial class WebGateMonitoringGet_Result
{
    public int? ID { get; set; }

    public Guid? GateID { get; set; }

    public DateTime? DateEvent { get; set; }

    public int? EventID { get; set; }

    public string? EventName { get; set; }

    public int? EventTypeID { get; set; }

    public string? EventTypeName { get; set; }

    public int? Count { get; set; }

    public int? RowsCount { get; set; }
}
