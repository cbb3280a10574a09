// Stand-in for the SMARTDesktopServices library's installation and region look-ups. Its settings
// are read from HKLM Software\SMART Technologies\Notebook Software: the string InstallDir (the
// folder of Notebook.exe and XPSFileConverter.exe), the DWORD PrintToNotebook (nonzero: Notebook
// takes /printtonotebook) and, under its subkey Region, one host:port string a service.
using Microsoft.Win32;
using System.IO;

namespace SMARTDesktopServices
{
    public interface ITranslationProvider
    {
        bool IsRightToLeftLanguage();

        string GetTranslatedString(string source);

        string GetISOCode();
    }

    public static class CommonFunctions
    {
        internal const string NOTEBOOK_REG_KEY = @"Software\SMART Technologies\Notebook Software";

        public static string GetPathForExecutable(string name)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(NOTEBOOK_REG_KEY))
            {
                return Path.Combine(key?.GetValue("InstallDir") as string ?? "", name);
            }
        }

        public static string GetPathForNotebookNext()
        {
            return GetPathForExecutable("Notebook.exe");
        }

        public static bool SupportsPrintToNotebook()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(NOTEBOOK_REG_KEY))
            {
                return key?.GetValue("PrintToNotebook") is int value && value != 0;
            }
        }
    }

    public class RegionProvider
    {
        private static RegionProvider _instance;

        public static RegionProvider GetInstance()
        {
            return _instance ?? (_instance = new RegionProvider());
        }

        /// <summary>
        /// The host (host:port) of the service in this region; null when none is set.
        /// </summary>
        public string GetUrl(string service)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(CommonFunctions.NOTEBOOK_REG_KEY + @"\Region"))
            {
                return key?.GetValue(service) as string;
            }
        }
    }
}
