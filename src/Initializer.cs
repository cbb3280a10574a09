using System;
using System.Windows;

namespace LaunchNotebook
{
    /// <summary>
    /// Reads the command line, LaunchNotebook.exe &lt;printed.xps&gt; [/notebook], into the view model
    /// and starts the conversion.
    /// </summary>
    static class Initializer
    {
        public static void Init(StartupEventArgs e)
        {
            var viewModel = PrintSelectionViewModel.GetInstance();

            foreach (string arg in e.Args)
            {
                if (arg.StartsWith("/"))
                {
                    if (string.Equals(arg, "/notebook", StringComparison.OrdinalIgnoreCase))
                    {
                        viewModel.DirectToNB = true;
                    }
                }
                else if (viewModel.XPSFile == null)
                {
                    viewModel.XPSFile = arg;
                }
            }

            viewModel.StartConversion();
        }
    }
}
