// Stand-in for Syncfusion (paid, not available here): hands on to PDFsharp/ClosedXML.
using ClosedXML.Excel;

namespace Syncfusion.XlsIO;

/// <summary>An open workbook. The stand-in's workbooks are ClosedXML <see cref="XLWorkbook"/>s.</summary>
public interface IWorkbook
{
    IWorksheets Worksheets { get; }

    /// <summary>Writes the workbook as .xlsx into <paramref name="stream"/>, leaving the stream open.</summary>
    void SaveAs(Stream stream);
}

/// <summary>The <see cref="IWorkbook"/> handed out by the stand-in: a thin shell over an <see cref="XLWorkbook"/>.</summary>
internal sealed class WorkbookImpl : IWorkbook, IWorksheets
{
    internal WorkbookImpl(XLWorkbook workbook)
    {
        Inner = workbook;
    }

    internal XLWorkbook Inner { get; }

    public IWorksheets Worksheets => this;

    public IWorksheet this[int index] => new WorksheetImpl(Inner.Worksheet(index + 1));

    public void SaveAs(Stream stream) => Inner.SaveAs(stream);
}
