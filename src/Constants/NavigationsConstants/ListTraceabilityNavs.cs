/*
 * Defines the application's navigation menu as a set of static BsdNavigation entries that form a
 * tree. The links between entries are keys: a child's ParentCode equals its parent's Code, a null
 * ParentCode marks a top-level entry, and c_level records the depth from 1 to 3. Each entry lists
 * in RightCodeObj the right codes tied to it, and each parent here lists exactly the combined
 * codes of its children. Adding or removing a code on a leaf therefore means editing every
 * ancestor too, if that pattern is to hold. Every entry with an empty UrlRewrite has children
 * pointing at it, and every leaf carries a route.
 */
namespace GALREVAN.ProductTraceability.Business.Constants.NavigationsConstants
{
	/// <summary>
	/// Holds no members of its own beyond the nested class, so every entry is reached as
	/// ListTraceabilityNavs.TraceabilityNavs.Name.
	/// </summary>
	public class ListTraceabilityNavs
	{
		/// <summary>
		/// Each field is a public static field without readonly, holding one instance built by its
		/// initializer when the class is first used. Every reader sees that same instance, so
		/// changing a property on it changes it for all readers. Order restarts from 1 under each
		/// parent in the cooperative module. From the product module on, it keeps counting across
		/// levels: the top-level entries run 0, 1, 4, 7, 13 and 16, and each child continues from
		/// its parent's number.
		/// </summary>
		public class TraceabilityNavs
		{
			//Module Dashboard
			public static Identity.DB.BsdNavigation Home = new()
			{
				ParentCode = null,
				Name = "Trang chủ",
				Code = "app.dash-board",
				IconClass = "",
				LanguageCode = "",
				UrlRewrite = "dashboard",
				HasChild = true,
				c_level = 1,
                Order = 0,
                RightCodeObj = []
            };
            //Module Quản lý HTX, THT, LHHTX nông nghiệp
            public static Identity.DB.BsdNavigation CooperativeMng = new Identity.DB.BsdNavigation
			{
                ParentCode = null,
                Name = "Quản lý HTX, THT, LHHTX nông nghiệp",
				Code = "menu.cooperative-management.root",
                IconClass = "fas fa-warehouse",
                UrlRewrite = "",
				c_level = 1,
                Order = 1,
                RightCodeObj =
                [
                    "1E800",
                    "CA100", "CA101", "CA102", "CA103", "CA104", "CA105", "CA106", "CA107", "CA108", "CA109",
                    "CA110", "CA111", "CA112", "CA113", "CA114", "CA115", "CA116", "CA117", "CA118", "CA119",
                    "CA120", "CA121", "CA122", "CA123", "CA124", "CA125", "CA126", "CA127", "CA128", "CA129",
                    "CA130", "CA131", "CA132", "CA133", "CA134", "CA135", "CA136", "CA137", "CA138", "CA139",
                    "CA140", "CA141", "CA142", "CA143", "CA144", "CA145", "CA146", "CA147", "CA148", "CA149",
                    "CA150", "CA151", "CA152", "CA153", "CA154", "CA155", "CA156", "CA157", "CA158", "CA159",
                    "CA160", "CA161", "CA162", "CA163", "CA166", "CA167", "CA168", "CA169",
                    "CA170", "CA171", "CA172", "CA173", "CA174", "CA175", "CA176", "CA177", "CA178", "CA179",
                    "CA180", "CA181", "CA182", "CA183", "CA184", "CA185",
                    "1E801", "1E802", "1E803", "1E804"
                ]
            };

