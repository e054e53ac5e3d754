/*
 * Drives a setting toward a target reading, and searches a setting range for the lowest or highest
 * reading, calling back through an iteration object to apply settings and take measurements.
 * minimizeOffset works in whole resolution steps. It takes a first step from a supplied slope or a
 * fixed spacing, then uses the secant through its last two readings, narrowing a bracket whenever
 * a reading crosses the target, and falls back to the range endpoints when its iteration limit is
 * reached. findMinMax mixes golden-section and parabolic steps over a shrinking interval, negating
 * readings to turn a maximum search into a minimum search. Both log progress through private
 * helpers, add to the object's iteration count, and report an error flag and a found status.
 */
using System;

// iteration routines for finding the minimum or maximum value of a parameter. these particular
// routines assume that the function under test is linear in our bounded region.  This only 
// finds where it crosses the desired mark.  

namespace Agilent.Dalvinor.MfgTools.MfgUtils
{
  /// <summary>
  /// Holds only static methods; all working state lives in locals and in the iteration object
  /// passed in.
  /// </summary>
  public class IterationRoutines
  {
    /// <summary>
    /// Iterates a setting until the measurement is within tolerance of the desired value.
    /// Steps are calculated from the slope between the last two points and kept within
    /// the bounds found so far.
    /// </summary>
    /// <param name="iterationObj"> MinimizeOffsetIteration object to iterate on </param> 
    /// <param name="numIterations"> pass by reference iteration count </param> 
    /// <param name="errorFlag"> pass by reference error flag </param> 
    public static Boolean minimizeOffset(MinimizeOffsetIteration iterationObj, out int numIterations, out int errorFlag)
    {
      const String functionName = "CalTestUtils::minimizeOffset";
      String iterationName = "Undefined";
      String logText = "";
      Boolean measFound = false;
      
      // maxIterations is replaced from the object below. loopState 0 keeps the inner loop going, 1
      // restarts the outer loop with reset bounds, and 2 ends both loops.
      int newSetDir = 0, slopeSign = 0, direct = 0, _direct = 0, _bounds = 0, loopState = 0, limitCount = 0, maxIterations = 35;
      // The readings paired with the bracket ends start at 9.0E99, so the first reading found for
      // either end always counts as closer and replaces them.
      double _set = 0, desiredMeas = 0, set = 0, nextSet = 0, delta = 0, lastDelta = 0, meas = 0, _meas = 0, upperMeas = 9.0E99, lowerMeas = 9.0E99, tolerance = 0;
      double lowerBound = 0, upperBound = 0, lowerBoundOrig = 0, upperBoundOrig = 0, lowerEndMeas = 0, upperEndMeas = 0, slope = 0, measDiff = 1, setting_res = 1, deltaSpacing = 0;

      lowerBound = iterationObj.SettingLowerLimit;
      upperBound = iterationObj.SettingUpperLimit;
      setting_res = iterationObj.SettingResolution;
      desiredMeas = iterationObj.DesiredMeas;
      tolerance = iterationObj.Tolerance;
      maxIterations = iterationObj.MaxNumIterations;
      iterationName = iterationObj.IterationName;
      // From here on, set, the bounds and the slope are in resolution steps, and every call out
      // multiplies back by setting_res.
      set = iterationObj.SettingValue;
      meas = iterationObj.MeasValue;
      slope = iterationObj.Slope;

      // use ints for set (only for iterates)
      if (setting_res != 0)
      {
        // Example: setting 2.37 with resolution 0.01 becomes step 237, and the slope is divided by
        // the same factor so that a measurement error times the slope gives a number of steps.
        set = MiscUtils.pround(set / setting_res, 0); // last case, rounds to nearest
        slope = slope / setting_res;
        lowerBound = MiscUtils.pround(lowerBound / setting_res, 0);
        upperBound = MiscUtils.pround(upperBound / setting_res, 0);
      }
      else
      {
        // Execution carries on after this is logged, with the values left unscaled.
        LoggingUtils.logErrorMessage(functionName, "Setting Resolution set to zero.");
      }

      // The original bounds are kept because lowerBound and upperBound shrink as the target is
      // bracketed; the endpoint fallback and the limit checks refer back to these.
      lowerBoundOrig = lowerBound;
      upperBoundOrig = upperBound;
    
      // numIterations counts passes in this call only; the object's running total is added to at
      // the end.
      numIterations = 0;
      errorFlag = 0;
      iterationObj.ErrorFlag = 0;
    
      // calculate deltaSpacing
      deltaSpacing = MiscUtils.pround(MiscUtils.maxValue(1, Math.Floor((upperBound-lowerBound)/50+0.5)), 0);
    
      logText = "Iteration Name: " + iterationName;
      LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugHighVerbosity, logText);

