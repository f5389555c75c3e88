/*
 * Builds printable PDF sheets of QR stamps for a serial range, and links a validated serial range
 * to a related object. A pair of serials is turned into a list of codes using the prefix, padding
 * and NumberNext of the "stamp-issuance" sequence, and the QR code service looks those codes up.
 * The results go to one of three grid layouts: cards on a background image, QR plus logo pairs on
 * A3, or bare QR codes on A3. Each layout downloads every QR image over HTTP. Linking checks the
 * serials against the sequence and the inactive codes, then queues a Hangfire job that runs
 * ProcessQrStampJob. A second class adds trace-info settings to lot publishing.
 */
using Hangfire;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using GALREVAN.BaseService.Business.Sequence;
using GALREVAN.BaseService.Entities;
using GALREVAN.Dictionary.Entities;
using GALREVAN.Dictionary.SystemParameters.Business;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Entities;
using GALREVAN.Identity.Business;
using GALREVAN.Identity.Models;
using GALREVAN.ProductTraceability.Business.Models;
using GALREVAN.QRService.Business;
using GALREVAN.QRService.Entities;
using GALREVAN.QRService.Models;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using static GALREVAN.QRService.Models.BreaderQrData;
using GALREVAN.Framework.Business.Interface;
using SkiaSharp;

namespace GALREVAN.ProductTraceability.Business
{
    #region QR EXTEND

    /// <summary>
    /// Holds only injected services and keeps no state between calls, so each export or link
    /// request rebuilds its code list and document from its own arguments.
    /// </summary>
    public class QRExtendService : IQRExtendService
    {
        /// <summary>
        /// Sequence key whose Prefix, Padding and NumberNext define valid serials; both
        /// GetQrEntities and RelateObjectToQRCode read it, so changing it moves both range checks.
        /// </summary>
        private const string QRCodeSequenceForQRLot = "stamp-issuance";

        private readonly IQRCodeService _qrCodeService;

        private readonly IApplicationService _applicationService;

        private readonly ISequenceService _sequenceService;

        private readonly IWebHostEnvironment _environment;

        private readonly IConfiguration _configuration;

        private readonly ISysParamRepository _sysParamRepository;
        
        private readonly ILogger<QRExtendService> _logger;

        public QRExtendService(
            IQRCodeService qrCodeService,
            ISequenceService sequenceService,
            IWebHostEnvironment environment,
            IApplicationService applicationService,
            IConfiguration configuration,
            ISysParamRepository sysParamRepository,
            ILogger<QRExtendService> logger)
        {
            // Each required dependency fails at construction instead of on the first export or
            // link call.
            _qrCodeService = qrCodeService ?? throw new ArgumentNullException(nameof(qrCodeService));
            _sequenceService = sequenceService ?? throw new ArgumentNullException(nameof(sequenceService));
            _environment = environment ?? throw new ArgumentNullException(nameof(environment));
            _applicationService = applicationService ?? throw new ArgumentNullException(nameof(applicationService));
            _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
            _sysParamRepository = sysParamRepository ?? throw new ArgumentNullException(nameof(sysParamRepository));
            _logger = logger;
        }

        /// <summary>
        /// Resolves the range and renders it with the background-card layout. A null result (start
        /// number above end number) returns an empty stream with no PDF in it. An empty list still
        /// reaches the renderer and produces a document with one blank page.
        /// </summary>
        public virtual async Task<MemoryStream> ExportFileQRCodes(
            Guid applicationId,
            ExportQRCodeModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            List<QREntity> qrEntities = await GetQrEntities(applicationId, model);
            MemoryStream pdfStream = new MemoryStream();
            
            if (qrEntities != null)
            {
                pdfStream = await GeneratePDFWithQrData(applicationId, qrEntities);
            }

            return pdfStream;
        }
        