            /// <summary>
            /// Is the first level-2 child of the cooperative root, linked by its ParentCode
            /// matching the root's Code. It carries its own block CA100 to CA103 plus the 1E800 to
            /// 1E804 group. That group also sits on the root and on most cooperative entries, so
            /// removing it here leaves the root's list unchanged.
            /// </summary>
            public static Identity.DB.BsdNavigation CooperativeInfo = new Identity.DB.BsdNavigation
			{
				ParentCode = "menu.cooperative-management.root",
                Name = "Quản lý Hợp tác xã",
                Code = "menu.cooperative-management.infomation",
                IconClass = string.Empty,
                UrlRewrite = "smart-agriculture-management/cooperative-infomation",
				c_level = 2,
                Order = 1,
                RightCodeObj =
                [
                    "1E800",
                    "CA100",
                    "CA101",
                    "CA102",
                    "CA103",
                    "1E801",
                    "1E802",
                    "1E803",
                    "1E804"
                ]
            };
			/// <summary>
			/// Shares Order 2 with MemberSatisfaction, so Order alone does not decide which of the
			/// two comes first among the root's children. Its codes CA104 to CA107 are the same
			/// four that MemberSatisfaction lists. Unlike that entry, it carries none of the 1E800
			/// to 1E804 codes.
			/// </summary>
			public static Identity.DB.BsdNavigation CooperativeSelfAssessment = new Identity.DB.BsdNavigation
			{
				ParentCode = "menu.cooperative-management.root",
                Name = "Phiếu tự đánh giá, chấm điểm của HTX",
                Code = "Phiếu tự đánh giá, chấm điểm của HTX",
                IconClass = string.Empty,
                UrlRewrite = "smart-agriculture-management/cooperative-report/self-assessment",
				c_level = 2,
                Order = 2,
                RightCodeObj =
                [
                    "CA104",
                    "CA105",
                    "CA106",
                    "CA107"
                ]
            };
			/// <summary>
			/// Repeats the self-assessment entry's CA104 to CA107 block and adds the 1E800 to 1E804
			/// group. Because two siblings hold the same four codes, removing them from one entry
			/// leaves them on the root through the other.
			/// </summary>
			public static Identity.DB.BsdNavigation MemberSatisfaction = new Identity.DB.BsdNavigation
			{
				ParentCode = "menu.cooperative-management.root",
                Name = "Mức độ hài lòng của thành viên",
                Code = "menu.cooperative-management.member-satisfaction",
                IconClass = string.Empty,
                UrlRewrite = "smart-agriculture-management/cooperative-member-satisfaction",
				c_level = 2,
                Order = 2,
                RightCodeObj =
                [
                    "CA104",
                    "CA105",
                    "CA106",
                    "CA107",
                    "1E800",
                    "1E801",
                    "1E802",
                    "1E803",
                    "1E804"
                ]
            };
			/// <summary>
			/// Shares Order 3 with ActivitiesManagement and owns the block CA108 to CA111. Its
			/// route sits under the same cooperative-activities path segment as its sibling, though
			/// the menu places both directly under the cooperative root.
			/// </summary>
			public static Identity.DB.BsdNavigation ActivitiesReport = new Identity.DB.BsdNavigation
			{
				ParentCode = "menu.cooperative-management.root",
                Name = "Báo cáo tình hình hoạt động",
                Code = "menu.cooperative-management.activities-report",
                IconClass = string.Empty,
                UrlRewrite = "smart-agriculture-management/cooperative-activities/cooperative-activities-report",
				c_level = 2,
                Order = 3,
                RightCodeObj =
                [
                    "1E800",
                    "CA108",
                    "CA109",
                    "CA110",
                    "CA111",
                    "1E801",
                    "1E802",
                    "1E803",
                    "1E804"
                ]
            };
			/// <summary>
			/// Owns CA112 to CA115, the block that follows the report entry's CA108 to CA111. That
			/// keeps the root's combined list as an unbroken run from CA100 through CA115.
			/// </summary>
			public static Identity.DB.BsdNavigation ActivitiesManagement = new Identity.DB.BsdNavigation
			{
				ParentCode = "menu.cooperative-management.root",
                Name = "Quản lý tình hình hoạt động",
                Code = "menu.cooperative-management.activities-management",
                IconClass = string.Empty,
                UrlRewrite = "smart-agriculture-management/cooperative-activities/cooperative-activities-management",
				c_level = 2,
                Order = 3,
                RightCodeObj =
                [
                    "1E800",
                    "CA112",
                    "CA113",
                    "CA114",
                    "CA115",
                    "1E801",
                    "1E802",
                    "1E803",
                    "1E804"
                ]
            };
			/// <summary>
			/// Is a level-2 group with no route, and seven level-3 entries name its Code as their
			/// ParentCode. Its list, written from CA143 down to CA116, is exactly those children's
			/// four-code blocks joined together. Seven blocks of four give 28 codes, and CA116
			/// through CA143 is 28 values. It also carries the 1E800 to 1E804 group.
			/// </summary>
			public static Identity.DB.BsdNavigation CooperativeReportManagement = new Identity.DB.BsdNavigation
			{
				ParentCode = "menu.cooperative-management.root",
                Name = "Quản lý báo cáo HTX",
                Code = "menu.cooperative-management.cooperative-report-management",
                IconClass = string.Empty,
                UrlRewrite = "",
				c_level = 2,
                Order = 4,
                RightCodeObj =
                   [
                       "1E800",
                       "1E801",
                       "1E802",
                       "1E803",
                       "1E804",
                       "CA116",
                       "CA143",
                       "CA142",
                       "CA141",
                       "CA140",
                       "CA139",
                       "CA138",
                       "CA137",
                       "CA136",
                       "CA135",
                       "CA134",
                       "CA133",
                       "CA132",
                       "CA131",
                       "CA130",
                       "CA129",
                       "CA128",
                       "CA127",
                       "CA126",
                       "CA125",
                       "CA124",
                       "CA123",
                       "CA122",
                       "CA121",
                       "CA120",
                       "CA119",
                       "CA118",
                       "CA117"
                   ]
            };
			/// <summary>
			/// Gets c_level 3 because its parent is the level-2 report management group. Its block
			/// CA116 to CA119 is the first of the seven consecutive four-code blocks that the group
			/// combines.
			/// </summary>
			public static Identity.DB.BsdNavigation RatingResultReport = new Identity.DB.BsdNavigation
			{
				ParentCode = "menu.cooperative-management.cooperative-report-management",
                Name = "Báo cáo kết quả, đánh giá xếp loại",
                Code = "menu.cooperative-management.rating-result-report",
                IconClass = string.Empty,
                UrlRewrite = "smart-agriculture-management/cooperative-rating-result-report",
				c_level = 3,
                Order = 1,
                RightCodeObj =
                [
                    "1E800",
                    "1E801",
                    "1E802",
                    "1E803",
                    "1E804",
                    "CA116",
                    "CA117",
                    "CA118",
                    "CA119"
                ]
            };
			/// <summary>
			/// Holds the second block, CA120 to CA123. Its route, like most of its siblings'
			/// routes, sits under cooperative-report while the menu nests it one level deeper.
			/// </summary>
			public static Identity.DB.BsdNavigation BusinessResultReport = new Identity.DB.BsdNavigation
			{
				ParentCode = "menu.cooperative-management.cooperative-report-management",
                Name = "Báo cáo theo Doanh thu và kết quả sản xuất kinh doanh",
                Code = "menu.cooperative-management.business-result-report",
                IconClass = string.Empty,
                UrlRewrite = "smart-agriculture-management/cooperative-report/business-result-report",
				c_level = 3,
                Order = 2,
                RightCodeObj =
                [
                    "1E800",
                    "1E801",
                    "1E802",
                    "1E803",
                    "1E804",
                    "CA120",
                    "CA121",
                    "CA122",
                    "CA123"
                ]
            };
			/// <summary>
			/// Lists its codes as CA124, CA127, CA126, CA125. The order inside a list differs
			/// between entries, but each level-3 entry still covers one contiguous block of four,
			/// here 124 through 127.
			/// </summary>
			public static Identity.DB.BsdNavigation MemberBenefitsReport = new Identity.DB.BsdNavigation
			{
				ParentCode = "menu.cooperative-management.cooperative-report-management",
                Name = "Báo cáo theo Lợi ích của các thành viên",
                Code = "menu.cooperative-management.member-benefits-report",
                IconClass = string.Empty,
                UrlRewrite = "smart-agriculture-management/cooperative-report/member-benefits-report",
				c_level = 3,
                Order = 3,
                RightCodeObj =
                [
                    "1E800",
                    "1E801",
                    "1E802",
                    "1E803",
                    "1E804",
                    "CA124",
                    "CA127",
                    "CA126",
                    "CA125"
                ]
            };
			/// <summary>
			/// Owns CA128 to CA131, the fourth block under the report management group, and sits at
			/// Order 4 among the seven siblings numbered 1 to 7.
			/// </summary>
			public static Identity.DB.BsdNavigation OperatingCapitalReport = new Identity.DB.BsdNavigation
			{
				ParentCode = "menu.cooperative-management.cooperative-report-management",
                Name = "Báo cáo theo Vốn hoạt động",
                Code = "menu.cooperative-management.operating-capital-report",
                IconClass = string.Empty,
                UrlRewrite = "smart-agriculture-management/cooperative-report/operating-capital-report",
				c_level = 3,
                Order = 4,
                RightCodeObj =
                [
                    "1E800",
                    "1E801",
                    "1E802",
                    "1E803",
                    "1E804",
                    "CA128",
                    "CA131",
                    "CA130",
                    "CA129"
                ]
            };
			/// <summary>
			/// Owns CA132 to CA135, so its parent's list also has to contain these four values
			/// alongside the other six blocks.
			/// </summary>
			public static Identity.DB.BsdNavigation MembershipSizeReport = new Identity.DB.BsdNavigation
			{
				ParentCode = "menu.cooperative-management.cooperative-report-management",
                Name = "Báo cáo theo Quy mô thành viên",
                Code = "menu.cooperative-management.membership-size-report",
                IconClass = string.Empty,
                UrlRewrite = "smart-agriculture-management/cooperative-report/membership-size-report",
				c_level = 3,
                Order = 5,
                RightCodeObj =
                [
                    "1E800",
                    "1E801",
                    "1E802",
                    "1E803",
                    "1E804",
                    "CA132",
                    "CA135",
                    "CA134",
                    "CA133"
                ]
            };
			/// <summary>
			/// Owns CA136 to CA139, the sixth of the seven blocks, matching its Order 6 among its
			/// siblings.
			/// </summary>
			public static Identity.DB.BsdNavigation RewardedReport = new Identity.DB.BsdNavigation
			{
				ParentCode = "menu.cooperative-management.cooperative-report-management",
                Name = "Báo cáo theo HTX được khen thưởng trong năm",
                Code = "menu.cooperative-management.rewarded-report",
                IconClass = string.Empty,
                UrlRewrite = "smart-agriculture-management/cooperative-report/rewarded-report",
				c_level = 3,
                Order = 6,
                RightCodeObj =
                   [
                       "1E800",
                       "1E801",
                       "1E802",
                       "1E803",
                       "1E804",
                       "CA136",
                       "CA139",
                       "CA138",
                       "CA137"
                   ]
            };
			/// <summary>
			/// Owns the last block, CA140 to CA143, which is where the parent's descending list
			/// begins. Its route sits directly under smart-agriculture-management rather than under
			/// cooperative-report like most siblings. The URL paths therefore do not mirror the
			/// menu tree.
			/// </summary>
			public static Identity.DB.BsdNavigation MemberSatisfactionReport = new Identity.DB.BsdNavigation
			{
				ParentCode = "menu.cooperative-management.cooperative-report-management",
                Name = "Báo cáo Mức độ hài lòng của thành viên",
                Code = "menu.cooperative-management.member-satisfaction-report",
                IconClass = string.Empty,
                UrlRewrite = "smart-agriculture-management/statisfaction-level-report",
				c_level = 3,
                Order = 7,
                RightCodeObj =
                [
                    "1E800",
                    "1E801",
                    "1E802",
                    "1E803",
                    "1E804",
                    "CA140",
                    "CA143",
                    "CA142",
                    "CA141"
                ]
            };
			/// <summary>
			/// Is a level-2 leaf at Order 5 with its own route. Its block CA144 to CA147 sits
			/// between the report management group's CA116 to CA143 and the quantity report group's
			/// range starting at CA148.
			/// </summary>
			public static Identity.DB.BsdNavigation CooperationGroupInformation = new Identity.DB.BsdNavigation
			{
				ParentCode = "menu.cooperative-management.root",
                Name = "Quản lý Tổ hợp tác",
                Code = "menu.cooperative-management.cooperation-group-information",
                IconClass = string.Empty,
                UrlRewrite = "smart-agriculture-management/cooperative/cooperation-group-information",
				c_level = 2,
                Order = 5,
                RightCodeObj =
                [
                    "1E800",
                    "1E801",
                    "1E802",
                    "1E803",
                    "1E804",
                    "CA144",
                    "CA147",
                    "CA146",
                    "CA145"
                ]
            };
			/// <summary>
			/// Is the second level-2 group without a route. Its codes are CA148 to CA163 and CA166
			/// to CA185 plus the 1E800 to 1E804 group. The CA codes are exactly what its five
			/// children hold: four blocks of four (148 to 163) and one list of twenty (166 to 185).
			/// That gives 36 CA codes, which with the five 1E codes makes 41 items.
			/// </summary>
			public static Identity.DB.BsdNavigation CooperativeReport = new Identity.DB.BsdNavigation
			{
				ParentCode = "menu.cooperative-management.root",
                Name = "Báo cáo số lượng HTX nông nghiệp",
                Code = "menu.cooperative-management.cooperative-report",
                IconClass = string.Empty,
                UrlRewrite = "",
				c_level = 2,
                Order = 6,
                RightCodeObj =
                [
                    "1E800",
                    "1E801",
                    "1E802",
                    "1E803",
                    "1E804",
                    "CA148",
                    "CA185",
                    "CA184",
                    "CA183",
                    "CA182",
                    "CA181",
                    "CA180",
                    "CA179",
                    "CA178",
                    "CA177",
                    "CA176",
                    "CA175",
                    "CA174",
                    "CA173",
                    "CA172",
                    "CA171",
                    "CA170",
                    "CA169",
                    "CA168",
                    "CA167",
                    "CA166",
                    "CA163",
                    "CA162",
                    "CA161",
                    "CA160",
                    "CA159",
                    "CA158",
                    "CA157",
                    "CA156",
                    "CA155",
                    "CA154",
                    "CA153",
                    "CA152",
                    "CA151",
                    "CA150",
                    "CA149"
                ]
            };
			/// <summary>
			/// Is the first child of the quantity report group and owns CA148 to CA151. Its route,
			/// like its siblings Model, Classification and Field, sits under the
			/// cooperative/quantity path.
			/// </summary>
			public static Identity.DB.BsdNavigation ScaleReport = new Identity.DB.BsdNavigation
			{
				ParentCode = "menu.cooperative-management.cooperative-report",
                Name = "Báo cáo theo Quy mô",
                Code = "menu.cooperative-management.scale-report",
                IconClass = string.Empty,
                UrlRewrite = "smart-agriculture-management/cooperative/quantity/scale-report",
				c_level = 3,
                Order = 1,
                RightCodeObj =
                [
                    "1E800",
                    "CA148",
                    "CA149",
                    "CA150",
                    "CA151"
                ]
            };
			/// <summary>
			/// Owns CA152 to CA155 and sits at Order 2 under the quantity report group.
			/// </summary>
			public static Identity.DB.BsdNavigation ModelReport = new Identity.DB.BsdNavigation
			{
				ParentCode = "menu.cooperative-management.cooperative-report",
                Name = "Báo cáo theo Mô hình",
                Code = "menu.cooperative-management.model-report",
                IconClass = string.Empty,
                UrlRewrite = "smart-agriculture-management/cooperative/quantity/model-report",
				c_level = 3,
                Order = 2,
                RightCodeObj =
                [
                    "1E800",
                    "1E801",
                    "1E802",
                    "1E803",
                    "1E804",
                    "CA152",
                    "CA153",
                    "CA154",
                    "CA155"
                ]
            };
			/// <summary>
			/// Lists CA156, CA159, CA158, CA157, which is the contiguous block 156 through 159 in a
			/// different order. Its parent's list contains all four.
			/// </summary>
			public static Identity.DB.BsdNavigation ClassificationResultReport = new Identity.DB.BsdNavigation
			{
				ParentCode = "menu.cooperative-management.cooperative-report",
                Name = "Báo cáo theo Kết quả xếp loại",
                Code = "menu.cooperative-management.classification-result-report",
                IconClass = string.Empty,
                UrlRewrite = "smart-agriculture-management/cooperative/quantity/classification-result-report",
				c_level = 3,
                Order = 3,
                RightCodeObj =
                [
                    "1E800",
                    "1E801",
                    "1E802",
                    "1E803",
                    "1E804",
                    "CA156",
                    "CA159",
                    "CA158",
                    "CA157"
                ]
            };
			/// <summary>
			/// Owns CA160 to CA163, the last of the four-code blocks under the quantity report
			/// group. Its Order 4 is the highest of those block-holding siblings.
			/// </summary>
			public static Identity.DB.BsdNavigation FieldClassificationReport = new Identity.DB.BsdNavigation
			{
				ParentCode = "menu.cooperative-management.cooperative-report",
                Name = "Báo cáo theo Phân loại lĩnh vực",
                Code = "menu.cooperative-management.field-classification-report",
                IconClass = string.Empty,
                UrlRewrite = "smart-agriculture-management/cooperative/quantity/field-classification-report",
				c_level = 3,
                Order = 4,
                RightCodeObj =
                [
                    "1E800",
                    "1E801",
                    "1E802",
                    "1E803",
                    "1E804",
                    "CA160",
                    "CA161",
                    "CA162",
                    "CA163"
                ]
            };
			/// <summary>
			/// Has Order 7 while its siblings use 1 to 4, so it sorts after them whenever entries
			/// are ordered by ascending Order. It holds the twenty codes CA166 to CA185, the
			/// longest list of any level-3 entry. Its route sits outside the quantity path segment
			/// its siblings use.
			/// </summary>
			public static Identity.DB.BsdNavigation Report = new Identity.DB.BsdNavigation
			{
				ParentCode = "menu.cooperative-management.cooperative-report",
                Name = "Báo cáo thống kê",
                Code = "menu.cooperative-management.report",
                IconClass = string.Empty,
                UrlRewrite = "smart-agriculture-management/cooperative/synthetic-report",
				c_level = 3,
                Order = 7,
                RightCodeObj =
                [
                    "1E800",
                    "1E801",
                    "1E802",
                    "1E803",
                    "1E804",
                    "CA166",
                    "CA185",
                    "CA184",
                    "CA183",
                    "CA182",
                    "CA181",
                    "CA180",
                    "CA179",
                    "CA178",
                    "CA177",
                    "CA176",
                    "CA175",
                    "CA174",
                    "CA173",
                    "CA172",
                    "CA171",
                    "CA170",
                    "CA169",
                    "CA168",
                    "CA167"
                ]
            };

