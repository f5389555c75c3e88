// Stand-in for Syncfusion (paid, not available here): hands on to PDFsharp/ClosedXML.
using PdfSharp.Drawing;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;

namespace Syncfusion.Pdf;

/// <summary>A PDF document, written by PDFsharp.</summary>
public class PdfDocument
{
    private readonly PdfSharp.Pdf.PdfDocument _inner = new();

    public PdfDocument()
    {
        PageSettings = new PdfPageSettings();
        Pages = new PdfDocumentPageCollection(this);
    }

    /// <summary>Size and margins given to each page when it is added.</summary>
    public PdfPageSettings PageSettings { get; }

    public PdfDocumentPageCollection Pages { get; }

    internal PdfSharp.Pdf.PdfDocument Inner => _inner;

    /// <summary>
    /// Writes the document into <paramref name="stream"/> and leaves the stream open, positioned
    /// at its end. PDFsharp writes a document once: a second Save, or drawing after Save, throws.
    /// </summary>
    public void Save(Stream stream)
    {
        Pages.FlushGraphics();
        _inner.Save(stream, false);
    }

    /// <summary>Releases the document; <paramref name="completely"/> is accepted for the caller's sake.</summary>
    public void Close(bool completely)
    {
        Pages.FlushGraphics();
        _inner.Dispose();
    }
}

/// <summary>The pages of a <see cref="PdfDocument"/>.</summary>
public class PdfDocumentPageCollection
{
    private readonly PdfDocument _document;
    private readonly List<PdfPage> _pages = [];

    internal PdfDocumentPageCollection(PdfDocument document)
    {
        _document = document;
    }

    /// <summary>Appends a page with the document's current page size and margins.</summary>
    public PdfPage Add()
    {
        PdfPageSettings settings = _document.PageSettings;
        PdfSharp.Pdf.PdfPage inner = _document.Inner.AddPage();
        inner.Width = XUnit.FromPoint(settings.Size.Width);
        inner.Height = XUnit.FromPoint(settings.Size.Height);
        var page = new PdfPage(inner, settings.Size, settings.MarginLeft, settings.MarginTop);
        _pages.Add(page);
        return page;
    }

    internal void FlushGraphics()
    {
        foreach (PdfPage page in _pages)
        {
            page.Graphics.Flush();
        }
    }
}

/// <summary>Page size and margins for pages added later. Defaults: A4, 40 pt margins all round.</summary>
public class PdfPageSettings
{
    public SizeF Size { get; set; } = PdfPageSize.A4;

    internal float MarginLeft { get; private set; } = 40f;

    internal float MarginTop { get; private set; } = 40f;

    /// <summary>
    /// Sets the left and right margins to <paramref name="leftRight"/> and the top and bottom ones
    /// to <paramref name="topBottom"/>. Only the left and top ones move what is drawn, so only
    /// they are kept; nothing is clipped to the margins.
    /// </summary>
    public void SetMargins(float leftRight, float topBottom)
    {
        MarginLeft = leftRight;
        MarginTop = topBottom;
    }
}

/// <summary>Standard page sizes in points.</summary>
public sealed class PdfPageSize
{
    private PdfPageSize()
    {
    }

    public static readonly SizeF A4 = new(595f, 842f);

    public static readonly SizeF A3 = new(842f, 1190f);
}

/// <summary>
/// One page. Its <see cref="Graphics"/> have their origin at the top-left corner of the client
/// area, that is inside the margins the page was added with.
/// </summary>
public class PdfPage
{
    internal PdfPage(PdfSharp.Pdf.PdfPage inner, SizeF size, float marginLeft, float marginTop)
    {
        Size = size;
        Graphics = new PdfGraphics(inner, marginLeft, marginTop);
    }

    /// <summary>The whole page's size in points, margins included.</summary>
    public SizeF Size { get; }

    public PdfGraphics Graphics { get; }
}
