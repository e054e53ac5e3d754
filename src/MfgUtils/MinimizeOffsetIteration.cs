/*
 * Extends Iteration with the target reading and the slope that minimizeOffset reads as its first
 * estimate and writes back after each call, both passing the base two zeros.
 */
using System;

namespace Agilent.Dalvinor.MfgTools.MfgUtils
{
  public class MinimizeOffsetIteration : Iteration
  {
    private double mDesiredMeas;
    private double mSlope;

    public MinimizeOffsetIteration(String iterationName, Setting settingObj, Meas measObj, double setting, double meas, double desiredMeas,
                                   double tolerance, double slope, int maxNumIterations) :
      base(iterationName, settingObj, measObj, setting, meas, tolerance, maxNumIterations, 0, 0)
    {
      mDesiredMeas = desiredMeas;
      mSlope = slope;
    }

    /// <summary>
    /// Builds from another instance's name, setting and measurement objects, current values,
    /// tolerance and limit, then takes its desired reading and slope.
    /// </summary>
    public MinimizeOffsetIteration(MinimizeOffsetIteration origMinimizeOffset) :
      base(origMinimizeOffset.IterationName, origMinimizeOffset.SettingObj, origMinimizeOffset.MeasObj, origMinimizeOffset.SettingValue, 
           origMinimizeOffset.MeasValue, origMinimizeOffset.Tolerance, origMinimizeOffset.MaxNumIterations, 0, 0)
    {
      mDesiredMeas = origMinimizeOffset.mDesiredMeas;
      mSlope = origMinimizeOffset.mSlope;
    }

    public virtual double DesiredMeas
    {
        set { mDesiredMeas = value; }
        get { return mDesiredMeas; }
    }

    public virtual double Slope
    {
        set { mSlope = value; }
        get { return mSlope; }
    }
  }
}