            //Module quản lý sản phẩm
            public static Identity.DB.BsdNavigation ProductMng = new Identity.DB.BsdNavigation
			{
				ParentCode = null,
                Name = "QUẢN LÝ SẢN PHẨM",
                Code = "menu.product-management.root",
                IconClass = "fa-brands fa-product-hunt",
                UrlRewrite = "",
				c_level = 1,
                Order = 4,
                RightCodeObj =
                [
                    "E711",
                    "E775"
                ]
            };
			/// <summary>
			/// Continues the running Order count: its parent has 4, so this child takes 5. Its
			/// single code E711 uses the E prefix rather than CA and appears again on the product
			/// root beside its sibling's E775.
			/// </summary>
			public static Identity.DB.BsdNavigation ProductTemplate = new Identity.DB.BsdNavigation
			{
				ParentCode = "menu.product-management.root",
                Name = "Thông tin sản phẩm",
                Code = "menu.product-management.infomation",
                IconClass = string.Empty,
                UrlRewrite = "smart-agriculture-management/product-infomation",
				c_level = 2,
                Order = 5,
                RightCodeObj =
                [
                    "E711"
                ]
            };
			/// <summary>
			/// Takes Order 6, right after ProductTemplate. Its code E775 is the second and last
			/// code on the product root, which holds only its two children's codes.
			/// </summary>
			public static Identity.DB.BsdNavigation ProductProduct = new Identity.DB.BsdNavigation
			{
				ParentCode = "menu.product-management.root",
                Name = "Thông tin biến thể",
                Code = "menu.product-management.variant",
                IconClass = string.Empty,
                UrlRewrite = "smart-agriculture-management/product-variant",
				c_level = 2,
                Order = 6,
                RightCodeObj =
                [
                    "E775"
                ]
            };

