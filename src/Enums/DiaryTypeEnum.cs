/*
 * Each member has an explicit integer value. ExecutionWorkTypeEnum starts at 0, while
 * DiaryTypeEnum and VehicleTypeEnum start at 1.
 */
namespace GALREVAN.ProductTraceability.Business.Enums
{
    public enum DiaryTypeEnum
    {
        NhatKyThucHienCongViec = 1,
        NhatKyDongLoDongGoi = 2,
        NhatKyNhapXuat = 3,
        QuanLyDonGiaoHang = 4,
        QuanLyPhanTuyen = 5,
    }

    public enum ExecutionWorkTypeEnum
    {
        NhapKho = 0,
        XuatKho = 1,
        TamNhapTaiXuat = 2,
    }

    public enum VehicleTypeEnum
    {
        XeChinh = 1,
        XePhu = 2,
    }
}
