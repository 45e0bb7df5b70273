/*
 * Describes one gate by address, type, CFG type and library, each type and the library by ID and
 * name. It also describes a separate counter with its own name, IP, port and online marker.
 */
namespace Service.Models.AppDbContext;

public partial class WebGatesGet_Result
{
    public Guid? ID { get; set; }

    public string? Name { get; set; }

    public string? IP { get; set; }

    public int? Port { get; set; }

    public int? TypeID { get; set; }

    public int? CFGTypeID { get; set; }

    public string? TypeName { get; set; }

    public string? CFGTypeName { get; set; }

    public DateTime? LastUpdate { get; set; }

    /// <summary>
    /// IsOnline and IsCounterOnline are ints, not bools, and are kept separately for the gate and
    /// its counter.
    /// </summary>
    public int? IsOnline { get; set; }

    public Guid? LibraryID { get; set; }

    public string? LibraryName { get; set; }

    public string? CounterName { get; set; }

    public string? CounterIP { get; set; }

    public int? CounterPort { get; set; }

    public int? IsCounterOnline { get; set; }
}