        /// <summary>
        /// Has three outcomes. It returns an empty list when either serial is missing, when the
        /// sequence is missing, or when clamping empties the range. It returns null when the parsed
        /// start is greater than the parsed end. Otherwise it returns the stored entities sorted by
        /// code. Callers must handle both null and empty.
        /// </summary>
        public virtual async Task<List<QREntity>> GetQrEntities(
            Guid applicationId,
            ExportQRCodeModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            List<QREntity> listQrs = [];
            string serialStart = model.SerialStart;
            string serialEnd = model.SerialEnd;
            if (!string.IsNullOrEmpty(serialStart) && !string.IsNullOrEmpty(serialEnd))
            {
                Sequence sequence = await _sequenceService.FindAsync(
                    applicationId,
                    QRCodeSequenceForQRLot);
                if (sequence == null)
                {
                    return listQrs;
                }

                string prefix = sequence.Prefix;
                // The prefix is removed by its length only and is not compared. With a prefix of
                // length 2 and Padding 6, "AB000120" parses to 120, and a non-numeric remainder
                // makes int.Parse throw.
                int seqStart = int.Parse(serialStart.Substring(prefix.Length));
                int seqEnd = int.Parse(serialEnd.Substring(prefix.Length));
                if (seqStart > seqEnd)
                {
                    return null;
                }

                // NumberNext is used as the upper bound of issued numbers. For example, start 100,
                // end 500 and NumberNext 300 produce the range 100..300.
                long lastIssued = sequence.NumberNext;
                if (seqEnd > lastIssued)
                {
                    seqEnd = (int)lastIssued;
                }

                // A negative start is raised to 0. If clamping leaves the start above the end
                // (start 400 with NumberNext 300), the result is an empty list, not the null
                // returned by the earlier check.
                seqStart = Math.Max(seqStart, 0);
                if (seqStart > seqEnd)
                {
                    return listQrs;
                }

                List<string> listCode = [];
                for (int number = seqStart; number <= seqEnd; number++)
                {
                    // Each code is rebuilt with the sequence padding, so with "D6" the number 7
                    // becomes "000007" after the prefix. Input serials are therefore normalised to
                    // stored-code form whatever their digit count.
                    string code =
                        prefix + number.ToString($"D{sequence.Padding}");
                    listCode.Add(code);
                }

                // PageSize equals the number of requested codes, so a single page can hold every
                // match. Codes with no stored entity are simply absent from the result.
                Pagination<QREntity> pagination = await _qrCodeService.GetAllAsync(
                    applicationId,
                    new QRCodeQueryModel
                    {
                        ListCodes = listCode,
                        PageSize = seqEnd - seqStart + 1,
                        Sort = "+Code"
                    }
                );
                if (pagination.TotalRecords > 0)
                {
                    listQrs = pagination.Content.ToList();
                }
            }

            return listQrs;
        }

