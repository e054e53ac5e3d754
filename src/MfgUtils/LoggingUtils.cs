using System;
using System.Diagnostics;

namespace Agilent.Dalvinor.MfgTools.MfgUtils
{
  // trace info levels
  public enum LogVerbosityEnum
  {
    /// <summary>
    /// Higher values are more detailed; errors and warnings sit below zero so a threshold can
    /// filter by comparison.
    /// </summary>
    DebugHighVerbosity = 2,
    DebugLowVerbosity = 1,
    Info = 0,
    Warning = -1,
    ErrorCondition = -2
  }

  /// <summary>
  /// Static helpers that route all progress and error text to System.Diagnostics.Trace.
  /// </summary>
  public class LoggingUtils
  {
    /// <summary>
    /// Writes output text to the trace listeners.
    /// </summary>
    /// <param name="logfileEnableFlagThreshold"> verbosity level of the text </param>
    /// <param name="outputText"> data to log </param>
    public static Boolean WriteTextBasedOnVerbosity(LogVerbosityEnum logfileEnableFlagThreshold, String outputText)
    {
      // NaN marks that no expected duration was given.
      return (WriteTextBasedOnVerbosity(null, logfileEnableFlagThreshold, outputText, Double.NaN));

    }

    /// <summary>
    /// Writes output text to the trace listeners.
    /// </summary>
    /// <param name="logfileEnableFlagThreshold"> verbosity level of the text </param>
    /// <param name="outputText"> data to log </param>
    public static Boolean WriteTextBasedOnVerbosity(Object o, LogVerbosityEnum logfileEnableFlagThreshold, String outputText)
    {
      return (WriteTextBasedOnVerbosity(o, logfileEnableFlagThreshold, outputText, Double.NaN));

    }

    /// <summary>
    /// Writes output text to the trace listeners.
    /// </summary>
    /// <param name="logfileEnableFlagThreshold"> verbosity level of the text </param>
    /// <param name="outputText"> data to log </param>
    public static Boolean WriteTextBasedOnVerbosity(Object o, LogVerbosityEnum logfileEnableFlagThreshold, String outputText, Double expectedDuration_Sec)
    {
      Boolean isWkspAvailable = false;

      // A LogInfo object goes to the listeners first and the plain text follows, so each message
      // is written twice in two forms.
      Trace.Write(new LogInfo(o, outputText, logfileEnableFlagThreshold, expectedDuration_Sec));

      Trace.WriteLine(outputText);

      // Always returns false; callers cannot use the result to tell whether anything was logged.
      return (isWkspAvailable);
    }

    /// <summary>
    /// Writes output text to the trace listeners.
    /// </summary>
    /// <param name="logfileEnableFlagThreshold"> verbosity level of the text </param>
    /// <param name="outputText"> data to log </param>
    public static Boolean WriteTextBasedOnVerbosity(LogVerbosityEnum logfileEnableFlagThreshold, String outputText, Double expectedDuration_Sec)
    {
      return (WriteTextBasedOnVerbosity(null, logfileEnableFlagThreshold, outputText, expectedDuration_Sec));

    }


    /// <summary>
    /// Writes an error message to the logfile.
    /// </summary>
    /// <param name="functionName"> could be name of calling method </param>
    /// <param name="errorMessage"> error message </param>
    public static void logErrorMessage(String functionName, String errorMessage)
    {
      String errorText;

      errorText = "Error encountered in: " + functionName + "\n" + errorMessage;
      WriteTextBasedOnVerbosity(LogVerbosityEnum.ErrorCondition, errorText);
    }
  }
}
