using ClosedXML.Excel;

namespace Service.Utils.ExcelDoc
{
    /// <summary>
    /// ClosedXML names the clearing of every kind of format AllFormats; ExcelReportService asks
    /// for it as Formats.
    /// </summary>
    public static class XLClearOptionsExtensions
    {
        extension(XLClearOptions)
        {
            public static XLClearOptions Formats => XLClearOptions.AllFormats;
        }
    }
}
