// Plays the library's caller: a simulated laser stands for the instruments, the bias is tuned to
// a target output power, then the filter heater is set to the peak of the filter response.
using System;
using System.Diagnostics;
using System.Globalization;
using Agilent.Dalvinor.MfgTools.MfgUtils;

namespace BiasTuning
{
    // Prints each LogInfo record as its verbosity and text; the plain copy of the text that
    // follows it is ignored.
    internal class ConsoleLogListener : TraceListener
    {
        public override void Write(object o)
        {
            if (o is LogInfo info)
            {
                Console.WriteLine("[{0}] {1}", info.Verbosity, info.Text);
            }
        }

        public override void Write(string message) { }

        public override void WriteLine(string message) { }
    }

    internal static class Program
    {
        // The simulated device: output power rises with the bias current and saturates near
        // 20 mW; the filter passes most light at a heater voltage of 2.2 V.
        private static double biasCurrent_mA;
        private static double heaterVoltage_V;

        private static double OutputPower_mW()
        {
            return 20 * (1 - Math.Exp(-biasCurrent_mA / 60));
        }

        private static double FilterResponse()
        {
            return Math.Exp(-Math.Pow((heaterVoltage_V - 2.2) / 0.8, 2));
        }

        private static void Report(string job, bool result, Iteration iteration, int numIterations, int errorFlag)
        {
            Console.WriteLine("{0}: result {1}, {2} {3}, {4} {5}, iterations {6}, error flag {7}",
                              job, result, iteration.SettingName, iteration.SettingValue,
                              iteration.MeasName, iteration.MeasValue, numIterations, errorFlag);
        }

        private static void Main(string[] args)
        {
            double targetPower_mW = args.Length > 0 ? double.Parse(args[0], CultureInfo.InvariantCulture) : 10;
            Trace.Listeners.Add(new ConsoleLogListener());

            var bias = new DelegateSettingObj(v => biasCurrent_mA = v, "bias_mA", 0, 0, 100, 0.01);
            var power = new DelegateMeasObj(OutputPower_mW, "power_mW", 0, 0, 1);
            var tune = new MinimizeOffsetIteration("tune bias", bias, power, 20, 0, targetPower_mW, 0.01, 0, 35);
            bool tuned = IterationRoutines.minimizeOffset(tune, out int numIterations, out int errorFlag);

            var heater = new DelegateSettingObj(v => heaterVoltage_V = v, "heater_V", 0, 0, 5, 0.01);
            var response = new DelegateMeasObj(FilterResponse, "response", 0, 0, 1);
            var peak = new FindMinMaxIteration("filter peak", heater, response, 0.5, 0, 0.01, true, 100);
            bool peakFound = IterationRoutines.findMinMax(peak, out int peakIterations, out int peakErrorFlag);

            Console.WriteLine();
            Report("minimizeOffset", tuned, tune, numIterations, errorFlag);
            Report("findMinMax", peakFound, peak, peakIterations, peakErrorFlag);
            Console.WriteLine(MiscUtils.generateRecordString(tune.MeasValue, targetPower_mW - 0.05, targetPower_mW + 0.05, "output power;mW"));
        }
    }
}
