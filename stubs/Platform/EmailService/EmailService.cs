// Stand-in for the maker's GALREVAN.EmailService module (not available here): writes each message to a pickup folder.
using System.Text;
using Microsoft.Extensions.Configuration;

namespace GALREVAN.EmailService.Business
{
    public interface IEmailService
    {
        Task<bool> SendEmail(Guid applicationId, string to, string subject, string body);
    }

    public class PickupFolderEmailService : IEmailService
    {
        private readonly IConfiguration _configuration;
        public PickupFolderEmailService(IConfiguration configuration) => _configuration = configuration;

        public async Task<bool> SendEmail(Guid applicationId, string to, string subject, string body)
        {
            var folder = _configuration["EmailServiceSettings:PickupDirectory"];
            if (string.IsNullOrWhiteSpace(folder))
                throw new InvalidOperationException("EmailServiceSettings:PickupDirectory is not set");
            Directory.CreateDirectory(folder);

            var message = new StringBuilder()
                .Append("X-Application-Id: ").Append(applicationId).Append("\r\n")
                .Append("Date: ").Append(DateTimeOffset.UtcNow.ToString("r")).Append("\r\n")
                .Append("To: ").Append(to.Trim()).Append("\r\n")
                .Append("Subject: ").Append(subject).Append("\r\n")
                .Append("Content-Type: text/html; charset=utf-8\r\n\r\n")
                .Append(body);
            var path = Path.Combine(folder, $"{DateTime.UtcNow:yyyyMMddHHmmssfff}-{Guid.NewGuid():N}.eml");
            await File.WriteAllTextAsync(path, message.ToString(), new UTF8Encoding(false));
            return true;
        }
    }
}
