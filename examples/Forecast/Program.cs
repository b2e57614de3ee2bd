using System;
using DAO;
using DTO;

/// <summary>
/// Runs the jobs of the data back end from the command line
/// </summary>
namespace Forecast
{
    /// <summary>
    /// Loads a raw price file, prints the indicators of its last day, turns it into a training file and loads that back
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Run every job on the given files
        /// </summary>
        /// <param name="args">raw.csv output.csv type numDaysBefore numDaysPredict [startDay endDay]</param>
        /// <returns>0, or 1 when the arguments are too few or a job fails</returns>
        public static int Main(string[] args)
        {
            // Only the first five arguments are required. The start and end days are read only
            // when both are given.
            if (args.Length < 5)
            {
                Console.Error.WriteLine("Usage: dotnet run --project examples/Forecast -- <raw.csv> <output.csv> <type> <numDaysBefore> <numDaysPredict> [<startDay> <endDay>]");
                return 1;
            }
            try
            {
                // Load the raw file
                RawDataDTO rdd = new RawDataDAO().LoadData(args[0]);
                // Index of the last record. An empty file makes RawRecords[0] throw, and the catch
                // returns 1.
                int last = rdd.RawRecords.Count - 1;
                Console.WriteLine("ID: " + rdd.ID + ", records: " + rdd.RawRecords.Count + ", from " + rdd.RawRecords[0].Date.ToShortDateString() + " to " + rdd.RawRecords[last].Date.ToShortDateString());

                // Indicators of the last day
                double[] close = rdd.RawRecords.ConvertAll(r => r.ClosePrice).ToArray(),
                         high = rdd.RawRecords.ConvertAll(r => r.HighPrice).ToArray(),
                         low = rdd.RawRecords.ConvertAll(r => r.LowPrice).ToArray();
                // Volume is a long, so it gets an array of its own rather than a double one.
                long[] volume = rdd.RawRecords.ConvertAll(r => r.Volume).ToArray();
                Console.WriteLine("RSI: " + IndicatorsDAO.CalculateRSI(close, last, 14));
                Console.WriteLine("PSY: " + IndicatorsDAO.CalculatePSY(close, last, 12));
                Console.WriteLine("DI+: " + IndicatorsDAO.CalculateDIU(close, high, low, last, 14));
                Console.WriteLine("DI-: " + IndicatorsDAO.CalculateDID(close, high, low, last, 14));
                Console.WriteLine("VR: " + IndicatorsDAO.CalculateVR(close, volume, last, 14));
                Console.WriteLine("MFI: " + IndicatorsDAO.CalculateMFI(close, high, low, volume, last, 14));
                Console.WriteLine("SMA: " + IndicatorsDAO.CalculateSMA(close, last, 20));
                // CalculateBB and CalculateMACD give null when there are too few days before last,
                // so Print writes "null" for each name instead of indexing.
                Print(new[] { "BB-Mid", "BB-Upper", "BB-Lower" }, IndicatorsDAO.CalculateBB(close, last, 20, 2));
                Console.WriteLine("EMA: " + IndicatorsDAO.CalculateEMA(close, last, 5));
                Print(new[] { "MACD", "SignalLine" }, IndicatorsDAO.CalculateMACD(close, last, 12, 26, 9));
                // A negative days value looks back: -1 gives the change in percent from the day
                // before to the last day.
                Console.WriteLine("ROC-1: " + IndicatorsDAO.CalculateROC(close, last, -1));

                // Turn it into a training file, and load that back whole
                new RawDataDAO().ProcessRawData(args[0], args[1], Convert.ToInt32(args[2]), Convert.ToInt32(args[3]), Convert.ToInt32(args[4]));
                // Reads back the file just written. If it holds no rows, the reads of row 0 fail
                // and the catch returns 1.
                ProcessedDataDTO pdd = new ProcessedDataDAO().LoadData(args[1]);
                Console.WriteLine("ID: " + pdd.ID + ", rows: " + pdd.Dates.Length + ", inputs: " + pdd.Inputs[0].Length);
                Console.WriteLine("First row: " + pdd.Dates[0].ToShortDateString() + ", " + pdd.CurClosePrices[0] + ", " + pdd.ActualClosePrices[0]
                                  + ", [" + string.Join(", ", pdd.Inputs[0]) + "], " + pdd.ActualOutputs[0]);

                // Load it between two days
                if (args.Length >= 7)
                {
                    // Convert.ToDateTime without a provider parses by the current culture. The end
                    // day must be later than the start day, or the load throws.
                    pdd = new ProcessedDataDAO().LoadData(args[1], Convert.ToDateTime(args[5]), Convert.ToDateTime(args[6]));
                    Console.WriteLine("Rows from " + args[5] + " to " + args[6] + ": " + pdd.Dates.Length + ", from " + pdd.Dates[0].ToShortDateString() + " to " + pdd.Dates[pdd.Dates.Length - 1].ToShortDateString());
                }
            }
            catch (Exception ex)
            {
                // Only the message is printed; the stack trace is dropped.
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Print each value of an indicator as NAME: value, or null for each name when the indicator gives null
        /// </summary>
        /// <param name="names">Names of the values</param>
        /// <param name="values">Values, or null</param>
        private static void Print(string[] names, double[] values)
        {
            for (int i = 0; i < names.Length; i++)
            {
                Console.WriteLine(names[i] + ": " + (values == null ? "null" : values[i].ToString()));
            }
        }
    }
}
