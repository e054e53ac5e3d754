/*
 * Pins down MiscUtils helpers with small hand-computed cases: calibration lookup and resampling
 * over frequency lists, polynomial fitting and linear solving, fixed-width record strings,
 * firmware revision comparison, rounding, clipping, decibels, statistics and element-wise list
 * arithmetic. Each expected value follows from the data arrays declared beside the tests, so
 * changing those arrays means recomputing the assertions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Agilent.Dalvinor.MfgTools.MfgUtils;
using Xunit;

namespace MfgTools.Tests
{
    public class CalTableTests
    {
        /// <summary>
        /// Ascending frequencies with their calibration values; the lookups below bracket a
        /// frequency between two neighbouring entries.
        /// </summary>
        private static readonly List<double> Freq = new List<double> { 100, 200, 300, 400 };
        private static readonly List<double> Cal = new List<double> { 1, 3, 7, 15 };

        [Fact]
        public void LooksUpCalElementInterpolatingOrNot()
        {
            // 250 lies halfway between 200 and 300, so interpolation gives the midpoint of 3 and
            // 7, 5, while no interpolation keeps the lower entry, 3; the last point, 400, returns
            // 15 in every form.
            Assert.Equal(5, MiscUtils.getCalArrayElementUsingIndex(250, Cal, Freq, true));
            Assert.Equal(3, MiscUtils.getCalArrayElementUsingIndex(250, Cal, Freq, false));
            Assert.Equal(2, MiscUtils.getCalArrayElementUsingIndex(150, Cal, Freq, 4, true));
            Assert.Equal(7, MiscUtils.getCalArrayElementUsingIndex(300, Cal, Freq, 4, false));
            Assert.Equal(15, MiscUtils.getCalArrayElementUsingIndex(400, Cal, Freq, true));
            Assert.Equal(15, MiscUtils.getCalArrayElementUsingIndex(400, Cal, Freq, false));
            Assert.Equal(15, MiscUtils.getCalArrayElementUsingIndex(400, Cal, Freq, 4, false));
        }

        [Fact]
        public void FindIndexLowerBoundBracketsTheValue()
        {
            // An exact match returns its own index; above the last entry, and in a single-entry
            // list even on a match, -1 is returned.
            Assert.Equal(1, MiscUtils.findIndexLowerBound(Freq, 200));
            Assert.Equal(2, MiscUtils.findIndexLowerBound(Freq, 399));
            Assert.Equal(-1, MiscUtils.findIndexLowerBound(Freq, 401));
            Assert.Equal(-1, MiscUtils.findIndexLowerBound(new List<double> { 100 }, 100));
        }

        [Theory]
        [InlineData(99)]
        [InlineData(401)]
        public void ValueOutsideIndexTableThrows(double freq)
        {
            // Frequencies below the first or above the last entry throw rather than extrapolate.
            Assert.Throws<ArgumentOutOfRangeException>(() => MiscUtils.getCalArrayElementUsingIndex(freq, Cal, Freq, true));
            Assert.Throws<ArgumentOutOfRangeException>(() => MiscUtils.getCalArrayElementUsingIndex(freq, Cal, Freq, 4, false));
        }

        [Fact]
        public void LinearInterpolateThrowsOutsideItsPoints()
        {
            Assert.Equal(2.5, MiscUtils.linearInterpolate(1.5, 1, 2, 2, 3));
            // Assert.Throws matches the exact type, so a point outside the two x values must raise
            // a plain Exception, not a subclass.
            Assert.Throws<Exception>(() => MiscUtils.linearInterpolate(2.5, 1, 2, 2, 3));
        }
    }

    public class FillArrayWithNewIndexTests
    {
        private static readonly List<double> OutFreq = new List<double> { 50, 100, 150, 200, 250, 300, 350, 400, 450, 500 };
        private static readonly List<double> RefFreq = new List<double> { 100, 200, 300 };
        private static readonly List<double> RefCal = new List<double> { 10, 21, 40 };

        [Fact]
        public void InterpolatesHoldsPastLastPointAndKeepsInputOutsideWindow()
        {
            var input = new List<double> { -1, -2, -3, -4, -5, -6, -7, -8, -9, -10 };

            // At 250 the midpoint of 21 and 40 is 30.5, written as 31, so like 15.5 a half rounds
            // upward rather than to even.
            MiscUtils.FillArrayWithNewIndex(out List<double> result, input, OutFreq, RefCal, RefFreq, 75, 450, true);

            // 15.5 rounds to 16; 350 to 450 hold 40 up to the max write frequency; 50 and 500 lie
            // outside the write window.
            Assert.Equal(new List<double> { -1, 10, 16, 21, 31, 40, 40, 40, 40, -10 }, result);
        }

        [Fact]
        public void NoInputGivesZeroOutsideWindowAndNoInterpolationHoldsLowerPoint()
        {
            // Without an input list, entries outside the 120 to 400 window are 0, as at 100 and
            // 450; inside it, without interpolation, 150 and 250 take the value of the lower
            // reference point.
            MiscUtils.FillArrayWithNewIndex(out List<double> result, null, OutFreq, RefCal, RefFreq, 120, 400, false);

            Assert.Equal(0, result[0]);
            Assert.Equal(0, result[1]);
            Assert.Equal(10, result[2]);
            Assert.Equal(21, result[3]);  // exactly on a reference point
            Assert.Equal(21, result[4]);
            Assert.Equal(40, result[5]);
            Assert.Equal(40, result[6]);
            Assert.Equal(0, result[8]);
        }
    }

    public class PolynomialTests
    {
        private static readonly double[] X = { 0, 1, 2, 3, 4, 5 };
        private static readonly double[] Y = { 1, -0.5, -1, -0.5, 1, 3.5 };  // 1 - 2x + 0.5x^2

        [Fact]
        public void CurvefitRecoversCoefficientsAndEvaluates()
        {
            // Coefficients come back constant first, in ascending power; at x = 6 the polynomial
            // gives 1 - 12 + 18 = 7.
            Assert.True(MiscUtils.polynomialCurvefit(X, Y, 2, out double[] coefs));
            Assert.Equal(1, coefs[0], 9);
            Assert.Equal(-2, coefs[1], 9);
            Assert.Equal(0.5, coefs[2], 9);
            Assert.Equal(7, MiscUtils.evaluatePolynomial(coefs, 6, 2), 9);

            // The other overload fits only the first four points.
            Assert.True(MiscUtils.polynomialCurvefit(X, Y, 4, 2, out double[] firstFour));
            Assert.Equal(new[] { 1, -2, 0.5 }, Array.ConvertAll(firstFour, c => Math.Round(c, 9)));
        }

        [Fact]
        public void RejectsBadInputAndSingularMatrix()
        {
            // Mismatched lengths, order 0, and two points for three coefficients are each expected
            // to return false.
            Assert.False(MiscUtils.polynomialCurvefit(X, new double[] { 1, 2, 3 }, 2, out _));
            Assert.False(MiscUtils.polynomialCurvefit(X, Y, 0, out _));
            Assert.False(MiscUtils.polynomialCurvefit(X, Y, 2, 2, out _));

            // The second row is twice the first, so the two-unknown system has no unique solution.
            var singular = new double[3, 3] { { 1, 2, 0 }, { 2, 4, 0 }, { 0, 0, 0 } };
            Assert.False(MiscUtils.solveLinearEquations(2, singular, new double[] { 1, 2 }, new double[2]));
        }
    }

    public class RecordAndFirmwareTests
    {
        [Fact]
        public void RecordStringMarksDatumOutsideLimits()
        {
            // Fields are the name padded to 50, the datum in 12, the lower limit in 10, the upper
            // in 11, then a 3-character flag, blank inside the limits and "** " outside;
            // 10.123456789 appears as 10.1235.
            Assert.Equal("Pout;1550".PadRight(50) + "10.1235     9.5       10.5          ",
                         MiscUtils.generateRecordString(10.123456789, 9.5, 10.5, "Pout;1550"));
            Assert.Equal("Pout".PadRight(50) + "11          9.5       10.5       ** ",
                         MiscUtils.generateRecordString(11, 9.5, 10.5, "Pout"));
        }

        [Fact]
        public void RecordStringFromDataRowReadsLimitsAndLeavesOutExcludedColumns()
        {
            var table = new DataTable();
            foreach (var name in new[] { "Test", "LL", "Freq", "UL", "Units", "Datum" })
            {
                table.Columns.Add(name);
            }
            // Test and Freq form the name "Pout;1550;", LL and UL give the limits, and Units and
            // Datum are not written; the datum 9 is below 9.5, so it is flagged.
            table.Rows.Add("Pout", "9.5", "1550", "10.5", "dBm", "x");

            Assert.Equal("Pout;1550;".PadRight(50) + "9           9.5       10.5       ** ",
                         MiscUtils.generateRecordString(9, table.Rows[0]));
        }

        /// <summary>
        /// The letter outranks the numbers, equal revisions count as after, and the XX forms
        /// compare the number after S with the fourth field; an XX form against a numbered revision
        /// is expected to give false.
        /// </summary>
        [Theory]
        [InlineData("B.01.00", "A.05.09", true)]
        [InlineData("A.03.00", "A.02.09", true)]
        [InlineData("A.02.03", "A.02.03", true)]
        [InlineData("A.02.02", "A.02.03", false)]
        [InlineData("A.01.09", "A.02.00", false)]
        [InlineData("A.XX.XX.S123", "A.XX.XX.120", true)]
        [InlineData("A.XX.XX.S119", "A.XX.XX.120", false)]
        [InlineData("A.XX.XX.S200", "A.01.01", false)]
        public void FwRevAfterComparesRevisions(string dut, string compare, bool expected)
        {
            Assert.Equal(expected, MiscUtils.FwRevAfter(dut, compare));
        }
    }

    public class NumericHelperTests
    {
        [Fact]
        public void RoundingAndClipping()
        {
            // The second argument is the power of ten to round to: -2 gives hundredths, 2 gives
            // hundreds, and -2.5 goes to -3, away from zero.
            Assert.Equal(1.24, MiscUtils.pround(1.235, -2), 12);
            Assert.Equal(-3, MiscUtils.pround(-2.5, 0));
            Assert.Equal(1200, MiscUtils.pround(1234, 2));
            // 1234.7 lies nearest 1230, the closest multiple of the resolution 10.
            Assert.Equal(1230, MiscUtils.applyResolution(1234.7, 10), 9);
            Assert.Equal(2450000000, MiscUtils.applyResolution(2.45e9, 1));  // beyond the Int32 range
            Assert.Equal(10, MiscUtils.clip(12.0, 0, 10));
            Assert.Equal(0, MiscUtils.clip(-3.0, 0, 10));
            // With a reversed range, 10 to 0, both overloads return 0, the third argument.
            Assert.Equal(0, MiscUtils.clip(5.0, 10, 0));
            Assert.Equal(0, MiscUtils.clip(5, 10, 0));
        }

        [Fact]
        public void DecibelsAndStatistics()
        {
            // true uses 10 log10 and false 20 log10, so 100 gives 20 and 40; dbToLinear undoes
            // each.
            Assert.Equal(20, MiscUtils.linearToDb(100, true), 12);
            Assert.Equal(40, MiscUtils.linearToDb(100, false), 12);
            Assert.Equal(100, MiscUtils.dbToLinear(20, true), 9);
            Assert.Equal(10, MiscUtils.dbToLinear(20, false), 9);

            double[] data = { 2, 4, 4, 4, 5, 5, 7, 9 };
            Assert.Equal(5, MiscUtils.Mean(data));
            // Squared deviations from the mean 5 sum to 32; dividing by n - 1 = 7 gives the sample
            // standard deviation.
            Assert.Equal(Math.Sqrt(32.0 / 7), MiscUtils.StandardDeviation(data), 12);
        }

        [Fact]
        public void MathOperationCombinesListsAndRejectsBadInput()
        {
            // Lists combine element by element with the operator character; lists of unequal
            // length, and '%' on int lists, are expected to throw a plain Exception.
            Assert.Equal(new List<double> { 0.5, 3 }, MiscUtils.MathOperation(new List<double> { 1, 6 }, new List<double> { 2, 2 }, '/'));
            Assert.Equal(new List<int> { -1, 4 }, MiscUtils.MathOperation(new List<int> { 1, 6 }, new List<int> { 2, 2 }, '-'));
            Assert.Throws<Exception>(() => MiscUtils.MathOperation(new List<double> { 1 }, new List<double> { 1, 2 }, '+'));
            Assert.Throws<Exception>(() => MiscUtils.MathOperation(new List<int> { 1 }, new List<int> { 2 }, '%'));
        }

        [Fact]
        public void DataPtValueAndStringPickTheirTypes()
        {
            object[] vars = { 1, 2.5, "Pout", true, 3f, null, new DateTime(2026, 1, 1), DayOfWeek.Monday, "dBm" };

            // Only int, double and float entries count as values; bool, null, DateTime and enum
            // entries are skipped, and only string entries come back as strings.
            Assert.Equal(new List<double> { 1, 2.5, 3 }, MiscUtils.DataPtValue(vars));
            Assert.Equal(new List<string> { "Pout", "dBm" }, MiscUtils.DataPtString(vars));
        }
    }
}
