// Stand-in for Mono.Csv.CsvFileReader (a small CSV reader for Unity), over CsvHelper: whole CSV
// text into rows of cells (quoted fields, commas and line breaks inside quotes, "" as a quote);
// empty lines are skipped.
using System.Collections.Generic;
using System.IO;
using System.Text;
using CsvHelper;

namespace Mono.Csv
{
    public static class CsvFileReader
    {
        /// <summary>
        /// Every row of the CSV text, header included, as lists of cells.
        /// </summary>
        public static List<List<string>> ReadAll(string csvContent)
        {
            var rows = new List<List<string>>();
            var options = new CsvReaderOptions
            {
                Separator = ',',
                HasHeader = false,
                SkipEmptyLines = true
            };
            using (var reader = CsvReader.FromText(csvContent, options))
            {
                while (reader.Read())
                {
                    var row = new List<string>(reader.FieldCount);
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        row.Add(reader.GetString(i));
                    }
                    rows.Add(row);
                }
            }
            return rows;
        }

        /// <summary>
        /// Every row of the CSV file, read with the given encoding.
        /// </summary>
        public static List<List<string>> ReadAll(string file, Encoding enc)
        {
            return ReadAll(File.ReadAllText(file, enc));
        }
    }
}
