/*
 * Exercises the iteration routines against a simulated instrument whose setting delegate records
 * each applied value and whose measurement delegate evaluates a linear or parabolic response at
 * it. The minimizeOffset tests check the setting found for a target, the calls made when the start
 * already meets it, and the error flags for unreachable targets and a spent iteration budget. The
 * findMinMax tests check the peak or dip reached from a start of 1 and the flag when iterations
 * run out. The last tests check clipping and rounding in Setting and the set-then-measure order of
 * MeasureAtSetting.
 */
using System;
using System.Collections.Generic;
using Agilent.Dalvinor.MfgTools.MfgUtils;
using Xunit;

namespace MfgTools.Tests
{
    // A simulated instrument: the setting delegate stores the applied value and the measurement
    // delegate reads the response at it, as a caller wraps its own functions.
    internal class Instrument
    {
        /// <summary>
        /// Last value the setting delegate received; the measurement delegate evaluates the
        /// response here, so each measurement reflects the most recent set.
        /// </summary>
        public double Applied;
        /// <summary>
        /// Ordered record of delegate calls as "set &lt;value&gt;" and "meas", which tests compare
        /// to pin down the order in which a routine touches the instrument.
        /// </summary>
        public readonly List<string> Calls = new List<string>();
        public readonly DelegateSettingObj SettingObj;
        public readonly DelegateMeasObj MeasObj;

        public Instrument(Func<double, double> response, double lower, double upper, double resolution)
        {
            SettingObj = new DelegateSettingObj(v => { Applied = v; Calls.Add("set " + v); },
                                                "bias", 0, lower, upper, resolution);
            MeasObj = new DelegateMeasObj(() => { Calls.Add("meas"); return response(Applied); }, "power", 0, 0, 1);
        }
    }

    public class MinimizeOffsetTests
    {
        [Fact]
        public void TunesSettingUntilMeasurementHitsTarget()
        {
            var dut = new Instrument(x => 2 * x + 1, 0, 10, 0.01);
            // With response 2x + 1 and target 10 the answer is x = 4.5; the asserted slope of 0.5
            // is the inverse of the response's gain of 2.
            var iteration = new MinimizeOffsetIteration("tune", dut.SettingObj, dut.MeasObj, 0, 0, 10, 0.01, 0, 35);

            Assert.True(IterationRoutines.minimizeOffset(iteration, out int numIterations, out int errorFlag));

            Assert.Equal(4.5, iteration.SettingValue, 9);
            Assert.Equal(4.5, dut.Applied, 9);
            Assert.Equal(10, iteration.MeasValue, 9);
            Assert.Equal(0.5, iteration.Slope, 6);
            Assert.Equal(0, errorFlag);
            Assert.Equal(numIterations, iteration.NumIterations);
        }

        [Fact]
        public void StartAlreadyWithinToleranceMeasuresOnceAndDoesNotIterate()
        {
            var dut = new Instrument(x => 2 * x + 1, 0, 10, 0.01);
            var iteration = new MinimizeOffsetIteration("tune", dut.SettingObj, dut.MeasObj, 4.5, 0, 10, 0.01, 0, 35);

            Assert.True(IterationRoutines.minimizeOffset(iteration, out int numIterations, out int errorFlag));

            Assert.Equal(0, numIterations);
            // The start of 4.5 already gives 10, so the routine sets, measures once and applies
            // 4.5 again without stepping.
            Assert.Equal(new[] { "set 4.5", "meas", "set 4.5" }, dut.Calls);
        }

