// Stand-in for the UTAPI library: whether usage tracking is on for an application, read from the
// DWORD EnabledForSMART in HKCU Software\SMART Technologies\Usage Tracking\<app> (nonzero: on).
using Microsoft.Win32;

namespace UTAPI
{
    public class UsageTrackingConfig
    {
        public bool enabledForSMART;

        public static UsageTrackingConfig getUTConfig(string app)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\SMART Technologies\Usage Tracking\" + app))
            {
                return new UsageTrackingConfig { enabledForSMART = key?.GetValue("EnabledForSMART") is int value && value != 0 };
            }
        }
    }
}
