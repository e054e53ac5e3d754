/*
 * Checks what LoggingUtils hands to Trace listeners by attaching a recording listener for the span
 * of one logging call. Each call is expected to yield a LogInfo object through Write(object),
 * followed by the same text through WriteLine.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Agilent.Dalvinor.MfgTools.MfgUtils;
using Xunit;

// Trace.Listeners is global and every routine logs, so no tests run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MfgTools.Tests
{
    public class LoggingTests
    {
        // Keeps what the library hands to the Trace listeners, in order.
        private class RecordingListener : TraceListener
        {
            public readonly List<object> Received = new List<object>();
            public override void Write(object o) { Received.Add(o); }
            /// <summary>
            /// Strings from Write(string) get a "Write:" prefix so the assertions can tell them
            /// apart from WriteLine text.
            /// </summary>
            public override void Write(string message) { Received.Add("Write:" + message); }
            public override void WriteLine(string message) { Received.Add(message); }
        }

        private static List<object> Capture(System.Action log)
        {
            var listener = new RecordingListener();
            Trace.Listeners.Add(listener);
            try
            {
                log();
            }
            finally
            {
                // Removed in finally so that a throwing log call does not leave the listener in
                // the global collection for later tests.
                Trace.Listeners.Remove(listener);
            }
            return listener.Received;
        }

        [Fact]
        public void WriteTextHandsLogInfoThenPlainTextToListeners()
        {
            object requestor = new object();

            var received = Capture(() => LoggingUtils.WriteTextBasedOnVerbosity(requestor, LogVerbosityEnum.Warning, "bias high", 2.5));

            Assert.Equal(2, received.Count);
            var info = Assert.IsType<LogInfo>(received[0]);
            Assert.Same(requestor, info.Requestor);
            Assert.Equal("bias high", info.Text);
            Assert.Equal(LogVerbosityEnum.Warning, info.Verbosity);
            Assert.Equal(2.5, info.ExpectedDuration_Sec);
            // The second entry has no prefix, so the plain text arrived through WriteLine.
            Assert.Equal("bias high", received[1]);
        }

        [Fact]
        public void LogErrorMessageNamesTheFunction()
        {
            var received = Capture(() => LoggingUtils.logErrorMessage("CalTest::run", "no response"));

            var info = Assert.IsType<LogInfo>(received[0]);
            // The function name and message are joined by a newline after a fixed prefix; with no
            // requestor given, the expected duration is NaN.
            Assert.Equal("Error encountered in: CalTest::run\nno response", info.Text);
            Assert.Equal(LogVerbosityEnum.ErrorCondition, info.Verbosity);
            Assert.Null(info.Requestor);
            Assert.True(double.IsNaN(info.ExpectedDuration_Sec));
            Assert.Equal(info.Text, received[1]);
        }
    }
}
