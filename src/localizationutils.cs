using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using Microsoft.Win32;

namespace LaunchNotebook
{
    class LocalizationUtils
    {
        private const string LANGUAGE_REG_KEY = @"Software\SMART Technologies\Language Setup\Notebook";
        private const string PRODUCT_NAME = "Notebook";
        private const string SMARTINK_STRINGS_FILENAME = "Notebook";
        private CultureInfo cultureInfo;
        private static LocalizationUtils _instance = null;
        private const string LANGUAGES_FOLDER = "LanguagesFolder";
        private static Dictionary<string, string> m_strings = new Dictionary<string, string>();
        /// <summary>
        /// Stays true only in a 32-bit process whose native wrapper initialized without throwing;
        /// every branch on it then goes through the native helper.
        /// </summary>
        private bool bLocalizationDLLAvailable = true;

        #region Life cycle
        /// <summary>
        /// constructor
        /// </summary>
        private LocalizationUtils()
        {
            if (IntPtr.Size < 8)
            {
                try
                {
                    SMARTInkBase.NativeInterop.GetInstance().InitializeWrapper(PRODUCT_NAME, SMARTINK_STRINGS_FILENAME, "");
                }
                catch (Exception e)
                {
                    // the localization DLL was not found, disable and load localized strings manually
                    bLocalizationDLLAvailable = false;
                    System.Diagnostics.Trace.WriteLine("Exception loading SPUUtils: " + e.Message);
                }
            }

            // Must run before loadStrings, because the language folder is chosen from the culture
            // set here.
            SetLanguage();

            // if 64bit, the localization DLL is not used and strings are loaded manually
            if (IntPtr.Size == 8)
            {
                // Set after SetLanguage, so a 64-bit process never reaches the native helper for
                // strings, locale or direction.
                bLocalizationDLLAvailable = false;
                loadStrings();
            }
        }

        /// <summary>
        /// Uninitializes the wrapper only when its initialization succeeded; failures here are
        /// ignored.
        /// </summary>
        ~LocalizationUtils()
        {
            if (bLocalizationDLLAvailable)
            {
                try
                {
                    SMARTInkBase.NativeInterop.GetInstance().UninitializeLocalizationWrapper();
                }
                catch (Exception) { }
            }
        }
        #endregion

        #region Public methods/properties

        public static bool ValidateSPUWrapperIsLoaded()
        {
            // Short-circuits so a 64-bit process never touches the native helper.
            return IntPtr.Size < 8 && SMARTInkBase.NativeInterop.GetInstance().ValidateSPUWrapperLoaded();
        }

        public static bool DisableEdgeGestureWhenFullScreen(IntPtr hwnd)
        {
            return IntPtr.Size < 8 && SMARTInkBase.NativeInterop.GetInstance().DisableEdgeGestureWhenFullScreen(hwnd);
        }

        private void SetLanguage()
        {
            // we don't care to get shell dialog language, but we set language in LocalizationUtils
            RegistryKey reg = Registry.CurrentUser.CreateSubKey(LANGUAGE_REG_KEY);
            // Used when LanguageId is absent from the key.
            int languageId = 1033;
            try
            {
                Object regLangIdObject = reg.GetValue("LanguageId");
                if (regLangIdObject != null)
                {
                    // The cast throws if the value is not a DWORD, for example a string; the catch
                    // below then falls back to 1033.
                    languageId = (int)regLangIdObject;
                }
            }
            catch (Exception)
            {
                languageId = 1033; //English (US)
            }
            reg?.Dispose();

            //There is no LCID for Chinese (Macao SAR) so use Chinese (Hong Kong SAR) instead
            //Because of this, if a customer is using a Macao MUI the reg entry's LCID will be 16442,
            //and the constructor will fail when it attempts to create the new CultureInfo. Thanks Microsoft!
            //For more information see: http://www.microsoft.com/globaldev/reference/lcid-all.mspx
            if (languageId == 16442)
            {
                cultureInfo = new CultureInfo(3076); // Chinese-Hong Kong
                return;
            }

            cultureInfo = new CultureInfo(languageId);
        }

