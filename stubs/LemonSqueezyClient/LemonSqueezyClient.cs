// Stand-in for the client of the Lemon Squeezy licence server. There is no licence server here,
// so it refuses everything and never goes to the network: it activates no key (no answer, which
// the callers report as a failed activation), validation and deactivation answer that the key is
// not active, and there are no subscription details.
using System.Text.Json;
using System.Threading.Tasks;

namespace iWatermarkPro.Services
{
    public class LemonSqueezyClient
    {
        private const string NotActive = "{\"valid\": false, \"deactivated\": false, \"license_key\": {\"status\": \"inactive\"}}";

        public LemonSqueezyClient(string apiKey)
        {
        }

        public Task<JsonDocument> ActivateLicenseAsync(string licenseKey, string instanceName)
        {
            return Task.FromResult<JsonDocument>(null);
        }

        public Task<JsonDocument> DeactivateLicenseAsync(string licenseKey, string instanceId)
        {
            return Task.FromResult(JsonDocument.Parse(NotActive));
        }

        public Task<JsonDocument> ValidateLicenseAsync(string licenseKey, string instanceId)
        {
            return Task.FromResult(JsonDocument.Parse(NotActive));
        }

        public Task<JsonDocument> GetSubcriptionDetailsAsync(string orderId)
        {
            return Task.FromResult<JsonDocument>(null);
        }
    }
}
