using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace LaunchNotebook
{
    /// <summary>
    /// Writes the runtime DLLs embedded in the executable to a folder of its own under the temp
    /// path, and loads them from there. A failure is traced, never thrown, so start-up goes on.
    /// </summary>
    static class EmbeddedResourceManager
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern IntPtr LoadLibrary(string fileName);

        private static readonly string _dllFolder = Path.Combine(Path.GetTempPath(), "LaunchNotebookDlls");
        private static readonly HashSet<string> _extracted = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The file is written only when it is missing or holds other bytes, so a DLL that another
        /// instance has loaded is not rewritten.
        /// </summary>
        public static void ExtractEmbeddedDlls(string dllName, byte[] bytes)
        {
            try
            {
                Directory.CreateDirectory(_dllFolder);
                string path = Path.Combine(_dllFolder, dllName);
                if (!File.Exists(path) || !File.ReadAllBytes(path).SequenceEqual(bytes))
                {
                    File.WriteAllBytes(path, bytes);
                }
                _extracted.Add(dllName);
            }
            catch (Exception ex)
            {
                Trace.TraceError("Exception while extracting " + dllName + ": " + ex.Message);
            }
        }

        /// <summary>
        /// Loads the extracted file, or the bare name (found beside the executable) when nothing
        /// was extracted under that name.
        /// </summary>
        public static void LoadDll(string dllName)
        {
            string path = _extracted.Contains(dllName) ? Path.Combine(_dllFolder, dllName) : dllName;
            try
            {
                if (LoadLibrary(path) == IntPtr.Zero)
                {
                    Trace.TraceError("LoadLibrary failed for " + path + ", error " + Marshal.GetLastWin32Error());
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError("Exception while loading " + path + ": " + ex.Message);
            }
        }
    }
}
