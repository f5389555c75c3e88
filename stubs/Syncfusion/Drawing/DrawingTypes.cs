// Stand-in for Syncfusion (paid, not available here): hands on to PDFsharp/ClosedXML.
namespace Syncfusion.Drawing;

/// <summary>A point in PDF points (1/72 inch), measured from the top-left of the page's client area.</summary>
public record struct PointF(float X, float Y);

/// <summary>A width and height in PDF points.</summary>
public record struct SizeF(float Width, float Height);

/// <summary>An ARGB colour; only the named colours that the project uses are offered.</summary>
public readonly struct Color
{
    private Color(byte a, byte r, byte g, byte b)
    {
        A = a;
        R = r;
        G = g;
        B = b;
    }

    public byte A { get; }

    public byte R { get; }

    public byte G { get; }

    public byte B { get; }

    public static Color Black => new(255, 0, 0, 0);
}