        /// <summary>
        /// Lays out cards in a grid of at most 6 columns and 15 rows per page. Each 85.5 x 43 point
        /// card draws a background image, a 30 x 30 QR offset by (3, 4), and the code underneath.
        /// The background file must exist, or opening the FileStream throws before any page is
        /// drawn.
        /// </summary>
        public virtual async Task<MemoryStream> GeneratePDFWithQrData(
            Guid applicationId,
            List<QREntity> qrCodes)
        {
            if (qrCodes == null)
            {
                throw new ArgumentNullException(nameof(qrCodes));
            }

            int qrCount = qrCodes.Count;
            // Fewer than 6 codes shrink the row to the count. For example, 4 codes give 4 per row
            // and a page cap of 4 x 15 = 60. With 0 codes the loop never runs, so the modulo at
            // the row-wrap check never divides by zero.
            int imagesPerRow = Math.Min(qrCount, 6);
            int imagesPerColumn = 15;
            int padding = 5;
            float imageWidth = 85.5f;
            float imageHeight = 43f;
            float x = padding;
            float y = padding;
            // Cells advance 90.5 points across and rows 48 points down, so the 15th row starts at
            // y = 5 + 14 x 48 = 677.
            float xIncrement = imageWidth + padding;
            float yIncrement = imageHeight + padding;
            PdfDocument document = new PdfDocument();
            document.PageSettings.SetMargins(25f, 50f);
            var page = document.Pages.Add();
            PdfGraphics graphics = page.Graphics;
            int imageCounter = 0;
            string webTemplateRoot = _environment.WebRootPath;
            var appModel = await _applicationService.FindAsync(applicationId);
            string backgroundImageName = "";

            if (appModel != null)
            {
                backgroundImageName = GetBackgroundImageName(appModel.Code);
            }

            // An unknown application code, a missing application or an unmapped code all fall back
            // to Default.png in the QRBackground folder under the web root.
            backgroundImageName = !string.IsNullOrEmpty(backgroundImageName) ? backgroundImageName : "Default.png";

            string path = Path.Combine(webTemplateRoot, "QRBackground", backgroundImageName);
            using (FileStream backgroundImageStream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                PdfBitmap backgroundImage = new PdfBitmap(backgroundImageStream);
                bool isReplace = false;
                // URLs are rewritten only when IsReplace parses as true and both domains are
                // non-empty; a missing or unparsable flag leaves isReplace false. The rewrite is a
                // plain substring replacement over the whole URL.
                bool.TryParse(_configuration["QrSettings:ExportPdfConfig:IsReplace"], out isReplace);
                var replaceFrom = _configuration["QrSettings:ExportPdfConfig:OriginDomain"];
                var replaceTo = _configuration["QrSettings:ExportPdfConfig:ReplaceDomain"];

                foreach (QREntity qrCode in qrCodes)
                {
                    // Pages break in two ways. This counter cap resets imageCounter. The height
                    // check below starts a new page when the next card would cross the bottom, but
                    // it does not reset the counter.
                    if (imageCounter >= imagesPerRow * imagesPerColumn)
                    {
                        page = document.Pages.Add();
                        graphics = page.Graphics;
                        x = padding;
                        y = padding;
                        imageCounter = 0;
                    }

                    // Compares the card's bottom edge with the page height minus twice the padding
                    // (10 points).
                    if (y + imageHeight > page.Size.Height - padding * 2)
                    {
                        page = document.Pages.Add();
                        graphics = page.Graphics;
                        x = padding;
                        y = padding;
                    }
                    
                    string imageUrl = qrCode.ImageUrl;
                    if (isReplace && !string.IsNullOrEmpty(replaceFrom) && !string.IsNullOrEmpty(replaceTo))
                    {
                        imageUrl = qrCode.ImageUrl?.Replace(replaceFrom, replaceTo);
                    }
                    // Empty URLs are not skipped in this layout. A failed or rejected download
                    // propagates out and aborts the whole export.
                    using (HttpClient httpClient = new HttpClient())
                    {
                        using (MemoryStream qrImageStream = new MemoryStream(await httpClient.GetByteArrayAsync(imageUrl)))
                        {
                            PdfBitmap qrImage = new PdfBitmap(qrImageStream);
                            // The background is drawn first so that the QR and its label paint
                            // over it.
                            graphics.DrawImage(backgroundImage, x, y, imageWidth, imageHeight);
                            float qrCodeX = x + 3f;
                            float qrCodeY = y + 4f;
                            float qrCodeWidth = 30f;
                            float qrCodeHeight = 30f;
                            graphics.DrawImage(qrImage, qrCodeX, qrCodeY, qrCodeWidth, qrCodeHeight);
                            // The label is the code with anything after its last dot removed by
                            // GetFileNameWithoutExtension. It is drawn in 3-point Helvetica, 5
                            // points right of the QR's left edge, directly below the QR.
                            new PdfTextElement(
                                Path.GetFileNameWithoutExtension(
                                    qrCode
                                        .Code),
                                new PdfStandardFont(PdfFontFamily.Helvetica, 3f)).Draw(
                                graphics,
                                new PointF(qrCodeX + 5f, qrCodeY + qrCodeHeight));
                        }
                    }

                    x += xIncrement;
                    imageCounter++;
                    // Every imagesPerRow-th card wraps to the next row. With 6 per row, the 7th
                    // card lands at (5, 53).
                    if (imageCounter % imagesPerRow == 0)
                    {
                        x = padding;
                        y += yIncrement;
                    }
                }
            }

            // The document is written into a new stream and then closed with disposal. The caller
            // owns the returned stream.
            MemoryStream pdfStream = new MemoryStream();
            document.Save(pdfStream);
            document.Close(true);
            return pdfStream;
        }

        /// <summary>
        /// Unlike ExportFileQRCodes, a null or empty result returns a zero-byte stream.
        /// IsHasBackground set to null or true selects the QR-plus-logo layout; only an explicit
        /// false selects the bare-QR layout.
        /// </summary>
        public virtual async Task<MemoryStream> ExportFileQRCodesExtend(
            Guid applicationId,
            ExportQRCodeModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            List<QREntity> qrEntities = await GetQrEntities(applicationId, model);
            MemoryStream pdfStream = new MemoryStream();
            if (qrEntities == null || qrEntities.Count == 0)
            {
                return pdfStream;
            }

            return model.IsHasBackground == null || model.IsHasBackground == true
                ? await GeneratePDFWithQrDataExtend(
                    applicationId,
                    qrEntities.ToList())
                :  GeneratePDFWithQrDataWithoutBackground(
                    applicationId,
                    qrEntities.ToList());
        }

