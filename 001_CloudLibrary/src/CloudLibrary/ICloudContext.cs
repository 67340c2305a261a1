/*
 * Platform services for cloud connections: browser check, redirect URL per cloud type, and async
 * key-value settings.
 */
using System.Threading.Tasks;

namespace CloudLibrary
{
    public interface ICloudContext
    {
        bool IsBrowserInstalled();

        string GetRedirectUrl(CloudType ct);

        Task SetSettingAsync(string key, string settingValue);

        Task<string> GetSettingAsync(string key);

        Task ResetSettingAsync();
    }
}
