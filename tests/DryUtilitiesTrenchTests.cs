/*
 * Tests run the subassembly through the host as a separate mono process, each test in a fresh
 * temporary folder that the constructor fills with the host, the subassembly and the proxy
 * template and that Dispose deletes. They check that each named call prints one prefixed line,
 * that a proxy DLL appears after a run, when that proxy is rebuilt or kept, and that a template
 * that fails to compile produces an error message.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Subassembly.Tests
{
    public class DryUtilitiesTrenchTests : IDisposable
    {
        /// <summary>
        /// Prefix expected before each call name in the output.
        /// </summary>
        private const string Line = "DryUtilitiesTrench 13.5.131.0 (96951054299b4087aa48637982db1970): ";
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public DryUtilitiesTrenchTests()
        {
            Directory.CreateDirectory(_folder);
            foreach (var file in new[] { "Host.exe", "DryUtilitiesTrench.dll", "ProxyDllTemplate.tpl" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(_folder, file));
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private string Template => Path.Combine(_folder, "ProxyDllTemplate.tpl");

        private string ProxyDll => Path.Combine(_folder, "96951054299b4087aa48637982db1970_Proxy.dll");

        // Runs the host in the folder as a new process, so that the static constructor runs anew.
        private string Run(params string[] calls)
        {
            var start = new ProcessStartInfo("mono", "Host.exe DryUtilitiesTrench.dll Subassembly.DryUtilitiesTrench " + string.Join(" ", calls))
            {
                WorkingDirectory = _folder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (var process = Process.Start(start))
            {
                // Standard error is read asynchronously while standard output is read to its end,
                // so neither pipe can fill and block the child process.
                var error = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // Both streams are joined, so an error message from either one reaches the
                // assertions.
                return output + error.Result;
            }
        }

        [Fact]
        public void TheFourCallsReachTheProxyMadeFromTheTemplate()
        {
            var output = Run("GetLogicalNames", "GetInputParameters", "GetOutputParameters", "Draw");

            Assert.Equal(Line + "GetLogicalNames\n" + Line + "GetInputParameters\n" + Line + "GetOutputParameters\n" + Line + "Draw\n", output);
            Assert.True(File.Exists(ProxyDll));
        }

        [Fact]
        public void TheProxyIsRemadeOnlyWhenTheTemplateIsNewerAndKeptWhenItIsAbsent()
        {
            Run("Draw");
            // Inserting "changed " makes a proxy rebuilt from the edited template print
            // differently from the first one.
            File.WriteAllText(Template, File.ReadAllText(Template).Replace("): ", "): changed "));

            // Template one minute older than the proxy: the old output is expected, so the proxy
            // is kept.
            File.SetLastWriteTime(Template, File.GetLastWriteTime(ProxyDll).AddMinutes(-1));
            Assert.Equal(Line + "Draw\n", Run("Draw"));

            // Template one minute newer: the changed output shows that the proxy was rebuilt.
            File.SetLastWriteTime(Template, File.GetLastWriteTime(ProxyDll).AddMinutes(1));
            Assert.Equal(Line.Replace("): ", "): changed ") + "Draw\n", Run("Draw"));

            // With no template left, the last proxy still answers unchanged.
            File.Delete(Template);
            Assert.Equal(Line.Replace("): ", "): changed ") + "Draw\n", Run("Draw"));
        }

        [Fact]
        public void ATemplateThatDoesNotCompileIsReported()
        {
            File.WriteAllText(Template, "not C#");

            Assert.Contains("Failed to compile assembly from source!", Run("Draw"));
        }
    }
}