        /// <summary>
        /// Uses the same resolution as the exports, including clamping to NumberNext, so the count
        /// matches the entities an export would receive before empty-URL skips. A null result
        /// counts as 0.
        /// </summary>
        public virtual async Task<int> GetCountQRCodes(
            Guid applicationId,
            ExportQRCodeModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            List<QREntity> qrEntities = await GetQrEntities(applicationId, model);
            return qrEntities?.Count ?? 0;
        }

        /// <summary>
        /// Places stamps on A3 pages, 11 per row and at most 20 rows per page. Each stamp is a
        /// 28.35-point QR with a same-size logo to its right, each with a caption below. The logo
        /// image is downloaded from the URL stored in the "logo-qr" system parameter.
        /// </summary>
        public async Task<MemoryStream> GeneratePDFWithQrDataExtend(Guid applicationId, List<QREntity> qrCodes)
        {
            float qrSize = 28.35f; // Kích thước QR code (10mm x 10mm, chuyển đổi sang point)
            float stampSize = 57f; // Kích thước QR code cộng thêm logo (20mm x 10mm)
            float padding = 11.336f; // Khoảng cách giữa các QR code (4mm, chuyển đổi sang point)
            // The font path is built from the process working directory, not from WebRootPath as
            // in the card layout, so it depends on where the process starts.
            string fontPath =
                Path.Combine(Directory.GetCurrentDirectory(), "wwwroot", "NotoSans-Italic-VariableFont_wdth,wght.ttf");
            using FileStream fontStream = new FileStream(
                fontPath,
                FileMode.Open);
            // The font stream stays open through the whole loop and Save, and is closed explicitly
            // only after saving.
            PdfFont font = new PdfTrueTypeFont(fontStream, 3f);
            int qrPerRow = 11;
            int qrPerColumn = 20;
            PdfDocument document = new PdfDocument();
            document.PageSettings.Size = PdfPageSize.A3;
            document.PageSettings.SetMargins(20f, 20f);
            PdfPage page = document.Pages.Add();
            PdfGraphics graphics = page.Graphics;
            float x = padding;
            float y = padding;
            int imageCounter = 0;
            // Entries with empty URLs are logged and skipped without incrementing imageCounter, so
            // the grid has no gaps for them.
            foreach (QREntity qrCode in qrCodes)
            {
                if (string.IsNullOrEmpty(qrCode.ImageUrl))
                {
                    _logger.LogError("Đường dẫn ảnh Qr không tồn tại! ID bản ghi: {0}", $"{qrCode.Id}");
                    continue;
                }

                // The page cap here is 11 x 20 = 220 stamps.
                if (imageCounter >= qrPerRow * qrPerColumn)
                {
                    page = document.Pages.Add();
                    graphics = page.Graphics;
                    x = padding;
                    y = padding;
                    imageCounter = 0;
                }

                // The logo parameter is read again for every stamp. If it is absent, First()
                // throws, and the general catch logs the error and stops the export.
                var logoParams = await _sysParamRepository.ListByKeysAsync(applicationId,
                    new List<string> { "logo-qr" });
                try
                {
                    using (WebClient webClient = new WebClient())
                    {
                        // The configured domain rewrite is not applied in this layout; the stored
                        // ImageUrl is downloaded as is.
                        byte[] qrImageBytes = webClient.DownloadData(qrCode.ImageUrl);
                        byte[] stampImageBytes = webClient.DownloadData(logoParams.First().Value);

                        // Load QR
                        using (MemoryStream qrImageStream = new MemoryStream(qrImageBytes))
                        using (MemoryStream stampImageStream = new MemoryStream(stampImageBytes))
                        using (SKBitmap qrImage = SKBitmap.Decode(qrImageStream))
                        using (SKBitmap stampImage = SKBitmap.Decode(stampImageStream))
                        {
                            // ghép ảnh zscale ảnh và giảm chát lượng

                            int newSize = 150;

                            // Both images are resampled to 150 x 150 pixels and re-encoded as PNG
                            // before embedding. Drawn at 28.35 points (10 mm), that is about 381
                            // pixels per inch.
                            using (var resizedQr = qrImage.Resize(
                                       new SKImageInfo(newSize, newSize), SKFilterQuality.High))
                            using (var image = SKImage.FromBitmap(resizedQr))
                            using (var pngImage = image.Encode(SKEncodedImageFormat.Png, 50))
                            using (var resizeStamp = stampImage.Resize(
                                       new SKImageInfo(newSize, newSize), SKFilterQuality.High))
                            using (var stampIMG = SKImage.FromBitmap(resizeStamp))
                            using (var stampPngImage = stampIMG.Encode(SKEncodedImageFormat.Png, 100))
                            using (MemoryStream pdfQrStream = new MemoryStream(pngImage.ToArray()))
                            using (MemoryStream pdfStampStream = new MemoryStream(stampPngImage.ToArray()))
                            {
                                pdfQrStream.Position = 0;
                                pdfStampStream.Position = 0;

                                // Vẽ hình ảnh từ MemoryStream lên canvas PDF
                                PdfBitmap qrPdfImage = new PdfBitmap(pdfQrStream);
                                PdfBitmap stampPdfImage = new PdfBitmap(pdfStampStream);
                                // The logo starts exactly at x + qrSize, so the pair spans 56.7
                                // points, within the 57-point stampSize used for stepping.
                                graphics.DrawImage(qrPdfImage, x, y, qrSize, qrSize);
                                graphics.DrawImage(stampPdfImage, x + qrSize, y, qrSize, qrSize);
                                // Vẽ tên QR Code
                                // Vẽ chữ lên canvas bên phải
                                string qrFileName =
                                    Path.GetFileNameWithoutExtension(qrCode
                                        .Code);
                                SizeF qrTextSize = font.MeasureString(qrFileName);
                                // Centring subtracts the text width from the image width. A
                                // 20-point-wide caption gives an offset of (28.35 - 20) / 2 =
                                // 4.175, and a caption wider than 28.35 gets a negative offset and
                                // extends past the left edge.
                                float qrTextX = x + (qrSize - qrTextSize.Width) / 2; // Căn giữa chữ dưới hình ảnh bên trái
                                float qrTextY = y + qrSize + 2; // Khoảng cách 2 điểm so với cạnh dưới hình ảnh

                                graphics.DrawString(
                                    qrFileName,
                                    font,
                                    PdfBrushes.Black,
                                    new PointF(qrTextX, qrTextY));

                                // The fixed caption under the logo is centred the same way inside
                                // the logo column, which starts at x + qrSize.
                                SizeF stampTextSize =
                                    font.MeasureString("Truy xuất nguồn gốc");
                                float stampTextX = x + qrSize + (qrSize - stampTextSize.Width) / 2;
                                float stampTextY = y + qrSize + 2;

                                graphics.DrawString(
                                    "Truy xuất nguồn gốc",
                                    font,
                                    PdfBrushes.Black,
                                    new PointF(stampTextX, stampTextY));
                            }
                        }
                    }
                }
                catch (WebException exception)
                {
                    // Both handlers log and rethrow, so one failed download or decode aborts the
                    // whole document. Only this branch includes the URL in the log.
                    _logger.LogError("Lỗi khi tải QR từ URL: " + qrCode.ImageUrl + "\nChi tiết: " +
                                          exception.Message);
                    throw;
                }
                catch (Exception exception)
                {
                    _logger.LogError("Lỗi khi xử lý QR Code: " + exception.Message);
                    throw;
                }

                // Tính toán vị trí mới cho QR code tiếp theo
                x += stampSize + padding;
                imageCounter++;
                // Columns step 57 + 11.336 = 68.336 points, so 11 stamps reach x ≈ 751.4. Rows
                // step 57 points, so the 20th row starts at 11.336 + 19 x 57 ≈ 1094.3. Both fit
                // inside an A3 page less its 20-point margins.
                if (imageCounter % qrPerRow == 0)
                {
                    x = padding;
                    y += stampSize;
                }
            }

            // The document is saved before the font stream is closed, and then the document is
            // closed.
            MemoryStream pdfStream = new MemoryStream();
            document.Save(pdfStream);
            fontStream.Close();
            document.Close(true);
            return pdfStream;
        }

