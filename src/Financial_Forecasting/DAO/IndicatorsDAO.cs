using System;

/// <summary>
/// Contains methods that use to calculate Technique Indicators of FOREX
/// </summary>
namespace DAO
{
    /// <summary>
    /// Define static methods to calculate Technique Indicators
    /// </summary>
    public static class IndicatorsDAO
    {
        #region Momentum Indicators
        /// <summary>
        /// Calculates a Relative Strength Index (RSI)
        /// Index [0..100]. > 70 : Overbought. < 30 : Oversold. else : Range
        /// </summary>
        /// <param name="closePrices">0-indexed double array of close prices</param>
        /// <param name="curIndex">Current index. If (curIndex - period + 1) < 1 => return NaN</param>
        /// <param name="period">Look back period. The larger the period, the more the Index lags</param>
        /// <returns>Returns NaN if invalid input</returns>
        public static double CalculateRSI(double[] closePrices, int curIndex, int period)
        {
            // Check input
            if ((curIndex - period + 1) < 1 || curIndex > closePrices.Length - 1)
            {
                // The window starts at curIndex - period + 1 and each step also reads i - 1, so
                // that start must be at least 1. Example: curIndex 14 and period 14 read prices
                // 0..14.
                return double.NaN;
            }

            double sumUp = 0, sumDown = 0;
            for (int i = curIndex - period + 1; i <= curIndex; i++)
            {
                // Days with no change add to neither sum. If every step in the window is flat, the
                // result is 0 / 0, which gives NaN.
                var diff = closePrices[i] - closePrices[i - 1];
                if (diff > 0)
                {
                    sumUp += diff;
                }
                else if (diff < 0)
                {
                    sumDown += Math.Abs(diff);
                }
            }

            // Example: sumUp 6 and sumDown 2 give 6 * 100 / 8 = 75.
            var RSI = (sumUp * 100) / (sumUp + sumDown);
            return RSI;
        }

        /// <summary>
        /// Calculates a Psychological Line (PSY)
        /// Index [0..100]. > 60 : Overbought. < 40 : Oversold. else : Range
        /// </summary>
        /// <param name="closePrices">0-indexed double array of close prices</param>
        /// <param name="curIndex">Current index. If (curIndex - period + 1) < 1 => return NaN</param>
        /// <param name="period">Look back period</param>
        /// <returns>Returns NaN if invalid input</returns>
        public static double CalculatePSY(double[] closePrices, int curIndex, int period)
        {
            // Check input
            if ((curIndex - period + 1) < 1 || curIndex > closePrices.Length - 1)
            {
                // Same bounds as RSI, because each step compares price i with price i - 1.
                return double.NaN;
            }

            double PSY;
            int timesUp = 0;
            for (int i = curIndex - period + 1; i <= curIndex; i++)
            {
                // Only strict rises count. Flat and falling days both count as not up.
                if (closePrices[i] > closePrices[i - 1])
                {
                    timesUp++;
                }
            }
            // The cast keeps the division from being an integer one. Example: 9 rises over a
            // period of 12 give 75.
            PSY = (double)timesUp / period * 100;
            return PSY;
        }
        #endregion

        #region Strength Indices
        /// <summary>
        /// Find the maximum value in 3 values
        /// </summary>
        /// <param name="a">First variable</param>
        /// <param name="b">Second variable</param>
        /// <param name="c">Third variable</param>
        /// <returns>Maximum value of 3 input values</returns>
        private static double FindMax(double a, double b, double c)
        {
            // Ties keep the earlier argument. That only matters for which equal value is kept, not
            // for the result.
            var ret = a;
            if (b > ret)
            {
                ret = b;
            }
            if (c > ret)
            {
                ret = c;
            }
            return ret;
        }