            //Module Quản lý sản xuất
            public static Identity.DB.BsdNavigation ManufactureMng = new Identity.DB.BsdNavigation
			{
				ParentCode = null,
                Name = "QUẢN LÝ SẢN XUẤT",
                Code = "menu.manufacture-management.root",
                IconClass = "fa-solid fa-industry",
                UrlRewrite = "",
				c_level = 1,
                Order = 7,
                RightCodeObj =
                [
                    "CA077",
                    "CA081",
                    "CA093",
                    "CA097",
                    "CA085"
                ]
            };
			/// <summary>
			/// Takes Order 8, one after the manufacture root's 7. It repeats the root's icon class
			/// instead of the empty value the cooperative and product children use. Its code CA077
			/// is the first in the root's list.
			/// </summary>
			public static Identity.DB.BsdNavigation ManufactureStage = new Identity.DB.BsdNavigation
			{
				ParentCode = "menu.manufacture-management.root",
                Name = "Sự kiện theo dõi",
                Code = "menu.manufacture-management.stage",
                IconClass = "fa-solid fa-industry",
                UrlRewrite = "smart-agriculture-management/manufacture-stage",
				c_level = 2,
                Order = 8,
                RightCodeObj = ["CA077"]
            };
			/// <summary>
			/// Holds CA081, the second code in the manufacture root's list. The root lists its five
			/// codes in the same sequence as its children's Order values, 8 to 12.
			/// </summary>
			public static Identity.DB.BsdNavigation ManufactureProcedure = new Identity.DB.BsdNavigation
			{
				ParentCode = "menu.manufacture-management.root",
                Name = "Quy trình sản xuất",
                Code = "menu.manufacture-management.procedure",
                IconClass = "fa-solid fa-industry",
                UrlRewrite = "smart-agriculture-management/manufacture-procedure",
				c_level = 2,
                Order = 9,
                RightCodeObj = ["CA081"]
            };
			/// <summary>
			/// Takes Order 10 and the single code CA093. That code is the third in the root's list,
			/// matching this entry's place among the five children.
			/// </summary>
			public static Identity.DB.BsdNavigation ManufactureMaterial = new Identity.DB.BsdNavigation
			{
				ParentCode = "menu.manufacture-management.root",
                Name = "Định mức nguyên vật liệu",
                Code = "menu.manufacture-management.raw-material-norm",
                IconClass = "fa-solid fa-industry",
                UrlRewrite = "smart-agriculture-management/manufacture-raw-material-norm",
				c_level = 2,
                Order = 10,
                RightCodeObj = ["CA093"]
            };
			/// <summary>
			/// Holds CA097, fourth in both the root's list and the children's Order sequence (11).
			/// </summary>
			public static Identity.DB.BsdNavigation ManufactureSample = new Identity.DB.BsdNavigation
			{
				ParentCode = "menu.manufacture-management.root",
                Name = "Định mức mẫu",
                Code = "menu.manufacture-management.sample-norm",
                IconClass = "fa-solid fa-industry",
                UrlRewrite = "smart-agriculture-management/manufacture-sample-norm",
				c_level = 2,
                Order = 11,
                RightCodeObj = ["CA097"]
            };
			/// <summary>
			/// Is the last manufacture child at Order 12, so the diary root continues at 13. Its
			/// code CA085 closes the root's list even though it is numerically smaller than CA093
			/// and CA097.
			/// </summary>
			public static Identity.DB.BsdNavigation ManufactureTracking = new Identity.DB.BsdNavigation
			{
				ParentCode = "menu.manufacture-management.root",
                Name = "Theo dõi sản xuất",
                Code = "menu.manufacture-management.production-tracking",
                IconClass = "fa-solid fa-industry",
                UrlRewrite = "smart-agriculture-management/manufacture-production-tracking",
				c_level = 2,
                Order = 12,
                RightCodeObj = ["CA085"]
            };

