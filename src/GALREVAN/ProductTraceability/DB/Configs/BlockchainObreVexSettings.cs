/*
 * Holds the blockchain connection settings, bound from a configuration section with the class's
 * own name.
 */
using GALREVAN.Framework.ServiceClient.Configs;

namespace GALREVAN.ProductTraceability.DB.Configs
{
    public class BlockchainObreVexSettings : BaseServiceSettings
    {
        /// <summary>
        /// Used as a raw string prefix for the "/query" and "/transactions" endpoints.
        /// </summary>
        public string BlockchainBaseUrl { get; set; }
        public string? Type { get; set; }
        public string? Signer { get; set; }
        public string? Channel { get; set; }
        public string? ChainCode { get; set; }

    }
}
