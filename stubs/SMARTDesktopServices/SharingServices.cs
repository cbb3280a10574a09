// Stand-in for the SMARTDesktopServices sharing service. Sharing a file to a target ("board" or
// "link") copies it into <temp>/<target>/.
using System;
using System.IO;
using System.Threading.Tasks;

namespace SMARTDesktopServices.SharingServices
{
    public class SharingServices
    {
        public SharingServices(ITranslationProvider translationProvider)
        {
        }

        public string WindowTitle { get; set; }

        public void SetDialogOwner(IntPtr hwnd)
        {
        }

        /// <summary>
        /// Item1: the file was shared; Item2: the user was prompted.
        /// </summary>
        public Task<Tuple<bool, bool>> ShareToBoardWithTargetAsync(string file, string thumbnail, string target)
        {
            if (!File.Exists(file))
            {
                return Task.FromResult(Tuple.Create(false, true));
            }

            string folder = Path.Combine(Path.GetTempPath(), target);
            Directory.CreateDirectory(folder);
            File.Copy(file, Path.Combine(folder, Path.GetFileName(file)), true);
            return Task.FromResult(Tuple.Create(true, false));
        }
    }
}
