/*
 * GTIN check digit generation and GTIN validation for an application, with Vietnamese user-facing
 * messages for the outcomes kept as constants.
 */
using GALREVAN.ProductTraceability.Business.Models;
using System;
using System.Threading.Tasks;

namespace GALREVAN.ProductTraceability.Business
{
    public interface IGTINCodeService
    {
        public const string GCP_CODE_INVALID = "Mã GCP doanh nghiệp không hợp lệ";
        public const string PR_CODE_INVALID = "Mã tham chiếu vật phẩm không hợp lệ";
        /// <summary>
        /// The message states that the GCP code and the item reference together must not exceed 12
        /// characters.
        /// </summary>
        public const string GCP_CODE_PR_CODE_INVALID = "Tổng ký tự của mã GCP doanh nghiệp và mã tham chiếu vật phẩm vượt quá 12 ký tự";
        public const string GTIN_CODE_EXISTED = "Mã GTIN đã tồn tại";
        public const string GTIN_CODE_VALID = "Mã GTIN hợp lệ";
        public const string GTIN_CODE_INVALID = "Mã GTIN không hợp lệ";
        /// <summary>
        /// Message for a GTIN whose check digit does not follow the generation rule.
        /// </summary>
        public const string CHECK_DIGIT_INVALID = "Số kiểm tra của mã GTIN không hợp lệ theo nguyên tắc sinh";
        Task<CheckDigitGenerationResponseModel> GenerateCheckDigitAsync(Guid applicationId, CheckDigitGenerationRequestModel model);
        Task<GTINCodeValidationResponseModel> ValidateAsync(Guid applicationId, GTINCodeValidationRequestModel model);
    }
}
