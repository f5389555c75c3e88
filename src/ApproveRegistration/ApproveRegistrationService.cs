/*
 * Approves or declines a registration. Approval creates a child application under the caller's
 * application and an admin user in it with a generated username and password. It then gives that
 * user every role the child application has, creates or moves the partner (unit) record into the
 * child application, and emails the credentials. Decline only sends a rejection email with the
 * given reason. Both emails take their title from the caller's application name and their body
 * from HTML templates in the web root, and errors from the email service are caught so they do not
 * fail the request.
 */
using System.Text;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using GALREVAN.Framework.Business;
using GALREVAN.BaseService.DB;
using GALREVAN.ProductTraceability.Business.ApproveRegistration.Model;
using GALREVAN.BaseContact.Business.ResPartners;
using GALREVAN.Identity.Business;
using GALREVAN.Identity.Models.UserModels;
using GALREVAN.ApplicationMng.Business.Models;
using Microsoft.Extensions.Configuration;
using GALREVAN.PIM.DB;
using Microsoft.AspNetCore.Hosting;
using GALREVAN.EmailService.Business;

namespace GALREVAN.ProductTraceability.Business.ApproveRegistration
{
    internal class ApproveRegistrationService : IApproveRegistrationService
    {
        private readonly IResPartnerService _resPartnerService;
        private readonly IApplicationService _applicationService;
        private readonly IUserService _userService;
        private readonly IEmailService _emailService;
        private readonly IWebHostEnvironment _webHostEnvironment;
        private readonly IConfiguration _configuration;
        private readonly IUserMapRoleService _userMapRoleService;
        private readonly IRoleRepository _roleRepository;
        /// <summary>
        /// Admin front-end URL read from the configuration key AdminFESettings:AdminUrl. It is null
        /// when the key is absent, which GenerateEmailBody turns into an empty string.
        /// </summary>
        private readonly string Host;
        private readonly BaseServiceDbContext _dbContext;
        private readonly PIMServiceDbContext _dataContextPIM;


