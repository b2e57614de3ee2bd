using System;
using DAO;
using Xunit;

namespace Financial_Forecasting.Tests
{
    /// <summary>
    /// Tests of IndicatorsDAO, one a region, on short series checked by hand
    /// </summary>
    public class IndicatorsDAOTests
    {
        /// <summary>
        /// RSI gains 1 + 2 + 1 = 4 against a loss of 1 give 100 * 4 / 5 = 80. PSY counts 3 up days
        /// of 4, giving 75.
        /// </summary>
        [Fact]
        public void MomentumIndicators()
        {
            double[] close = { 10, 11, 10, 12, 13 };

            // Moves over the last 4 days: +1, -1, +2, +1
            Assert.Equal(80, IndicatorsDAO.CalculateRSI(close, 4, 4), 9);
            Assert.Equal(75, IndicatorsDAO.CalculatePSY(close, 4, 4), 9);
            // Index 3 has only 3 moves before it, fewer than the period of 4. Index 5 is past the
            // end. Both give NaN.
            Assert.True(double.IsNaN(IndicatorsDAO.CalculateRSI(close, 3, 4)));
            Assert.True(double.IsNaN(IndicatorsDAO.CalculatePSY(close, 5, 4)));
        }

        [Fact]
        public void StrengthIndices()
        {
            double[] close = { 10, 12, 9, 14 }, high = { 11, 13, 10, 15 }, low = { 9, 10, 8, 12 };
            long[] volume = { 100, 200, 300, 400 };

            // DI+: high moves up 2 + 0 + 5 over true ranges 3 + 4 (from the close 12 before down to the low 8) + 6
            Assert.Equal(700.0 / 13, IndicatorsDAO.CalculateDIU(close, high, low, 3, 3), 9);
            // VR: volume of the up days 200 + 400 over that of the down day 300
            Assert.Equal(2, IndicatorsDAO.CalculateVR(close, volume, 3, 3), 9);
            // VR: half the volume 300 of the unchanged day counts on each side
            Assert.Equal(350.0 / 150, IndicatorsDAO.CalculateVR(new double[] { 10, 11, 11 }, volume, 2, 2), 9);
            // Index 2 has only 2 moves before it for a period of 3, and index 4 is past the end.
            Assert.True(double.IsNaN(IndicatorsDAO.CalculateDIU(close, high, low, 2, 3)));
            Assert.True(double.IsNaN(IndicatorsDAO.CalculateDID(close, high, low, 4, 3)));
            Assert.True(double.IsNaN(IndicatorsDAO.CalculateVR(close, volume, 2, 3)));
            Assert.True(double.IsNaN(IndicatorsDAO.CalculateMFI(close, high, low, volume, 4, 3)));
        }

        /// <summary>
        /// On the way up, each move of 3 over a true range of 4 gives DI+ 75, and every day counts
        /// as up, so MFI is 100. Going down mirrors this.
        /// </summary>
        [Theory]
        [InlineData(3, 75, 0, 100)]
        [InlineData(-3, 0, 75, 0)]
        public void DirectionalIndicatorsAndMfiFollowTheTrend(int step, double diu, double did, double mfi)
        {
            // Close moves by step a day, high = close + 1, low = close - 1: each true range is 4, from the close before
            double[] close = new double[15], high = new double[15], low = new double[15];
            long[] volume = new long[15];
            for (int i = 0; i < 15; i++)
            {
                close[i] = 100 + step * i;
                high[i] = close[i] + 1;
                low[i] = close[i] - 1;
                volume[i] = 1000;
            }

            Assert.Equal(diu, IndicatorsDAO.CalculateDIU(close, high, low, 14, 14), 9);
            Assert.Equal(did, IndicatorsDAO.CalculateDID(close, high, low, 14, 14), 9);
            Assert.Equal(mfi, IndicatorsDAO.CalculateMFI(close, high, low, volume, 14, 14), 9);
        }

        [Fact]
        public void MovingAverages()
        {
            double[] close = { 1, 2, 3, 4, 5 };

            // SMA of 3, 4, 5 is 4. The bands use the standard deviation over n, not n - 1, which
            // is sqrt(2/3).
            Assert.Equal(4, IndicatorsDAO.CalculateSMA(close, 4, 3), 9);
            var bb = IndicatorsDAO.CalculateBB(close, 4, 3, 2);
            Assert.Equal(new[] { 4, 4 + 2 * Math.Sqrt(2.0 / 3), 4 - 2 * Math.Sqrt(2.0 / 3) }, bb);
            // EMA with period 3 (smoothing 0.5): 1, 1.5, 2.25
            Assert.Equal(2.25, IndicatorsDAO.CalculateEMA(close, 2, 3), 9);
            // MACD: EMA1 - EMA3 = 0, 0.5, 0.75; its EMA3: 0, 0.25, 0.5
            Assert.Equal(new[] { 0.75, 0.5 }, IndicatorsDAO.CalculateMACD(close, 2, 1, 3, 3));
            // Index 1 has only 2 values for a period of 3.
            Assert.True(double.IsNaN(IndicatorsDAO.CalculateSMA(close, 1, 3)));
            Assert.Null(IndicatorsDAO.CalculateBB(close, 1, 3, 2));
            Assert.True(double.IsNaN(IndicatorsDAO.CalculateEMA(close, 5, 3)));
            Assert.Null(IndicatorsDAO.CalculateMACD(close, 5, 1, 3, 3));
        }

        [Fact]
        public void Change()
        {
            double[] close = { 100, 110, 99 };

            // Positive days look ahead: 100 to 110 is +10. Back one day from index 2: 110 to 99 is
            // -10. Out of range or 0 days gives NaN.
            Assert.Equal(10, IndicatorsDAO.CalculateROC(close, 0, 1), 9);
            Assert.Equal(-10, IndicatorsDAO.CalculateROC(close, 2, -1), 9);
            Assert.True(double.IsNaN(IndicatorsDAO.CalculateROC(close, 2, 1)));
            Assert.True(double.IsNaN(IndicatorsDAO.CalculateROC(close, 0, -1)));
            Assert.True(double.IsNaN(IndicatorsDAO.CalculateROC(close, 1, 0)));
        }
    }
}