        /// <summary>
        /// Builds a synchronous bare-QR layout: a 20 x 20 grid per A3 page, each QR with its code
        /// caption. It applies the same configured domain rewrite as the card layout and skips
        /// empty URLs as the logo layout does.
        /// </summary>
        public MemoryStream GeneratePDFWithQrDataWithoutBackground(Guid applicationId, List<QREntity> qrCodes)
        {
            bool isReplace = false;
            bool.TryParse(_configuration["QrSettings:ExportPdfConfig:IsReplace"], out isReplace);
            var replaceFrom = _configuration["QrSettings:ExportPdfConfig:OriginDomain"];
            var replaceTo = _configuration["QrSettings:ExportPdfConfig:ReplaceDomain"];
            
            float qrSize = 28.35f; // Kích thước QR code (10mm x 10mm, chuyển đổi sang point)
            float padding = 11.336f; // Khoảng cách giữa các QR code (4mm, chuyển đổi sang point)
            float paddingY = 10f; // Khoảng cách thêm giữa các hàng QR code (point)
            PdfFont font = new PdfStandardFont(PdfFontFamily.Helvetica, 3f);
            // Columns step 28.35 + 11.336 = 39.686 points, so the 20th QR ends near x = 793.7.
            // Rows step 28.35 + 10 + 11.336 = 49.686 points, so the 20th row starts near y =
            // 955.4.
            int qrPerRow = 20;
            int qrPerColumn = 20;
            PdfDocument document = new PdfDocument();
            document.PageSettings.Size = PdfPageSize.A3;
            document.PageSettings.SetMargins(20f, 20f);
            PdfGraphics graphics = document.Pages.Add().Graphics;
            float x = padding;
            float y = padding;
            int imageCounter = 0;
            foreach (QREntity qrCode in qrCodes)
            {
                if (string.IsNullOrEmpty(qrCode.ImageUrl))
                {
                    _logger.LogError("Đường dẫn ảnh Qr không tồn tại! ID bản ghi: {0}", $"{qrCode.Id}");
                    continue;
                }

                // The page cap is 400. Because empty-URL entries never increment imageCounter, the
                // cap counts only drawn codes.
                if (imageCounter >= qrPerRow * qrPerColumn)
                {
                    graphics = document.Pages.Add().Graphics;
                    x = padding;
                    y = padding;
                    imageCounter = 0;
                }
                
                string imageUrl = qrCode.ImageUrl;
                if (isReplace && !string.IsNullOrEmpty(replaceFrom) && !string.IsNullOrEmpty(replaceTo))
                {
                    imageUrl = qrCode.ImageUrl?.Replace(replaceFrom, replaceTo);
                }
                try
                {
                    using (WebClient webClient = new WebClient())
                    {
                        using (MemoryStream qrImageStream = new MemoryStream(webClient.DownloadData(imageUrl)))
                        {
                            // The QR is resampled to 150 x 150 pixels and re-encoded as PNG before
                            // being drawn at 28.35 points.
                            using (SKBitmap skBitmap = SKBitmap.Decode(qrImageStream))
                            {
                                int newSize = 150;
                                using (SKBitmap resizedBitmap = skBitmap.Resize(
                                           new SKImageInfo(newSize, newSize), SKFilterQuality.High))
                                using (SKImage image = SKImage.FromBitmap(resizedBitmap))
                                using (SKData pngImage = image.Encode(SKEncodedImageFormat.Png, 50))
                                using (MemoryStream pdfImageStream = new MemoryStream(pngImage.ToArray()))
                                {
                                    pdfImageStream.Position = 0;
                                    PdfBitmap qrImage = new PdfBitmap(pdfImageStream);
                                    graphics.DrawImage(qrImage, x, y, qrSize, qrSize);
                                    string fileNameWithoutExtension =
                                        Path.GetFileNameWithoutExtension(qrCode
                                            .Code);
                                    SizeF sizeF = font.MeasureString(fileNameWithoutExtension);
                                    float textX = x + (qrSize - sizeF.Width) / 2f;
                                    float textY = y + qrSize + 2f;
                                    graphics.DrawString(
                                        fileNameWithoutExtension,
                                        font,
                                        PdfBrushes.Black,
                                        new PointF(textX, textY));
                                }
                            }
                        }
                    }
                }
                catch (WebException exception)
                {
                    // This logs the URL after any domain rewrite, which is the URL that was
                    // actually requested.
                    _logger.LogError("Lỗi khi tải QR từ URL: " + imageUrl + "\nChi tiết: " +
                                          exception.Message);
                    throw;
                }
                catch (Exception exception)
                {
                    _logger.LogError("Lỗi khi xử lý QR Code: " + exception.Message);
                    throw;
                }

                // Tính toán vị trí mới cho QR code tiếp theo
                x += qrSize + padding;
                imageCounter++;
                // Kiểm tra nếu QR code cuối cùng của hàng hiện tại
                if (imageCounter % qrPerRow == 0)
                {
                    x = padding; // Chuyển đến hàng mới
                    y += qrSize + paddingY + padding; // Cập nhật vị trí Y
                }
            }

            MemoryStream pdfStream = new MemoryStream();
            document.Save(pdfStream);
            document.Close(true);
            return pdfStream;
        }
        
