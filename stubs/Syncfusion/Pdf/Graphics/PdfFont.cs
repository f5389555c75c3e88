// Stand-in for Syncfusion (paid, not available here): hands on to PDFsharp/ClosedXML.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using Syncfusion.Drawing;

namespace Syncfusion.Pdf.Graphics;

/// <summary>
/// A font at one size, backed by a PDFsharp <see cref="XFont"/> (Unicode). The whole font file is
/// embedded: PDFsharp 6.2.4's subsets drop the parts of nested composite glyphs, which blanks
/// the marks of letters such as Vietnamese "Ấ", "Ồ", "Ố".
/// </summary>
public abstract class PdfFont
{
    private protected PdfFont(string familyName, float size)
    {
        StandInFontResolver.EnsureInstalled();
        Inner = new XFont(familyName, size, XFontStyleEx.Regular, new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.EmbedCompleteFontFile));
    }

    internal XFont Inner { get; }

    /// <summary>The width of <paramref name="text"/> on one line, and the font's line height, in points.</summary>
    public SizeF MeasureString(string text)
    {
        using XGraphics measure = XGraphics.CreateMeasureContext(
            new XSize(1000, 1000), XGraphicsUnit.Point, XPageDirection.Downwards);
        XSize size = measure.MeasureString(text, Inner);
        return new SizeF((float)size.Width, (float)size.Height);
    }
}

/// <summary>A TrueType font read from a stream; the font is embedded in the PDF.</summary>
public class PdfTrueTypeFont : PdfFont
{
    /// <summary>
    /// Reads the whole font file from <paramref name="fontStream"/> (from its start when it can
    /// seek, so several fonts may be made from one stream); the stream may be closed afterwards.
    /// </summary>
    public PdfTrueTypeFont(Stream fontStream, float size)
        : base(StandInFontResolver.Register(ReadAll(fontStream)), size)
    {
    }

    private static byte[] ReadAll(Stream fontStream)
    {
        if (fontStream.CanSeek)
        {
            fontStream.Position = 0;
        }

        using var copy = new MemoryStream();
        fontStream.CopyTo(copy);
        return copy.ToArray();
    }
}

/// <summary>The PDF standard font families.</summary>
public enum PdfFontFamily
{
    Helvetica,
}

/// <summary>
/// A standard font. PDFsharp draws only with font files, so Helvetica is served from a TrueType
/// file on this machine: Liberation Sans (Helvetica's metrics) when installed, else DejaVu Sans.
/// </summary>
public class PdfStandardFont : PdfFont
{
    public PdfStandardFont(PdfFontFamily fontFamily, float size)
        : base(StandInFontResolver.HelveticaFace, size)
    {
    }
}

/// <summary>
/// Serves PDFsharp the bytes of the fonts registered from streams and of the standard fonts'
/// stand-in files. PDFsharp on Linux has no font of its own and resolves nothing without a
/// resolver, so this one is installed as <see cref="GlobalFontSettings.FontResolver"/> at the first
/// font made; a resolver the host set before is kept and asked for every other family.
/// </summary>
internal sealed class StandInFontResolver : IFontResolver
{
    private const string StreamFacePrefix = "SyncfusionStandIn-";
    internal const string HelveticaFace = StreamFacePrefix + "Helvetica";

    private static readonly string[] HelveticaFiles =
    [
        "/usr/share/fonts/truetype/liberation2/LiberationSans-Regular.ttf",
        "/usr/share/fonts/truetype/liberation/LiberationSans-Regular.ttf",
        "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf",
    ];

    private static readonly object Gate = new();
    private static readonly StandInFontResolver Instance = new();
    private static readonly ConcurrentDictionary<string, byte[]> Faces = new();

    private IFontResolver? _next;

    internal static void EnsureInstalled()
    {
        lock (Gate)
        {
            IFontResolver? current = GlobalFontSettings.FontResolver;
            if (!ReferenceEquals(current, Instance))
            {
                Instance._next = current;
                GlobalFontSettings.FontResolver = Instance;
            }
        }
    }

    /// <summary>Keeps the font bytes and returns the family name that resolves to them.</summary>
    internal static string Register(byte[] fontBytes)
    {
        string face = StreamFacePrefix + Convert.ToHexString(SHA256.HashData(fontBytes));
        Faces.TryAdd(face, fontBytes);
        return face;
    }

    public FontResolverInfo? ResolveTypeface(string familyName, bool bold, bool italic)
    {
        if (familyName == HelveticaFace && !Faces.ContainsKey(HelveticaFace))
        {
            string file = HelveticaFiles.FirstOrDefault(File.Exists)
                ?? throw new FileNotFoundException(
                    "No font file for Helvetica; install fonts-liberation or fonts-dejavu-core. Looked for: "
                    + string.Join(", ", HelveticaFiles));
            Faces.TryAdd(HelveticaFace, File.ReadAllBytes(file));
        }

        if (Faces.ContainsKey(familyName))
        {
            return new FontResolverInfo(familyName);
        }

        return _next?.ResolveTypeface(familyName, bold, italic);
    }

    public byte[]? GetFont(string faceName)
    {
        return Faces.TryGetValue(faceName, out byte[]? bytes) ? bytes : _next?.GetFont(faceName);
    }
}