      // Column widths here line up with the rows written by minimizeOffsetUpdateProgress.
      logText =  string.Format("{0,14}{1,15}{2,10}{3,10}{4,10}{5,10}{6,10}",
                               "Meas", "DesMeas", "Tolernc", "Setting", "Delta", "LowerBnd", "UpperBnd");
      LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugHighVerbosity, logText);
      // A supplied measurement that rounds to zero is treated as absent, and a fresh reading is
      // taken at the current setting.
      if (MiscUtils.pround(meas, -6) == 0)
      {
        meas = iterationObj.MeasureAtSetting(set*setting_res);
      }

      _meas = meas;
      _set = set;
      // Already within tolerance: the search is skipped and the starting point is the result.
      if (Math.Abs(meas-desiredMeas) < tolerance)
      {
        _meas = meas;
        _set = set;
      }
      else
      {
        // The outer loop repeats only when the endpoint check below widens the iteration limit and
        // restarts (loopState 1); loopState 2 ends it.
        do
        {
          loopState = 0;
          // if a valid (non zero) slope was passed in to minimizeOffset Iteration
          if (slope != 0)
          {
            // The error times the slope (steps per measurement unit) is the predicted move.
            // Example: desired 5.0, reading 2.0 and slope 4 give 12 steps.
            delta = MiscUtils.pround((desiredMeas-meas)*slope,0);
        
            newSetDir = MiscUtils.sgn(delta);
            // deltaSpacing is about one fiftieth of the range and at least 1. A 1000-step range
            // gives floor(20+0.5)=20, capping the first move at 200 steps; a 10-step range gives
            // floor(0.7)=0, raised to 1. With spacing 1, a predicted 12 is cut to 10.
            if (Math.Abs(delta) > 10*deltaSpacing)
            {
              delta = newSetDir*10*deltaSpacing;
            }
            // A move that rounds below one step is forced to a single step in the same direction,
            // so the next reading is taken somewhere new.
            if (Math.Abs(delta) < 1)
            {
              delta = newSetDir;
            }
        
            _set = set + MiscUtils.pround(delta,0);
            // A first move past a bound is pulled to one step inside that bound, and delta and
            // direction are recomputed from the pulled setting.
            if (_set > upperBound || _set < lowerBound)
            {
              if (_set > upperBound)
              {
                _set = upperBound - 1;
              }
              else
              {
                _set = lowerBound + 1;
              }
              delta = _set-set;
              newSetDir = MiscUtils.sgn(delta);
            }
          }
          else
          {
            // slope unkown - guess direction
            if (set+deltaSpacing >= upperBound)
            {
              // With no slope, the first move is one deltaSpacing upward, or downward if that
              // would reach the upper bound; the secant then sets the real direction.
              delta = -deltaSpacing;
            }
            else
            {
              delta = +deltaSpacing;
            }
            _set = set + delta;
            newSetDir = MiscUtils.sgn(delta);
          }
          // set up iteration variables
          slopeSign = newSetDir;
          // direct records which side of the target the previous reading lies on. A later reading
          // on the other side (_direct differs) means the target lies between the two settings.
          direct = MiscUtils.sgn(desiredMeas - meas);
        
          minimizeOffsetUpdateProgress(meas, desiredMeas, tolerance, set * setting_res, delta * setting_res,
                                                       _direct, lowerBound * setting_res, upperBound * setting_res);
          do
          {
            // max number of iterations count
            numIterations = numIterations + 1;
            // Every pass counts, including those before a restart. Passing the limit triggers the
            // endpoint fallback instead of another secant step.
            if (numIterations > maxIterations)
            {
              // couldn't find carrotflash value - find which endpoint is closest
              _set = lowerBoundOrig;
              // Both original endpoints are measured, so the code can tell whether the target lies
              // between their readings at all.
              _meas = iterationObj.MeasureAtSetting(_set*setting_res);
              lowerEndMeas = _meas;
              _set = upperBoundOrig;
              _meas = iterationObj.MeasureAtSetting(_set*setting_res);
              upperEndMeas = _meas;
              // Failure (flag 2) if the target lies outside the endpoint readings or the bounds
              // were already reset once; otherwise one restart is allowed.
              if ((desiredMeas > MiscUtils.maxValue(lowerEndMeas, upperEndMeas)) || (desiredMeas < MiscUtils.minValue(lowerEndMeas, upperEndMeas)) || (_bounds != 0))
              { 
                // desired value not bounded by the endpoints or bounds already expanded so the fit
                // isnt good enough, no point in remeasuring 4 times unless the slope
                // calculations can be blown out, replaced with some more accurate numbers???
                errorFlag = 2;
                // If both bounds had been narrowed, the bracket midpoint is chosen; otherwise, the
                // endpoint whose reading is closer. loopState stays 0, so this setting is measured
                // below, and the nonzero flag then ends the loop.
                if ((lowerBound != lowerBoundOrig) && (upperBound != upperBoundOrig))
                {
                  // recenter and hope for the best
                  _set = MiscUtils.pround((lowerBound+upperBound)/2,0);
                }
                else
                {
                  if (Math.Abs(desiredMeas-lowerEndMeas) < Math.Abs(desiredMeas-upperEndMeas))
                    _set = lowerBoundOrig;
                  else
                    _set = upperBoundOrig;
                }
              }
              else
              { 
                // desired value is bounded by the endpoints - greatly expand
                // bounds and try again setting set to best limit
                if (Math.Abs(desiredMeas-lowerEndMeas) < Math.Abs(desiredMeas-upperEndMeas))
                {
                  // The restart begins one step inside the endpoint whose reading is closer to the
                  // target, reusing that endpoint's reading as the previous point.
                  set = lowerBoundOrig + 1;
                  meas = lowerEndMeas;
                  delta = deltaSpacing;
                }
                else
                {
                  set = upperBoundOrig - 1;
                  meas = upperEndMeas;
                  delta = -deltaSpacing;
                }
            
                // The limit doubles but numIterations is not reset. With a limit of 35, the
                // restart happens on pass 36, and passes 37 to 70 remain.
                maxIterations = 2*maxIterations;
            
                // restart iterating at meas set with expanded bounds
                _bounds = 1;
                upperBound = upperBoundOrig;
                lowerBound = lowerBoundOrig;
                upperMeas = 9.0E99;
                lowerMeas = 9.0E99;
                // A cleared slope sends the next outer pass through the fixed-spacing first step.
                // loopState 1 skips the measurement below, ends the inner loop and repeats the
                // outer one.
                slope = 0;
                loopState = 1;
              }
            }
            if (loopState == 0)
            {
              // take next value
              _meas = iterationObj.MeasureAtSetting(_set*setting_res);
              // _direct is the target side for the new reading, compared with direct to detect a
              // crossing.
              _direct = MiscUtils.sgn(desiredMeas - _meas);
          
              // not within tolerance yet - keep iterating
              if (Math.Abs(_meas-desiredMeas) >= tolerance)
              {
                // The readings straddle the target, so the two settings become bracket ends.
                if (direct != _direct)
                {
                  // desired point crossed
                  logText = "Desired value bounded.";
                  LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugHighVerbosity, logText);
                  // Moving up (slopeSign 1), the new setting is the upper end and the previous one
                  // the lower end. Each end is replaced only if it lies strictly inside the
                  // current bracket and its reading is no farther from the target than the one
                  // held for that end.
                  if (slopeSign == 1)
                  {
                    // dont measure unbounded wasted values
                    if ((_set < upperBound) && (Math.Abs(_meas - desiredMeas) <= Math.Abs(upperMeas - desiredMeas)))
                    {
                      upperBound = _set;
                      upperMeas = _meas;
                    }
                    if ((set > lowerBound) && (Math.Abs(meas - desiredMeas) <= Math.Abs(lowerMeas - desiredMeas)))
                    {
                      lowerBound = set;
                      lowerMeas = meas;
                    }
                  }
                  // Moving down, the roles swap: the previous setting becomes the upper end and
                  // the new one the lower end.
                  if (slopeSign == -1)
                  {
                    if ((set < upperBound) && (Math.Abs(meas - desiredMeas) <= Math.Abs(upperMeas - desiredMeas)))
                    {
                      upperBound = set;
                      upperMeas = meas;
                    }
                    if ((_set > lowerBound) && (Math.Abs(_meas - desiredMeas) <= Math.Abs(lowerMeas - desiredMeas)))
                    {
                      lowerBound = _set;
                      lowerMeas = _meas;
                    }
                  }
                }
                else
                {
                  // Without a crossing, bounds are tightened only once both have already moved off
                  // their original values.
                  if ((lowerBound!=lowerBoundOrig) && (upperBound!=upperBoundOrig))
                  {
                    // diverging or converging?
                    if (Math.Abs(_meas-desiredMeas) <= Math.Abs(meas-desiredMeas))
                    {
                      // A reading at least as close as the previous one means the target still
                      // lies ahead. The region behind the new setting is excluded, subject to the
                      // reading checks: moving up raises the lower bound, and moving down lowers
                      // the upper bound.
                      logText = string.Format("Converging toward desired value. {0,14:g12} {1,14:g12} {2,14:g12}", meas, _meas, desiredMeas);
                      LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugHighVerbosity, logText);

                      // converging, make sure we only measured within limits
                      if ((slopeSign == 1) && (_set > lowerBound) && ((Math.Abs(_meas-desiredMeas) <= Math.Abs(lowerMeas-desiredMeas))
                                                                      || (Math.Abs(upperMeas-desiredMeas) <= Math.Abs(lowerMeas-desiredMeas))))
                      {
                        lowerBound = _set;
                        lowerMeas = _meas;
                      }
                      if ((slopeSign == -1) && (_set < upperBound) && ((Math.Abs(_meas-desiredMeas) <= Math.Abs(upperMeas-desiredMeas))
                                                                       || (Math.Abs(lowerMeas-desiredMeas) <= Math.Abs(upperMeas-desiredMeas))))
                      {
                        upperBound = _set;
                        upperMeas = _meas;
                      }
                    }
                    else
                    {
                      // A farther reading means the step moved away from the target. The region
                      // beyond the previous setting in the direction of travel is excluded: moving
                      // down raises the lower bound to it, and moving up lowers the upper bound to
                      // it.
                      logText = string.Format("Diverging from desired value. {0,14:g12} {1,14:g12} {2,14:g12}",
                                              meas, _meas, desiredMeas);
                      LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugHighVerbosity, logText);
                      // diverging, make sure we didnt measure overboard
                      if ((slopeSign == -1) && (set > lowerBound) && ((Math.Abs(_meas-desiredMeas) <= Math.Abs(lowerMeas-desiredMeas))
                                                                      || (Math.Abs(upperMeas-desiredMeas) <= Math.Abs(lowerMeas-desiredMeas))))
                      {
                        lowerBound = set;
                        lowerMeas = meas;
                      }
                      if ((slopeSign == 1) && (set < upperBound)
                          && ((Math.Abs(_meas-desiredMeas) <= Math.Abs(upperMeas-desiredMeas))
                              || (Math.Abs(lowerMeas-desiredMeas) <= Math.Abs(upperMeas-desiredMeas))))
                      {
                        upperBound = set;
                        upperMeas = meas;
                      }
                    }
                  }
                }
            
                //  if we dont have any room to move for more iterations to refine what we know,
                //      refine end point values and quit.
                if (((Math.Abs(upperBound - _set) <= 1) && (Math.Abs(_set - lowerBound) <= 1))
                    || (Math.Abs(upperBound - lowerBound) <= 1))
                {
                  // No interior step is left when both bounds are within one step of _set, or of
                  // each other. The code then keeps a bracket end whose reading is strictly closer
                  // than the other end's and no worse than _meas, and stops with flag 1.
                  if ((Math.Abs(upperMeas-desiredMeas) < Math.Abs(lowerMeas-desiredMeas))
                      && (Math.Abs(upperMeas-desiredMeas) <= Math.Abs(_meas-desiredMeas)))
                  {
                    _meas = upperMeas;
                    _set = upperBound;
                  }
                  else if ((Math.Abs(lowerMeas-desiredMeas) < Math.Abs(upperMeas-desiredMeas))
                           && (Math.Abs(lowerMeas-desiredMeas) <= Math.Abs(_meas-desiredMeas)))
                  {
                    _meas = lowerMeas;
                    _set = lowerBound;
                  }
                  // bounds too tight
                  errorFlag = 1;
                }

                // Any flag raised so far, including 2 from the limit fallback, ends both loops
                // with the reading just taken.
                if (errorFlag != 0)
                {
                  loopState = 2;
                }

                if (loopState != 2)
                {
                  // With a bracket two steps wide, for example 10 and 12, the only interior
                  // setting is 11, so the secant is skipped.
                  if (upperBound - lowerBound == 2) // special logic for two iteration case
                  {
                    nextSet = lowerBound + 1;
                    delta = nextSet - _set;
                    newSetDir = MiscUtils.sgn(delta); // new setting dir != last set dir
                  }
                  else
                  {
                    // slope of the two points
                    measDiff = _meas - meas;
                    // Secant through the previous and new points. Set 10 reading 2.0 and _set 14
                    // reading 3.0 give a slope of 4 steps per unit, so a target of 3.5 gives delta
                    // 2 and nextSet 16. An unchanged reading gives no slope, so the last step is
                    // doubled instead.
                    if (0 == measDiff)
                    {
                      // measurement didnt change, take a bigger step
                      delta = 2*delta;
                    }
                    else
                    {
                      slope = (_set - set)/measDiff;
                      delta = (desiredMeas - _meas)*slope;
                    }
                    newSetDir = MiscUtils.sgn(delta);
                    delta = MiscUtils.pround(delta, 0);
              
                    // The cap matches the first step. If the capped step exactly reverses the last
                    // one, it is doubled to avoid bouncing between the same two settings.
                    if ((Math.Abs(delta) > 10*deltaSpacing))
                    {
                      delta = newSetDir*10*deltaSpacing;
                      if (delta == -lastDelta)
                      {
                        delta = 2*delta;
                      }
                    }
              
                    if (Math.Abs(delta) < 1)
                    {
                      delta = newSetDir;
                    }
                    // make the move
                    nextSet = _set + delta;
                    // Landing back on the previous setting would repeat a known reading, so one
                    // more step is taken in the same direction.
                    if (nextSet == set)
                    {
                      nextSet = nextSet + newSetDir;
                    }
                  }

                  // Landing on a bound counts as outside. With both bounds found, for example 10
                  // and 20, the move goes to 15; with only one found, it goes one step inside the
                  // bound it would cross.
                  if (nextSet >= upperBound || nextSet <= lowerBound)
                  {
                    // we have to come up with an acceptable setting - we've already
                    // calculated slope and are here because we we're going to take a step outside of the bounds
                    if (lowerBound != lowerBoundOrig && upperBound != upperBoundOrig)
                    {
                      // we've found a valid bound on both sides
                      nextSet = MiscUtils.pround((upperBound + lowerBound)/2,0);
                    }
                    else
                    {
                      // we just haven't found both bounds yet
                      if (nextSet >= upperBound)
                      {
                        nextSet = upperBound - 1;
                      }
                      else
                      {
                        nextSet = lowerBound + 1;
                      }
                    }
                    delta = nextSet - _set;
                    // If the replacement equals _set, the setting is bumped one step toward
                    // whichever side still has room.
                    if (delta == 0)
                    {
                      // just in case set is already mid point
                      if (_set + 1 < upperBound)
                      {
                        delta = 1;
                      }
                      else
                      {
                        if (_set - 1 > lowerBound)
                        {
                          delta = -1;
                        }
                      }
                      nextSet = _set + delta; // bump a step just to make sure we're doing something
                    }
                    newSetDir = MiscUtils.sgn(delta);
                  }
            
                  // Flag 3 is raised if even the adjusted setting is on or past a bound.
                  if ((nextSet >= upperBound) || (nextSet <= lowerBound))
                  {
                    errorFlag = 3; // bounds error
                  }
            
                  // limitCount is shared by both ends and never reset. More than four proposals
                  // within one step of either original limit, over the whole call, end the search
                  // with flag 4 or 5.
                  if (nextSet <= lowerBoundOrig+1)
                  {
                    limitCount = limitCount + 1;
                    if (limitCount > 4)
                    {
                      errorFlag = 4; // at lower limit
                    }
                  }
                  if (nextSet >= upperBoundOrig-1)
                  {
                    limitCount = limitCount + 1;
                    if (limitCount > 4)
                    {
                      errorFlag = 5; // at upper limit
                    }
                  }

                  if (errorFlag != 0)
                  {
                    loopState = 2;
                  }

                  // Shift the pair: the point just measured becomes the previous point, and
                  // nextSet becomes the setting to measure on the next pass.
                  if (loopState != 2)
                  {
                    // log iteration progress: iteration vals(meas,desired_meas,tolerance), calc vals(set,delta), bounds
                    minimizeOffsetUpdateProgress(_meas, desiredMeas, tolerance, _set * setting_res, delta * setting_res,
                                                 _direct, lowerBound * setting_res, upperBound * setting_res);
                    // stage next setting as current setting
                    set = _set;
                    meas = _meas;
                    _set = nextSet;
                    direct = _direct;
                    slopeSign = newSetDir;
                    lastDelta = delta;
                  }
                }
              }
              else
              {
                // The reading is strictly inside the tolerance, so the search ends successfully.
                loopState = 2; // done - within tolerance
              }
              
            } // if (loopState == 0)
        
          } while (loopState == 0);
      
        } while (loopState != 2);
      }
    
      // update progress, log/display error messages, keep or recover last best value
      delta = 0;
      // The final row logs the settled point with a zero step.
      minimizeOffsetUpdateProgress(_meas, desiredMeas, tolerance, _set * setting_res, delta * setting_res, _direct,
                                   lowerBound * setting_res, upperBound * setting_res);
    
      // A reading exactly at the tolerance keeps the loop running, since the loop tests >=, but
      // counts as found here.
      if (Math.Abs(_meas-desiredMeas) > tolerance)
      {
        if (errorFlag != 0)
        {
          LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.Info, "Aborting Iteration");
          logText = "Iteration Name: " + iterationName;
          LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.Info, logText);
        
          switch (errorFlag)
          {
            case 1:
              // Flag 1 is only a low-verbosity debug warning, not an error.
              logText = "Warning - Iteration Bounded";
              LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugLowVerbosity, logText);
              break;
            case 2:
              logText = "Iteration Failed";
              LoggingUtils.logErrorMessage(functionName, logText);
              break;
            case 3:
              logText = "Iteration Bounding Violation";
              LoggingUtils.logErrorMessage(functionName, logText);
              break;
            case 4:
              logText = "Set Value is at Minimum Value";
              LoggingUtils.logErrorMessage(functionName, logText);
              break;
            case 5:
              logText = "Set Value is at Maximum Value";
              LoggingUtils.logErrorMessage(functionName, logText);
              break;
            default:
              logText = "Error Flag set to an invalid Value";
              LoggingUtils.logErrorMessage(functionName, logText);
              break;
          }
        }    
        
        // Every exit outside tolerance carries a flag. Only flag 1, a bracket too tight to refine,
        // still returns true, so callers read ErrorFlag to tell a bounded best guess from a hit.
        if (errorFlag > 1)
        {
          measFound = false;
        }
        else
        {
          measFound = true;
        }
      }
      else
      {
        measFound = true;
      }
    
      // set final value somewhere in bounds
      if (Math.Abs(meas-desiredMeas) < Math.Abs(_meas-desiredMeas))
      { 
        // rewind
        iterationObj.ApplySetting(set * setting_res);
        iterationObj.MeasValue = meas;
      }
      else
      {
        // run to end
        iterationObj.ApplySetting(_set * setting_res);
        iterationObj.MeasValue = _meas;
      }
      // The slope goes back in setting units per measurement unit, and the iteration count adds to
      // totals from earlier calls.
      iterationObj.Slope = slope * setting_res;
      iterationObj.NumIterations = iterationObj.NumIterations + numIterations;
      iterationObj.ErrorFlag = errorFlag;
      
      logText = string.Format("{0,-20}{1,14:g12}", "setting: ", iterationObj.SettingValue);
      LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugHighVerbosity, logText);
      logText = string.Format("{0,-20}{1,14:g12}", "meas: ", iterationObj.MeasValue);
      LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugHighVerbosity, logText);
      logText = string.Format("{0,-20}{1,14:g12}", "slope: ", iterationObj.Slope);
      LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugHighVerbosity, logText);
      logText = string.Format("\n");
      LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugHighVerbosity, logText);
      return measFound;
    }

    /// <summary>
    /// Logs the current meas, desired_meas and current settings.
    /// </summary>
    /// <param name="meas">
    /// measurement data
    /// </param>
    /// <param name="delta">
    /// data that's added to setting
    /// </param>
    /// <param name="direct">
    /// direction of travel in iterative progression
    /// </param>
    /// <param name="lowerBound">
    /// lower bound - +/- infinity for initialization values
    /// </param>
    /// <param name="upperBound">
    /// upper bound - +/- infinity for initialization values
    /// </param>
    private static void minimizeOffsetUpdateProgress(double meas, double desiredMeas, double tolerance, double set,
                                                     double delta, double direct, double lowerBound, double upperBound)
    {
      // set, delta and the bounds arrive already multiplied back to setting units by the caller.
      String logText = string.Format("{0,14:g12} {1,14:g12} {2,9:g7} {3,9:g7} {4,9:g7} {5,9:g7} {6,9:g7}",
                                     meas, desiredMeas, tolerance, set, delta,
                                     lowerBound, upperBound);
      LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugHighVerbosity, logText);
    }

    /// <summary>
    /// Iterates to find the minimum or maximum value for a given parameter.  
    /// steps are taken unsing a "golden" iteration method.  As the algorithm nears the 
    /// desired mark, then it swtches to a parabola method
    /// </summary>
    /// <param name="iterationObj"> FindMinMaxIteration object to iterate on </param> 
    /// <param name="numIterations"> pass by reference iteration count </param> 
    /// <param name="errorFlag"> pass by reference error flag </param> 
    public static Boolean findMinMax(FindMinMaxIteration iterationObj, out int numIterations, out int errorFlag)
    {
      const String functionName = "TestUtils::findMinMax";
      String iterationName = "Undefined";
      String logText;
      bool findMax;
      Boolean measFound = false;

      // bound_l and bound_r enclose the optimum and bound_c is their midpoint. x[0] is the best
      // setting so far, x[2] and x[1] are the next best, and measured holds their readings.
      int maxNumEvals = 100;
      double bound_a = 0, bound_b = 0, bound_c = 0, dist = 0, parabStepSize = 1, tolerance = 0;
      double[] x = new double[3], measured = new double[3];
      double bound_l = 0, bound_r = 0, t = 0, xCur = 0, yCur = 0, p = 0, q = 0, r = 0, s = 0, goldenRatio = 0;
      Boolean goldenStep;

      bound_a = iterationObj.SettingLowerLimit;
      bound_b = iterationObj.SettingUpperLimit;
      parabStepSize = iterationObj.SettingResolution;
      tolerance = iterationObj.Tolerance;
      maxNumEvals = iterationObj.MaxNumIterations;
      iterationName = iterationObj.IterationName;
      xCur = iterationObj.SettingValue;
      // The starting reading is taken here, before any step, and counts as no iteration.
      yCur = iterationObj.MeasureAtSetting(xCur);
      findMax = iterationObj.FindMaximum;
      if (findMax)
      {
        // Negating readings lets the rest of the method always search for a minimum.
        yCur = -yCur;
      }
      numIterations = 0;
      errorFlag = 0;
      iterationObj.ErrorFlag = 0;

      // All three points start equal, so early steps cannot fit a parabola.
      x[0] = xCur;
      x[1] = xCur;
      x[2] = xCur;
      measured[0] = yCur;
      measured[1] = yCur;
      measured[2] = yCur;
    
      bound_l = bound_a;
      bound_r = bound_b;
      bound_c = (bound_l + bound_r)/2;

      // A resolution above 1 is square-rooted and one below 1 is squared: 4 gives 2, 0.1 gives
      // 0.01, and 1 stays 1.
      if (parabStepSize > 1)
      {
        parabStepSize = Math.Sqrt(parabStepSize);
      }
      else
      {
        parabStepSize = parabStepSize*parabStepSize;
      }
      // dist is the smallest step taken and sets the stopping width; a step size of 2 with
      // tolerance 0.3 gives 2.1.
      dist = parabStepSize + tolerance/3;
      // (3 minus the square root of 5)/2, about 0.382, the golden-section fraction.
      goldenRatio = (3-Math.Sqrt(5))/2;
    
      logText = string.Format("{0}{1}\n", "Iteration Name: ", iterationName);
      LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugHighVerbosity, logText);

      logText =  string.Format("{0,9}{1,9}{2,9}{3,9}{4,9}{5,9}",
                             "Step", "Meas", "Tolernc", "Setting","LowerBnd", "UpperBnd");
      LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugHighVerbosity, logText);

      // Readings are negated back for display when maximizing.
      if (findMax)
      {
        // need this to display actual measurement
        findMinMaxUpdateProgress(numIterations, -yCur, dist, xCur, bound_l, bound_r);
      }
      else
      {
        findMinMaxUpdateProgress(numIterations, yCur, dist, xCur, bound_l, bound_r);
      }

      // The loop stops once the interval is about 4*dist wide, with x[0] near its middle. The
      // post-increment means that reaching the limit leaves numIterations one past maxNumEvals,
      // which the check after the loop detects; when convergence ends the loop first, the count is
      // not bumped.
      while (Math.Abs(x[0] - bound_c) > 2*dist - (bound_r - bound_l)/2 && numIterations++ < maxNumEvals)
      {
        goldenStep = false;
        // t holds an earlier step length, starting at 0 so the first pass is golden. When it is no
        // larger than dist, a golden step is taken instead of a parabola.
        if (Math.Abs(t) <= dist)
        {
          LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugHighVerbosity, "Proceeding with a golden iteration step.");
          // A golden step moves 0.382 of the way into the larger side of the interval. With the
          // best at 7 in [0,10], midpoint 5, t is -7 and the step about -2.67.
          if (x[0] >= bound_c)
          {
            t = bound_l - x[0] ;
          }
          else
          {
            t = bound_r - x[0];
          }
          s = goldenRatio*t;
          goldenStep = true;
        }
        else
        {
          LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugHighVerbosity, "Proceeding with a parabolic iteration step.");
          // A parabola through the three best points. p/q is the step from x[0] to its vertex, and
          // the sign moves to p so q is never negative.
          r = (x[0] - x[2])*(measured[0] - measured[1]);
          q = (x[0] - x[1])*(measured[0] - measured[2]);
          p = q*(x[0] - x[1]) - r*(x[0] - x[2]);
          q = 2*(q - r);
          if (q > 0)
          {
            p = -1*p;
          }
          q = Math.Abs(q);
          // r keeps the older step and t the last one, for the acceptance test below.
          r = t;
          t = s;
          // The parabolic step is replaced by a golden one unless it is shorter than half of r and
          // x[0]+p/q falls within the interval.
          if (Math.Abs(p) >= Math.Abs(q*r/2) || p < q*(bound_l-x[0]) || p >= q*(bound_r-x[0]))
          {
            if (x[0] >= bound_c)
            {
              t = bound_l - x[0];
            }
            else
            {
              t = bound_r - x[0];
            }
            s = goldenRatio*t;
            goldenStep = true;
          }
        }
        if (!goldenStep)
        {
          s = p/q;
          xCur = x[0] + s;
          // A vertex within 2*dist of either bound is replaced by a step of dist toward the
          // midpoint.
          if ((xCur - bound_l) < 2*dist || (bound_r - xCur) < 2*dist)
          {
            if (bound_c - x[0] > 0)
            {
              s = Math.Abs(dist);
            }
            else
            {
              s = -Math.Abs(dist);
            }
          } 
        }
        // Steps shorter than dist are lengthened to dist in the same direction, so readings are
        // never closer than dist; a step of exactly 0 goes downward.
        if (Math.Abs(s) >= dist)
        {
          xCur = x[0] + s;
        }
        else if (s > 0)
        {
          xCur = x[0] + Math.Abs(dist);
        }
        else
        {
          xCur = x[0] - Math.Abs(dist);
        }
        yCur = iterationObj.MeasureAtSetting(xCur);
        if (findMax)
        {
          yCur = -yCur;
        }
        // A reading no worse than the best: the old best becomes the bound on the side away from
        // the move. The points shift so that x[0] is the new best, x[2] the old best and x[1] the
        // old second.
        if (yCur <= measured[0])
        {
          if (xCur >= x[0])
          {
            bound_l = x[0];
          }
          if (xCur < x[0])
          {
            bound_r = x[0];
          }
          x[1] = x[2];
          measured[1] = measured[2];
          x[2] = x[0];
          measured[2] = measured[0];
          x[0] = xCur;
          measured[0] = yCur;
        } 
        else
        {
          // A worse reading: xCur bounds the interval on its own side, and replaces the second or
          // third point if it beats it or if that point still coincides with another.
          if (xCur < x[0])
          {
            bound_l = xCur;
          }
          if (xCur >= x[0])
          {
            bound_r = xCur;
          }
          if (yCur <= measured[2] || (x[2] == x[0]))
          {
            x[1] = x[2];
            measured[1] = measured[2];
            x[2] = xCur;
            measured[2] = yCur;
          }
          else if (yCur <= measured[1] || (x[1] == x[0]) || (x[1] == x[2]))
          {
            x[1] = xCur;
            measured[1] = yCur;
          }
        }
        bound_c = (bound_l + bound_r)/2;

        if (findMax)
        {
          findMinMaxUpdateProgress(numIterations, -yCur, dist, xCur, bound_l, bound_r);
        }
        else
        {
          findMinMaxUpdateProgress(numIterations, yCur, dist, xCur, bound_l, bound_r);
        }
      }

      // numIterations above the limit arises only through the post-increment in the loop test.
      if (numIterations > maxNumEvals)
      {
        errorFlag = 1;
        logText = string.Format("{0}", "Maximum number of iterations exceeded.");
        LoggingUtils.logErrorMessage(functionName, logText);
        LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.Info, "Aborting Iteration");
        logText = string.Format("{0}{1}", "Iteration Name: ", iterationName);
        LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.Info, logText);
      }
      else
      {
        measFound = true;
      }

      // Reports the best point found, not the last setting measured, with the reading's sign
      // restored.
      if (findMax)
      {
        iterationObj.MeasValue = -measured[0];
      }
      else
      {
        iterationObj.MeasValue = measured[0];
      }
      iterationObj.SettingValue = x[0];
      // Adds this call's passes to the total kept on the object.
      iterationObj.NumIterations = iterationObj.NumIterations + numIterations;
      iterationObj.ErrorFlag = errorFlag;

      logText = string.Format("{0,-15}{1,7:g4}", "settting: ", iterationObj.SettingValue);
      LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugHighVerbosity, logText);
      logText = string.Format("{0,-15}{1,7:g4}", "meas: ", iterationObj.MeasValue);
      LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugHighVerbosity, logText);
      LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugHighVerbosity, "");
      return measFound;
    }
    /// <summary>
    /// Logs the current iteration step, reading, tolerance and current settings.
    /// </summary>
    private static void findMinMaxUpdateProgress(double numIterations, double readingCurrent, double tolCurrent,
                                                 double settingCurrent, double lowerBound, double upperBound)
    {
      // The tolerance column receives dist from findMinMax.
      String logText = string.Format("{0,8:g4} {1,8:g4} {2,8:g4} {3,8:g4} {4,8:g4} {5,8:g4}",
                                     numIterations, readingCurrent, tolCurrent, settingCurrent,
                                     lowerBound, upperBound);
      LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugHighVerbosity, logText);
    }
  }
}
