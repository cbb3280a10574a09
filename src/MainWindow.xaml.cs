/*
 * Hosts the print-target window and ties it to the shared view model singleton. The constructor
 * shows the window only when the model is not in direct-to-Notebook mode, and it closes the window
 * once the model reports Completed as true. When the native handle exists, it sets up the board
 * connector and consumer, strips the extra caption buttons, and passes the handle and dispatcher
 * to the view model, which the sharing calls need. Any close ends the whole process.
 */
using System;
using System.Windows;

using SMARTInkBase;
using System.Windows.Interop;
using SMARTInkSBSDKConnector;
using System.ComponentModel;
using SMARTInkSBSDKConnector.BoardAwareControls;

namespace LaunchNotebook
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : DPIAwareWindow
    {
        SBSDKConnector _SBSDKConnector;
        PrintSelectionViewModel _viewModel;
        private BoardAwareConsumer _consumer;

        public MainWindow()
        {
            var viewModel = PrintSelectionViewModel.GetInstance();
            DataContext = viewModel;

            InitializeComponent();

            if (!viewModel.DirectToNB)
            {
                this.Visibility = Visibility.Visible;
            }

            _viewModel = viewModel;
            this.Closing += OnWindowClosing;
            Title = StringConstants.STR_SMART_Send_To_SMART_Cloud;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Topmost = true;

            this._viewModel.PropertyChanged += (o, e) =>
            {
                // The view model can set Completed from a thread-pool task, so the close is
                // marshalled onto this window's dispatcher thread.
                if ("Completed".Equals(e.PropertyName) && _viewModel.Completed)
                {
                    this.Dispatcher.Invoke(() => { this.Close(); });
                }
            };
        }

        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            DPIUtils.Init();

            _SBSDKConnector = new SBSDKConnector();
            // The native handle only exists from SourceInitialized on, which is why the connector
            // and owner setup live here rather than in the constructor.
            IntPtr hwnd = new WindowInteropHelper(this).Handle;
            _SBSDKConnector.Init(hwnd, true, false);

            _consumer = new BoardAwareConsumer(this, _SBSDKConnector, SBSDKWindowContactProperties.MouseNever);

            WindowExtensions.HideExtraWindowDecorations(this);

            // Until this runs the view model has no dispatcher, and its sign-in and sharing paths
            // depend on it.
            _viewModel.SetDialogOwner(hwnd, this.Dispatcher);
        }

        private void BoardButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        public void OnWindowClosing(object sender, CancelEventArgs e)
        {
            this.Hide();        // need to hide the window when closing ... 
            // Exiting here means a close from the button or from Completed terminates the
            // application, not just the window.
            Environment.Exit(0);
        }

    }
}
