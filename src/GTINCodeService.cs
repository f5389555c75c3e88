/*
 * Generates and checks GTIN codes for traceability products. GenerateCheckDigitAsync validates a
 * GCP code and a product reference code as digit strings within length limits, joins them,
 * computes the check digit with GenerateCheckDigit, and rejects the result if
 * CheckDuplicateGTINCode finds an existing product with that code. ValidateAsync checks a full
 * code's format and uniqueness, then recomputes the check digit from all but the last digit and
 * compares it with the given one. Every failure surfaces as an ArgumentException carrying a
 * message constant from IGTINCodeService.
 */
using Microsoft.IdentityModel.Tokens;
using GALREVAN.Metadata.Models.Query;
using GALREVAN.PIM.Business;
using GALREVAN.PIM.Models;
using GALREVAN.ProductTraceability.Business.Models;

namespace GALREVAN.ProductTraceability.Business
{
    public class GTINCodeService : IGTINCodeService
    {
        private readonly IProductProductV2Service _productProductV2Service;
        /// <summary>
        /// Product type passed to every duplicate lookup, so existing codes are searched only among
        /// products of this type.
        /// </summary>
        private readonly string _productProductType = "traceability-product";

        //Mã GCP là mã định danh doanh nghiệp
        private readonly int _minGCPCodeLength = 7;
        private readonly int _maxGCPCodeLength = 10;
        //Mã tham chiếu vật phẩm
        private readonly int _minPRCodeLength = 2;
        private readonly int _maxPRCodeLength = 5;
        //Tổng chiều dài mã GCP + Mã tham chiếu vật phẩm
        private readonly int _maxGCPCodeAndPRCodeTotalLength = 12;

        //Mã sản phẩm (GTIN code)
        private readonly int _minGTINCodeLength = 10;
        /// <summary>
        /// This range matches what the generator can produce: 7 + 2 digits plus one check digit
        /// gives 10, and at most 12 + 1 gives 13.
        /// </summary>
        private readonly int _maxGTINCodeLength = 13;

        public GTINCodeService(IProductProductV2Service productProductV2Service)
        {
            _productProductV2Service = productProductV2Service;
        }

        public async Task<CheckDigitGenerationResponseModel> GenerateCheckDigitAsync(Guid applicationId, CheckDigitGenerationRequestModel model)
        {
            #region Validate
            //Kiểm tra mã GCP
            string gcpCode = model.GCPCode;
            // The null test comes first so that All is never called on null; IsNullOrEmpty on the
            // next line then rejects both null and empty input.
            var gcpIsNumeric = gcpCode != null && gcpCode.All(c => char.IsDigit(c));
            if (gcpCode.IsNullOrEmpty() || !gcpIsNumeric || gcpCode.Length < _minGCPCodeLength || gcpCode.Length > _maxGCPCodeLength)
            {
                throw new ArgumentException(IGTINCodeService.GCP_CODE_INVALID);
            }

            //Kiểm tra mã tham chiếu vật phẩm
            string productReferenceCode = model.ProductReferenceCode;
            var prIsNumeric = productReferenceCode != null && productReferenceCode.All(c => char.IsDigit(c));
            if (productReferenceCode.IsNullOrEmpty() || !prIsNumeric || productReferenceCode.Length < _minPRCodeLength || productReferenceCode.Length > _maxPRCodeLength)
            {
                throw new ArgumentException(IGTINCodeService.PR_CODE_INVALID);
            }

            //Tổng ký tự mã GCP + mã tham chiếu vật phẩm
            if (gcpCode.Length + productReferenceCode.Length > _maxGCPCodeAndPRCodeTotalLength)
            {
                // For example a 10-digit GCP with a 3-digit reference gives 13 and is rejected,
                // while 7 + 5 = 12 passes.
                throw new ArgumentException(IGTINCodeService.GCP_CODE_PR_CODE_INVALID);
            }
            #endregion

            string gtinCodeWithoutCheckDigit = gcpCode + productReferenceCode;
            // The digit must be computed before the duplicate check, because stored codes are
            // matched on the full code including the check digit.
            string checkDigit = GenerateCheckDigit(gtinCodeWithoutCheckDigit);

            //Check mã đã sinh có tồn tại hay chưa?
            string gtinCode = gtinCodeWithoutCheckDigit + checkDigit;
            bool isDuplicate = await CheckDuplicateGTINCode(applicationId, gtinCode);

            if (isDuplicate)
            {
                throw new ArgumentException(IGTINCodeService.GTIN_CODE_EXISTED);
            }

            // Only the digit is returned; the caller appends it to the GCP and reference codes.
            return new CheckDigitGenerationResponseModel()
            {
                CheckDigit = checkDigit
            };
        }