        /// <summary>
        /// Validates the range and then queues the linking work. It returns the input model as soon
        /// as the job is queued, so failures inside the job never reach this caller. The checks run
        /// in order: both serial numbers within NumberNext, then the exact format and prefix in
        /// GetListCode, then every code present among the inactive codes.
        /// </summary>
        public async Task<RelationQRCodeModel> RelateObjectToQRCode(
            Guid applicationId,
            RelationQRCodeModel model,
            RequestUser actor)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            if (actor == null)
            {
                throw new ArgumentNullException(nameof(actor));
            }

            Sequence sequence = await _sequenceService.FindAsync(applicationId, QRCodeSequenceForQRLot);
            string prefix = sequence.Prefix;
            // The number after the prefix is parsed as a long. With NumberNext 300, SerialEnd
            // "AB000301" yields 301 > 300 and raises the not-found message. This runs before the
            // prefix itself is checked.
            if (sequence.NumberNext < long.Parse(model.SerialBegin.Substring(sequence.Prefix.Length)))
            {
                throw new Exception(IQRExtendService.Message_QRCodeNotFound);
            }

            if (sequence.NumberNext < long.Parse(model.SerialEnd.Substring(sequence.Prefix.Length)))
            {
                throw new Exception(IQRExtendService.Message_QRCodeNotFound);
            }