        /// <summary>
        /// Calculates a Directional Indicator Up (+DI)
        /// Index [0..100]
        /// </summary>
        /// <param name="closePrices">0-indexed double array of close prices</param>
        /// <param name="highPrices">0-indexed double array of high prices</param>
        /// <param name="lowPrices">0-indexed double array of low prices</param>
        /// <param name="curIndex">Current index. If (curIndex - period + 1) < 1 => return NaN</param>
        /// <param name="period">Look back period</param>
        /// <returns>Returns NaN if invalid input</returns>
        public static double CalculateDIU(double[] closePrices, double[] highPrices, double[] lowPrices, int curIndex, int period)
        {
            // Check input
            if ((curIndex - period + 1) < 1 || curIndex > closePrices.Length - 1)
            {
                return double.NaN;
            }

            double numerator = 0, denominator = 0;
            for (int i = curIndex - period + 1; i <= curIndex; i++)
            {
                // Only upward moves of the high add to the numerator. A lower high adds 0.
                numerator += Math.Max(highPrices[i] - highPrices[i - 1], 0);

                // Together with high - low, these two terms make the true range: the largest of
                // high - low, high - previous close and previous close - low.
                var p2 = highPrices[i] - closePrices[i - 1];
                var p3 = closePrices[i - 1] - lowPrices[i];
                var max = FindMax(highPrices[i] - lowPrices[i], p2, p3);
                denominator += max;
            }
            // If every bar in the window has a zero true range, the denominator is 0 and the
            // result is NaN or infinity.
            var DIU = (numerator / denominator) * 100;
            return DIU;
        }

        /// <summary>
        /// Calculates a Directional Indicator Down (-DI)
        /// Index [0..100]
        /// </summary>
        /// <param name="closePrices">0-indexed double array of close prices</param>
        /// <param name="highPrices">0-indexed double array of high prices</param>
        /// <param name="lowPrices">0-indexed double array of low prices</param>
        /// <param name="curIndex">Current index. If (curIndex - period + 1) < 1 => return NaN</param>
        /// <param name="period">Look back period</param>
        /// <returns>Returns NaN if invalid input</returns>
        public static double CalculateDID(double[] closePrices, double[] highPrices, double[] lowPrices, int curIndex, int period)
        {
            // Check input
            if ((curIndex - period + 1) < 1 || curIndex > closePrices.Length - 1)
            {
                // Same window rule as +DI. The denominator is the same true-range sum, so +DI and
                // -DI share a scale.
                return double.NaN;
            }

            double numerator = 0, denominator = 0;
            for (int i = curIndex - period + 1; i <= curIndex; i++)
            {
                // Only downward moves of the low count. A higher low adds 0.
                numerator += Math.Max(lowPrices[i - 1] - lowPrices[i], 0);

                var p2 = highPrices[i] - closePrices[i - 1];
                var p3 = closePrices[i - 1] - lowPrices[i];
                var max = FindMax(highPrices[i] - lowPrices[i], p2, p3);
                denominator += max;
            }
            var DID = (numerator / denominator) * 100;
            return DID;
        }

        /// <summary>
        /// Calculates a Volume Ratio (VR)
        /// Characteristics: Range 0–>infinity with 75-150 being the range for stocks
        /// </summary>
        /// <param name="closePrices">0-indexed double array of close prices</param>
        /// <param name="volumes">0-indexed double array of volumes</param>
        /// <param name="curIndex">Current index. If (curIndex - period + 1) < 1 => return NaN</param>
        /// <param name="period">Look back period</param>
        /// <returns>Returns NaN if invalid input</returns>
        public static double CalculateVR(double[] closePrices, long[] volumes, int curIndex, int period)
        {
            // Check input
            if ((curIndex - period + 1) < 1 || curIndex > closePrices.Length - 1)
            {
                return double.NaN;
            }

            double VR;
            // Volumes are summed as long so no precision is lost before the final division.
            long V = 0, V_Up = 0, V_Down = 0;
            for (int i = curIndex - period + 1; i <= curIndex; i++)
            {
                V += volumes[i];
                if (closePrices[i] > closePrices[i - 1])
                {
                    V_Up += volumes[i];
                }
                else if (closePrices[i] < closePrices[i - 1])
                {
                    V_Down += volumes[i];
                }
            }
            V -= V_Up + V_Down;     // Volume of the unchanged days: half of it counts up, half down
            // Dividing by 2.0 keeps the unchanged half from being truncated by integer division.
            // Example: up 300, down 100, unchanged 200 give (300 + 100) / (100 + 100) = 2.
            VR = (V_Up + V / 2.0) / (V_Down + V / 2.0);
            return VR;
        }

