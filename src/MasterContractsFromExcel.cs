/*
 * Runs the company services extract once, sending progress and errors both to the console and to a
 * timestamped log file, then waits for a key.
 */
using System;
using System.Configuration;
using System.IO;

namespace AlneDex.Database.Marketplace.Migration.ContractsFromExcel.Loading
{
    class MasterContractsFromExcel
    {
        static void Main(string[] args)
        {
            var isDebug = false;
            // A first argument starting with "debug", in any letter case, turns on stack trace
            // output when the extract fails.
            if (args.Length > 0 && args[0].ToLower().StartsWith("debug"))
                isDebug = true;

            // The writer is built before the try block, so a failure while creating the log file
            // is not caught or logged below. The time format uses dots because Windows file names
            // cannot contain colons.
            TextWriter writer = new CustomTextWriter(new TextWriter[] { Console.Out, CreateWriterInWorkingDirectory(string.Format("Contracts Extract Log {0}", DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss"))) });

            try
            {
                var start = DateTime.Now;
                writer.WriteLine(string.Format("Begining to Extract Company Services Data - {0} \n", Convert.ToString(DateTime.Now)));

                var mapper = new CompaniesServicesMapper();
                mapper.Process(writer);
                writer.WriteLine(string.Format("\nFinished Companies Extract - {0}", DateTime.Now.Subtract(start)));
            }
            catch (Exception ex)
            {
                writer.WriteLine("Companies contracts Extract Aborted!");
                writer.WriteLine(ex.Message);

                if (isDebug)
                {
                    writer.WriteLine(ex.StackTrace);
                }
            }
            finally
            {
                // Closing the combined writer also closes Console.Out before the key wait.
                writer.Close();
            }
            Console.ReadKey();
        }

        private static TextWriter CreateWriterInWorkingDirectory(string fileName)
        {
            var logsDirectory = ConfigurationManager.AppSettings["LogsDirectory"];

            if (!Directory.Exists(logsDirectory))
                Directory.CreateDirectory(logsDirectory);

            var filePath = string.Format("{0}\\{1}.txt", logsDirectory, fileName);

            // Both branches create or overwrite the file, so a second run within the same second
            // replaces the earlier log.
            return File.Exists(filePath) ? new StreamWriter(filePath, false) : File.CreateText(filePath);
        }
    }
}