            // The expected serial length is the prefix length plus Padding, for example 2 + 6 = 8
            // characters.
            int lengthCode = sequence.Prefix.Length + sequence.Padding;
            List<string> listCode = GetListCode(model.SerialBegin, model.SerialEnd, prefix, lengthCode);
            if (listCode == null || listCode.Count == 0)
            {
                throw new Exception(IQRExtendService.Message_InvalidCode);
            }

            // Only codes with IsActive false are fetched. Zero matches raise the all-used message,
            // and any shortfall raises the some-used message, so a partly available range is
            // rejected as a whole instead of being linked in part.
            var qrCodes = await _qrCodeService.GetAllAsync(applicationId, new QRService.Models.QRCodeQueryModel
            {
                ListCodes = listCode,
                IsActive = false,
                PageSize = listCode.Count
            });
            if (qrCodes.Content == null || qrCodes.TotalRecords == 0)
            {
                throw new Exception(IQRExtendService.Message_QRCodeAllUsed);
            }

            if (qrCodes.TotalRecords < listCode.Count)
            {
                throw new Exception(IQRExtendService.Messaage_QRCodeSomeUsed);
            }
            
            // Thực hiện công việc xử lý QR trong nền.
            BackgroundJob.Enqueue(() => ProcessQrStampJob(
                applicationId,
                qrCodes.Content.ToList(),
                model.RelatedObj,
                actor.UserId));
            
            // Hangfire serialises the enqueued arguments, including the full entity list.
            // ProcessQrStampJob runs later on an instance created by Hangfire's job activator.
            return model;
        }
        
        /// <summary>
        /// Returns null on a length mismatch, a prefix mismatch or a reversed range. For example,
        /// "AB000005" to "AB000007" with prefix "AB" and length 8 yields AB000005, AB000006 and
        /// AB000007.
        /// </summary>
        public virtual List<string> GetListCode(string serialBegin, string serialEnd, string prefix, int length)
        {
            if (serialBegin.Length != serialEnd.Length || serialBegin.Length != length)
            {
                return null;
            }

            string beginPrefix = serialBegin.Substring(0, prefix.Length);
            string endPrefix = serialEnd.Substring(0, prefix.Length);
            // Both prefixes must equal the sequence prefix by exact, case-sensitive comparison.
            if (beginPrefix != endPrefix || beginPrefix != prefix)
            {
                return null;
            }

            int beginNumber = int.Parse(serialBegin.Substring(prefix.Length));
            int endNumber = int.Parse(serialEnd.Substring(prefix.Length));
            if (beginNumber > endNumber)
            {
                return null;
            }

            List<string> codes = [];
            // Numbers are left-padded with zeros to the digit width, which is the total length
            // minus the prefix length.
            int totalWidth = length - prefix.Length;
            for (int i = beginNumber; i <= endNumber; i++)
            {
                codes.Add(prefix + i.ToString().PadLeft(totalWidth, '0'));
            }

            return codes;
        }

