// Stand-in for Syncfusion (paid, not available here): hands on to PDFsharp/ClosedXML.
using PdfSharp.Drawing;
using SkiaSharp;
using Syncfusion.Drawing;

namespace Syncfusion.Pdf.Graphics;

/// <summary>
/// Draws on one page through a PDFsharp <see cref="XGraphics"/>. Coordinates are points with the
/// origin at the top-left of the page's client area (inside the margins), y growing downwards.
/// </summary>
public class PdfGraphics
{
    private readonly PdfSharp.Pdf.PdfPage _page;
    private readonly float _originX;
    private readonly float _originY;
    private XGraphics? _gfx;

    internal PdfGraphics(PdfSharp.Pdf.PdfPage page, float originX, float originY)
    {
        _page = page;
        _originX = originX;
        _originY = originY;
    }

    private XGraphics Gfx
    {
        get
        {
            if (_gfx == null)
            {
                _gfx = XGraphics.FromPdfPage(_page, XGraphicsPdfPageOptions.Append);
                _gfx.TranslateTransform(_originX, _originY);
            }

            return _gfx;
        }
    }

    /// <summary>Ends the current content stream so the page can be written; drawing later starts a new one.</summary>
    internal void Flush()
    {
        _gfx?.Dispose();
        _gfx = null;
    }

    public void DrawImage(PdfBitmap image, float x, float y, float width, float height)
    {
        Gfx.DrawImage(image.Inner, x, y, width, height);
    }

    public void DrawLine(PdfPen pen, float x1, float y1, float x2, float y2)
    {
        Gfx.DrawLine(pen.Inner, x1, y1, x2, y2);
    }

    /// <summary>Draws <paramref name="s"/> with its top-left corner at <paramref name="point"/>.</summary>
    public void DrawString(string s, PdfFont font, PdfBrush brush, PointF point)
    {
        DrawString(s, font, brush, point, null);
    }

    /// <summary>
    /// Draws <paramref name="s"/> with the top of its line at <paramref name="point"/>.Y; with
    /// <see cref="PdfTextAlignment.Center"/> the text is centred on <paramref name="point"/>.X,
    /// otherwise it starts there.
    /// </summary>
    public void DrawString(string s, PdfFont font, PdfBrush brush, PointF point, PdfStringFormat? format)
    {
        if (string.IsNullOrEmpty(s))
        {
            return;
        }

        XStringFormat layout = format?.Alignment == PdfTextAlignment.Center
            ? XStringFormats.TopCenter
            : XStringFormats.TopLeft;
        Gfx.DrawString(s, font.Inner, brush.Inner, new XPoint(point.X, point.Y), layout);
    }
}

/// <summary>A pen for lines.</summary>
public class PdfPen
{
    public PdfPen(Color color, float width)
    {
        Inner = new XPen(XColor.FromArgb(color.A, color.R, color.G, color.B), width);
    }

    internal XPen Inner { get; }
}

/// <summary>A brush that fills text.</summary>
public class PdfBrush
{
    internal PdfBrush(Color color)
    {
        Inner = new XSolidBrush(XColor.FromArgb(color.A, color.R, color.G, color.B));
    }

    internal XBrush Inner { get; }
}

/// <summary>Ready-made brushes.</summary>
public sealed class PdfBrushes
{
    private PdfBrushes()
    {
    }

    public static PdfBrush Black { get; } = new(Color.Black);
}

/// <summary>A raster image (PNG, JPEG, BMP, …) read from a stream.</summary>
public class PdfBitmap
{
    /// <summary>
    /// Reads the image from the stream's current position to its end. The bytes are copied, so
    /// the stream may be closed as soon as this returns. PDFsharp refuses some PNG forms (such as
    /// the 1-bit greyscale of QR images): those are decoded by SkiaSharp and handed on as 32-bit PNG.
    /// </summary>
    public PdfBitmap(Stream stream)
    {
        var copy = new MemoryStream();
        stream.CopyTo(copy);
        copy.Position = 0;
        try
        {
            Inner = XImage.FromStream(copy);
        }
        catch (InvalidOperationException)
        {
            using SKBitmap bitmap = SKBitmap.Decode(copy.ToArray()) ?? throw new InvalidOperationException("Unsupported image format.");
            Inner = XImage.FromStream(new MemoryStream(bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray()));
        }
    }

    internal XImage Inner { get; }
}

/// <summary>Horizontal text alignment.</summary>
public enum PdfTextAlignment
{
    Left,
    Center,
}

/// <summary>How <see cref="PdfGraphics.DrawString(string, PdfFont, PdfBrush, PointF, PdfStringFormat?)"/> lays text out.</summary>
public class PdfStringFormat
{
    public PdfTextAlignment Alignment { get; set; } = PdfTextAlignment.Left;
}

/// <summary>A piece of text drawn in black with the given font.</summary>
public class PdfTextElement(string text, PdfFont font)
{
    /// <summary>Draws the text on one line with its top-left corner at <paramref name="location"/>.</summary>
    public void Draw(PdfGraphics graphics, PointF location) => graphics.DrawString(text, font, PdfBrushes.Black, location);
}
