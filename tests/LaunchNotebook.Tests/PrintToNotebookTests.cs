using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;
using Xunit;

namespace LaunchNotebook.Tests
{
    /// <summary>
    /// Drives the view model as Initializer does for "LaunchNotebook.exe file.xps /notebook", with
    /// the stand-in converter and Notebook.exe beside the tests.
    /// </summary>
    public class PrintToNotebookTests : IDisposable
    {
        const string NotebookKey = @"Software\SMART Technologies\Notebook Software";

        static readonly string TempDir = Path.GetTempPath() + "LaunchNotebookTempDir\\";
        static readonly string NotebookLog = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "notebook.log");

        readonly RegistryKey _notebookKey = Registry.LocalMachine.CreateSubKey(NotebookKey);
        readonly PrintSelectionViewModel _viewModel = PrintSelectionViewModel.GetInstance();
        readonly string _xpsFile = Path.Combine(Path.GetTempPath(), "LaunchNotebookTests", "printed.xps");

        public PrintToNotebookTests()
        {
            _notebookKey.SetValue("InstallDir", AppDomain.CurrentDomain.BaseDirectory);
            _notebookKey.SetValue("PrintToNotebook", 1, RegistryValueKind.DWord);
            Directory.CreateDirectory(Path.GetDirectoryName(_xpsFile));
            File.WriteAllText(_xpsFile, "printed pages");
            File.Delete(NotebookLog);
            DeleteNotebookFiles();

            _viewModel.DirectToNB = true;
            _viewModel.Completed = false;
        }

        public void Dispose()
        {
            _notebookKey.DeleteValue("InstallDir");
            _notebookKey.DeleteValue("PrintToNotebook");
            _notebookKey.DeleteValue("PrintDriverTestMode", false);
            _notebookKey.Dispose();
            DeleteNotebookFiles();
        }

        static void DeleteNotebookFiles()
        {
            File.Delete(NotebookFile(0));
            File.Delete(NotebookFile(1));
        }

        static string NotebookFile(int n)
        {
            return TempDir + "Untitled(" + n + ").notebook";
        }

        /// <summary>
        /// Starts the conversion and waits until the view model has raised the property that many
        /// times.
        /// </summary>
        void StartConversionAndWaitFor(string propertyName, int times)
        {
            int raised = 0;
            using (var done = new ManualResetEventSlim())
            {
                PropertyChangedEventHandler handler = (o, e) => { if (e.PropertyName == propertyName && ++raised == times) done.Set(); };
                _viewModel.PropertyChanged += handler;
                _viewModel.StartConversion();
                bool set = done.Wait(TimeSpan.FromSeconds(30));
                _viewModel.PropertyChanged -= handler;
                Assert.True(set, propertyName + " was not raised " + times + " times");
            }
        }

        /// <summary>
        /// What the Notebook stand-in logged within the given time; null when it was not started.
        /// </summary>
        static string ReadNotebookLog(int seconds)
        {
            for (int i = 0; i < seconds * 10; i++)
            {
                if (File.Exists(NotebookLog) && new FileInfo(NotebookLog).Length > 0)
                {
                    return File.ReadAllText(NotebookLog);
                }
                Thread.Sleep(100);
            }
            return null;
        }

        [Fact]
        public async Task DirectModeConvertsToTheFirstFreeNameAndOpensItInNotebook()
        {
            _viewModel.XPSFile = _xpsFile;

            // The progress panel changes when the conversion starts and when it is complete.
            StartConversionAndWaitFor("ProgressPanelVisibility", 2);
            // SetTarget then opens the file. Mono's WindowsBase has no Dispatcher.Invoke(Action),
            // so here SetTarget cannot run and the test takes its next step, OpenInNotebook, itself.
            await _viewModel.OpenInNotebook();

            Assert.True(_viewModel.Completed);
            Assert.Equal(NotebookFile(0) + " /printtonotebook" + Environment.NewLine, ReadNotebookLog(30));
            Assert.Equal("printed pages", File.ReadAllText(NotebookFile(0)));
            Assert.Equal(NotebookFile(1), _viewModel.ConvertXPSToNotebook());
        }

        [Fact]
        public void AnEmptyFileNameConvertsAndLaunchesNothing()
        {
            _viewModel.XPSFile = "";

            Assert.Null(_viewModel.ConvertXPSToNotebook());
            _viewModel.StartConversion();

            Assert.Null(ReadNotebookLog(2));
            Assert.False(_viewModel.Completed);
            Assert.False(File.Exists(NotebookFile(0)));
        }

        [Fact]
        public void TestModeCompletesAfterConversionWithoutLaunching()
        {
            _notebookKey.SetValue("PrintDriverTestMode", 1, RegistryValueKind.DWord);
            _viewModel.XPSFile = _xpsFile;

            StartConversionAndWaitFor("Completed", 1);

            Assert.Equal("printed pages", File.ReadAllText(NotebookFile(0)));
            Assert.Null(ReadNotebookLog(2));
        }
    }
}