        /// <summary>
        /// Creates the single instance on first use; that call reads the registry and, in a 64-bit
        /// process, loads every strings file.
        /// </summary>
        public static LocalizationUtils GetInstance()
        {
            if (_instance == null)
            {
                _instance = new LocalizationUtils();
            }

            return _instance;
        }

        public string GetTranslatedString(string source)
        {
            return GetTranslatedString(source, "");
        }

        public string GetTranslatedString(string source, string comment)
        {
            if (bLocalizationDLLAvailable)
            {
                StringBuilder result = new StringBuilder(1024);
                SMARTInkBase.NativeInterop.GetInstance().GetTranslatedStringWrapper(source, result, comment);
                return result.ToString();
            }
            else if (IntPtr.Size == 8 && m_strings.ContainsKey(source))
            {
                return m_strings[source];
            }

            // An unknown key comes back as the source text itself.
            return source;
        }

        public bool CheckLangRtoL()
        {
            if (bLocalizationDLLAvailable)
            {
                return (bool)SMARTInkBase.NativeInterop.GetInstance().IsRightToLeftWrapper();
            }
            else
            {
                // A 32-bit process without the DLL always reports left-to-right.
                return (IntPtr.Size == 8 && (GetISO_2Letter() == "ar" || GetISO_2Letter() == "he" || GetISO_2Letter() == "ur"));
            }
        }

        /// <summary>
        /// Retrieves the language ID corresponding to the current locale.
        /// <returns>
        /// The current language ID.
        /// </returns>
        /// </summary>
        public int GetLanguageId()
        {
            return cultureInfo.LCID;
        }

        /// <summary>
        /// Retrieves the two letter ISO language code corresponding to the current locale.
        /// <returns>
        /// The current two letter ISO language code.
        /// </returns>
        /// </summary>
        public string GetISO_2Letter()
        {
            return cultureInfo.TwoLetterISOLanguageName;
        }

        /// <summary>
        /// Retrieves the ISO language code corresponding to the current locale.
        /// <returns>
        /// The current ISO language code.
        /// </returns>
        /// </summary>
        public string GetISO()
        {
            return cultureInfo.ToString();
        }

        /// <summary>
        /// Returns the current ISO language code converted to the Language Agent locale format.
        /// <returns>
        /// The current locale formatted for use with Language Agent.
        /// </returns>
        /// </summary>
        public string GetLocale()
        {
            if (bLocalizationDLLAvailable)
            {
                StringBuilder result = new StringBuilder(10);
                SMARTInkBase.NativeInterop.GetInstance().GetLocaleCodeWrapper(result);
                return result.ToString();
            }
            else if (IntPtr.Size == 8)
            {
                // For example, "pt-BR" becomes "pt_BR".
                return GetISO().Replace('-', '_');
            }

            // A 32-bit process without the DLL gets null here.
            return null;
        }

        /// <summary>
        /// Return TRUE if current language is Chinese, and false for other languages.
        /// <returns>Chinese identification</returns>
        /// </summary>
        public bool IsChineseLang()
        {
            string lang = GetISO().ToLower();
            // Only zh-TW and zh-CN count; the zh-HK culture used for the Macao LCID does not.
            return ("zh-tw".Equals(lang) || "zh-cn".Equals(lang));
        }

