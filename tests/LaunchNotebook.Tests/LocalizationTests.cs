/*
 * Checks that translations, right-to-left and the ISO code follow the registry language. A strings
 * file is written to a temp Languages folder, and the registry is pointed at it with a language
 * id. The view model singleton is then read, and the values are removed afterwards.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

// The view model and LocalizationUtils are singletons, and the tests share registry keys.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LaunchNotebook.Tests
{
    public class LocalizationTests
    {
        const string LanguageKey = @"Software\SMART Technologies\Language Setup\Notebook";

        [Fact]
        public void StringsComeFromTheLanguageFolderOfTheRegistryLanguage()
        {
            // ar-EG has no ar_EG folder, so the strings come from the ar folder.
            string languages = Path.Combine(Path.GetTempPath(), "LaunchNotebookTests", "Languages");
            Directory.CreateDirectory(Path.Combine(languages, "ar"));
            File.WriteAllLines(Path.Combine(languages, "ar", "Notebook.strings"), new[]
            {
                "/* Notebook strings */",
                "\"Print to Notebook\"=\"طباعة إلى Notebook\";",
                "\"Choose a target\"=\"اختر\\nهدفا\";",
            });

            // LanguageId goes to the user's hive, and LanguagesFolder goes to the machine hive in
            // its 32-bit view.
            using (RegistryKey user = Registry.CurrentUser.CreateSubKey(LanguageKey))
            using (RegistryKey machine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).CreateSubKey(LanguageKey))
            {
                // The assertions expect 3073 to read as ar-EG, a right-to-left language.
                user.SetValue("LanguageId", 3073, RegistryValueKind.DWord);
                machine.SetValue("LanguagesFolder", languages);
                try
                {
                    var viewModel = PrintSelectionViewModel.GetInstance();

                    Assert.Equal("طباعة إلى Notebook", viewModel.GetTranslatedString("Print to Notebook"));
                    Assert.Equal("طباعة إلى Notebook", viewModel.TargetNotebook);
                    // The file holds a backslash followed by n, while the expectation holds a real
                    // newline, so the escape is decoded on reading.
                    Assert.Equal("اختر\nهدفا", viewModel.TargetSelectionTitle);
                    // The file has no entry for this text, so the English text comes back
                    // unchanged.
                    Assert.Equal("Share to Board", viewModel.TargetBoard);
                    Assert.True(viewModel.IsRightToLeftLanguage());
                    Assert.Equal("ar-EG", viewModel.GetISOCode());
                }
                finally
                {
                    user.DeleteValue("LanguageId");
                    machine.DeleteValue("LanguagesFolder");
                }
            }
        }
    }
}
