/*
 * Runs Mono's installutil twice on InstallClassLibrary.dll with HOME set to a temporary folder, so
 * the file-based Mono registry is written there. Each pass checks that the opid key has a data
 * subkey and two named values, and that values.xml is identical after the second install.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Welsavex.Tests
{
    public class InstallerTests
    {
        [Fact]
        public void InstallUtilCreatesOpIDWithItsValuesAndDataAndKeepsThem()
        {
            Run run = new Run();
            // Mono keeps the CurrentUser hive under $HOME/.mono/registry, so this path follows
            // from the HOME set below.
            string key = Path.Combine(run.Folder, ".mono", "registry", "CurrentUser", "software", "classes", "opid");
            string values = null;
            for (int install = 0; install < 2; install++)
            {
                ProcessStartInfo start = new ProcessStartInfo("mono", "/usr/lib/mono/4.5/installutil.exe 010_InstallClassLibrary/bin/InstallClassLibrary.dll") { UseShellExecute = false, WorkingDirectory = Run.Root, RedirectStandardOutput = true };
                start.EnvironmentVariables["HOME"] = run.Folder;
                Process process = Process.Start(start);
                string said = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // The output installutil printed becomes the failure message.
                Assert.True(Directory.Exists(Path.Combine(key, "data")), said);
                string now = File.ReadAllText(Path.Combine(key, "values.xml"));
                Assert.Contains("name=\"{YTh394jhu9JD31O8923XMOAL1}\"", now);
                Assert.Contains("name=\"{5O2sTNBpaXdVVcMw13083pFWkL}\"", now);
                // On the first pass values is null, so now is compared with itself; the second
                // pass requires the same values.xml text as the first.
                Assert.Equal(values ?? now, now);
                values = now;
            }
        }
    }
}
