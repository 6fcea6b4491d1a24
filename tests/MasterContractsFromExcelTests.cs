/*
 * End-to-end tests run the built executable and check the log file it writes. One run has the
 * sample workbook and no arguments, and another has no workbook and passes "debug". A third test
 * checks CustomTextWriter directly against two string writers.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace AlneDex.Database.Marketplace.Migration.ContractsFromExcel.Loading.Tests
{
    public class MasterContractsFromExcelTests
    {
        /// <summary>
        /// Starts the built exe under mono in a new working directory, as a user would, with
        /// standard input closed so that the key wait ends, and returns the log it wrote.
        /// </summary>
        private static string RunExtract(bool withWorkbook, string arguments)
        {
            var outputDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // Each run gets its own random working directory, so the Logs folder holds only the
            // log from that run.
            var workingDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(workingDirectory);
            if (withWorkbook)
                File.Copy(Path.Combine(outputDirectory, "Master Contracts.xlsx"), Path.Combine(workingDirectory, "Master Contracts.xlsx"));

            var startInfo = new ProcessStartInfo("mono", string.Format("\"{0}\" {1}", Path.Combine(outputDirectory, "MasterContractsFromExcel.exe"), arguments))
            {
                WorkingDirectory = workingDirectory,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            // Lets Mono resolve Windows-style paths, with backslashes and case-insensitive names,
            // on other platforms.
            startInfo.EnvironmentVariables["MONO_IOMAP"] = "all";

            using (var process = Process.Start(startInfo))
            {
                process.StandardInput.Close();
                // Output is drained before the wait so the child process cannot block on a full
                // pipe.
                process.StandardOutput.ReadToEnd();
                // The test fails after 60 seconds instead of hanging.
                Assert.True(process.WaitForExit(60000));
            }

            // Single fails the test if the run wrote no matching log or more than one.
            return File.ReadAllText(Directory.GetFiles(Path.Combine(workingDirectory, "Logs"), "Contracts Extract Log *.txt").Single());
        }

        [Fact]
        public void ExtractLogsEachCompanyWithItsServices()
        {
            var log = RunExtract(true, "");

            Assert.Contains("Row 4 skipped: no company", log);
            // Expects Acme's two distinct services in sheet order and Globex's one service, which
            // gives the 3 services in the total.
            Assert.Contains(string.Join(Environment.NewLine, "Acme - 2 services", "    Hosting", "    Backup", "Globex - 1 services", "    Support"), log);
            Assert.Contains("2 companies, 3 services", log);
            Assert.Contains("Finished Companies Extract", log);
            Assert.DoesNotContain("Aborted", log);
        }

        [Fact]
        public void ExtractWithoutWorkbookAbortsWithMessageAndDebugStackTrace()
        {
            var log = RunExtract(false, "debug");

            Assert.Contains("Companies contracts Extract Aborted!", log);
            Assert.Contains("Master Contracts.xlsx", log);
            // With "debug", the stack trace must go through Process, where File.Open throws on the
            // missing workbook.
            Assert.Contains("at AlneDex.Database.Marketplace.Migration.ContractsFromExcel.Loading.CompaniesServicesMapper.Process", log);
            Assert.DoesNotContain("Finished Companies Extract", log);
        }

        [Fact]
        public void CustomTextWriterWritesToEveryWriter()
        {
            var first = new StringWriter();
            var second = new StringWriter();
            var writer = new CustomTextWriter(new TextWriter[] { first, second });

            // Both the format overload and the char overload must reach every writer.
            writer.Write("Acme {0}", 2);
            writer.WriteLine('!');

            Assert.Equal("Acme 2!" + Environment.NewLine, first.ToString());
            Assert.Equal(first.ToString(), second.ToString());
            // Assert.Throws needs the exact type, so an empty writer array must raise a plain
            // Exception.
            Assert.Throws<Exception>(() => new CustomTextWriter(new TextWriter[0]));
        }
    }
}