        /// <summary>
        /// Over the setting range 0 to 10 the response spans 1 to 21, so targets 30 and -5 cannot
        /// be reached (flags 5 and 4), while 10 is reachable but not within 2 iterations (flag 2).
        /// </summary>
        [Theory]
        [InlineData(30, 35, 5)]  // above the reachable range: runs into the upper limit
        [InlineData(-5, 35, 4)]  // below it: runs into the lower limit
        [InlineData(10, 2, 2)]   // reachable, but the iteration budget runs out
        public void FailsWithErrorFlag(double target, int maxIterations, int expectedFlag)
        {
            var dut = new Instrument(x => 2 * x + 1, 0, 10, 0.01);
            var iteration = new MinimizeOffsetIteration("tune", dut.SettingObj, dut.MeasObj, 0, 0, target, 0.01, 0, maxIterations);

            Assert.False(IterationRoutines.minimizeOffset(iteration, out _, out int errorFlag));

            Assert.Equal(expectedFlag, errorFlag);
            Assert.Equal(expectedFlag, iteration.ErrorFlag);
            // Even when the routine fails, the setting it leaves stays inside its limits.
            Assert.InRange(iteration.SettingValue, 0, 10);
        }
    }

    public class FindMinMaxTests
    {
        [Theory]
        [InlineData(true, 3.0, 5.0)]
        [InlineData(false, 7.0, -4.0)]
        public void FindsSettingOfPeakOrDip(bool findMaximum, double expectedSetting, double expectedMeas)
        {
            // A peak of 5 at 3 and a dip of -4 at 7.
            Func<double, double> response = findMaximum ? x => 5 - (x - 3) * (x - 3) : x => (x - 7) * (x - 7) - 4;
            var dut = new Instrument(response, 0, 10, 0.01);
            // Both parabolas are searched from 1 on the range 0 to 10; the setting is checked to 2
            // decimals and the measurement to 4.
            var iteration = new FindMinMaxIteration("peak", dut.SettingObj, dut.MeasObj, 1, 0, 0.01, findMaximum, 100);

            Assert.True(IterationRoutines.findMinMax(iteration, out int numIterations, out int errorFlag));

            Assert.Equal(expectedSetting, iteration.SettingValue, 2);
            Assert.Equal(expectedMeas, iteration.MeasValue, 4);
            Assert.Equal(0, errorFlag);
            Assert.Equal(numIterations, iteration.NumIterations);
        }

        [Fact]
        public void TooFewIterationsFailsWithErrorFlag1()
        {
            var dut = new Instrument(x => 5 - (x - 3) * (x - 3), 0, 10, 0.01);
            var iteration = new FindMinMaxIteration("peak", dut.SettingObj, dut.MeasObj, 1, 0, 0.01, true, 2);

            Assert.False(IterationRoutines.findMinMax(iteration, out int numIterations, out int errorFlag));

            Assert.Equal(1, errorFlag);
            Assert.Equal(1, iteration.ErrorFlag);
            // With a limit of 2 the routine reports 3 iterations when it gives up.
            Assert.Equal(3, numIterations);
        }
    }

    public class SettingAndMeasTests
    {
        [Theory]
        [InlineData(11.0, 10.0)]  // clipped to 10.2 first, then rounded to 10.0
        [InlineData(3.26, 3.5)]
        public void ApplySettingClipsThenRoundsToResolution(double requested, double expected)
        {
            // Limits 0 to 10.2 with resolution 0.5: 3.26 is 6.52 steps and rounds to 7 steps, 3.5;
            // 11 clips to 10.2, 20.4 steps, which rounds to 20 steps, 10.0.
            var setting = new Setting("bias", 0, 0, 10.2, 0.5);

            setting.ApplySetting(requested);

            Assert.Equal(expected, setting.SettingValue, 9);
        }

        [Fact]
        public void MeasureAtSettingAppliesTheSettingThenMeasures()
        {
            var dut = new Instrument(x => 3 * x, 0, 10, 0.01);
            var iteration = new Iteration("step", dut.SettingObj, dut.MeasObj, 0, 0, 0.01, 10, 0, 0);

            double meas = iteration.MeasureAtSetting(2);

            Assert.Equal(6, meas);
            // The setting is applied before the single measurement, and both values are kept on
            // the iteration.
            Assert.Equal(new[] { "set 2", "meas" }, dut.Calls);
            Assert.Equal(2, iteration.SettingValue);
            Assert.Equal(6, iteration.MeasValue);
        }
    }
}