        public ApproveRegistrationService(IResPartnerService resPartnerService, IApplicationService applicationService, IUserService userService, IEmailService emailService, IWebHostEnvironment webHostEnvironment, IConfiguration configuration, IUserMapRoleService userMapRoleService, IRoleRepository roleRepository, BaseServiceDbContext dataContext, PIMServiceDbContext dataContextPIM)
        {
            _resPartnerService = resPartnerService;
            _applicationService = applicationService;
            _userService = userService;
            _emailService = emailService;
            _webHostEnvironment = webHostEnvironment;
            _configuration = configuration;
            _userMapRoleService = userMapRoleService;
            _roleRepository = roleRepository;
            Host = _configuration["AdminFESettings:AdminUrl"];
            _dbContext = dataContext;
            _dataContextPIM = dataContextPIM;
        }
        /// <summary>
        /// Each step runs only if the previous one returned a result. A null application skips user
        /// creation, and a null user skips roles, partner and email, so the caller gets an empty
        /// response with no error. Work already done is not rolled back when a later step stops.
        /// The returned password is taken from the create payload rather than from resUser.
        /// </summary>
        public virtual async Task<ApproveRegistrationResponsive> ApproveAsync(ApproveRegistrationRequestModel model, RequestUser user)
        {
            ApproveRegistrationResponsive res = new ApproveRegistrationResponsive();

            // Ward is stored on the child application as the RoleMapApp metadata value.
            var metadataResult = new Dictionary<string, string>
            {
                { "fieldName", "RoleMapApp" },
                { "fieldValues", model.Ward }
            };
            //Tạo ứng dụng con
            var applicationCreateModel = new ApplicationCreateModel
            {
                Code = model.Code,
                Name = model.Name,
                ParentId = user.ApplicationId,
                MetadataObj = metadataResult
            };

            var resApp = await this._applicationService.CreateAsync(applicationCreateModel, user);
            if (resApp != null)
            {
                //Tạo user
                var payloadUser = new UserCreateModel
                {
                    Name = model.Name,
                    UserName = GenerateUsername(model.Email),
                    Password = GeneratePassword(12),
                    PhoneNumber = model.PhoneNumber,
                    Email = model.Email,
                    TypeObj = GALREVAN.Identity.Entities.Enums.UserTypeEnum.Admin,
                    IsActive = true,
                };
                var resUser = await this._userService.CreateAsync(resApp.Id, payloadUser, user);
                if (resUser != null)
                {
                    res.UserName = resUser.UserName;
                    res.Password = payloadUser.Password;
                    //Gán quyền cho user
                    var roles = (await this._roleRepository.ListAllAsync(resApp.Id)).Select(x => x.Id).ToList();
                    await this._userMapRoleService.UpdateRolesOfAUserAsync(resApp.Id, resUser.Id, roles, user);
                    //Tạo thông tin đơn vị
                    var existingRespartner = await _resPartnerService.FindByCodeAsync(user.ApplicationId, model.Code);
                    var resRespartner = new GALREVAN.BaseService.Entities.ResPartnerEntity();
                    if (existingRespartner == null)
                    {
                        var entity = new GALREVAN.BaseService.Entities.ResPartnerEntity
                        {
                            Code = model.Code,
                            Name = model.Name,
                            ImageUrl = model.ImageUrl,
                            Email = model.Email,
                            PhoneNumber = model.PhoneNumber,
                            Province = model.MetadataObj?.FirstOrDefault(x => x.FieldName == "Province")?.FieldValues,
                            ProvinceName = model.ProvinceName,
                            District = model.MetadataObj?.FirstOrDefault(x => x.FieldName == "District")?.FieldValues,
                            DistrictName = model.DistrictName,
                            Ward = model.MetadataObj?.FirstOrDefault(x => x.FieldName == "Ward")?.FieldValues,
                            WardName = model.WardName,
                            UserId = resUser.Id,
                            UserInfo = new GALREVAN.BaseService.Entities.UserInfo
                            {
                                Username = resUser.UserName,
                            },
                            Street = model.Street,
                            Vat = model.Code,
                            Type = "cooperative-infomation",
                            MetadataObj = model.MetadataObj
                        };

                        resRespartner = await this._resPartnerService.SaveAsync(resApp.Id, entity, user);

                    }
                    else
                    {
                        // An existing partner is deleted from the caller's application. Only if
                        // the delete returns a record is the partner saved again under the child
                        // application, with its Id reset to default and ApplicationId pointed at
                        // the child. Otherwise resRespartner stays the empty entity created above.
                        var respartner = await this._resPartnerService.DeleteAsync(user.ApplicationId, existingRespartner.Id, user);
                        if (respartner != null)
                        {
                            existingRespartner.Id = default;
                            existingRespartner.ApplicationId = resApp.Id;
                            resRespartner = await this._resPartnerService.SaveAsync(resApp.Id, existingRespartner, user);
                        }
                    }

                    // Response fields come from the saved partner, so for a moved record they
                    // reflect the stored values rather than the request.
                    res.Code = resRespartner.Code;
                    res.Name = resRespartner.Name;
                    res.Email = resRespartner.Email;
                    res.PhoneNumber = resRespartner.PhoneNumber;
                    // This is an empty string when the caller's application is not found, so the
                    // title then ends with the fixed prefix.
                    var applicationRootName = await FindNameAppRootAync(user.ApplicationId);
                    string title = $"THÔNG BÁO KẾT QUẢ ĐĂNG KÝ TÀI KHOẢN SỬ DỤNG {applicationRootName}";

                    string emailBody = await GenerateEmailBody(res, applicationRootName);

                    // The email goes out under the child application's Id, and its result string
                    // is not used.
                    await this.HandleSendEmail(resApp.Id, emailBody, res.Email, title);

                }
            }

            return res;
        }

        /// <summary>
        /// Creates nothing: it echoes the request fields and sends the rejection email under the
        /// caller's application.
        /// </summary>
        public virtual async Task<ApproveRegistrationResponsive> SendEmailDecine(ApproveRegistrationRequestModel model, RequestUser user)
        {
            ApproveRegistrationResponsive res = new ApproveRegistrationResponsive
            {
                Name = model.Name,
                Email = model.Email,
                PhoneNumber = model.PhoneNumber,
                Reason = model.Reason
            };

                var applicationRootName = await FindNameAppRootAync(user.ApplicationId);
                string title = $"THÔNG BÁO KẾT QUẢ ĐĂNG KÝ TÀI KHOẢN SỬ DỤNG {applicationRootName}";
                string emailBody = await GenerateEmailBodyDecline(model, applicationRootName);
                await this.HandleSendEmail(user.ApplicationId, emailBody, model.Email, title);           
            return res;
        }