            //Module Nhật ký sản xuất
            public static Identity.DB.BsdNavigation DiaryMng = new Identity.DB.BsdNavigation
			{
				ParentCode = null,
                Name = "NHẬT KÝ SẢN XUẤT",
                Code = "menu.diary-management.root",
                IconClass = "fa-solid fa-industry",
                UrlRewrite = "",
				c_level = 1,
                Order = 13,
                RightCodeObj =
                [
                    "CA010",
                    "CA006"
                ]
            };
			/// <summary>
			/// Takes Order 14, after the diary root's 13. Its CA010 comes first in the root's
			/// two-code list, matching this entry's place before DiaryPackage.
			/// </summary>
			public static Identity.DB.BsdNavigation DiaryWork = new Identity.DB.BsdNavigation
			{
				ParentCode = "menu.diary-management.root",
                Name = "Nhật ký công việc",
                Code = "menu.diary-management.work",
                IconClass = "fa-solid fa-industry",
                UrlRewrite = "smart-agriculture-management/production-diary",
				c_level = 2,
                Order = 14,
                RightCodeObj = ["CA010"]
            };
			/// <summary>
			/// Holds CA006, the second of the diary root's two codes, and takes Order 15, just
			/// before the stamp root at 16.
			/// </summary>
			public static Identity.DB.BsdNavigation DiaryPackage = new Identity.DB.BsdNavigation
			{
				ParentCode = "menu.diary-management.root",
                Name = "Nhật ký đóng gói",
                Code = "menu.diary-management.package",
                IconClass = "fa-solid fa-industry",
                UrlRewrite = "smart-agriculture-management/packing-diary",
				c_level = 2,
                Order = 15,
                RightCodeObj = ["CA006"]
            };

            //Module Quản lý tem TXNG
            public static Identity.DB.BsdNavigation StampMng = new Identity.DB.BsdNavigation
			{
				ParentCode = null,
                Name = "QUẢN LÝ TEM TXNG",
                Code = "menu.stamp-management.root",
                IconClass = "fa-solid fa-note-sticky",
                UrlRewrite = "",
				c_level = 1,
                Order = 16,
                RightCodeObj = ["CA089"]
            };
			/// <summary>
			/// Is the stamp root's only child and carries the same single code CA089, so the
			/// parent's list equals this entry's. Its Order 17 is the highest value among all
			/// entries.
			/// </summary>
			public static Identity.DB.BsdNavigation StampIssuance = new Identity.DB.BsdNavigation
			{
				ParentCode = "menu.stamp-management.root",
                Name = "Quản lý cấp phát lô tem",
                Code = "menu.stamp-management.issuance",
                IconClass = "fa-solid fa-note-sticky",
                UrlRewrite = "smart-agriculture-management/stamp-issuance",
				c_level = 2,
                Order = 17,
                RightCodeObj = ["CA089"]
            };
        }
    }
}
