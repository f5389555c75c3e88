// Stand-in for the maker's GALREVAN.ApplicationMng module (not available here).
using System.ComponentModel.DataAnnotations.Schema;
using GALREVAN.ApplicationMng.Entities;
using GALREVAN.Framework.Business;
using Newtonsoft.Json;

namespace GALREVAN.ApplicationMng.Entities
{
    public class SystemApplication
    {
        public Guid Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public Guid? ParentId { get; set; }
        public string? MetadataJson { get; set; }
        public DateTime CreatedOnDate { get; set; }
        public Guid? CreatedByUserId { get; set; }

        [NotMapped]
        public Dictionary<string, string>? MetadataObj
        {
            get => string.IsNullOrEmpty(MetadataJson) ? null : JsonConvert.DeserializeObject<Dictionary<string, string>>(MetadataJson);
            set => MetadataJson = value == null ? null : JsonConvert.SerializeObject(value);
        }
    }
}

namespace GALREVAN.ApplicationMng.Business.Models
{
    public class ApplicationCreateModel
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public Guid? ParentId { get; set; }
        public Dictionary<string, string>? MetadataObj { get; set; }
    }
}

namespace GALREVAN.ApplicationMng.Business.Interceptors
{
    /// <summary>Runs after an application is saved; oldApplication is null for a new application.</summary>
    public interface IApplicationAfterSavedInterceptor
    {
        int Order { get; }
        Task Intercept(SystemApplication oldApplication, SystemApplication updatedApplication, RequestUser actor);
    }
}
