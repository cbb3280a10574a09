// Stand-in for Notebook.exe, the notebook application: Notebook.exe "<file>" [/printtonotebook].
// It appends its arguments as one line to notebook.log beside itself.
using System;
using System.IO;

namespace Notebook
{
    static class Program
    {
        static void Main(string[] args)
        {
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "notebook.log");
            File.AppendAllText(log, string.Join(" ", args) + Environment.NewLine);
        }
    }
}