        /// <summary>
        /// Runs as the Hangfire job. It wraps the single related object in a list and hands
        /// everything to the QR code service. An exception here fails the job, not the request that
        /// queued it.
        /// </summary>
        public async Task ProcessQrStampJob(
            Guid applicationId,
            List<QREntity> qrEntities,
            RelatedObj relatedObjModel,
            Guid actorId)
        {
            if (qrEntities == null)
            {
                throw new ArgumentNullException(nameof(qrEntities));
            }

            if (relatedObjModel == null)
            {
                throw new ArgumentNullException(nameof(relatedObjModel));
            }

            List<RelatedObj> relatedObjs =
            [
                relatedObjModel
            ];
            await _qrCodeService.RelateObjectToQrCode(applicationId, qrEntities, relatedObjs, actorId);
        }

        /// <summary>
        /// Matches the application code exactly and case-sensitively. Several codes share one file.
        /// Unmatched codes return an empty string, which the card layout replaces with Default.png.
        /// </summary>
        public virtual string GetBackgroundImageName(string appCode)
        {
            return appCode switch
            {
                "dn-cuulong" => "CuuLong.png",
                "dn-beifang" => "BeiFang.png",
                "dn-dongmo" => "DongMo.png",
                "dn-ducquy" => "DucQuy.png",
                "dn-haibinh" => "HaiBinh.png",
                "dn-vanhkhuyen" => "HongVanhKhuyen.png",
                "dn-luavy" => "LuaVy.png",
                "dn-nhattien" => "NhatTien.png",
                "dn-thanhloc" => "ThanhLoc.png",
                "dn-thienphu" => "ThienPhu.png",
                "dn-toanthuong" => "ToanThuong.png",
                "dn-chels" => "CheTBLS.png",
                "dn-yencong" => "YenCong.png",
                "htx-san-xuat-tieu-thu-mat-ong-su-vet-bien-kim-son" => "TEM_TXNG_NB.png",
                "htx-nuoi-ong-mat-27/7" => "TEM_TXNG_NB.png",
                "htx-mat-ong-vung-doi" => "TEM_TXNG_NB.png",
                _ => string.Empty
            };
        }
    }

    #endregion
    /// <summary>
    /// Lot service variant that makes each published lot generate trace-info QR content, with links
    /// built from an application-level base URL.
    /// </summary>
    public class TraceabilityQRLotService : QrLotService
    {
        private readonly ISysParamService _sysParamService;

        /// <summary>
        /// Message key carried by the exception when the "qr-baseurl" parameter is missing.
        /// </summary>
        public const string Message_QRBaseUrlNotFound = "QRBaseUrlNotFound";

        public TraceabilityQRLotService(IQrLotRepository qrLotRepository, ISequenceService sequenceService, IQRCodeService qRCodeService, ISysParamService sysParamService, IWebHostEnvironment environment) : base(qrLotRepository, sequenceService, qRCodeService, environment)
        {
            _sysParamService = sysParamService;
        }

        /// <summary>
        /// Looks up "qr-baseurl" for the application and throws when it is missing. It then
        /// overwrites any GenerateQRConfigs on the caller's model with the CreateTraceInfo content
        /// type and that base URL before delegating, so the caller's model is changed in place.
        /// </summary>
        public override async Task<QrLotEntity> PublishQrLot(Guid applicationId, QrLotPublishModel qrLotPublishModel, RequestUser actor)
        {
            var baseUrl = await _sysParamService.FindByKeyAsync(applicationId, "qr-baseurl")
                ?? throw new ArgumentException(Message_QRBaseUrlNotFound);
            qrLotPublishModel.GenerateQRConfigs = new GenerateQRConfigs()
            {
                ContentType = QRContentType.CreateTraceInfo,
                BaseUrl = baseUrl.Value
            };
            return await base.PublishQrLot(applicationId, qrLotPublishModel, actor);
        }
    }
}
