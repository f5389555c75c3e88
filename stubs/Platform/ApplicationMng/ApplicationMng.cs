// Stand-in for the maker's GALREVAN.ApplicationMng module (not available here).
using GALREVAN.ApplicationMng.Entities;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Business.Interface;

namespace GALREVAN.ApplicationMng.Entities
{
    public class SystemApplication
    {
        public Guid Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public Guid? ParentId { get; set; }
        public Dictionary<string, string>? MetadataObj { get; set; }
        public DateTime CreatedOnDate { get; set; }
        public Guid? CreatedByUserId { get; set; }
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
    public interface IApplicationAfterSavedInterceptor : IOrderedInterceptor
    {
        Task Intercept(SystemApplication oldApplication, SystemApplication updatedApplication, RequestUser actor);
    }
}