        /// <summary>
        /// Calculates a Money Flow Index (MFI)
        /// Index [0..100]. < 30 : Confirms down trend or possible bearish reversal. > 70 : Confirms up trend
        /// </summary>
        /// <param name="closePrices">0-indexed double array of close prices</param>
        /// <param name="highPrices">0-indexed double array of high prices</param>
        /// <param name="lowPrices">0-indexed double array of low prices</param>
        /// <param name="volumes">0-indexed double array of volumes</param>
        /// <param name="curIndex">Current index. If (curIndex - period + 1) < 1 => return NaN</param>
        /// <param name="period">Look back period</param>
        /// <returns>Returns NaN if invalid input</returns>
        public static double CalculateMFI(double[] closePrices, double[] highPrices, double[] lowPrices, long[] volumes, int curIndex, int period)
        {
            // Check input
            if ((curIndex - period + 1) < 1 || curIndex > closePrices.Length - 1)
            {
                return double.NaN;
            }

            double MFI;
            double MF_positive = 0, MF_negative = 0;
            for (int i = curIndex - period + 1; i <= curIndex; i++)
            {
                // Typical price of the day is (close + high + low) / 3. It is compared with the
                // previous day's typical price.
                var TP = (closePrices[i] + highPrices[i] + lowPrices[i]) / 3;
                var TP_1 = (closePrices[i - 1] + highPrices[i - 1] + lowPrices[i - 1]) / 3;
                // Days whose typical price equals the previous one add to neither flow. If all
                // days are equal, the result is 0 / 0, which gives NaN.
                if (TP > TP_1)
                {
                    MF_positive += TP * volumes[i];
                }
                else if (TP < TP_1)
                {
                    MF_negative += TP * volumes[i];
                }
            }
            // Example: positive flow 300 and negative flow 100 give 75.
            MFI = (MF_positive * 100) / (MF_positive + MF_negative);
            return MFI;
        }
        #endregion

        #region Moving Averages
        /// <summary>
        /// Calculates Simple Moving Average (SMA)
        /// </summary>
        /// <param name="closePrices">0-indexed double array of close prices</param>
        /// <param name="curIndex">Current index. If (curIndex - period + 1) < 0 => return NaN</param>
        /// <param name="period">Look back period</param>
        /// <returns>Returns NaN if invalid input</returns>
        public static double CalculateSMA(double[] closePrices, int curIndex, int period)
        {
            // Check input
            if ((curIndex - period + 1) < 0 || curIndex > closePrices.Length - 1)
            {
                // Unlike the indicators above, no previous price is read, so the window may start
                // at index 0.
                return double.NaN;
            }

            double SMA = 0;
            for (int i = curIndex - period + 1; i <= curIndex; i++)
            {
                SMA += closePrices[i];
            }
            SMA /= period;
            return SMA;
        }

        /// <summary>
        /// Calculates Standard Deviation (SD)
        /// </summary>
        /// <param name="closePrices">0-indexed double array of close prices</param>
        /// <param name="curIndex">Current index. If (curIndex - period + 1) < 0 => return NaN</param>
        /// <param name="period">Look back period</param>
        /// <returns>Returns NaN if invalid input</returns>
        private static double CalculateSD(double[] closePrices, int curIndex, int period)
        {
            // The SMA call also does the range check. A NaN here means the window is out of range,
            // so the loop below never runs with bad indices.
            var SMA = CalculateSMA(closePrices, curIndex, period);
            if (double.IsNaN(SMA))
            {
                return SMA;
            }
            double SD = 0;
            for (int i = curIndex - period + 1; i <= curIndex; i++)
            {
                SD += (closePrices[i] - SMA) * (closePrices[i] - SMA);
            }
            // This divides by period, not period - 1, so it is the population deviation of the
            // window.
            SD = Math.Sqrt(SD / period);
            return SD;
        }

        /// <summary>
        /// Calculates Bollinger Bands (BB)
        /// </summary>
        /// <param name="closePrices">0-indexed double array of close prices</param>
        /// <param name="curIndex">Current index. If (curIndex - period + 1) < 0 => return null</param>
        /// <param name="period">Look back period</param>
        /// <param name="multiplier">Multiplier of the zone between BB-Upper and BB-Lower</param>
        /// <returns>Returns null if invalid input</returns>
        public static double[] CalculateBB(double[] closePrices, int curIndex, int period, double multiplier)
        {
            // Check input
            if ((curIndex - period + 1) < 0 || curIndex > closePrices.Length - 1)
            {
                // The same range check as CalculateSMA, so neither the SMA nor the SD below comes
                // back NaN for range reasons.
                return null;
            }

            // Return BB-Mid, BB-Upper, BB-Lower
            double[] BB = new double[3];
            BB[0] = CalculateSMA(closePrices, curIndex, period);
            var SD = CalculateSD(closePrices, curIndex, period);

            // Example: mid 1.10, SD 0.01 and multiplier 2 give upper 1.12 and lower 1.08.
            BB[1] = BB[0] + multiplier * SD;
            BB[2] = BB[0] - multiplier * SD;
            return BB;
        }

