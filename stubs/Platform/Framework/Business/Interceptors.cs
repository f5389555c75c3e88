// Stand-in for the maker's GALREVAN.Framework.Business.Interface / .Interceptors namespaces (not available here).
namespace GALREVAN.Framework.Business.Interface
{
    /// <summary>An interceptor that runs in ascending <see cref="Order"/> among its kind.</summary>
    public interface IOrderedInterceptor
    {
        int Order { get; }
    }
}

namespace GALREVAN.Framework.Business.Interceptors
{
    using GALREVAN.Framework.Business.Interface;

    public static class InterceptorRunner
    {
        /// <summary>Runs each interceptor one at a time, in ascending <see cref="IOrderedInterceptor.Order"/>.</summary>
        public static async Task RunInOrderAsync<T>(this IEnumerable<T> interceptors, Func<T, Task> run) where T : IOrderedInterceptor
        {
            foreach (var interceptor in interceptors.OrderBy(x => x.Order).ToList()) await run(interceptor);
        }
    }
}