        public async Task<GTINCodeValidationResponseModel> ValidateAsync(Guid applicationId, GTINCodeValidationRequestModel model)
        {
            string gtinCode = model.GTINCode;

            #region Validate
            var gtinIsNumeric = gtinCode != null && gtinCode.All(c => char.IsDigit(c));
            if (gtinCode.IsNullOrEmpty() || !gtinIsNumeric || gtinCode.Length < _minGTINCodeLength || gtinCode.Length > _maxGTINCodeLength)
            {
                throw new ArgumentException(IGTINCodeService.GTIN_CODE_INVALID);
            }

            //Check mã đã sinh có tồn tại hay chưa?
            bool isDuplicate = await CheckDuplicateGTINCode(applicationId, gtinCode);
            // Uniqueness is checked before the check digit, so an existing code reports
            // GTIN_CODE_EXISTED even if its last digit is wrong.
            if (isDuplicate)
            {
                throw new ArgumentException(IGTINCodeService.GTIN_CODE_EXISTED);
            }
            #endregion

            // The last character is treated as the check digit, and the range ..^1 keeps
            // everything before it.
            string checkDigitInModel = gtinCode[gtinCode.Length - 1].ToString();
            string gtinCodeWithoutCheckDigit = gtinCode[..^1];

            //Sinh check digit từ chuỗi GTIN bỏ đi digit cuối cùng
            string newCheckDigit = GenerateCheckDigit(gtinCodeWithoutCheckDigit);            
            if(checkDigitInModel != newCheckDigit)
            {
                throw new ArgumentException(IGTINCodeService.CHECK_DIGIT_INVALID);
            }

            return new GTINCodeValidationResponseModel()
            {
                ValidationMessage = IGTINCodeService.GTIN_CODE_VALID
            };
        }

        /// <summary>
        /// Weights digits from the right: the rightmost gets 3, the next 1, alternating. Example
        /// "123456789012" reversed is 210987654321; even indexes 2+0+8+6+4+2 = 22, odd indexes
        /// 1+9+7+5+3+1 = 26; 3*22 + 26 = 92; (10 - 2) % 10 = 8.
        /// </summary>
        public string GenerateCheckDigit(string gtinCodeWithoutCheckDigit)
        {
            int sumOfOddPositions = 0;
            int sumOfEvenPositions = 0;

            // Reversing lets index 0 always be the digit next to the check digit, so the weighting
            // does not depend on the input length.
            var gtinCodeWithoutCheckDigitReversed = gtinCodeWithoutCheckDigit.Reverse().ToArray();

            //Duyệt qua các ký tự số theo thứ tự từ cuối đến đầu của mã GCP + Mã tham chiếu vật phẩm, đánh index (0, 1, 2 ...), 
            for (int i = 0; i < gtinCodeWithoutCheckDigitReversed.Length; i++)
            {
                // The parse result is ignored, so a non-digit character would count as 0; both
                // callers have already required all digits.
                int.TryParse(gtinCodeWithoutCheckDigitReversed[i].ToString(), out int number);

                // Despite their names, sumOfOddPositions collects digits at even indexes (the 1st,
                // 3rd... from the right) and sumOfEvenPositions the rest.
                if (i % 2 == 0) //index chẵn A - Lẻ B
                {
                    sumOfOddPositions += number;
                }
                else
                {
                    sumOfEvenPositions += number;
                }
            }

            //Tính 3A +B
            int checksum = (sumOfOddPositions * 3) + sumOfEvenPositions;

            //Lấy kết quả tính trên thực hiện trừ 10 => Ra được checkdigit, nếu kết quả = 0 thì sửa lại thành 0, VD: 10-0=10
            int checkDigitTemp = (10 - (checksum % 10)) % 10;             

            // Always a single character "0" to "9", which ValidateAsync compares as a string
            // against the last character of the input.
            return checkDigitTemp.ToString();
        }

        public async Task<bool> CheckDuplicateGTINCode(Guid applicationId, string gtinCode)
        {
            // One filter on the GTINCode field requiring a text match equal to the full code.
            var metadataFilterQuery = new MetadataFilterQuery()
            {
                CombineOperators = "AND",
                LinkCombineOperators = "OR",
                Filters = new List<MetadataFilterObject>()
                {
                   new MetadataFilterObject()
                   {
                       FieldName = "GTINCode",
                       LinkCombineOperators = "OR",
                       Compare = new List<CompareModel>()
                       {
                           new CompareModel()
                           {
                               FieldValues = gtinCode,
                               FieldOperator = "EQ", //Bằng
                               DataType = "TEXT"
                           }
                       }
                   }
                }
            };

            var productProductQueryModel = new ProductProductQueryModel()
            {
                MetaDataQueries = new List<MetadataFilterQuery>()
                {
                    metadataFilterQuery
                }                
            };

            // Lookup is scoped to the given application and the traceability product type.
            var productProductList = await _productProductV2Service.GetAllAsync(applicationId, _productProductType, productProductQueryModel);

            // Any match at all counts as a duplicate; the number of matches is not used.
            if (productProductList.Content.Any())
            {
                return true;
            }
            return false;
        }
    }
}