        /// <summary>
        /// Calculates Exponential Moving Average (EMA)
        /// </summary>
        /// <param name="closePrices">0-indexed double array of close prices</param>
        /// <param name="curIndex">Current index. If curIndex > closePrices.Length - 1  => return NaN</param>
        /// <param name="period">Look back period</param>
        /// <returns>Returns NaN if invalid input</returns>
        public static double CalculateEMA(double[] closePrices, int curIndex, int period)
        {
            // Check input
            if (curIndex < 0 || curIndex > closePrices.Length - 1)
            {
                return double.NaN;
            }

            // Calculate  
            double EMA = closePrices[0];
            // Example: period 5 gives 2 / 6, which is a weight of one third on each new price.
            var smoothVar = 2.0 / (period + 1);
            // The EMA always starts from index 0, so its value depends on the whole history up to
            // curIndex, not only the last period prices. At curIndex 0 it is closePrices[0].
            for (int i = 1; i <= curIndex; i++)
            {
                EMA = (closePrices[i] - EMA) * smoothVar + EMA;
            }
            return EMA;
        }

        /// <summary>
        /// Calculates Moving Average Convergence/Divergence Oscillator (MACD)
        /// </summary>
        /// <param name="closePrices">0-indexed double array of close prices</param>
        /// <param name="curIndex">Current index. If (curIndex) > closePrices.Length - 1  => return null</param>
        /// <param name="period1">Look back period of MACD</param>
        /// <param name="period2">Look back period of MACD</param>
        /// <param name="period3">Look back period of Signal Line</param>
        /// <returns>Returns null if invalid input</returns>
        public static double[] CalculateMACD(double[] closePrices, int curIndex, int period1, int period2, int period3)
        {
            // Check input
            if (curIndex < 0 || curIndex > closePrices.Length - 1)
            {
                return null;
            }

            // Calculate  
            double[] ret = new double[2];
            // The MACD line is built for every index 0..curIndex so the signal line can be an EMA
            // over that series.
            double[] MACD = new double[curIndex + 1];
            for (int i = 0; i < MACD.Length; i++)
            {
                MACD[i] = CalculateEMA(closePrices, i, period1) - CalculateEMA(closePrices, i, period2);
            }
            ret[0] = MACD[curIndex];        // MACD line 
            // MACD has length curIndex + 1, so curIndex is always a valid index here.
            ret[1] = CalculateEMA(MACD, curIndex, period3); // Signal Line
            return ret;
        }

        #endregion

        #region Change
        /// <summary>
        /// Calculates a Rate Of Change (ROC)
        /// </summary>
        /// <param name="closePrices">0-indexed double array of close prices</param>
        /// <param name="curIndex">Current index. If (curIndex + period) < 0,(curIndex + period) > (closePrices.Length - 1) or period = 0 => return NaN</param>
        /// <param name="period">Distant period after/before current index. If period < 0 => CalculateROC before. If period > 0 => CalculateROC after</param>
        /// <returns>Returns NaN if invalid input</returns>
        public static double CalculateROC(double[] closePrices, int curIndex, int period)
        {
            // Check input
            if (curIndex < 0 || curIndex > closePrices.Length - 1 || (period < 0 && (curIndex + period) < 0) || (period > 0 && (curIndex + period) > (closePrices.Length - 1)) || period == 0)
            {
                // Period 0 is rejected, and so is any target index outside the array, on either
                // side.
                return double.NaN;
            }

            // Calculate
            double ROC;
            if (period > 0) // Calculate ROC after CurrentDate
            {
                // The earlier price is the base in both branches. Example: 100 then 102 gives 2
                // (percent). A zero base price gives infinity or NaN.
                ROC = (closePrices[(curIndex + period)] - closePrices[curIndex]) * 100 / closePrices[curIndex];
            }
            else // Calculate ROC before CurrentDate
            {
                ROC = (closePrices[curIndex] - closePrices[(curIndex + period)]) * 100 / closePrices[(curIndex + period)];
            }
            return ROC;
        }
        #endregion
    }
}
