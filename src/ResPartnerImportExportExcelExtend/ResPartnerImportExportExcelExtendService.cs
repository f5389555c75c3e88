using GALREVAN.BasePartner.ImportExportExcelBusiness;

namespace GALREVAN.ProductTraceability.Business.ResPartnerImportExportExcelExtend
{
    /// <summary>
    /// This project's res-partner import/export, bound in place of the platform's shared one.
    /// </summary>
    public class ResPartnerImportExportExcelExtendService : IResPartnerImportExportExcelService
    {
    }
}
