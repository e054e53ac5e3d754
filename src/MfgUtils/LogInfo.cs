namespace Agilent.Dalvinor.MfgTools.MfgUtils
{
    /// <summary>
    /// Wrapper for the text to be logged.
    /// </summary>
    public struct LogInfo
    {
        /// <summary>
        /// Reference to the requestor 
        /// </summary>
        public object Requestor;

        /// <summary>
        /// The string to log in the application.
        /// </summary>
        public string Text;

        /// <summary>
        /// The verbosity with which to log the string.
        /// </summary>
        public LogVerbosityEnum Verbosity;

        /// <summary>
        /// To convey how long we expect this activity to take
        /// </summary>
        public double ExpectedDuration_Sec;

        /// <summary>
        /// .ctor
        /// </summary>
        public LogInfo(object requestor, string text, LogVerbosityEnum verbosity, double expectedDuration_Sec)
        {
            Requestor = requestor;
            Text = text;
            Verbosity = verbosity;
            ExpectedDuration_Sec = expectedDuration_Sec;
        }

        /// <summary>
        /// .ctor
        /// </summary>
        public LogInfo(object requestor, string text, LogVerbosityEnum verbosity)
        {
            Requestor = requestor;
            Text = text;
            Verbosity = verbosity;
            // NaN marks that no expected duration was given, so readers should test it with
            // double.IsNaN, since NaN never equals itself.
            ExpectedDuration_Sec = double.NaN;
        }
    }
}