        /// <summary>
        /// This exists to handle the fact that contrary to documentation, when set to default, the attached app (notes, notebook, etc), does not succesfully default to the font family
        /// declared in notebook.exe.config. You should not set the default using xaml, you should set it in code by calling this function.
        /// <param name="bUsingDefaultEnglishFontFamily">whether current app uses default English font family or not</param>
        /// <returns>corresponding font family.</returns>
        /// </summary>
        public FontFamily GetProperFontFamily(bool bUsingDefaultEnglishFontFamily)
        {
            FontFamily fontFamily = null;

            // Returns null for any culture not listed, and for en-US when the default English font
            // is in use; the caller then keeps its current font.
            switch (GetISO().ToLower()) // cast to lower in case someone passes something weird with the wrong case
            {
                case "zh-tw":
                    fontFamily = new FontFamily("Microsoft JhengHei UI");
                    break;
                case "zh-cn":
                    fontFamily = new FontFamily("Microsoft YaHei UI");
                    break;
                case "en-us":
                    if (!bUsingDefaultEnglishFontFamily)
                    {
                        // Font embedded in the SMARTInkBase assembly; the part after '#' names the
                        // face.
                        fontFamily = new FontFamily("SMARTInkBase;component/Fonts/Proxima Nova/#Proxima Nova Lt");
                    }
                    break;
                default:
                    // currently do nothing since we haven't existing non-English fonts
                    break;
            }

            return fontFamily;
        }

        #endregion

        #region private method to load strings manually

        private bool loadStrings()
        {
            string filePath = getLanguageFolder();
            if (null != filePath)
            {
                string[] languageFile = System.IO.Directory.GetFiles(filePath, "*.strings");
                if (null != languageFile)
                {
                    foreach (string file in languageFile)
                    {
                        this.loadLanguages(file);
                    }
                }
            }
            return (m_strings.Count > 0);
        }

        private string getLanguageFolder()
        {
            // Pick up the language folder from registry
            string languagesBasePath = null;
            string localizedLanguagesPath = null;

            // The 32-bit registry view is read even from a 64-bit process, so the LanguagesFolder
            // value is looked up where a 32-bit installer would have written it.
            var languageManagerKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            if (null != languageManagerKey)
            {
                RegistryKey languageSetupKey = languageManagerKey.OpenSubKey(LANGUAGE_REG_KEY);
                if (null != languageSetupKey)
                {
                    object pathValue = languageSetupKey.GetValue(LANGUAGES_FOLDER, null);
                    if (null != pathValue)
                    {
                        languagesBasePath = pathValue as string;
                    }
                    languageSetupKey.Dispose();
                }
                languageManagerKey.Dispose();
            }

            if (null != languagesBasePath)
            {
                // If the registry points to a valid language folder create the locale folder
                string languageCode = this.GetISO();
                // Catalan (Spain) strings are kept in a folder named "va" rather than "ca_ES".
                if (languageCode == "ca-ES")
                {
                    languageCode = "va"; // exceptional case
                }

                // Find the LCID specific folder
                languageCode = languageCode.Replace('-', '_');
                localizedLanguagesPath = System.IO.Path.Combine(languagesBasePath, languageCode);
                if (!System.IO.Directory.Exists(localizedLanguagesPath))
                {
                    // Find the parent language folder
                    localizedLanguagesPath = System.IO.Path.Combine(languagesBasePath, this.GetISO_2Letter());
                    if (!System.IO.Directory.Exists(localizedLanguagesPath))
                    {
                        localizedLanguagesPath = null;
                    }
                }
            }

            return localizedLanguagesPath;
        }

        /// <summary>
        /// Parses the *.strings file to load strings to the client language.
        /// </summary>
        /// <param name="filename">Path of a file containing string key/value pairs.</param>
        private void loadLanguages(string filename)
        {
            // Matches only whole lines of the form "key"="value"; with nothing after the
            // semicolon. The greedy first group splits at the last "=" pair, and only \n escapes
            // are converted, in both key and value.
            Regex regex = new Regex("^\"(.*)\"=\"(.*)\";$");
            try
            {
                using (StreamReader sr = new StreamReader(filename))
                {
                    string line = null;
                    while ((line = sr.ReadLine()) != null)
                    {
                        Match match = regex.Match(line);
                        if (match.Success)
                        {
                            string key = match.Groups[1].Value;
                            key = key.Replace("\\n", "\n");
                            string value = match.Groups[2].Value;
                            value = value.Replace("\\n", "\n");
                            // The first file read wins for a duplicate key; file order is whatever
                            // Directory.GetFiles returns.
                            if (!m_strings.ContainsKey(key))
                            {
                                m_strings[key] = value;
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
        }
        #endregion
    }
}
