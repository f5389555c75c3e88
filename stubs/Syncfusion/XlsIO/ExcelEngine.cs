// Stand-in for Syncfusion (paid, not available here): hands on to PDFsharp/ClosedXML.
using ClosedXML.Excel;

namespace Syncfusion.XlsIO;

/// <summary>Owns the workbooks opened or created through <see cref="Excel"/>; disposing it closes them.</summary>
public sealed class ExcelEngine : IDisposable
{
    private readonly ApplicationImpl _application = new();

    public IApplication Excel => _application;

    public void Dispose()
    {
        foreach (var workbook in _application.Opened) workbook.Inner.Dispose();
        _application.Opened.Clear();
    }

    private sealed class ApplicationImpl : IApplication, IWorkbooks
    {
        internal List<WorkbookImpl> Opened { get; } = new();

        public IWorkbooks Workbooks => this;

        public IWorkbook Open(Stream stream) => Track(new XLWorkbook(stream));

        public IWorkbook Create(int numberOfSheets)
        {
            var workbook = new XLWorkbook();
            for (var i = 1; i <= numberOfSheets; i++) workbook.AddWorksheet("Sheet" + i);
            return Track(workbook);
        }

        private IWorkbook Track(XLWorkbook workbook)
        {
            var result = new WorkbookImpl(workbook);
            Opened.Add(result);
            return result;
        }
    }
}

public interface IApplication
{
    IWorkbooks Workbooks { get; }
}

public interface IWorkbooks
{
    /// <summary>Reads an .xlsx workbook from <paramref name="stream"/>.</summary>
    IWorkbook Open(Stream stream);

    /// <summary>A new workbook with <paramref name="numberOfSheets"/> empty sheets.</summary>
    IWorkbook Create(int numberOfSheets);
}

public interface IWorksheets
{
    /// <summary>The sheet at zero-based <paramref name="index"/>.</summary>
    IWorksheet this[int index] { get; }
}

public interface IWorksheet
{
    /// <summary>The whole sheet; index it by one-based row and column.</summary>
    IRange Range { get; }

    /// <summary>The block from A1 to the last used cell.</summary>
    IRange UsedRange { get; }
}

public interface IRange
{
    /// <summary>The cell at one-based <paramref name="row"/> and <paramref name="column"/> of the sheet.</summary>
    IRange this[int row, int column] { get; }

    /// <summary>The displayed text of the first cell; setting it stores the value as text.</summary>
    string Text { get; set; }

    /// <summary>One-based number of the range's last row (0 for an empty sheet's used range).</summary>
    int LastRow { get; }
}

internal sealed class WorksheetImpl : IWorksheet
{
    private readonly IXLWorksheet _sheet;

    internal WorksheetImpl(IXLWorksheet sheet) => _sheet = sheet;

    public IRange Range => new RangeImpl(_sheet, 1, XLHelper.MaxRowNumber);

    public IRange UsedRange => new RangeImpl(_sheet, 1, _sheet.LastRowUsed()?.RowNumber() ?? 0);
}

internal sealed class RangeImpl : IRange
{
    private readonly IXLWorksheet _sheet;
    private readonly int _row;
    private readonly int _column;

    internal RangeImpl(IXLWorksheet sheet, int row, int lastRow, int column = 1)
    {
        _sheet = sheet;
        _row = row;
        _column = column;
        LastRow = lastRow;
    }

    public IRange this[int row, int column] => new RangeImpl(_sheet, row, row, column);

    public string Text
    {
        get => _sheet.Cell(_row, _column).GetFormattedString();
        set => _sheet.Cell(_row, _column).SetValue(value);
    }

    public int LastRow { get; }
}
