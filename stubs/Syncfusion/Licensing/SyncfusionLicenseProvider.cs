// Stand-in for Syncfusion (paid, not available here): hands on to PDFsharp/ClosedXML.
namespace Syncfusion.Licensing;

/// <summary>
/// Keeps the key it is given and nothing more: the stand-in validates no key and has no licensed
/// or unlicensed mode, so every call behaves the same whatever was registered.
/// </summary>
public static class SyncfusionLicenseProvider
{
    internal static string? RegisteredKey { get; private set; }

    public static void RegisterLicense(string licenseKey)
    {
        RegisteredKey = licenseKey;
    }
}
