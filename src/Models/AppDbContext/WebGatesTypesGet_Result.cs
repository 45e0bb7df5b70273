/*
 * Pairs a gate type, by ID and name, with a CFG type, also by ID and name.
 */
namespace Service.Models.AppDbContext;

public partial class WebGatesTypesGet_Result
{
    public int? TypeID { get; set; }

    public string? TypeName { get; set; }

    public int? CFGTypeID { get; set; }

    public string? CFGTypeName { get; set; }
}
