// Stand-in for XPSFileConverter.exe, the renderer that turns a printed XPS file into a .notebook
// file: XPSFileConverter.exe <in.xps> <out.notebook> -AsOneImage|-AsAnnotation. It copies the
// input to the output; a missing input gives exit code 1 and no output.
using System.IO;

namespace XPSFileConverter
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2 || !File.Exists(args[0]))
            {
                return 1;
            }

            File.Copy(args[0], args[1], true);
            return 0;
        }
    }
}