        /// <summary>
        /// Returns the application's Name, or an empty string when no application has that id.
        /// </summary>
        public virtual async Task<string> FindNameAppRootAync(Guid id)
        {
            var res = await _applicationService.FindAsync(id);
            if (res == null)
            {
                return string.Empty;

            };

            return res.Name;
        }

        /// <summary>
        /// Holds 72 symbols: lowercase, uppercase, digits and ten punctuation marks.
        /// </summary>
        private static readonly char[] PasswordChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789!@#$%^&*()".ToCharArray();


        /// <summary>
        /// Draws one byte from the cryptographic generator per character and maps it with byte %
        /// charSet.Length. For the 72-character password set, byte 200 gives index 56, which is
        /// '4'. A length of 0 returns an empty string, and an empty charSet throws on the modulo.
        /// </summary>
        public static string GenerateRandomString(int length, char[] charSet)
        {
            using var rng = RandomNumberGenerator.Create();
            var result = new StringBuilder(length);

            for (int i = 0; i < length; i++)
            {
                byte[] randomByte = new byte[1];
                rng.GetBytes(randomByte);

                int index = randomByte[0] % charSet.Length;
                result.Append(charSet[index]);
            }

            return result.ToString();
        }

        public static string GenerateUsername(string name)
        {
            return RemoveEmailDomain(name.ToLowerInvariant()).Replace(" ", "");
        }
        public static string RemoveEmailDomain(string email)
        {
            int atIndex = email.IndexOf('@');
            if (atIndex > 0)
            {
                return email.Substring(0, atIndex);
            }
            return email;
        }

        public static string GeneratePassword(int length)
        {
            return GenerateRandomString(length, PasswordChars);
        }

        /// <summary>
        /// Returns "True" when the email service reports success, and an empty string when it
        /// reports failure or throws. Exceptions are written to the console instead of being
        /// propagated.
        /// </summary>
        private async Task<string> HandleSendEmail(Guid applicationId, string emailBody, string email, string title)
        {
            try
            {
                var ok = await this._emailService.SendEmail(applicationId, email, title, emailBody);

                if (ok) return ok.ToString();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return "";


        }



        /// <summary>
        /// Reads the template file from the web root on every call and fills its placeholders with
        /// HTML-encoded values, including the plain password and the admin URL. A missing file
        /// makes ReadAllText throw.
        /// </summary>
        private async Task<string> GenerateEmailBody(ApproveRegistrationResponsive model, string applicationRootName)
        {

            var host = Host ?? "";
            string emailBody = System.IO.File.ReadAllText(Path.Combine(_webHostEnvironment.WebRootPath, "_EmailTemplate.html"))
             .Replace("@Enterprise.Info", WebUtility.HtmlEncode(model.Name.ToString()))
             .Replace("@App.Code", WebUtility.HtmlEncode(model.Code))
             .Replace("@User.Name", WebUtility.HtmlEncode(model.UserName))
             .Replace("@Password", WebUtility.HtmlEncode(model.Password))
             .Replace("@ApplicationRoot.Name", WebUtility.HtmlEncode(applicationRootName))
             .Replace("@Model.URL", WebUtility.HtmlEncode(host));
            return emailBody;
        }

        /// <summary>
        /// Works the same way with the decline template, filling in the unit name, the root
        /// application name and the reason.
        /// </summary>
        private async Task<string> GenerateEmailBodyDecline(ApproveRegistrationRequestModel model, string applicationRootName)
        {
            string emailBody = System.IO.File.ReadAllText(Path.Combine(_webHostEnvironment.WebRootPath, "_EmailTemplateDecline.html"))
             .Replace("@Enterprise.Info", WebUtility.HtmlEncode(model.Name.ToString())).Replace("@ApplicationRoot.Name", WebUtility.HtmlEncode(applicationRootName)).Replace("@Model.Reason", WebUtility.HtmlEncode(model.Reason));
            return emailBody;
        }

    }

}
