/*
 * Flattens one access-control row into a single object. It names a zone, direction type, reader,
 * reader type and antenna, each by ID and display name, and adds the reader's IP address and port.
 */
namespace Service.Models.AppDbContext;

public partial class WebAcsGet_Result
{
    public int? ID { get; set; }

    public string? Name { get; set; }

    public Guid? LibraryID { get; set; }

    public int? ZoneID { get; set; }

    public string? ZoneName { get; set; }

    public int? DirectionTypeID { get; set; }

    public string? DirectionTypeName { get; set; }

    public int? ReaderID { get; set; }

    public int? ReaderTypeID { get; set; }

    public string? ReaderTypeName { get; set; }

    public string? IPAddress { get; set; }

    /// <summary>
    /// IsOnline is an int, not a bool, so callers compare its value rather than use it as a flag,
    /// and null stays distinct from zero.
    /// </summary>
    public int? IsOnline { get; set; }

    public int? Port { get; set; }

    public string? ReaderName { get; set; }

    public int? AntennaID { get; set; }

    public string? AntennaName { get; set; }

    public int? ReaderPortNumber { get; set; }
}
