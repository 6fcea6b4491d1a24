/*
 * Groups service names by company from the first worksheet of the workbook and writes the grouped
 * list and totals to the given writer. Rows that lack either value are reported and skipped, and a
 * service repeated under one company is kept once. The list keeps companies in the order they
 * first appear, while the dictionary holds each company's distinct services in the order they
 * first appear.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using ExcelDataReader;

namespace AlneDex.Database.Marketplace.Migration.ContractsFromExcel.Loading
{
    /// <summary>
    /// Reads the first worksheet of the master contracts workbook, where row 1 is the header,
    /// column A the company and column B the service, and writes each company with its services.
    /// </summary>
    class CompaniesServicesMapper
    {
        public void Process(TextWriter writer)
        {
            var companies = new List<string>();
            var servicesByCompany = new Dictionary<string, List<string>>();

            // A missing or unreadable workbook throws here, and Main reports it.
            using (var stream = File.Open(ConfigurationManager.AppSettings["MasterContractsFile"], FileMode.Open, FileAccess.Read))
            using (var reader = ExcelReaderFactory.CreateReader(stream))
            {
                // Consumes the header row so the loop below starts at the first data row.
                reader.Read();

                // The counter starts at 2 so that the skip messages use the sheet's own row
                // numbers.
                for (var row = 2; reader.Read(); row++)
                {
                    // Convert.ToString turns an empty cell's null into an empty string, so Trim is
                    // safe and a blank cell fails the length check below.
                    var company = Convert.ToString(reader.GetValue(0)).Trim();
                    var service = Convert.ToString(reader.GetValue(1)).Trim();

                    if (company.Length == 0 || service.Length == 0)
                    {
                        // When both cells are empty, the message names only the company.
                        writer.WriteLine(string.Format("Row {0} skipped: no {1}", row, company.Length == 0 ? "company" : "service"));
                        continue;
                    }

                    // A company is added to the ordered list only when it is first seen, so the
                    // output does not depend on dictionary enumeration order.
                    if (!servicesByCompany.ContainsKey(company))
                    {
                        companies.Add(company);
                        servicesByCompany[company] = new List<string>();
                    }

                    // The duplicate check is case-sensitive and compares the trimmed text.
                    if (!servicesByCompany[company].Contains(service))
                        servicesByCompany[company].Add(service);
                }
            }

            foreach (var company in companies)
            {
                writer.WriteLine(string.Format("{0} - {1} services", company, servicesByCompany[company].Count));
                foreach (var service in servicesByCompany[company])
                    writer.WriteLine(string.Format("    {0}", service));
            }

            // The total counts services for each company separately, so one service listed under
            // two companies counts twice.
            writer.WriteLine(string.Format("\n{0} companies, {1} services", companies.Count, servicesByCompany.Values.Sum(services => services.Count)));
        }
    }
}
