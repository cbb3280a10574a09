/*
 * Each property passes its English text to the LocalizationUtils singleton and returns the answer;
 * nothing is cached, so every property read costs one lookup.
 */
namespace LaunchNotebook
{
    /// <summary>
    /// The window's strings: each English text is translated when it is read.
    /// </summary>
    static class StringConstants
    {
        /// <summary>
        /// The English text is also the lookup key: the test strings file keys its entries by texts
        /// such as "Print to Notebook", so an edited text no longer matches entries stored under
        /// the old one.
        /// </summary>
        public static string STR_SMART_Send_To_SMART_Cloud => LocalizationUtils.GetInstance().GetTranslatedString("SMART Send to SMART Cloud");
        public static string STR_STB_TARGET_TITLE => LocalizationUtils.GetInstance().GetTranslatedString("Choose a target");
        public static string STR_PRINT_TO_NOTEBOOK => LocalizationUtils.GetInstance().GetTranslatedString("Print to Notebook");
        public static string STR_PRINT_TO_NOTEBOOK_DSP => LocalizationUtils.GetInstance().GetTranslatedString("Open the printout in Notebook");
        public static string STR_SHARE_TO_BOARD => LocalizationUtils.GetInstance().GetTranslatedString("Share to Board");
        public static string STR_SHARE_TO_BOARD_DSP => LocalizationUtils.GetInstance().GetTranslatedString("Send the printout to a board");
        public static string STR_PRINTING_PROGRESSS => LocalizationUtils.GetInstance().GetTranslatedString("Printing...");
        public static string STR_PRINT_TO_LINK_TITLE => LocalizationUtils.GetInstance().GetTranslatedString("Print to Link");
        public static string STR_PRINT_TO_LINK_DESC => LocalizationUtils.GetInstance().GetTranslatedString("Share the printout using a link");
    }
}
