/*
 * Gives each test its own temporary tree with documents/source, documents/output and start
 * folders, and copies the named samples into it from the repository. Program starts a built sample
 * under mono in the start folder and keeps standard output followed by standard error in Output,
 * along with the exit code. Source and Out only build paths inside the tree; they never check
 * whether a file exists.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Welsavex.Tests
{
    /// <summary>
    /// Runs a built program in a temporary folder laid out like the repository: documents/source with the
    /// samples it needs, documents/output, and a folder to start it from.
    /// </summary>
    internal class Run
    {
        /// <summary>
        /// Computed once, when Run is first used, by walking up from the test binaries.
        /// </summary>
        internal static readonly string Root = FindRoot();

        /// <summary>
        /// A new GUID for each instance keeps tests from sharing folders.
        /// </summary>
        internal readonly string Folder = Path.Combine(Path.GetTempPath(), "welsavex_" + Guid.NewGuid().ToString("N"));

        internal string Output;

        internal int ExitCode;

        internal Run(params string[] samples)
        {
            Directory.CreateDirectory(Path.Combine(Folder, "documents", "output"));
            Directory.CreateDirectory(Path.Combine(Folder, "documents", "source"));
            Directory.CreateDirectory(Path.Combine(Folder, "start"));
            foreach (string sample in samples)
            {
                // A name missing from the repository's documents/source makes File.Copy throw, so
                // the constructor fails.
                File.Copy(Path.Combine(Root, "documents", "source", sample), Source(sample));
            }
        }

        internal string Source(string name)
        {
            return Path.Combine(Folder, "documents", "source", name);
        }

        internal string Out(string name)
        {
            return Path.Combine(Folder, "documents", "output", name);
        }

        /// <summary>
        /// Starts project's bin/program.exe from the start folder, as the README starts it, and keeps what it printed.
        /// </summary>
        internal Run Program(string project, string program, params string[] args)
        {
            // The program path and each argument are quoted, so spaces in the root survive.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(Root, project, "bin", program + ".exe") + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                WorkingDirectory = Path.Combine(Folder, "start"),
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            // MONO_IOMAP=all makes Mono resolve paths without regard to case and with backslashes.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process process = System.Diagnostics.Process.Start(start))
            {
                // Standard error is read asynchronously while standard output is read to the end,
                // so neither full pipe can stall the child process.
                var error = process.StandardError.ReadToEndAsync();
                Output = process.StandardOutput.ReadToEnd() + error.Result;
                process.WaitForExit();
                ExitCode = process.ExitCode;
            }
            return this;
        }

        private static string FindRoot()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            // Directory.Build.props marks the repository root.
            while (!File.Exists(Path.Combine(folder, "Directory.Build.props")))
            {
                folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
            }
            return folder;
        }
    }
}
