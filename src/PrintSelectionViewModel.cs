/*
 * Converts a printed XPS file into a .notebook file and hands the result to one of three targets:
 * open it locally, share it to a board, or share it by link. StartConversion runs the external
 * converter on a thread-pool task. When a file comes back, the state flags gain
 * FileConversionComplete and SetTarget runs the chosen target. The window's commands also call
 * SetTarget, so a target picked during conversion is carried out once the file is ready. The
 * SharingStarted flag keeps a share from starting twice. When usage tracking is enabled, each
 * share posts an event with the target and page count.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using SMARTDesktopServices;
using SMARTDesktopServices.Login;
using SMARTDesktopServices.Login.Events;
using SMARTDesktopServices.SharingServices;
using System.Windows.Documents;
using System.Windows.Xps.Packaging;
using System.Windows.Xps;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Runtime.CompilerServices;

namespace LaunchNotebook
{
    /// <summary>
    /// class that will send the XPS file to other program locations
    /// </summary>
    public class PrintSelectionViewModel : ViewModelBase, ITranslationProvider
    {
        /// <summary>
        /// Shape of the usage-tracking payload; UTLight serializes it with JavaScriptSerializer, so
        /// its lower-case property names become the JSON keys.
        /// </summary>
        private class PostMetadata
        {
            public String category { get; set; }
            public String componentId { get; set; }
            public Object metadata { get; set; }
            public String metricLabel { get; set; }
            public String serviceId { get; set; }
            public String type { get; set; }
            public int[] value { get; set; }
        }

        /// <summary>
        /// Sits inside the single PostMetadata entry as its metadata; StartConversion fills
        /// numOfPages and SetTarget fills printTarget before each post.
        /// </summary>
        private class EventMetadata
        {
            public String printTarget { get; set; }
            public int numOfPages { get; set; }
            public String sourceApplication { get; set; }
        }

        /// <summary>
        /// A one-element array, so the posted JSON is an array. Its entry holds a reference to
        /// _eventMetadata, so later edits to that object appear in every post.
        /// </summary>
        private PostMetadata[] _postMetadata;
        private EventMetadata _eventMetadata;

        /// <summary>
        /// The private constructor assigns this itself, so GetInstance returns the same object
        /// afterwards and the nested commands can reach it without holding a reference.
        /// </summary>
        private static PrintSelectionViewModel _instance;

        /// <summary>
        /// Notebook takes printing directly ...
        /// </summary>
        public bool DirectToNB { get; set; }

        /// <summary>
        /// ShowNB and ShowOthers are complements keyed on DirectToNB: exactly one of them is
        /// Visible. DirectToNB raises no change notification, so neither does this pair.
        /// </summary>
        public Visibility ShowNB
        {
            get
            {
                if (DirectToNB == true)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        public Visibility ShowOthers
        {
            get
            {
                if (DirectToNB == true)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// class to handle moving data around
        /// </summary>
        private SharingServices _sharingServices;
        private LoginServices _loginServices;

        private ICommand _openInNotebookCommand;
        private ICommand _shareToBoardCommand;
        private ICommand _shareUsingLinkCommand;

        private string _XPSFile;
        private string _notebookFile;

        /// <summary>
        /// the enum of the various states it can be at
        /// </summary>
        [Flags]
        enum PrintToBoardState
        {
            /// <summary>
            /// The bits combine as the run advances. Starting from 0x04 (SelectingTarget),
            /// StartConversion gives 0x05 and finished conversion gives 0x06. Choosing a target
            /// gives 0x0A, and starting a share gives 0x1A.
            /// </summary>
            None = 0,
            FileConversionInProgress = 0x01,
            FileConversionComplete = 0x02,

            SelectingTarget = 0x04,
            TargetSelected = 0x08,
            SharingStarted = 0x10,
        };

        /// <summary>
        /// Starts with only SelectingTarget set, so ProgressPanelVisibility is Visible until
        /// FileConversionComplete is added.
        /// </summary>
        private PrintToBoardState _currentState = PrintToBoardState.SelectingTarget;

        enum ShareTarget
        {
            None,
            Notebook,
            Board,
            Link
        };

        /// <summary>
        /// Starts as None; StartConversion, the CurrentState setter or SetTarget fill it in.
        /// </summary>
        private ShareTarget _selectedTarget;

        /// <summary>
        /// Private, so GetInstance is the only way in. It creates the three commands, the sharing
        /// and login services and the usage payload, then reads whether usage tracking is enabled
        /// for this tool.
        /// </summary>
        private PrintSelectionViewModel()
        {
            _instance = this;

            _openInNotebookCommand = new OpenFileInNotebookCommand();
            _shareToBoardCommand = new ShareFileToBoardCommand();
            _shareUsingLinkCommand = new ShareFileUsingLinkCommand();

            _sharingServices = new SharingServices(this);
            _loginServices = new LoginServices(this);

            DirectToNB = false;
            
            //////////////////////////////////////////////////
            // field-populating
            //////////////////////////////////////////////////
            _postMetadata = new PostMetadata[] { new PostMetadata() };
            _eventMetadata = new EventMetadata();

            // Stays empty; only numOfPages and printTarget change between posts.
            _eventMetadata.sourceApplication = String.Empty;

            _postMetadata[0].category = "thirdparty";
            _postMetadata[0].componentId = "notebook";
            _postMetadata[0].metricLabel = "launched";
            _postMetadata[0].serviceId = "printdriver";
            _postMetadata[0].type = "occurrence";
            _postMetadata[0].metadata = _eventMetadata;
            _postMetadata[0].value = new int[] { 0 };

            UTAPI.UsageTrackingConfig config = UTAPI.UsageTrackingConfig.getUTConfig("LaunchNotebook");
            // _sendUT decides both whether PostEventData posts and whether StartConversion opens
            // the XPS file to count its pages.
            _sendUT = config.enabledForSMART;
        }

        public void SetDialogOwner(IntPtr hwnd, Dispatcher dispatcher)
        {
            // Must run before any share. ShareToBoard, ShareUsingLink, ShareToTarget and the
            // sign-in checks use this dispatcher without a null check, and SetTarget skips its
            // state update while it is null.
            _dispatcher = dispatcher;
            _sharingServices.SetDialogOwner(hwnd);
            _sharingServices.WindowTitle = StringConstants.STR_SMART_Send_To_SMART_Cloud;
            _loginServices.SetDialogOwner(hwnd);
        }

        public bool IsRightToLeftLanguage()
        {
            return LocalizationUtils.GetInstance().CheckLangRtoL();
        }

        public string GetTranslatedString(string source)
        {
            return LocalizationUtils.GetInstance().GetTranslatedString(source);
        }

        public string GetISOCode()
        {
            return LocalizationUtils.GetInstance().GetISO();
        }

        /// <summary>
        /// manage the user state 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserDetailsChanged(object sender, UserDetailsChangedEventArgs e)
        {
            // Callback for both GetCurrentUserAsynchronous and SignInAsynchronous; a null
            // UserDetails means nobody is signed in. Completing taskCompletetionSource is what
            // lets VerifySignedIn continue, and TrySetResult ignores a second call on an already
            // completed source.
            error = e.AccessTokenError;

            if (e.UserDetails == null)
            {
                UserSignedIn = false;
            }
            else
            {
                UserSignedIn = true;
            }

            taskCompletetionSource.TrySetResult(true);
        }

        public static PrintSelectionViewModel GetInstance()
        {
            // The constructor assigns _instance, so only the first call builds an object.
            return _instance != null ? _instance : new PrintSelectionViewModel();
        }

        /// <summary>
        /// the progress panel visibility
        /// </summary>
        public Visibility ProgressPanelVisibility
        {
            get
            {
                // Visible while the FileConversionComplete bit is clear: state 0x05 gives Visible,
                // while 0x06 or 0x0A gives Hidden.
                return (CurrentState & PrintToBoardState.FileConversionComplete) == PrintToBoardState.None ? Visibility.Visible : Visibility.Hidden;
            }
        }

        /// <summary>
        /// the target selection panel visibility
        /// </summary>
        public Visibility TargetSelectionPanelVisibility
        {
            get
            {
                // Hidden whatever the state, although the CurrentState setter still raises a
                // change notification for it.
                return Visibility.Hidden;
            }
        }

        private PrintToBoardState CurrentState
        {
            get
            {
                return _currentState;
            }

            set
            {
                _currentState = value;

                // Once conversion is complete, a target not chosen yet follows the mode: Notebook
                // when printing directly, Board otherwise.
                if ((_currentState & PrintToBoardState.FileConversionComplete) != 0 && _selectedTarget == ShareTarget.None)
                {
                    if (DirectToNB) 
                    {
                        _selectedTarget = ShareTarget.Notebook;
                    }
                    else
                    {
                        _selectedTarget = ShareTarget.Board;
                    }
                }

                // Both visibility properties derive from these bits, so every assignment notifies
                // both of them.
                OnPropertyChanged("ProgressPanelVisibility");
                OnPropertyChanged("TargetSelectionPanelVisibility");
            }
        }

        private bool _completed = false;

        private RequestError error;
        private TaskCompletionSource<bool> taskCompletetionSource;
        private Dispatcher _dispatcher;

        public bool Completed
        {
            get
            {
                return _completed;
            }

            set
            {
                _completed = value;
                // MainWindow listens for this notification and closes when the value is true,
                // which ends the process.
                OnPropertyChanged("Completed");
            }
        }

        /// <summary>
        /// Written only by UserDetailsChanged; ShareToTarget reads it after VerifySignedIn to
        /// decide whether to go on.
        /// </summary>
        bool UserSignedIn = false;
        bool _sendUT = false;

        /// <summary>
        /// Records the target and marks it selected; if conversion has finished, it also posts a
        /// usage event and awaits the matching share. It returns false for None or an unknown
        /// target, true while conversion is still running, and otherwise the share's own result.
        /// StartConversion calls it again once the file is ready, which is how a choice made
        /// mid-conversion gets carried out.
        /// </summary>
        private async Task<bool> SetTarget(ShareTarget target)
        {
            _selectedTarget = target;

            if (target == ShareTarget.None)
            {
                return false;
            }

            // a target was chosen, we are in "TargetSelected" state now
            if (_dispatcher != null)
            {
                // Runs on the dispatcher because the CurrentState setter raises change
                // notifications, and the conversion task reaches here from a pool thread. Example:
                // 0x06 becomes 0x0A.
                _dispatcher.Invoke(() =>
                {
                    CurrentState = (CurrentState & ~PrintToBoardState.SelectingTarget) | PrintToBoardState.TargetSelected;
                });
            }

            // once the file is converted, send it to the selected target
            if ((CurrentState & PrintToBoardState.FileConversionComplete) != PrintToBoardState.None)
            {
                // Each case writes printTarget into the shared metadata before posting, so the
                // event reports the target actually used.
                switch (_selectedTarget)
                {
                    case ShareTarget.Notebook:
                        _eventMetadata.printTarget = "Notebook";
                        PostEventData();
                        return await OpenInNotebook();

                    case ShareTarget.Link:
                        _eventMetadata.printTarget = "Link";
                        PostEventData();
                        return await ShareUsingLink();

                    case ShareTarget.Board:
                        _eventMetadata.printTarget = "Board";
                        PostEventData();
                        return await ShareToBoard();

                    default:
                        return false;
                }
            }

            // Conversion is still running; when it finishes, the conversion task calls SetTarget
            // again with the stored target.
            return true;
        }

        /// <summary>
        /// Opens the XPS package read-only and counts the pages of its fixed document sequence. Any
        /// failure, such as a missing or malformed file, yields 0.
        /// </summary>
        private int DetermineNumOfPages(String xpsFile)
        {
            try
            {
                using (XpsDocument doc = new XpsDocument(xpsFile, FileAccess.Read))
                {
                    IDocumentPaginatorSource idpSource = doc.GetFixedDocumentSequence();
                    return idpSource.DocumentPaginator.PageCount;
                }
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        private void PostEventData()
        {
            // Synchronous: UTLight blocks on its HTTP post, up to its timeout, on whichever thread
            // called SetTarget.
            if (_sendUT)
            {
                UTLight ut = new UTLight();
                ut.LogEvent(_postMetadata);
            }
        }
        public void StartConversion()
        {
            // Expects XPSFile to be set already. This clears FileConversionComplete and sets
            // FileConversionInProgress, so 0x04 becomes 0x05; the method then converts on a pool
            // thread and returns at once.
            CurrentState = (CurrentState & ~PrintToBoardState.FileConversionComplete) | PrintToBoardState.FileConversionInProgress;

            if (DirectToNB)
            {
                // In direct mode the target is fixed before conversion, so finishing opens the
                // file without any choice being made.
                _selectedTarget = ShareTarget.Notebook;
            }

            // Page counting happens on the calling thread, before the conversion task starts.
            _eventMetadata.numOfPages = _sendUT? DetermineNumOfPages(XPSFile) : 0;

            System.Threading.Tasks.Task.Run(async () =>
            {
                _notebookFile = ConvertXPSToNotebook();

                // In test mode the converted file is not shared; setting Completed closes the
                // window and exits.
                if (IsTestMode)
                {
                    Completed = true;
                }
                else if (!string.IsNullOrEmpty(_notebookFile))
                {
                    // Example: 0x05 becomes 0x06. If no target was chosen yet, the setter picks
                    // Notebook or Board, so SetTarget always has a target to run. A null or empty
                    // result skips both lines and leaves the state at FileConversionInProgress.
                    CurrentState = (CurrentState & ~PrintToBoardState.FileConversionInProgress) | PrintToBoardState.FileConversionComplete;
                    await SetTarget(_selectedTarget);
                }
            });
        }

        private bool IsTestMode
        {
            get
            {
                // The registry is read on every access. Only a non-zero integer value counts, so a
                // missing key, a missing value or a non-integer value all give false.
                using (RegistryKey hKLM = Registry.LocalMachine.OpenSubKey(@"Software\SMART Technologies\Notebook Software"))
                {
                    if (hKLM != null)
                    {
                        object val = hKLM.GetValue("PrintDriverTestMode", 0);
                        if (val != null && val is int && (int)val != 0)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// This method converts the passed in input XPS file to the indicated output file, using the XPSFileConverter tool
        /// </summary>
        /// <param name="xpsFile">the absolute path and name of file to convert</param>
        /// <param name="outputFile">the expected absolute path and name of the file to be generated</param>
        private void ConvertToNotebook(string xpsFile, string outputFile, bool asImage)
        {
            // asImage selects the converter switch; the only caller passes true.
            string setting = asImage ? "-AsOneImage" : "-AsAnnotation";
            // Both paths are quoted so spaces survive, giving arguments like "in.xps"
            // "out.notebook" -AsOneImage.
            string arguments = $"\"{xpsFile}\" \"{outputFile}\" {setting}";

            // the XPSFileConverter program's location is ALWAYS relative to the SMART Notebook install folder

            string toolPath = CommonFunctions.GetPathForExecutable("XPSFileConverter.exe");
            string runDir = Path.GetDirectoryName(toolPath);

            Trace.WriteLine("arguments are: " + arguments);
            Trace.WriteLine("FileCOnverterPath" + toolPath);

            ProcessStartInfo pInfo = new ProcessStartInfo(toolPath);
            // The converter runs with its own folder as the working directory.
            pInfo.WorkingDirectory = runDir;

            pInfo.UseShellExecute = false;
            pInfo.Arguments = arguments;
            pInfo.CreateNoWindow = true;

            try
            {
                Process p = new Process()
                {
                    StartInfo = pInfo
                };
                p.Start();
                // Blocks the conversion task until the converter exits; its exit code is not read.
                p.WaitForExit();
                p.Dispose();
            }
            catch (Exception ex)
            {
                // Launch failures are only traced, not rethrown.
                System.Diagnostics.Trace.TraceError("Exception while launching XPSFileConverter: " + ex.Message);
            }
        }


        private string createTempFileName()
        {
            // get <tempDir> for this session
            string tempDir = System.IO.Path.GetTempPath();
            // Ends with a separator because the file paths below are built by concatenation.
            tempDir += "LaunchNotebookTempDir\\";

            // Make Sure temp folder is created
            try
            {
                System.IO.Directory.CreateDirectory(tempDir);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError("Exception while creating temp directory: " + e.Message);
                return null;
            }

            // Reserves a unique name by creating the file with FileMode.CreateNew, which throws
            // IOException if the file exists. If Untitled(0) and Untitled(1) are taken, this
            // returns ...Untitled(2).notebook. The reserved file is closed empty and left on disk.
            for (int i = 0; i < int.MaxValue; i++)
            {
                string tmpFile = string.Format("Untitled({0}).notebook", i);
                string path = tempDir + tmpFile;

                try
                {
                    using (System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.CreateNew))
                    {
                        return path;
                    }
                }
                catch (System.IO.IOException ie)
                {
                    // file locked / was already there, loop around 
                }
                catch (Exception ex)
                {
                    // any other exception, get out of here, something's wrong
                    return null;
                }
            }

            // Reached only if every index up to int.MaxValue - 1 was taken.
            return null;
        }
        /// <summary>
        /// Returns null when XPSFile is empty, no temp name could be reserved or the output file is
        /// missing; otherwise the temp path.
        /// </summary>
        public string ConvertXPSToNotebook()
        {
            if (XPSFile != null && XPSFile.Length > 0)
            {
                // Trace output only; the path goes to the converter whether or not the file
                // exists.
                Trace.WriteLine("XPSFileExists? " + File.Exists(XPSFile)); 
                string tempFile = createTempFileName();
                if (tempFile == null)
                {
                    Trace.WriteLine("Create temp filename failed");
                    return null;
                }

                // always pass the one-image param
                ConvertToNotebook(XPSFile, tempFile, true);

                if (!File.Exists(tempFile))
                {
                    Trace.TraceError("Output file was not generated");
                    return null;
                }

                return tempFile;        // let it rip
            }

            return null;
        }

        public async Task<bool> OpenInNotebook()
        {
            // Runs once, because SharingStarted is set before launching and a second call returns
            // false.
            if ((_currentState & PrintToBoardState.SharingStarted) == PrintToBoardState.None)
            {
                CurrentState |= PrintToBoardState.SharingStarted;

                string notebookExeLocation = CommonFunctions.GetPathForNotebookNext();
                string fileToPrint = $"\"{_notebookFile}\"";

                if (CommonFunctions.SupportsPrintToNotebook())
                {
                    // Adds the /printtonotebook switch only when the installed executable supports
                    // it; otherwise just the quoted path is passed.
                    fileToPrint = $"\"{_notebookFile}\" /printtonotebook";
                }
                var pInfo = new ProcessStartInfo(notebookExeLocation);
                pInfo.UseShellExecute = false;
                pInfo.Arguments = fileToPrint;
             
                await Task.Run(() => 
                {
                    try
                    {
                        Process p = new Process()
                        {
                            StartInfo = pInfo
                        };
                        // The process is started without waiting for it to exit.
                        p.Start();
                        
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.TraceError("Exception while launching Notebook file: " + ex.Message);
                    }
                });

                // Set even if the launch threw, which closes the window and ends the process.
                Completed = true;
                return true;
            }

            return false;
        }

        public async Task<bool> ShareToBoard()
        {
            // Guarded by SharingStarted like OpenInNotebook.
            if ((_currentState & PrintToBoardState.SharingStarted) == PrintToBoardState.None)
            {
                CurrentState |= PrintToBoardState.SharingStarted;

                bool completed = await ShareToTarget("board");

                Trace.WriteLine("ShareToBoard: completed is " + completed);

                if (completed)
                {
                    Completed = true;
                    return true;
                }

                // couldn't do it ... show the UI again ?
                _dispatcher.Invoke(() =>
                {
                    // On failure, including a user who never signs in, the state is rolled back
                    // and the window shown again so another target can be picked. Because & binds
                    // tighter than |, 0x1A becomes 0x02 and then 0x06.
                    CurrentState = CurrentState & ~PrintToBoardState.TargetSelected & ~PrintToBoardState.SharingStarted | PrintToBoardState.SelectingTarget;
                    System.Windows.Application.Current.MainWindow.Visibility = System.Windows.Visibility.Visible;
                });
            }

            return false;
        }

        public async Task<bool> ShareUsingLink()
        {
            // Same flow as ShareToBoard with the link target, including the rollback to 0x06 on
            // failure.
            if ((_currentState & PrintToBoardState.SharingStarted) == PrintToBoardState.None)
            {
                CurrentState |= PrintToBoardState.SharingStarted;

                if (await ShareToTarget("link"))
                {
                    Completed = true;
                    return true;
                }


                // couldn't do it ... show the UI again ?
                _dispatcher.Invoke(() =>
                {
                    CurrentState = CurrentState & ~PrintToBoardState.TargetSelected & ~PrintToBoardState.SharingStarted | PrintToBoardState.SelectingTarget;
                    System.Windows.Application.Current.MainWindow.Visibility = System.Windows.Visibility.Visible;
                });
            }


            return false;
        }

        async Task<bool> ShareToTarget(string shareTarget)
        {
            // Both a signed-in user and a converted file are needed; otherwise this returns false.
            await VerifySignedIn();

            if (!UserSignedIn)
            {
                return false;
            }

            if (_notebookFile != null)
            {
                string thumbnail = "";

                // The upload runs on the dispatcher with the window hidden. InvokeAsync of an
                // async lambda yields a task of a task, hence the double await.
                return await await _dispatcher.InvokeAsync(async () =>
                {
                    System.Windows.Application.Current.MainWindow.Visibility = System.Windows.Visibility.Hidden;
                    Tuple<bool, bool> result = await _sharingServices.ShareToBoardWithTargetAsync(_notebookFile, thumbnail, shareTarget);
                    // Counts as success when the first flag is true or the second is false.
                    return result.Item1 || !result.Item2;
                });
            }

            return false;
        }

        async Task VerifySignedIn()
        {
            // The source is created before the request because UserDetailsChanged completes
            // whichever source is current when it fires.
            taskCompletetionSource = new TaskCompletionSource<bool>();

            ValidateSharingEntitlement();

            await taskCompletetionSource.Task;
            if (!UserSignedIn)
            {
                // If the silent check found nobody, interactive sign-in runs on the dispatcher
                // thread. Topmost is cleared first so the window no longer stays above the sign-in
                // UI.
                await await _dispatcher.InvokeAsync(async () =>
                {
                    System.Windows.Application.Current.MainWindow.Topmost = false;
                    // Replaced before sign-in because the first source is already completed.
                    taskCompletetionSource = new TaskCompletionSource<bool>();
                    object context = new object();
                    _loginServices.SignInAsynchronous(context, UserDetailsChanged, "check_entitlement");
                    await taskCompletetionSource.Task;
                });
            }
        }

        private void ValidateSharingEntitlement()
        {
            var context = new object();
            // Issued on the dispatcher thread; the result arrives through UserDetailsChanged, not
            // as a return value.
            _dispatcher.Invoke(() => { _loginServices.GetCurrentUserAsynchronous(false, context, UserDetailsChanged); });
        }

        /// <summary>
        /// These label properties each return a fixed string constant for the bindings.
        /// </summary>
        public string TargetSelectionTitle
        {
            get
            {
                return StringConstants.STR_STB_TARGET_TITLE;
            }
        }

        public string TargetNotebook
        {
            get
            {
                return StringConstants.STR_PRINT_TO_NOTEBOOK;
            }
        }

        public string TargetNotebookDescription
        {
            get
            {
                return StringConstants.STR_PRINT_TO_NOTEBOOK_DSP;
            }
        }

        public string TargetBoard
        {
            get
            {
                return StringConstants.STR_SHARE_TO_BOARD;
            }
        }

        public string TargetBoardDescription
        {
            get
            {
                return StringConstants.STR_SHARE_TO_BOARD_DSP;
            }
        }

        public string ProgressPanelLabel
        {
            get
            {
                return StringConstants.STR_PRINTING_PROGRESSS;
            }
        }

        public string LinkShareTitle
        {
            get { return StringConstants.STR_PRINT_TO_LINK_TITLE; }
        }

        public string LinkShareDesc
        {
            get { return StringConstants.STR_PRINT_TO_LINK_DESC; }
        }

        public string XPSFile
        {
            get
            {
                return _XPSFile;
            }
            set
            {
                // Null assignments are ignored, so once the path is set it can be replaced but not
                // cleared.
                if (value != null)
                {
                    _XPSFile = value;
                }
            }
        }

        public ICommand OpenInNotebookCommand
        {
            get
            {
                return _openInNotebookCommand;
            }
        }

        public ICommand ShareToBoardCommand
        {
            get
            {
                return _shareToBoardCommand;
            }
        }

        public ICommand ShareUsingLinkCommand
        {
            get
            {
                return _shareUsingLinkCommand;
            }
        }

        /// <summary>
        /// COMMANDS!!!
        /// </summary>
        public class OpenFileInNotebookCommand : ICommand
        {
            /// <summary>
            /// Never raised, and CanExecute is always true, so the command stays enabled; repeated
            /// shares are stopped by the SharingStarted check in each share method.
            /// </summary>
            public event EventHandler CanExecuteChanged = delegate { };

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public async void Execute(object parameter)
            {
                // async void, so SetTarget's result is discarded and an exception surfaces on the
                // caller's synchronization context.
                await PrintSelectionViewModel.GetInstance().SetTarget(ShareTarget.Notebook);
            }
        }

        public class ShareFileToBoardCommand : ICommand
        {
            public event EventHandler CanExecuteChanged = delegate { };

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public async void Execute(object parameter)
            {
                // Same as the Notebook command, for the Board target.
                await PrintSelectionViewModel.GetInstance().SetTarget(ShareTarget.Board);
            }
        }

        public class ShareFileUsingLinkCommand : ICommand
        {
            public event EventHandler CanExecuteChanged = delegate { };

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public async void Execute(object parameter)
            {
                // Same as the Notebook command, for the Link target.
                await PrintSelectionViewModel.GetInstance().SetTarget(ShareTarget.Link);
            }
        }

    }
}
