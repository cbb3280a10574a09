// Stand-in for the SMARTInkBase_net48 library: the window base class, DPI set-up and the wrapper
// around the native localization DLL SPUWrapper-vc141-mt.dll, which is not here. Every call into
// that DLL fails as a missing DLL does, so LocalizationUtils takes its own fallback.
using System;
using System.Text;
using System.Windows;

namespace SMARTInkBase
{
    public class DPIAwareWindow : Window
    {
    }

    public static class DPIUtils
    {
        public static void Init()
        {
        }
    }

    public class NativeInterop
    {
        private const string WRAPPER_DLL = "SPUWrapper-vc141-mt.dll";
        private static NativeInterop _instance;

        public static NativeInterop GetInstance()
        {
            return _instance ?? (_instance = new NativeInterop());
        }

        public void InitializeWrapper(string productName, string stringsFileName, string path)
        {
            throw new DllNotFoundException(WRAPPER_DLL);
        }

        public void UninitializeLocalizationWrapper()
        {
            throw new DllNotFoundException(WRAPPER_DLL);
        }

        public bool ValidateSPUWrapperLoaded()
        {
            return false;
        }

        public bool DisableEdgeGestureWhenFullScreen(IntPtr hwnd)
        {
            return false;
        }

        public void GetTranslatedStringWrapper(string source, StringBuilder result, string comment)
        {
            throw new DllNotFoundException(WRAPPER_DLL);
        }

        public bool IsRightToLeftWrapper()
        {
            throw new DllNotFoundException(WRAPPER_DLL);
        }

        public void GetLocaleCodeWrapper(StringBuilder result)
        {
            throw new DllNotFoundException(WRAPPER_DLL);
        }
    }
}
