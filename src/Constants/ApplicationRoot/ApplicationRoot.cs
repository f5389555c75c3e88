/*
 * Reads an application ID from configuration once, in the constructor, and serves it as a Guid for
 * the instance's lifetime.
 */
using Microsoft.Extensions.Configuration;
using System;

namespace GALREVAN.ProductTraceability.Business.Constants.ApplicationRoot
{
    public class ApplicationRoot
    {
        private readonly IConfiguration _configuration;
        private readonly Guid _applicationIdRoot;

        public ApplicationRoot(IConfiguration configuration)

        {
            _configuration = configuration;
            string idRoot = _configuration["ApplicationIdRoot:ApplicationId"];
            // Guid.Parse throws when the key is absent or not a valid GUID, so a bad setting makes
            // construction fail.
            _applicationIdRoot = Guid.Parse(idRoot);
        }
        public Guid ApplicationIdRoot
        {
            get
            {
                return _applicationIdRoot;
            }
        }

    }
}
