/*
 * Checks that ExtractEmbeddedDlls rewrites its file in the temp LaunchNotebookDlls folder only
 * when the bytes differ, using the file's write time as the witness, and that LoadDll does not
 * throw.
 */
using System;
using System.IO;
using Xunit;

namespace LaunchNotebook.Tests
{
    public class StartupTests
    {
        [Fact]
        public void AnExtractedDllIsRewrittenOnlyWhenItsBytesDiffer()
        {
            string path = Path.Combine(Path.GetTempPath(), "LaunchNotebookDlls", "Test.dll");
            // A write time far in the past; any rewrite would replace it with the current time.
            var old = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            EmbeddedResourceManager.ExtractEmbeddedDlls("Test.dll", new byte[] { 1, 2 });
            File.SetLastWriteTimeUtc(path, old);
            EmbeddedResourceManager.ExtractEmbeddedDlls("Test.dll", new byte[] { 1, 2 });
            Assert.Equal(old, File.GetLastWriteTimeUtc(path));

            EmbeddedResourceManager.ExtractEmbeddedDlls("Test.dll", new byte[] { 3 });
            Assert.Equal(new byte[] { 3 }, File.ReadAllBytes(path));

            // kernel32 is not here: the failed load is traced, and start-up goes on.
            EmbeddedResourceManager.LoadDll("Test.dll");
            File.Delete(path);
        }
    }
}
