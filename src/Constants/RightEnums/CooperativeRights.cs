/*
 * Defines the cooperative-area permission codes as an int-backed enum. Each member pairs an
 * explicit numeric value with a DisplayAttribute that carries an underscore-joined Name key, the
 * GroupName "Cooperative" and a Vietnamese Description. Members come in 28 blocks of four, one
 * each for Create, Read, Update and Delete on a single feature, for 112 members in all. Code that
 * casts a member to int sees only the number. Code that reads the DisplayAttribute through
 * reflection sees only the label strings, so the two must be kept in step by hand here.
 */
using System.ComponentModel.DataAnnotations;

namespace GALREVAN.ProductTraceability.Business.Constants.RightEnums;

/// <summary>
/// Every value is written out explicitly, so reordering members never changes the number a member
/// converts to. All 112 values are distinct, so casting any listed integer back to this enum maps
/// to exactly one member name. Enum.GetValues returns members sorted by value, not in declaration
/// order, and the numbers are not contiguous. Code must not assume that a value plus one is the
/// next member.
/// </summary>
public enum CooperativeRights
{
    /// <summary>
    /// This is the only block whose Name has two underscore-separated parts ("Cooperative_Read")
    /// instead of three. Splitting a Name on '_' yields two pieces here and three everywhere else,
    /// so parsing must handle both shapes. Read is declared before Create, but Read is 124930 and
    /// Create is 124929. Enum.GetValues therefore lists Create first for this block.
    /// </summary>
    [Display(Name = "Cooperative_Read", GroupName = "Cooperative",Description = "Quyền Xem Hợp tác xã")]
    CooperativeRead = 124930,
    /// <summary>
    /// Within this first block, Create, Read, Update and Delete take 124929, 124930, 124931 and
    /// 124932. That is ascending order by action, even though the declaration order puts Read
    /// first. These four are the only values below the 827xxx range used by every other block.
    /// </summary>
    [Display(Name = "Cooperative_Create", GroupName = "Cooperative",Description = "Quyền Thêm mới Hợp tác xã")]
    CooperativeCreate = 124929,
    [Display(Name = "Cooperative_Update", GroupName = "Cooperative",Description = "Quyền Cập nhật Hợp tác xã")]
    CooperativeUpdate = 124931,
    [Display(Name = "Cooperative_Delete", GroupName = "Cooperative",Description = "Quyền Xóa Hợp tác xã")]
    CooperativeDelete = 124932,
    /// <summary>
    /// The CooperativeMember block takes 827648 to 827651 in Create, Read, Update, Delete order.
    /// From here on, each block's declared order matches its value order, so GetValues lists these
    /// members in the order written.
    /// </summary>
    [Display(Name = "Cooperative_CooperativeMember_Create", GroupName = "Cooperative",Description = "Quyền Thêm mới thành viên HTX")]
    CooperativeCooperativeMemberCreate = 827648,
    [Display(Name = "Cooperative_CooperativeMember_Read", GroupName = "Cooperative",Description = "Quyền Xem thành viên HTX")]
    CooperativeCooperativeMemberRead = 827649,
    [Display(Name = "Cooperative_CooperativeMember_Update", GroupName = "Cooperative",Description = "Quyền Cập nhật thành viên HTX")]
    CooperativeCooperativeMemberUpdate = 827650,
    [Display(Name = "Cooperative_CooperativeMember_Delete", GroupName = "Cooperative",Description = "Quyền Xóa thành viên HTX")]
    CooperativeCooperativeMemberDelete=827651,
    /// <summary>
    /// A prefix test on the Name "Cooperative_MemberSatisfaction" also matches the
    /// MemberSatisfactionReport block further down. Matching must include the trailing underscore,
    /// as in "Cooperative_MemberSatisfaction_", to stay inside this block. Values here run 827652
    /// to 827655.
    /// </summary>
    [Display(Name = "Cooperative_MemberSatisfaction_Create", GroupName = "Cooperative",Description = "Quyền Thêm mới phiếu đánh giá mức độ hài lòng của thành viên HTX")]
    CooperativeMemberSatisfactionCreate=827652,
    [Display(Name = "Cooperative_MemberSatisfaction_Read", GroupName = "Cooperative",Description = "Quyền Xem phiếu đánh giá mức độ hài lòng của thành viên HTX")]
    CooperativeMemberSatisfactionRead=827653,
    [Display(Name = "Cooperative_MemberSatisfaction_Update", GroupName = "Cooperative",Description = "Quyền Cập nhật phiếu đánh giá mức độ hài lòng của thành viên HTX")]
    CooperativeMemberSatisfactionUpdate=827654,
    [Display(Name = "Cooperative_MemberSatisfaction_Delete", GroupName = "Cooperative",Description = "Quyền Xóa phiếu đánh giá mức độ hài lòng của thành viên HTX")]
    CooperativeMemberSatisfactionDelete=827655,
    /// <summary>
    /// The ActivitiesReport and CooperativeActivities blocks have different Names, and the same
    /// Description wording apart from the leading "báo cáo". Name and value are what tell them
    /// apart.
    /// </summary>
    [Display(Name = "Cooperative_ActivitiesReport_Create", GroupName = "Cooperative",Description = "Quyền Thêm mới báo cáo tình hình hoạt động hàng năm của HTX, LHHTX, THT")]
    CooperativeActivitiesReportCreate=827656,
    [Display(Name = "Cooperative_ActivitiesReport_Read", GroupName = "Cooperative",Description = "Quyền Xem báo cáo tình hình hoạt động hàng năm của HTX, LHHTX, THT")]
    CooperativeActivitiesReportRead=827657,
    /// <summary>
    /// This block is split across a gap in the numbers. Create is 827656 and Read is 827657, but
    /// Update jumps to 827664 and Delete is 827665. Deriving Update as Create + 2 would give
    /// 827658, which no member holds. Casting 827658 to this enum would produce an unnamed value
    /// whose ToString is just "827658".
    /// </summary>
    [Display(Name = "Cooperative_ActivitiesReport_Update", GroupName = "Cooperative",Description = "Quyền Cập nhật báo cáo tình hình hoạt động hàng năm của HTX, LHHTX, THT")]
    CooperativeActivitiesReportUpdate=827664,
    [Display(Name = "Cooperative_ActivitiesReport_Delete", GroupName = "Cooperative",Description = "Quyền Xóa báo cáo tình hình hoạt động hàng năm của HTX, LHHTX, THT")]
    CooperativeActivitiesReportDelete=827665,
    /// <summary>
    /// CooperativeActivities resumes right after the gap at 827666 to 827669. The previous block's
    /// Update and Delete, 827664 and 827665, sit immediately before it numerically.
    /// </summary>
    [Display(Name = "Cooperative_CooperativeActivities_Create", GroupName = "Cooperative",Description = "Quyền Thêm mới tình hình hoạt động hàng năm của HTX, LHHTX, THT")]
    CooperativeCooperativeActivitiesCreate=827666,
    [Display(Name = "Cooperative_CooperativeActivities_Read", GroupName = "Cooperative",Description = "Quyền Xem tình hình hoạt động hàng năm của HTX, LHHTX, THT")]
    CooperativeCooperativeActivitiesRead=827667,
    [Display(Name = "Cooperative_CooperativeActivities_Update", GroupName = "Cooperative",Description = "Quyền Cập nhật tình hình hoạt động hàng năm của HTX, LHHTX, THT")]
    CooperativeCooperativeActivitiesUpdate=827668,
    [Display(Name = "Cooperative_CooperativeActivities_Delete", GroupName = "Cooperative",Description = "Quyền Xóa tình hình hoạt động hàng năm của HTX, LHHTX, THT")]
    CooperativeCooperativeActivitiesDelete=827669,
    /// <summary>
    /// RatingResultReport uses 827670 to 827673, consecutive, so within this block Update is Create
    /// + 2 (827670 + 2 = 827672).
    /// </summary>
    [Display(Name = "Cooperative_RatingResultReport_Create", GroupName = "Cooperative",Description = "Quyền Thêm mới báo cáo kết quả, đánh giá xếp loại của HTX, LHHTX, THT")]
    CooperativeRatingResultReportCreate=827670,
    [Display(Name = "Cooperative_RatingResultReport_Read", GroupName = "Cooperative",Description = "Quyền Xem báo cáo kết quả, đánh giá xếp loại của HTX, LHHTX, THT")]
    CooperativeRatingResultReportRead=827671,
    [Display(Name = "Cooperative_RatingResultReport_Update", GroupName = "Cooperative",Description = "Quyền Cập nhật báo cáo kết quả, đánh giá xếp loại của HTX, LHHTX, THT")]
    CooperativeRatingResultReportUpdate=827672,
    [Display(Name = "Cooperative_RatingResultReport_Delete", GroupName = "Cooperative",Description = "Quyền Xóa báo cáo kết quả, đánh giá xếp loại của HTX, LHHTX, THT")]
    CooperativeRatingResultReportDelete=827673,
    /// <summary>
    /// These four Descriptions are word-for-word the same as the RatingResultReport Descriptions
    /// above. A list built from Description alone shows two identical sets of labels. Only the Name
    /// ("BusinessResultReport" against "RatingResultReport") and the values 827680 to 827683
    /// distinguish them.
    /// </summary>
    [Display(Name = "Cooperative_BusinessResultReport_Create", GroupName = "Cooperative",Description = "Quyền Thêm mới báo cáo kết quả, đánh giá xếp loại của HTX, LHHTX, THT")]
    CooperativeBusinessResultReportCreate=827680,
    [Display(Name = "Cooperative_BusinessResultReport_Read", GroupName = "Cooperative",Description = "Quyền Xem báo cáo kết quả, đánh giá xếp loại của HTX, LHHTX, THT")]
    CooperativeBusinessResultReportRead=827681,
    [Display(Name = "Cooperative_BusinessResultReport_Update", GroupName = "Cooperative",Description = "Quyền Cập nhật báo cáo kết quả, đánh giá xếp loại của HTX, LHHTX, THT")]
    CooperativeBusinessResultReportUpdate=827682,
    [Display(Name = "Cooperative_BusinessResultReport_Delete", GroupName = "Cooperative",Description = "Quyền Xóa báo cáo kết quả, đánh giá xếp loại của HTX, LHHTX, THT")]
    CooperativeBusinessResultReportDelete=827683,
    /// <summary>
    /// MemberBenefitsReport runs 827684 to 827687. Its Descriptions end with a period, unlike most
    /// others, so exact-string comparison on Description must include it.
    /// </summary>
    [Display(Name = "Cooperative_MemberBenefitsReport_Create", GroupName = "Cooperative",Description = "Quyền Thêm mới báo cáo HTX nông nghiêp theo Lợi ích của các thành viên hợp tác xã.")]
    CooperativeMemberBenefitsReportCreate=827684,
    [Display(Name = "Cooperative_MemberBenefitsReport_Read", GroupName = "Cooperative",Description = "Quyền Xem báo cáo HTX nông nghiêp theo Lợi ích của các thành viên hợp tác xã.")]
    CooperativeMemberBenefitsReportRead=827685,
    [Display(Name = "Cooperative_MemberBenefitsReport_Update", GroupName = "Cooperative",Description = "Quyền Cập nhật báo cáo HTX nông nghiêp theo Lợi ích của các thành viên hợp tác xã.")]
    CooperativeMemberBenefitsReportUpdate=827686,
    [Display(Name = "Cooperative_MemberBenefitsReport_Delete", GroupName = "Cooperative",Description = "Quyền Xóa báo cáo HTX nông nghiêp theo Lợi ích của các thành viên hợp tác xã.")]
    CooperativeMemberBenefitsReportDelete=827687,
    /// <summary>
    /// OperatingCapitalReport is split like ActivitiesReport. Create is 827688 and Read is 827689,
    /// then Update is 827696 and Delete is 827697. Code that groups a block's four members by
    /// numeric proximity will separate this block.
    /// </summary>
    [Display(Name = "Cooperative_OperatingCapitalReport_Create", GroupName = "Cooperative",Description = "Quyền Thêm mới báo cáo HTX nông nghiêp theo vốn hoạt động của HTX")]
    CooperativeOperatingCapitalReportCreate=827688,
    [Display(Name = "Cooperative_OperatingCapitalReport_Read", GroupName = "Cooperative",Description = "Quyền Xem báo cáo HTX nông nghiêp theo vốn hoạt động của HTX")]
    CooperativeOperatingCapitalReportRead=827689,
    [Display(Name = "Cooperative_OperatingCapitalReport_Update", GroupName = "Cooperative",Description = "Quyền Cập nhật báo cáo HTX nông nghiêp theo vốn hoạt động của HTX")]
    CooperativeOperatingCapitalReportUpdate=827696,
    [Display(Name = "Cooperative_OperatingCapitalReport_Delete", GroupName = "Cooperative",Description = "Quyền Xóa báo cáo HTX nông nghiêp theo vốn hoạt động của HTX")]
    CooperativeOperatingCapitalReportDelete=827697,
    /// <summary>
    /// MembershipSizeReport takes 827698 to 827701, filling the space right after the previous
    /// block's Delete at 827697.
    /// </summary>
    [Display(Name = "Cooperative_MembershipSizeReport_Create", GroupName = "Cooperative",Description = "Quyền Thêm mới báo cáo HTX nông nghiêp theo Quy mô thành viên của HTX")]
    CooperativeMembershipSizeReportCreate=827698,
    [Display(Name = "Cooperative_MembershipSizeReport_Read", GroupName = "Cooperative",Description = "Quyền Xem báo cáo HTX nông nghiêp theo Quy mô thành viên của HTX")]
    CooperativeMembershipSizeReportRead=827699,
    [Display(Name = "Cooperative_MembershipSizeReport_Update", GroupName = "Cooperative",Description = "Quyền Cập nhật báo cáo HTX nông nghiêp theo Quy mô thành viên của HTX")]
    CooperativeMembershipSizeReportUpdate=827700,
    [Display(Name = "Cooperative_MembershipSizeReport_Delete", GroupName = "Cooperative",Description = "Quyền Xóa báo cáo HTX nông nghiêp theo Quy mô thành viên của HTX")]
    CooperativeMembershipSizeReportDelete=827701,
    /// <summary>
    /// RewardedReport runs 827702 to 827705, consecutive, with no gap before the next block's
    /// 827712.
    /// </summary>
    [Display(Name = "Cooperative_RewardedReport_Create", GroupName = "Cooperative",Description = "Quyền Thêm mới báo cáo theo HTX được khen thưởng trong năm")]
    CooperativeRewardedReportCreate=827702,
    [Display(Name = "Cooperative_RewardedReport_Read", GroupName = "Cooperative",Description = "Quyền Xem báo cáo theo HTX được khen thưởng trong năm")]
    CooperativeRewardedReportRead=827703,
    [Display(Name = "Cooperative_RewardedReport_Update", GroupName = "Cooperative",Description = "Quyền Cập nhật báo cáo theo HTX được khen thưởng trong năm")]
    CooperativeRewardedReportUpdate=827704,
    [Display(Name = "Cooperative_RewardedReport_Delete", GroupName = "Cooperative",Description = "Quyền Xóa báo cáo theo HTX được khen thưởng trong năm")]
    CooperativeRewardedReportDelete=827705,
    /// <summary>
    /// This block's Names begin "Cooperative_MemberSatisfactionReport_", which also starts with
    /// "Cooperative_MemberSatisfaction". Any prefix check for the earlier block that omits the
    /// trailing underscore would wrongly take these four as well. Values are 827712 to 827715.
    /// </summary>
    [Display(Name = "Cooperative_MemberSatisfactionReport_Create", GroupName = "Cooperative",Description = "Quyền Thêm mới báo cáo HTX nông nghiêp theo mức độ hài lòng thành viên của HTX")]
    CooperativeMemberSatisfactionReportCreate=827712,
    [Display(Name = "Cooperative_MemberSatisfactionReport_Read", GroupName = "Cooperative",Description = "Quyền Xem báo cáo HTX nông nghiêp theo mức độ hài lòng thành viên của HTX")]
    CooperativeMemberSatisfactionReportRead=827713,
    [Display(Name = "Cooperative_MemberSatisfactionReport_Update", GroupName = "Cooperative",Description = "Quyền Cập nhật báo cáo HTX nông nghiêp theo mức độ hài lòng thành viên của HTX")]
    CooperativeMemberSatisfactionReportUpdate=827714,
    [Display(Name = "Cooperative_MemberSatisfactionReport_Delete", GroupName = "Cooperative",Description = "Quyền Xóa báo cáo HTX nông nghiêp theo mức độ hài lòng thành viên của HTX")]
    CooperativeMemberSatisfactionReportDelete=827715,
    /// <summary>
    /// CooperationGroupInformation takes 827716 to 827719. Its GroupName is still "Cooperative", so
    /// grouping by GroupName puts it with every other block here rather than in a group of its own.
    /// </summary>
    [Display(Name = "Cooperative_CooperationGroupInformation_Create", GroupName = "Cooperative",Description = "Quyền Thêm mới THT")]
    CooperativeCooperationGroupInformationCreate=827716,
    [Display(Name = "Cooperative_CooperationGroupInformation_Read", GroupName = "Cooperative",Description = "Quyền Xem THT")]
    CooperativeCooperationGroupInformationRead=827717,
    [Display(Name = "Cooperative_CooperationGroupInformation_Update", GroupName = "Cooperative",Description = "Quyền Cập nhật THT")]
    CooperativeCooperationGroupInformationUpdate=827718,
    [Display(Name = "Cooperative_CooperationGroupInformation_Delete", GroupName = "Cooperative",Description = "Quyền Xóa THT")]
    CooperativeCooperationGroupInformationDelete=827719,
    /// <summary>
    /// ScaleReport is another split block. Create is 827720 and Read is 827721, then Update is
    /// 827728 and Delete is 827729.
    /// </summary>
    [Display(Name = "Cooperative_ScaleReport_Create", GroupName = "Cooperative",Description = "Quyền Thêm mới báo cáo số lượng HTX theo Quy mô")]
    CooperativeScaleReportCreate=827720,
    [Display(Name = "Cooperative_ScaleReport_Read", GroupName = "Cooperative",Description = "Quyền Xem báo cáo số lượng HTX theo Quy mô")]
    CooperativeScaleReportRead=827721,
    [Display(Name = "Cooperative_ScaleReport_Update", GroupName = "Cooperative",Description = "Quyền Cập nhật báo cáo số lượng HTX theo Quy mô")]
    CooperativeScaleReportUpdate=827728,
    [Display(Name = "Cooperative_ScaleReport_Delete", GroupName = "Cooperative",Description = "Quyền Xóa báo cáo số lượng HTX theo Quy mô")]
    CooperativeScaleReportDelete=827729,
    /// <summary>
    /// ModelReport uses 827730 to 827733, continuing directly after ScaleReport's Delete at 827729.
    /// </summary>
    [Display(Name = "Cooperative_ModelReport_Create", GroupName = "Cooperative",Description = "Quyền Thêm mới báo cáo số lượng HTX theo Mô hình")]
    CooperativeModelReportCreate=827730,
    [Display(Name = "Cooperative_ModelReport_Read", GroupName = "Cooperative",Description = "Quyền Xem báo cáo số lượng HTX theo Mô hình")]
    CooperativeModelReportRead=827731,
    [Display(Name = "Cooperative_ModelReport_Update", GroupName = "Cooperative",Description = "Quyền Cập nhật báo cáo số lượng HTX theo Mô hình")]
    CooperativeModelReportUpdate=827732,
    [Display(Name = "Cooperative_ModelReport_Delete", GroupName = "Cooperative",Description = "Quyền Xóa báo cáo số lượng HTX theo Mô hình")]
    CooperativeModelReportDelete=827733,
    /// <summary>
    /// ClassificationResultReport uses 827734 to 827737. FieldClassificationReport then starts at
    /// 827744, leaving 827738 to 827743 unnamed.
    /// </summary>
    [Display(Name = "Cooperative_ClassificationResultReport_Create", GroupName = "Cooperative",Description = "Quyền Thêm mới báo cáo số lượng HTX theo Kết quả quả xếp loại")]
    CooperativeClassificationResultReportCreate=827734,
    [Display(Name = "Cooperative_ClassificationResultReport_Read", GroupName = "Cooperative",Description = "Quyền Xem báo cáo số lượng HTX theo Kết quả quả xếp loại")]
    CooperativeClassificationResultReportRead=827735,
    [Display(Name = "Cooperative_ClassificationResultReport_Update", GroupName = "Cooperative",Description = "Quyền Cập nhật báo cáo số lượng HTX theo Kết quả quả xếp loại")]
    CooperativeClassificationResultReportUpdate=827736,
    [Display(Name = "Cooperative_ClassificationResultReport_Delete", GroupName = "Cooperative",Description = "Quyền Xóa báo cáo số lượng HTX theo Kết quả quả xếp loại")]
    CooperativeClassificationResultReportDelete=827737,
    [Display(Name = "Cooperative_FieldClassificationReport_Create", GroupName = "Cooperative",Description = "Quyền Thêm mới báo cáo số lượng HTX theo Phân loại lĩnh vực")]
    CooperativeFieldClassificationReportCreate=827744,
    [Display(Name = "Cooperative_FieldClassificationReport_Read", GroupName = "Cooperative",Description = "Quyền Xem báo cáo số lượng HTX theo Phân loại lĩnh vực")]
    CooperativeFieldClassificationReportRead=827745,
    [Display(Name = "Cooperative_FieldClassificationReport_Update", GroupName = "Cooperative",Description = "Quyền Cập nhật báo cáo số lượng HTX theo Phân loại lĩnh vực")]
    CooperativeFieldClassificationReportUpdate=827746,
    [Display(Name = "Cooperative_FieldClassificationReport_Delete", GroupName = "Cooperative",Description = "Quyền Xóa báo cáo số lượng HTX theo Phân loại lĩnh vực")]
    CooperativeFieldClassificationReportDelete=827747,
    /// <summary>
    /// CooperativeReport starts at 827750, skipping 827748 and 827749 after the
    /// FieldClassificationReport block. It runs consecutively to 827753.
    /// </summary>
    [Display(Name = "Cooperative_CooperativeReport_Create", GroupName = "Cooperative",Description = "Quyền Thêm mới báo cáo số lượng HTX")]
    CooperativeCooperativeReportCreate=827750,
    [Display(Name = "Cooperative_CooperativeReport_Read", GroupName = "Cooperative",Description = "Quyền Xem báo cáo số lượng HTX")]
    CooperativeCooperativeReportRead=827751,
    [Display(Name = "Cooperative_CooperativeReport_Update", GroupName = "Cooperative",Description = "Quyền Cập nhật báo cáo số lượng HTX")]
    CooperativeCooperativeReportUpdate=827752,
    [Display(Name = "Cooperative_CooperativeReport_Delete", GroupName = "Cooperative",Description = "Quyền Xóa báo cáo số lượng HTX")]
    CooperativeCooperativeReportDelete=827753,
    /// <summary>
    /// CooperativeUnionReport takes 827760 to 827763. The Name prefix
    /// "Cooperative_CooperativeUnion" does not overlap any other block's prefix.
    /// </summary>
    [Display(Name = "Cooperative_CooperativeUnionReport_Create", GroupName = "Cooperative",Description = "Quyền Thêm mới báo cáo số lượng LHHTX")]
    CooperativeCooperativeUnionReportCreate=827760,
    [Display(Name = "Cooperative_CooperativeUnionReport_Read", GroupName = "Cooperative",Description = "Quyền Xem báo cáo số lượng LHHTX")]
    CooperativeCooperativeUnionReportRead=827761,
    [Display(Name = "Cooperative_CooperativeUnionReport_Update", GroupName = "Cooperative",Description = "Quyền Cập nhật báo cáo số lượng LHHTX")]
    CooperativeCooperativeUnionReportUpdate=827762,
    [Display(Name = "Cooperative_CooperativeUnionReport_Delete", GroupName = "Cooperative",Description = "Quyền Xóa báo cáo số lượng LHHTX")]
    CooperativeCooperativeUnionReportDelete=827763,
    /// <summary>
    /// "Cooperative_CooperativeMember" is also the start of the CooperativeMember block's Names
    /// near the top. A prefix test must include the segment's trailing underscore to tell the two
    /// apart. Values are 827764 to 827767.
    /// </summary>
    [Display(Name = "Cooperative_CooperativeMemberReport_Create", GroupName = "Cooperative",Description = "Quyền Thêm mới báo cáo số lượng thành viên HTX")]
    CooperativeCooperativeMemberReportCreate=827764,
    [Display(Name = "Cooperative_CooperativeMemberReport_Read", GroupName = "Cooperative",Description = "Quyền Xem báo cáo số lượng thành viên HTX")]
    CooperativeCooperativeMemberReportRead=827765,
    [Display(Name = "Cooperative_CooperativeMemberReport_Update", GroupName = "Cooperative",Description = "Quyền Cập nhật báo cáo số lượng thành viên HTX")]
    CooperativeCooperativeMemberReportUpdate=827766,
    [Display(Name = "Cooperative_CooperativeMemberReport_Delete", GroupName = "Cooperative",Description = "Quyền Xóa báo cáo số lượng thành viên HTX")]
    CooperativeCooperativeMemberReportDelete=827767,
    /// <summary>
    /// Create and Read here are 827768 and 827769. Update and Delete below jump to 827776 and
    /// 827777.
    /// </summary>
    [Display(Name = "Cooperative_CooperationGroupReport_Create", GroupName = "Cooperative",Description = "Quyền Thêm mới báo cáo số lượng THT")]
    CooperativeCooperationGroupReportCreate=827768,
    [Display(Name = "Cooperative_CooperationGroupReport_Read", GroupName = "Cooperative",Description = "Quyền Xem báo cáo số lượng THT")]
    CooperativeCooperationGroupReportRead=827769,
    /// <summary>
    /// The member identifiers for Update and Delete in this block drop the leading "Cooperative".
    /// The Display Name still reads "Cooperative_CooperationGroupReport_Update". Removing
    /// underscores from that Name gives "CooperativeCooperationGroupReportUpdate", which Enum.Parse
    /// rejects because the member is called CooperationGroupReportUpdate.
    /// </summary>
    [Display(Name = "Cooperative_CooperationGroupReport_Update", GroupName = "Cooperative",Description = "Quyền Cập nhật báo cáo số lượng THT")]
    CooperationGroupReportUpdate=827776,
    [Display(Name = "Cooperative_CooperationGroupReport_Delete", GroupName = "Cooperative",Description = "Quyền Xóa báo cáo số lượng THT")]
    CooperationGroupReportDelete=827777,
    /// <summary>
    /// "Cooperative_CooperationGroup" is a shared prefix of this block, CooperationGroupReport and
    /// CooperationGroupInformation. Matching on the full feature segment plus underscore keeps them
    /// apart. Values are 827778 to 827781.
    /// </summary>
    [Display(Name = "Cooperative_CooperationGroupMemberReport_Create", GroupName = "Cooperative",Description = "Quyền Thêm mới báo cáo số lượng thành viên THT")]
    CooperativeCooperationGroupMemberReportCreate=827778,
    [Display(Name = "Cooperative_CooperationGroupMemberReport_Read", GroupName = "Cooperative",Description = "Quyền Xem báo cáo số lượng thành viên THT")]
    CooperativeCooperationGroupMemberReportRead=827779,
    [Display(Name = "Cooperative_CooperationGroupMemberReport_Update", GroupName = "Cooperative",Description = "Quyền Cập nhật báo cáo số lượng thành viên THT")]
    CooperativeCooperationGroupMemberReportUpdate=827780,
    [Display(Name = "Cooperative_CooperationGroupMemberReport_Delete", GroupName = "Cooperative",Description = "Quyền Xóa báo cáo số lượng thành viên THT")]
    CooperativeCooperationGroupMemberReportDelete=827781,
    /// <summary>
    /// Both the identifiers and the Name strings spell the feature "FarmInfomation". Lookups by
    /// string, such as Enum.Parse or a comparison against Name, must use that exact spelling.
    /// Values are 827782 to 827785.
    /// </summary>
    [Display(Name = "Cooperative_FarmInfomation_Create", GroupName = "Cooperative",Description = "Quyền Thêm mới trang trại")]
    CooperativeFarmInfomationCreate=827782,
    [Display(Name = "Cooperative_FarmInfomation_Read", GroupName = "Cooperative",Description = "Quyền Xem trang trại")]
    CooperativeFarmInfomationRead=827783,
    [Display(Name = "Cooperative_FarmInfomation_Update", GroupName = "Cooperative",Description = "Quyền Cập nhật trang trại")]
    CooperativeFarmInfomationUpdate=827784,
    [Display(Name = "Cooperative_FarmInfomation_Delete", GroupName = "Cooperative",Description = "Quyền Xóa trang trại")]
    CooperativeFarmInfomationDelete=827785,
    /// <summary>
    /// EconomicDevelopment runs 827792 to 827795. The space from 827786 to 827791 holds no member.
    /// </summary>
    [Display(Name = "Cooperative_EconomicDevelopment_Create", GroupName = "Cooperative",Description = "Quyền Thêm mới theo dõi phát triển kinh tế")]
    CooperativeEconomicDevelopmentCreate=827792,
    [Display(Name = "Cooperative_EconomicDevelopment_Read", GroupName = "Cooperative",Description = "Quyền Xem theo dõi phát triển kinh tế")]
    CooperativeEconomicDevelopmentRead=827793,
    [Display(Name = "Cooperative_EconomicDevelopment_Update", GroupName = "Cooperative",Description = "Quyền Cập nhật theo dõi phát triển kinh tế")]
    CooperativeEconomicDevelopmentUpdate=827794,
    [Display(Name = "Cooperative_EconomicDevelopment_Delete", GroupName = "Cooperative",Description = "Quyền Xóa theo dõi phát triển kinh tế")]
    CooperativeEconomicDevelopmentDelete=827795,
    /// <summary>
    /// CraftVillageInformation is the widest split. Create is 827800 and Read is 827801, but Update
    /// jumps to 827904 and Delete to 827905. That is a difference of 103 between Read and Update.
    /// </summary>
    [Display(Name = "Cooperative_CraftVillageInformation_Create", GroupName = "Cooperative",Description = "Quyền Thêm mới làng nghề")]
    CooperativeCraftVillageInformationCreate=827800,
    [Display(Name = "Cooperative_CraftVillageInformation_Read", GroupName = "Cooperative",Description = "Quyền Xem làng nghề")]
    CooperativeCraftVillageInformationRead=827801,
    [Display(Name = "Cooperative_CraftVillageInformation_Update", GroupName = "Cooperative",Description = "Quyền Cập nhật làng nghề")]
    CooperativeCraftVillageInformationUpdate=827904,
    [Display(Name = "Cooperative_CraftVillageInformation_Delete", GroupName = "Cooperative",Description = "Quyền Xóa làng nghề")]
    CooperativeCraftVillageInformationDelete=827905,
    /// <summary>
    /// CraftVillageIndustryBase continues at 827906 to 827909, directly after the previous block's
    /// Delete at 827905.
    /// </summary>
    [Display(Name = "Cooperative_CraftVillageIndustryBase_Create", GroupName = "Cooperative",Description = "Quyền Thêm mới cơ sở ngành nghề nông thôn")]
    CooperativeCraftVillageIndustryBaseCreate=827906,
    [Display(Name = "Cooperative_CraftVillageIndustryBase_Read", GroupName = "Cooperative",Description = "Quyền Xem cơ sở ngành nghề nông thôn")]
    CooperativeCraftVillageIndustryBaseRead=827907,
    [Display(Name = "Cooperative_CraftVillageIndustryBase_Update", GroupName = "Cooperative",Description = "Quyền Cập nhật cơ sở ngành nghề nông thôn")]
    CooperativeCraftVillageIndustryBaseUpdate=827908,
    [Display(Name = "Cooperative_CraftVillageIndustryBase_Delete", GroupName = "Cooperative",Description = "Quyền Xóa cơ sở ngành nghề nông thôn")]
    CooperativeCraftVillageIndustryBaseDelete=827909,
    /// <summary>
    /// TraditionalVillageRecognize uses 827910 to 827913. Its Descriptions are shared with the
    /// TraditionalVillageCancel block below.
    /// </summary>
    [Display(Name = "Cooperative_TraditionalVillageRecognize_Create", GroupName = "Cooperative",Description = "Quyền Thêm mới quản lý công nhận")]
    CooperativeTraditionalVillageRecognizeCreate=827910,
    [Display(Name = "Cooperative_TraditionalVillageRecognize_Read", GroupName = "Cooperative",Description = "Quyền Xem quản lý công nhận")]
    CooperativeTraditionalVillageRecognizeRead=827911,
    [Display(Name = "Cooperative_TraditionalVillageRecognize_Update", GroupName = "Cooperative",Description = "Quyền Cập nhật quản lý công nhận")]
    CooperativeTraditionalVillageRecognizeUpdate=827912,
    [Display(Name = "Cooperative_TraditionalVillageRecognize_Delete", GroupName = "Cooperative",Description = "Quyền Xóa quản lý công nhận")]
    CooperativeTraditionalVillageRecognizeDelete=827913,
    /// <summary>
    /// The Cancel block's Descriptions are identical to the Recognize block's. Only the Name
    /// segment ("TraditionalVillageCancel") and the values 827920 to 827923 distinguish the two
    /// sets.
    /// </summary>
    [Display(Name = "Cooperative_TraditionalVillageCancel_Create", GroupName = "Cooperative",Description = "Quyền Thêm mới quản lý công nhận")]
    CooperativeTraditionalVillageCancelCreate=827920,
    [Display(Name = "Cooperative_TraditionalVillageCancel_Read", GroupName = "Cooperative",Description = "Quyền Xem quản lý công nhận")]
    CooperativeTraditionalVillageCancelRead=827921,
    [Display(Name = "Cooperative_TraditionalVillageCancel_Update", GroupName = "Cooperative",Description = "Quyền Cập nhật quản lý công nhận")]
    CooperativeTraditionalVillageCancelUpdate=827922,
    /// <summary>
    /// This last member has no trailing comma, so appending a member needs one added here. The
    /// compiler accepts two members with the same value. If that happens, ToString on the shared
    /// value may return either name, so any new value should stay clear of all the numbers listed
    /// above.
    /// </summary>
    [Display(Name = "Cooperative_TraditionalVillageCancel_Delete", GroupName = "Cooperative",Description = "Quyền Xóa quản lý công nhận")]
    CooperativeTraditionalVillageCancelDelete=827923

}
