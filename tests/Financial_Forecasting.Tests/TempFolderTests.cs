using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Financial_Forecasting.Tests
{
    /// <summary>
    /// Base of the tests that write files: each test gets a folder of its own in the temporary directory
    /// </summary>
    public abstract class TempFolderTests : IDisposable
    {
        /// <summary>
        /// The test's folder
        /// </summary>
        protected readonly string Folder = Directory.CreateTempSubdirectory().FullName;

        /// <summary>
        /// Captured when the test is constructed, so Dispose can undo a test's change to
        /// CurrentCulture.
        /// </summary>
        private readonly CultureInfo culture = CultureInfo.CurrentCulture;

        /// <summary>
        /// Write a raw price file of weekdays from 2024-01-01, newest day first, as a quote site gives it.
        /// Day i closes at 100 + i + 3 * (i % 2), high and low 1 away, open 0.5 below, volume 1000 + i.
        /// </summary>
        /// <param name="fileName">File name in the test's folder</param>
        /// <param name="numDays">Number of days</param>
        /// <returns>The file's path</returns>
        protected string WriteRaw(string fileName, int numDays)
        {
            // Adj Close is an extra column that GetData ignores. Lines end in '\n' only.
            var sb = new StringBuilder("Date,Open,High,Low,Close,Volume,Adj Close\n");
            // Newest day first, so the loaders must sort.
            for (int i = numDays - 1; i >= 0; i--)
            {
                var close = Close(i);
                // Concatenating doubles formats them by the current culture, so call this under a
                // culture that writes '.'.
                sb.Append(Day(i).ToString("yyyy-MM-dd") + "," + (close - 0.5) + "," + (close + 1) + "," + (close - 1) + "," + close + "," + (1000 + i) + "," + close + "\n");
            }
            var path = Path.Combine(Folder, fileName);
            File.WriteAllText(path, sb.ToString());
            return path;
        }

        /// <summary>
        /// Close price of day i of WriteRaw's file
        /// </summary>
        protected static double Close(int i)
        {
            // Odd days close 3 higher, so the series zigzags: 100, 104, 102, 106, giving both up
            // and down moves.
            return 100 + i + 3 * (i % 2);
        }

        /// <summary>
        /// Date of day i of WriteRaw's file (weekdays from Monday 2024-01-01)
        /// </summary>
        protected static DateTime Day(int i)
        {
            // i / 5 * 7 skips weekends. Day 4 is Friday 2024-01-05, and day 5 is Monday
            // 2024-01-08.
            return new DateTime(2024, 1, 1).AddDays(i / 5 * 7 + i % 5);
        }

        /// <summary>
        /// Delete the test's folder, and put back the culture that a test may have changed
        /// </summary>
        public void Dispose()
        {
            CultureInfo.CurrentCulture = culture;
            // Recursive, so the files a test wrote go with the folder.
            Directory.Delete(Folder, true);
        }
    }
}
