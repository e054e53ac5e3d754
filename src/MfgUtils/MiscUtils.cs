using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;

namespace Agilent.Dalvinor.MfgTools.MfgUtils
{
    public class MiscUtils
    {
        private const int MAX_DEGREE = 100;
        private const int MAX_NUM_POINTS = 100000;
        /////////////////////////////////////////////////////////////////////////////
        // Convert object[] to List<double> (ignoring non-double types)
        /////////////////////////////////////////////////////////////////////////////
        public static List<double> DataPtValue(object[] vars)
        {
            List<double> list = new List<double>();


            foreach (object var in vars)
            {
                // Every value type is routed through its invariant string and parsed back; bools,
                // dates and enums that do not parse as numbers are skipped.
                if (var is System.ValueType == true && Double.TryParse(Convert.ToString(var, CultureInfo.InvariantCulture), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double value))
                {
                    list.Add(value);
                }
            }

            return list;
        }

        /////////////////////////////////////////////////////////////////////////////
        // Sum or subtract two array values.  A double will result in that array
        // element only.
        /////////////////////////////////////////////////////////////////////////////
        public static List<double> MathOperation(List<double> array1, List<double> array2, char operation)
        {
            List<double> array = new List<double>();
            int i;
            // verify arrays have the same number of elements
            if (array1.Count != array2.Count)
            {
                throw new Exception("Error trying to perform math operation on Lists of different sizes in TestUtils.MathOperation");
            }
            // calcuate result
            switch (operation)
            {
                case '+':
                    for (i = 0; i < array1.Count; i++)
                    {
                        array.Add(array1[i] + array2[i]);
                    }
                    break;
                case '-':
                    for (i = 0; i < array1.Count; i++)
                    {
                        array.Add(array1[i] - array2[i]);
                    }
                    break;
                case '*':
                    for (i = 0; i < array1.Count; i++)
                    {
                        array.Add(array1[i] * array2[i]);
                    }
                    break;
                case '/':
                    for (i = 0; i < array1.Count; i++)
                    {
                        array.Add(array1[i] / array2[i]);
                    }
                    break;
                default:
                    throw new Exception(operation + " operation not valid in TestUtils.MathOperation");
            }
            return array;
        }
        /////////////////////////////////////////////////////////////////////////////
        // Sum or subtract two array values.  A double will result in that array
        // element only.
        /////////////////////////////////////////////////////////////////////////////
        public static List<int> MathOperation(List<int> array1, List<int> array2, char operation)
        {
            List<int> array = new List<int>();
            int i;
            // verify arrays have the same number of elements
            if (array1.Count != array2.Count)
            {
                throw new Exception("Error trying to perform math operation on Lists of different sizes in TestUtils.MathOperation");
            }
            // calcuate result
            switch (operation)
            {
                case '+':
                    for (i = 0; i < array1.Count; i++)
                    {
                        array.Add(array1[i] + array2[i]);
                    }
                    break;
                case '-':
                    for (i = 0; i < array1.Count; i++)
                    {
                        array.Add(array1[i] - array2[i]);
                    }
                    break;
                case '*':
                    for (i = 0; i < array1.Count; i++)
                    {
                        array.Add(array1[i] * array2[i]);
                    }
                    break;
                case '/':
                    for (i = 0; i < array1.Count; i++)
                    {
                        array.Add(array1[i] / array2[i]);
                    }
                    break;
                default:
                    throw new Exception(operation + " operation not valid in TestUtils.MathOperation");
            }
            return array;
        }
        /////////////////////////////////////////////////////////////////////////////
        // Convert object[] to List<string> (ignoring non-string types)
        /////////////////////////////////////////////////////////////////////////////
        public static List<string> DataPtString(object[] vars)
        {
            List<string> list = new List<string>();

            foreach (object var in vars)
            {
                // Null entries fail the type test and are skipped.
                if (var is string == true)
                {
                    list.Add(var.ToString());
                }
            }
            return list;
        }

        public static bool CheckLimits(double value, double lowerLimit, double upperLimit)
        {
                if ((value >= lowerLimit) && (value <= upperLimit))
                {
                    return true;
                }
                else
                {
                    return false;
                }
        }
        /// <summary>
        /// Tells a source generator what frequency to make it's output signal at, given a
        /// specified step size (resolution).
        /// </summary>
        /// <param name="value">The target value for the source generator.</param>
        /// <param name="resolution">The size of each step for the source generator.</param>
        /// <returns></returns>
        public static double applyResolution(double value, double resolution)
        {
            string methodName = "TestUtils::applyResolution";
            string msg;
            double instValue = 0;
            if ((resolution != 0))
            {

                // Snaps value to the nearest multiple of resolution, with halves rounded away from
                // zero. For example, 1234.7 at step 10 gives 1230.
                instValue = resolution * pround(value / resolution, 0);
            }
            else
            {
                msg = "No solution possible: returning 1e-99 instead of 0.";
                LoggingUtils.logErrorMessage(methodName,msg);
                // Zero resolution returns 1e-99 rather than 0, presumably so that later division
                // does not hit zero.
                instValue = 1e-99;
            }

            return instValue;
        }

        // find index of smallest array value greater than or equal to 'value'
        /// <summary>
        /// Finding the lowerbound index for a given value in a list that is sorted and unique.
        /// If there is no match for a value in the list then the lower bound of the value's index is returned 
        /// in calculation.  This means that for the value located between index 0 and index 1 the lower bound
        /// index is 0.  If the value is equal to the array item then it returns the index of the identical match.
        /// </summary>
        /// <param name="array">The array of values that this value is calculated against</param>
        /// <param name="value">The value passed in to find the index of</param>
        /// <returns>The lower bound index of the input value</returns>
        public static int findIndexLowerBound(List<double> array, double value)
        {
            // Binary search for the bracketing interval [leftIndex, leftIndex + 1]. The list must
            // be sorted ascending.
            int leftIndex = 0; 
            int rightIndex = array.Count - 1; 
            int midIndex = 0;
            int j = array.Count;
            
            

            // A list with fewer than two points has no interval, so -1 is returned.
            if (array.Count > 1)
            {
                // Trailing duplicates are skipped so that a value equal to the repeated last point
                // brackets onto a distinct earlier point.
                while (array[rightIndex - 1] == array[rightIndex] && leftIndex < rightIndex - 1)
                {
                    rightIndex--;
                }

                while (1 == 1)
                {
                    midIndex = (rightIndex + leftIndex) / 2;
                    // On an exact match the interval is forced to [mid, mid + 1]; mid never reaches
                    // the last element, which brackets onto [last - 1, last].
                    if (array[midIndex] == value)
                    {
                        leftIndex = midIndex;
                        rightIndex = midIndex + 1;
                    }
                    else if (array[midIndex] <= value)
                    {
                        leftIndex = midIndex;
                    }
                    else
                    {
                        rightIndex = midIndex;
                    }
                    if (leftIndex + 1 >= rightIndex)
                    {
                        break;
                    }
                }
                // -1 means the value lies outside the table, and callers then index with -1 and
                // throw.
                if (array[leftIndex] <= value && array[rightIndex] >= value)
                {
                    j = leftIndex;
                }
                else
                {
                    j = -1;
                }
            }
            else
            {
                j = -1;
            }

            return j;
        }
        /// <summary>
        /// Sets an array equal to an input value, setting the array to value from startIndex to stopIndex.
        /// </summary>
        /// <param name="array">The array to be set, gets passed by the reference, not value</param>
        /// <param name="value">The value to apply to the array</param>
        /// <param name="startIndex">The array's starting index</param>
        /// <param name="stopIndex">The array's stopping index</param>
        public static void DefaultList<T>(ref List<T> array, T value, int startIndex, int stopIndex)
        {
            // stopIndex is inclusive and must be less than array.Count.
            for (int i = startIndex; i <= stopIndex; i++)
            {
                array[i] = value;
            }
        }
        public static void DefaultList<T>(ref List<T> array, T value)
        {
            DefaultList<T>(ref array, value, 0, array.Count - 1);
        }

        public static double getCalArrayElementUsingIndex(double indexElement, List<double> elementArray, List<double> indexArray, bool interpolateResult)
        {
            int indexBelow = 0;

            double matchElement = 0;


            // indexBelow is -1 when indexElement is outside indexArray, and the indexing below
            // then throws ArgumentOutOfRangeException.
            indexBelow = findIndexLowerBound(indexArray, indexElement);

            if (interpolateResult == true)  // 'True' means use linear interpolation
            {
                // An exact match on the last index point brackets onto [last - 1, last].
                matchElement = linearInterpolate(indexElement, indexArray[indexBelow], elementArray[indexBelow], indexArray[indexBelow + 1], elementArray[indexBelow + 1]);
            }
            else  // use look up table (no interpolation)
            {
                matchElement = indexArray[indexBelow + 1] == indexElement ? elementArray[indexBelow + 1] : elementArray[indexBelow];
            }
            
            return matchElement;
        }
        public static double getCalArrayElementUsingIndex(double indexElement, List<double> array, List<double> indexArray, int numberOfElements, bool interpolateResult)
        {
            int indexBelow = 0;

            double matchElement = 0;


            // indexBelow is -1 when indexElement is outside indexArray. numberOfElements is not
            // used.
            indexBelow = findIndexLowerBound(indexArray, indexElement);

            if (interpolateResult == true)  // 'True' means use linear interpolation
            {
                matchElement = linearInterpolate(indexElement, indexArray[indexBelow], array[indexBelow], indexArray[indexBelow + 1], array[indexBelow + 1]);
            }
            else  // use look up table (no interpolation)
            {
                matchElement = indexArray[indexBelow + 1] == indexElement ? array[indexBelow + 1] : array[indexBelow];
            }
            
            return matchElement;
        }

        /// <summary>
        /// This function fills an array based on the size of the output array - k.  Where 
        /// the output array indices - f - must match the indicies of the output array -j.
        /// The following rules are used to fill the new array:
        ///  i)   f = j, then k(j) = p(j);
        ///  ii)  (f > (r - 1)) & (f < r), then k(j) = p(j - 1);
        ///  iii) (p(j - 1) < f < p(j)) & (p(j) <= q), then apply 1st order interpolation;
        ///  iv)  (p(j - 1) < f < p(j)) & (p(j) > q), then k(j) = p(j - 1);
        ///  v)   (p(j) < f < p(j + 1)), then k(j) = p(j);
        ///  vi)  (f < c) or (f > q), then k(j) = 0              
        /// </summary>
        /// <param name="returnArray">The array being passed out of the function.</param>
        /// <param name="inputArray">The data of the array.  If this array is empty then the returnArray
        /// will have a default value of 0.</param>
        /// <param name="inputIndex_MHz">The index of the inputArray.</param>
        /// <param name="referenceArray">The data of the array that is used to fill the returnArray.</param>
        /// <param name="referenceIndex_MHz">The index of the returnArray.</param>
        /// <param name="minWriteFrequency_MHz">The minimum frequency in MHz that is being used to write the cal array.</param>
        /// <param name="maxWriteFrequency_MHz">The maximum frequency in MHz that is being used to write the cal array.</param>
        /// <param name="interpolate">True if you wish to interpolate.</param>
        public static void FillArrayWithNewIndex(out List<double> returnArray, List<double> inputArray, List<double> inputIndex_MHz, List<double> referenceArray, List<double> referenceIndex_MHz, double minWriteFrequency_MHz, double maxWriteFrequency_MHz, bool interpolate)
        {
            // calArray holds the working value for each output point, and returnArray carries the
            // result from the previous reference segment, so points not covered by segment j keep
            // their earlier value.
            List<double> calArray;
            if ((inputArray != null && inputArray.Count != inputIndex_MHz.Count) || referenceArray.Count != referenceIndex_MHz.Count)
            {
                throw new Exception("Error trying to fill cal array from Lists of different sizes in TestUtils.FillArrayWithNewIndex");
            }
            if(inputArray != null)
            {
                calArray = new List<double>(inputArray.ToArray());
                returnArray = new List<double>(inputArray.ToArray());
            }
            else
            {
                // With no input data, the output starts as zeros sized to the output index list.
                calArray = new List<double>(new double[inputIndex_MHz.Count]);
                returnArray = new List<double>(new double[inputIndex_MHz.Count]);
            }
            // Each reference index j handles only the output frequencies in (ref[j-1], ref[j]]; j
            // == 0 covers everything at or below ref[0], and the last j also extends flat out to
            // maxWriteFrequency_MHz.
            for (int j = 0; j < referenceIndex_MHz.Count; j++)
            {
                for (int i = 0; i < inputIndex_MHz.Count; i++)
                {
                    try
                    {
                        // A single reference point makes every output point equal to that value,
                        // before the min/max window is applied.
                        if (referenceIndex_MHz.Count == 1)
                        {
                            calArray[i] = referenceArray[j];
                        }
                        else
                        {
                            if (j == 0)
                            {
                                if (inputIndex_MHz[i] <= referenceIndex_MHz[j])
                                {
                                    calArray[i] = referenceArray[j];
                                }
                                else
                                {
                                    calArray[i] = returnArray[i];
                                }
                            }
                            else if (j != referenceIndex_MHz.Count - 1)
                            {
                                if (inputIndex_MHz[i] > referenceIndex_MHz[j - 1] && inputIndex_MHz[i] <= referenceIndex_MHz[j])
                                {
                                    if (interpolate == true && referenceIndex_MHz[j] <= maxWriteFrequency_MHz)
                                    {
                                        // Interpolated values are rounded to whole units by
                                        // pround(...,0). For example, 12.6 gives 13 and -12.6
                                        // gives -13.
                                        calArray[i] = MiscUtils.pround(MiscUtils.linearInterpolate(inputIndex_MHz[i], referenceIndex_MHz[j - 1], referenceArray[j - 1], referenceIndex_MHz[j], referenceArray[j]), 0);
                                    }
                                    else
                                    {
                                        // Without interpolation, or when ref[j] lies beyond the
                                        // max write frequency, the lower neighbour's value is
                                        // held up to ref[j] itself.
                                        calArray[i] = inputIndex_MHz[i] == referenceIndex_MHz[j] ? referenceArray[j] : referenceArray[j - 1];
                                    }
                                }
                                else//p(j) < f < p(j + 1), then k(j) = p(j);
                                {
                                    calArray[i] = returnArray[i];
                                }
                            }
                            else
                            {
                                if (inputIndex_MHz[i] > referenceIndex_MHz[j - 1] && inputIndex_MHz[i] <= referenceIndex_MHz[j])
                                {
                                    if (interpolate == true && referenceIndex_MHz[j] <= maxWriteFrequency_MHz)
                                    {
                                        calArray[i] = MiscUtils.pround(MiscUtils.linearInterpolate(inputIndex_MHz[i], referenceIndex_MHz[j - 1], referenceArray[j - 1], referenceIndex_MHz[j], referenceArray[j]), 0);
                                    }
                                    else
                                    {
                                        calArray[i] = inputIndex_MHz[i] == referenceIndex_MHz[j] ? referenceArray[j] : referenceArray[j - 1];
                                    }
                                }
                                else if (inputIndex_MHz[i] > referenceIndex_MHz[j] && inputIndex_MHz[i] <= maxWriteFrequency_MHz)
                                {
                                    calArray[i] = referenceArray[j];
                                }
                                else
                                {
                                    calArray[i] = returnArray[i];
                                }
                            }
                        }
                        // Points outside the write window always keep their previous value,
                        // overriding any value set above.
                        if (inputIndex_MHz[i] < minWriteFrequency_MHz || inputIndex_MHz[i] > maxWriteFrequency_MHz)
                        {
                            calArray[i] = returnArray[i];
                        }
                        returnArray[i] = calArray[i];
                    }
                    catch
                    {
                    }

                }
            }
        }


        /// <summary>
        /// Scale each element of an array by a constant.
        /// </summary>
        /// <param name="array">Array to scale</param>
        /// <param name="multiplyer">Scaling Factor</param>
        public static void Scale(List<double> array, double multiplyer)
        {
            for (int i = 0; i < array.Count; i++)
            {
                array[i] = array[i] * multiplyer;
            }
            
        } // Scale()

        /// <summary>
        /// Scale each element of an array by a constant.
        /// </summary>
        /// <param name="array">Array of List to scale</param>
        /// <param name="multiplyer">Scaling Factor</param>
        public static void Scale(List<List<double>> array, double multiplyer)
        {
            for (int listIdx = 0; listIdx < array.Count; listIdx++)
            {
                for (int pointIdx = 0; pointIdx < array[listIdx].Count; pointIdx++)
                {
                    array[listIdx][pointIdx] = array[listIdx][pointIdx] * multiplyer;
                }
            }

        } // Scale()

        /// <summary>
        /// Perform linear interpolation of X according to two (X, Y) points; (X1, Y1) and (X2, Y2).
        /// </summary>
        /// <param name="X">Point to interpolate for Y</param>
        /// <param name="X1">X value of the first reference point known to bound X</param>
        /// <param name="Y1">Y value of the first reference point known to bound X</param>
        /// <param name="X2">X value of the second reference point known to bound X</param>
        /// <param name="Y2">Y value of the second reference point known to bound X</param>
        /// <returns></returns>
        public static double linearInterpolate(double X, double X1, double Y1, double X2, double Y2)
        {
            double powerGradient = 0;

            // X must lie within [X1, X2] with X1 <= X2; reversed points always throw.
            if ((X < X1) || (X > X2))
            {
                throw new Exception("Error in Agilent.Dalvinor.MfgTools.MfgUtils.Misc.linearIterpolate: Target (" + X + ") not bound by X1 (" + X1 + ") and X2 (" + X2 + ")");
            }
            else
            {
                if (X2 - X1 != 0)
                {
                    powerGradient = (Y2 - Y1) / (X2 - X1);
                }
                else
                {
                    return Y1; //if X2 - X1 == 0 return an arbitrary value of Y1
                }

                return Y1 + (powerGradient * (X - X1));
            }
        }

        /// <summary>
        /// A pound-round function that will round a value to a power of ten
        /// </summary>
        /// <param name="value">Value to be rounded to the specified power of ten</param>
        /// <param name="powerOfTen">The power of ten to round the value to</param>
        /// <returns></returns>
        public static double pround(double value, int powerOfTen)
        {
            string methodName = "TestUtils::pround";
            string msg;
            double truncated;

            double scale = 0;
            double output = 0;
            // scale is 10^-powerOfTen in both branches. For example, powerOfTen = -2 gives 100,
            // so 1.235 * 100 + 0.5 truncates to 124 and yields 1.24.
            if (powerOfTen < 0)
            {
                scale = Math.Pow(10, Math.Abs((double)powerOfTen));
            }
            else
            {
                scale = Math.Pow(10, -1.0 * powerOfTen);
            }
            output = value * scale;
            // Adding ±0.5 and then truncating toward zero rounds halves away from zero,
            // symmetrically for negative values.
            if (value < 0)
            {
                output = (output) - 0.5;
            }
            else if (value > 0)
            {
                output = (output) + 0.5;
            }
            
            truncated = Math.Truncate(output);
            // scale is a power of ten and only becomes 0 through underflow at very large
            // powerOfTen.
            if (scale != 0)
            {
                output = truncated / (scale);
            }
            else
            {
                msg = "Divide by zero.  No solution possible: dividing by 1e-99 instead of 0.";
                LoggingUtils.logErrorMessage(methodName, msg);
                output = truncated / 1e-99;
            }

            return output;
        }

        /// <summary>
        /// Clips a value between an inputed lower and upper limit.
        /// </summary>
        /// <param name="value">The input value</param>
        /// <param name="lowerLimit">The lower limit of the clipped value</param>
        /// <param name="upperLimit">The upper limit of the clipped value</param>
        /// <returns>The clipped value</returns>
        public static double clip(double value, double lowerLimit, double upperLimit)
        {
            double returnValue = 0;

            // Reversed limits return 0 instead of the value.
            if (lowerLimit <= upperLimit)//if upper and lower limits are not switched up
            {
                if (value < lowerLimit) // value is lower than the lower limit, output lower limit
                {
                    returnValue = lowerLimit;
                }
                else if (value > upperLimit) // value is higher than the upper limit, output upper limit
                {
                    returnValue = upperLimit;
                }
                else // value is between the two limits, output input value
                {
                    returnValue = value;
                }
            }
            else
            {
                // Do nothing, output zero.
            }

            return returnValue;
        }

        /// <summary>
        /// Given a value within a specified range, BoxOut pushes the value 
        /// outside of the range, picking whichever limit it's closest to.
        /// </summary>
        /// <param name="value">Value to push out of range</param>
        /// <param name="lowerLimit">Lower Limit of Range</param>
        /// <param name="upperLimit">Upper Limit of Range</param>
        /// <returns>The value pushed out of the range</returns>
        public static double BoxOut(double value, double lowerLimit, double upperLimit)
        {
            double returnValue = 0;
            // The side is chosen by the sign of value, not by distance to each limit. Zero counts
            // as positive and goes to upperLimit when it lies below it.
            if (value < 0)//check for a negative value
            {
                if (value > lowerLimit)//check for within range
                {
                    returnValue = lowerLimit;//push to limit
                }
                else // not within range
                    returnValue = value;
            }
            else // a positive value
            {
                if (value < upperLimit) // within range
                    returnValue = upperLimit;//push to limit
                else // not within range
                    returnValue = value;
            }
            
            return returnValue;
        }

        /// <summary>
        /// Check the sign of a double value
        /// </summary>
        /// <param name="value">Value to check the sign bit of</param>
        /// <returns>+1 for non-negative value, -1 for negative value</returns>
        public static int sgn(double value)
        {
            int inputSign = 0;
            //assigns the sign of the input value to the local variable
            if (value >= 0)
            {
                inputSign = 1; //positive value
            }
            else//it's less than zero
            {
                inputSign = -1;//negaqtive value
            }
            return inputSign;
        }
        /// <summary>
        /// Perform a maximum check with two values
        /// </summary>
        /// <param name="value1">Value 1 to test</param>
        /// <param name="value2">Value 2 to test</param>
        /// <returns>Returns the greater of the two values as a double</returns>
        public static double maxValue(double value1, double value2)
        {
            if (value1 > value2)
            {
                return value1;
            }
            else
                return value2;
        }   // maxValue()

        /// <summary>
        /// Perform a maximum check of an array of doubles
        /// </summary>
        /// <param name="array">array of doubles to check for maximum</param>
        /// <returns></returns>
        public static double maxValue(double[] array)
        {
            int i = 0;
            // An empty array throws IndexOutOfRangeException. NaN elements are never chosen unless
            // they are first.
            double maxValue = array[0];//set initial value
            // check for higher value than previous array item, if higher then make current value
            for (i = 1; i < array.Length; i++)
            {
                if (array[i] > maxValue)
                {
                    maxValue = array[i];
                }
            }
            return maxValue;
        }   // maxValue()

        /// <summary>
        /// Perform a maximum check of a list of doubles
        /// </summary>
        /// <param name="list">List of doubles to check for maximum</param>
        /// <returns></returns>
        public static double maxValue(List<double> list)
        {
            int i = 0;
            // An empty list throws ArgumentOutOfRangeException.
            double maxValue = list[0];//set initial value
            // check for higher value than previous List item, if higher then make current value
            for (i = 1; i < list.Count; i++)
            {
                if (list[i] > maxValue)
                {
                    maxValue = list[i];
                }
            }
            return maxValue;
        }   // maxValue()

        /// <summary>
        /// Compares two values and returns the lower one
        /// </summary>
        /// <param name="value1">first value to test</param>
        /// <param name="value2">second value to test</param>
        /// <returns>All the smaller one</returns>
        public static double minValue(double value1, double value2)
        {
            if (value1 < value2)
            {
                return value1;
            }
            else
                return value2;
        }   // minVal()

        /// <summary>
        /// Finds the lowest value in an array of doubles and returns it
        /// </summary>
        /// <param name="array">the input array of doubles</param>
        /// <returns>the lowest value</returns>
        public static double minValue(double[] array)
        {
            int i = 0;
            double minValue = 0;
            minValue = array[0];//set initial value
            // check for lower value than previous array item, if lower then make current value
            for (i = 1; i < array.Length; i++)
            {
                if (array[i] < minValue)
                {
                    minValue = array[i];
                }
            }
            return minValue;
        }   // minVal()

        /// <summary>
        /// A standard clipping check for integers.
        /// </summary>
        /// <param name="value">The integer value input.</param>
        /// <param name="lowerLimit">The lower limit set to the
        /// integer value input</param>
        /// <param name="upperLimit">The upper limit set to the
        /// integer value input</param>
        /// <returns>returns the clipped integer value</returns>
        public static int clip(int value, int lowerLimit, int upperLimit)
        {
            int returnValue = 0;
            // Reversed limits return 0 instead of the value.
            if (lowerLimit <= upperLimit)
            {// if upper and lower limits are not switched up
                if (value < lowerLimit) // value is lower than the lower limit, output lower limit
                {
                    returnValue = lowerLimit;
                }
                else if (value > upperLimit) // value is higher than the upper limit, output upper limit
                {
                    returnValue = upperLimit;
                }
                else // value is between the two limits, output input value
                {
                    returnValue = value;
                }
            }
            else
            {
                // Do nothing, output zero.
            }

            return returnValue;
        }

        public static bool isEven(int value)
        {

            if (value % 2 == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Invert a setting, suitable for ANDing it with an upper-limit to obtain
        /// (~setting)&upperlimit
        /// </summary>
        /// <param name="setting">Number to invert</param>
        /// <param name="upperLimit">Upper Limit of that number</param>
        /// <returns></returns>
        public static double Invert(double setting, double upperLimit)
        {
            UInt16 loggerSetting;
            // Convert.ToUInt16 rounds to the nearest even integer and throws OverflowException
            // outside 0 to 65535.
            loggerSetting = Convert.ToUInt16(setting);
            // The result is the bitwise complement masked by upperLimit. For example, setting 5
            // with limit 255 gives ~5 & 255 = 250.
            loggerSetting = Convert.ToUInt16(~loggerSetting & Convert.ToUInt16(upperLimit));
            double loggerValue = Convert.ToDouble(loggerSetting, CultureInfo.InvariantCulture);
            return loggerValue;
        }

        /// <summary>
        /// Generate a test record string
        /// </summary>
        /// <param name="datum">measured datum</param>
        /// <param name="lower">lower limit</param>
        /// <param name="upper">upper limit</param>
        /// <param name="conditionName">condition name</param>
        /// <returns></returns>
        public static string generateRecordString(double datum, double lower, double upper, string conditionName)
        {

            //generate record string
            string recordString = string.Format("{0,-50}", conditionName);
            //test length of datum string and truncate as necessary
            int precision = 6;
            string formatDatumStr;
            string datumStr;
            // Significant digits are dropped, from 6 down to 1, until the field plus its trailing
            // space fits in 12 characters, keeping the record columns aligned.
            do
            {
                formatDatumStr = "{0,-11:g" + precision + "} ";
                datumStr = string.Format(formatDatumStr, datum);
                precision--;
            } while (datumStr.Length > 12 && precision > 0);
            recordString += datumStr;
            precision = 6;
            //test length of lower limit string and truncate as necessary
            string formatLowerStr;
            string lowerStr;
            // Same narrowing for the limits, to a 10-character field.
            do
            {
                formatLowerStr = "{0,-9:g" + precision + "} ";
                lowerStr = string.Format(formatLowerStr, lower);
                precision--;
            } while (lowerStr.Length > 10 && precision > 0);
            recordString += lowerStr;
            precision = 6;
            //test length of upper limit string and truncate as necessary
            string formatUpperStr;
            string upperStr;
            do
            {
                formatUpperStr = "{0,-9:g" + precision + "} ";
                upperStr = string.Format(formatUpperStr, upper);
                precision--;
            } while (upperStr.Length > 10 && precision > 0);
            recordString += upperStr;
            // A value outside the limits is marked " ** "; the four blanks keep the record the
            // same width.
            if ((datum < lower) || (datum > upper))
            {
                recordString += " ** ";
            }
            else
            {
                recordString += "    ";
            }

            return recordString;
        }

        public static string generateRecordString(double datum, System.Data.DataRow drivingData)
        {
            System.Data.DataColumnCollection dataRowColumnCollection = drivingData.Table.Columns;

            string records = "";
            ArrayList excludedDatums = new ArrayList();
            excludedDatums.Add("LL");
            excludedDatums.Add("UL");
            excludedDatums.Add("DATUM");
            excludedDatums.Add("UNITS");
            excludedDatums.Add("PROCEDURE");
            excludedDatums.Add("FAULT DETECTIVE");

            for (int i = 0; i < dataRowColumnCollection.Count; i++)
            {
                // Every column not in the exclusion list (matched upper-case) is joined with ';'
                // to form the condition name. The row must still hold LL and UL columns, read as
                // invariant-culture doubles.
                if (!excludedDatums.Contains(dataRowColumnCollection[i].ColumnName.ToUpper()))
                    records += Convert.ToString(drivingData[i]) + ";";
            }

            return generateRecordString(datum,Convert.ToDouble(drivingData["LL"], CultureInfo.InvariantCulture),Convert.ToDouble(drivingData["UL"], CultureInfo.InvariantCulture),records);
        }

        /// <summary>
        /// A sleep function, commands the system to wait a specified number of milliseconds.
        /// </summary>
        /// <param name="timeMsec">time in milliseconds</param>
        public static void sleep(int timeMsec)
        {
            System.Threading.Thread.Sleep(timeMsec);
        }

        /// <summary>
        /// Determine whether a number should be negative or positive
        /// based on a sign and a limit.
        /// 
        /// The purpose of this function is to avoid dividing by 0, but
        /// still return valid values constrained to sane values, when
        /// the actual value of 0 must be avoided.
        /// </summary>
        /// <param name="denominator">Value to divide by</param>
        /// <param name="limit">integer limit for loss measurements to the host</param>
        /// <returns>A definite value on the side of the same sign as the denominator,
        /// which will be at least as large as the limit.</returns>
        public static double denom(double denominator, double limit)
        {
            // limit should always be positive
            limit = Math.Abs(limit); // hard code the positive
            // Zero counts as positive, so it returns +limit. For example, denom(0.001, 0.01) is
            // 0.01 and denom(-0.001, 0.01) is -0.01.
            if (denominator >= 0)
            {
                return MiscUtils.maxValue(denominator, limit);
            }
            else
            {
                return MiscUtils.minValue(denominator, -limit);
            }
        }

        /// <summary>
        /// Fit an array of points to a polynomial.
        /// </summary>
        /// <param name="xData">An array of x input values</param>
        /// <param name="yData">An array of y input values</param>
        /// <param name="degree">Degree of the polynomial</param>
        /// <param name="polynomialCoefs">Output array of polynomial coefficients</param>
        /// <returns>true if successful, false if not</returns>
        public static bool polynomialCurvefit(double[] xData, double[] yData, int degree, out double[] polynomialCoefs)
        {
            string methodName = "MiscUtils.polynomialCurvefit";
            string msg = "";
            bool status = false;
            int j = 0;
            int m = 0;
            int numberOfPoints;
            double[,] a;
            double[] B;
            double[] s;
            double t = 0;
            double xMin = 0;
            double xMax = 0;
            double yMin = 0;
            double yMax = 0;
            double xDelta;
            double yDelta;
            double fittedValue;
            double residual;

            // The sizes fix the limits: B needs degree + 1 entries, s needs 2 * degree + 1 power
            // sums, and the solver uses one column past N. All of these fit while degree is at
            // most MAX_DEGREE (100).
            a = new double[MAX_DEGREE + 2, MAX_DEGREE + 2];
            B = new double[MAX_DEGREE + 2];
            s = new double[2 * (MAX_DEGREE + 2)];
            // The output is allocated before validation, so on any failure the caller still gets
            // an all-zero array of degree + 1 entries. A negative degree throws here.
            polynomialCoefs = new double[degree + 1];

            // Empty xData or yData throws here, because minValue reads element 0 before any
            // validation.
            xMin = minValue(xData);
            xMax = maxValue(xData);
            yMin = minValue(yData);
            yMax = maxValue(yData);
            xDelta = xMax - xMin;
            yDelta = yMax - yMin;
            numberOfPoints = xData.Length;

            // Validate Input parameters
            if (xData.Length != yData.Length)
            {
                msg = "xData and yData must have the same number of elements.";
                LoggingUtils.logErrorMessage(methodName, msg);
            }
            else if (yMax == yMin) //determine if all the numbers are the same
            {
                polynomialCoefs[0] = yMin; //if all the y values are the same then return that value as the constant coefficient
                status = true;
            }
            else if (xMax == xMin)
            {
                msg = "No Solution Possible.";
                LoggingUtils.logErrorMessage(methodName, msg);
            }
            else if (degree < 1)
            {
                msg = "Degree must be greater than 0.";
                LoggingUtils.logErrorMessage(methodName, msg);
            }
            else if (numberOfPoints < (degree + 1))
            {
                msg = "Not enough data points for requested degree.";
                LoggingUtils.logErrorMessage(methodName, msg);
            }
            else if (degree > MAX_DEGREE)
            {
                msg = "Degree must be less than or equal to " + MAX_DEGREE + ".";
                LoggingUtils.logErrorMessage(methodName, msg);
            }
            else
            {
                // Calculate the right hand side of the linear equation vector
                #region Calculate Right Hand Side
                int i;
                // exponentiate the x-data to the appropriate degree
                for (i = 1; i <= numberOfPoints; i++)
                {
                    t = 1;
                    for (j = 1; j <= degree + 1; j++)
                    {
                        // normalize x and y data by their maximum values before fitting so that fit
                        //   error is not affected by the maximum values of the data
                        B[j - 1] = B[j - 1] + ((yData[i - 1] - yMin) / yDelta) * t;

                        t = t * xData[i - 1] / xDelta;
                    }
                } //i
                #endregion

                //calculate the left hand side of the linear equation matrix
                #region Calculate Left Hand Side
                s[0] = numberOfPoints;
                // calculate the gradient polynomial coefficients for input
                for (i = 1; i <= numberOfPoints; i++)
                {
                    t = xData[i - 1] / xDelta;

                    for (m = 1; m <= 2 * degree; m++)
                    {
                        // s[m] accumulates the sum of xNorm^m for m = 1 to 2 * degree. s[0] is the
                        // point count, so a[j][i] = s[j+i] forms the Hankel normal-equation
                        // matrix.
                        s[m] = s[m] + t;
                        t = t * xData[i - 1] / xDelta;
                    } //m
                }   //i
                #endregion

                // build equations that need to be solved
                #region Solve Equations
                LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugHighVerbosity, "\nLeast-Squares Linear system of Equations AC = B");
                for (j = 1; j <= degree + 1; j++)
                {
                    msg = "";
                    for (i = 1; i <= degree + 1; i++)
                    {
                        a[j - 1, i - 1] = s[j + i - 2];
                        msg = msg + string.Format("{0,12:g11}{1}", a[j - 1, i - 1], "  ");
                    }
                    msg = msg + string.Format("{0}{1,12:g11}", " = ", B[j - 1]);
                    LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugHighVerbosity, msg);
                }

                //call the custom matrix solving algorithm to solve for the polynomial coefficients
                status = solveLinearEquations(degree + 1, a, B, polynomialCoefs);
                t = 1;
                for (i = 0; i <= degree; i++)
                {
                    // Undoes the normalisation: the fit was made on x / xDelta and (y - yMin) /
                    // yDelta, so coefficient i is scaled by yDelta / xDelta^i. For example, with
                    // xDelta = 10 and yDelta = 2, c2 becomes c2 * 2 / 100.
                    polynomialCoefs[i] = polynomialCoefs[i] * yDelta / t;
                    t = t * xDelta;
                }
                // The yMin offset taken off every y before fitting is added back to the constant
                // term only.
                polynomialCoefs[0] = polynomialCoefs[0] + yMin;
                msg = string.Format("\n\n{0,3}{1,13}", "Deg", "polyCoef[i]");
                LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugHighVerbosity, msg);
                for (i = 0; i <= degree; i++)
                {
                    msg = string.Format("{0,3:d}{1}{2,12:g11}", i, "  ", polynomialCoefs[i]);
                    LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugHighVerbosity, msg);
                }
                #endregion

                // Loop here to calculate the polynomial input points, and report results. 
                #region Calculate Polynomial Data Points and Compare to Source
                msg = string.Format("\n\n{0,3}{1,13}{2,13}{3,13}{4,13}", "pt", "xData[i]", "yData[i]", "Result", "Error");
                LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugHighVerbosity, msg);
                for (i = 0; i < numberOfPoints; i++)
                {
                    fittedValue = evaluatePolynomial(polynomialCoefs, xData[i], degree);
                    residual = yData[i] - fittedValue;
                    msg = string.Format("{0,3:d}{1}{2,12:g11}{3}{4,12:g11}{5}{6,12:g11}{7}{8,12:g11}", i, "  ", xData[i], "  ", yData[i], "  ", fittedValue, "  ", residual);
                    LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugHighVerbosity, msg);
                } //End Poly Test                
                #endregion
            }
            return status;
        } //polynomialCurvefit()

        /// <summary>
        /// Fit an array of points to a polynomial where the value and degree of
        /// the array size are greater than the input number of points.
        /// </summary>
        /// <param name="xData">An array of x input values</param>
        /// <param name="yData">An array of y input values</param>
        /// <param name="numberOfPoints">A counter representing the number of instances in the array</param>
        /// <param name="degree">Degree of the polynomial</param>
        /// <param name="polynomialCoefs">Output array of polynomial coefficients</param>
        /// <returns>true if successful, false if not</returns>
        public static bool polynomialCurvefit(double[] xData, double[] yData, int numberOfPoints, int degree, out double[] polynomialCoefs)
        {
            string methodName = "MiscUtils.polynomialCurvefit";
            string msg = "";
            bool status = false;
            int j = 0;
            int m = 0;
           
            double[,] a;
            double[] B;
            double[] s;
            double t = 0;
            double xMin = 0;
            double xMax = 0;
            double yMin = 0;
            double yMax = 0;
            double xDelta;
            double yDelta;
            double fittedValue;
            double residual;

            // The sizes fix the limits: B needs degree + 1 entries, s needs 2 * degree + 1 power
            // sums, and the solver uses one column past N. All of these fit while degree is at
            // most MAX_DEGREE (100).
            a = new double[MAX_DEGREE + 2, MAX_DEGREE + 2];
            B = new double[MAX_DEGREE + 2];
            s = new double[2 * (MAX_DEGREE + 2)];
            // The output is allocated before validation, so on any failure the caller still gets
            // an all-zero array of degree + 1 entries. A negative degree throws here.
            polynomialCoefs = new double[degree + 1];

            // Min and max are taken over the whole arrays, not just the first numberOfPoints
            // entries, so the scaling uses every element supplied.
            xMin = minValue(xData);
            xMax = maxValue(xData);
            yMin = minValue(yData);
            yMax = maxValue(yData);
            xDelta = xMax - xMin;
            yDelta = yMax - yMin;

            // Validate Input parameters
            if (xData.Length != yData.Length)
            {
                msg = "xData and yData must have the same number of elements.";
                LoggingUtils.logErrorMessage(methodName, msg);
            }
            else if (yMax == yMin) //determine if all the numbers are the same
            {
                polynomialCoefs[0] = yMin; //if all the y values are the same then return that value as the constant coefficient
                status = true;
            }
            else if (xMax == xMin)
            {
                msg = "No Solution Possible.";
                LoggingUtils.logErrorMessage(methodName, msg);
            }
            else if (degree < 1)
            {
                msg = "Degree must be greater than 0.";
                LoggingUtils.logErrorMessage(methodName, msg);
            }
            else if (numberOfPoints < (degree + 1))
            {
                msg = "Not enough data points for requested degree.";
                LoggingUtils.logErrorMessage(methodName, msg);
            }
            else if (degree > MAX_DEGREE)
            {
                msg = "Degree must be less than or equal to " + MAX_DEGREE + ".";
                LoggingUtils.logErrorMessage(methodName, msg);
            }
            else
            {
                // Calculate the right hand side of the linear equation vector
                #region Calculate Right Hand Side
                int i;
                // exponentiate the x-data to the appropriate degree
                for (i = 1; i <= numberOfPoints; i++)
                {
                    t = 1;
                    for (j = 1; j <= degree + 1; j++)
                    {
                        B[j - 1] = B[j - 1] + ((yData[i - 1] - yMin) / yDelta) * t;
                        // normalize x and y data by their maximum values before fitting so that fit
                        //   error is not affected by the maximum values of the data
                        t = t * xData[i - 1] / xDelta;
                    }
                } //i                      
                #endregion

                //calculate the left hand side of the linear equation matrix
                #region Calculate Left Hand Side
                s[0] = numberOfPoints;
                // calculate the gradient polynomial coefficients for input
                for (i = 1; i <= numberOfPoints; i++)
                {
                    t = xData[i - 1] / xDelta;

                    for (m = 1; m <= 2 * degree; m++)
                    {
                        // s[m] accumulates the sum of xNorm^m for m = 1 to 2 * degree. s[0] is the
                        // point count, so a[j][i] = s[j+i] forms the Hankel normal-equation
                        // matrix.
                        s[m] = s[m] + t;
                        t = t * xData[i - 1] / xDelta;
                    } //m
                }//i
                #endregion

                // build equations that need to be solved
                #region Solve Equations
                LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugHighVerbosity, "\nLeast-Squares Linear system of Equations AC = B");
                for (j = 1; j <= degree + 1; j++)
                {
                    msg = "";
                    for (i = 1; i <= degree + 1; i++)
                    {
                        a[j - 1, i - 1] = s[j + i - 2];
                        msg = msg + string.Format("{0,12:g11}{1}", a[j - 1, i - 1], "  ");
                    }
                    msg = msg + string.Format("{0}{1,12:g11}", " = ", B[j - 1]);
                    LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugHighVerbosity, msg);
                }

                //call the custom matrix solving algorithm to solve for the polynomial coefficients
                status = solveLinearEquations(degree + 1, a, B, polynomialCoefs);
                t = 1;
                for (i = 0; i <= degree; i++)
                {
                    // Undoes the normalisation: the fit was made on x / xDelta and (y - yMin) /
                    // yDelta, so coefficient i is scaled by yDelta / xDelta^i. For example, with
                    // xDelta = 10 and yDelta = 2, c2 becomes c2 * 2 / 100.
                    polynomialCoefs[i] = polynomialCoefs[i] * yDelta / t;
                    t = t * xDelta;
                }
                // The yMin offset taken off every y before fitting is added back to the constant
                // term only.
                polynomialCoefs[0] = polynomialCoefs[0] + yMin;
                msg = string.Format("\n\n{0,3}{1,13}", "Deg", "polyCoef[i]");
                LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugHighVerbosity, msg);
                for (i = 0; i <= degree; i++)
                {
                    msg = string.Format("{0,3:d}{1}{2,12:g11}", i, "  ", polynomialCoefs[i]);
                    LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugHighVerbosity, msg);
                }
                #endregion

                // Loop here to calculate the polynomial input points, and report results. 
                #region Calculate Polynomial Data Points and Compare to Source
                msg = string.Format("\n\n{0,3}{1,13}{2,13}{3,13}{4,13}", "pt", "xData[i]", "yData[i]", "Result", "Error");
                LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugHighVerbosity, msg);
                for (i = 0; i < numberOfPoints; i++)
                {
                    fittedValue = evaluatePolynomial(polynomialCoefs, xData[i], degree);
                    residual = yData[i] - fittedValue;
                    msg = string.Format("{0,3:d}{1}{2,12:g11}{3}{4,12:g11}{5}{6,12:g11}{7}{8,12:g11}", i, "  ", xData[i], "  ", yData[i], "  ", fittedValue, "  ", residual);
                    LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.DebugHighVerbosity, msg);
                } //End Poly Test                
                #endregion
            }
            return status;
        } //polynomialCurvefit()

        /// <summary>
        /// Solve a set of linear equations given an N x N array A and an 1 x N
        /// array B.  Solve A * X = B for X.
        /// </summary>
        /// <param name="numberOfEqns">N, number of equations and number of unknowns, columns in A</param>
        /// <param name="aArray">double N x N + 1 array of equations</param>
        /// <param name="bArray">N array, the result of each equation</param>
        /// <param name="solutionArray">N array of solutions of each equation</param>
        /// <returns>Returns true if successful</returns>
        public static bool solveLinearEquations(int numberOfEqns, double[,] aArray, double[] bArray, double[] solutionArray)
        {
            string methodName = "MiscUtils.solveLinearEquations";
            string msg;
            bool status = false;
            bool errFound = false;

            int i, j, k = 0;
            int[] indexArray;
            double[] matrixArray;
            double total = 0;
            double det = 1;
            int temp = 0;

            // Only the first numberOfEqns entries are used as the row permutation; rows are
            // swapped through this index table instead of moving matrix data, so aArray rows keep
            // their physical positions and every access goes through indexArray.
            indexArray = new int[MAX_NUM_POINTS];
            matrixArray = new double[MAX_DEGREE + 2];

            for (i = 0; i < MAX_NUM_POINTS; i++)
            {
                indexArray[i] = i;
            }
            // scale partial pivoting technique 
            for (k = 1; k <= numberOfEqns - 1 && !errFound; k++)
            {
                for (j = k + 1; j <= numberOfEqns && !errFound; j++)
                {
                    if (Math.Abs(aArray[indexArray[j - 1], k - 1]) > Math.Abs(aArray[indexArray[k - 1], k - 1]))
                    {
                        temp = indexArray[k - 1];
                        indexArray[k - 1] = indexArray[j - 1];
                        indexArray[j - 1] = temp;
                        det = -det;
                    } //fi
                }//j
                // An exact zero pivot after pivoting means the whole column below the diagonal is
                // zero, so elimination stops and false is returned with solutionArray untouched.
                if (aArray[indexArray[k - 1], k - 1] == 0.0)
                {
                    msg = "Matrix is singular.  No solution possible.";
                    LoggingUtils.logErrorMessage(methodName, msg);
                    errFound = true;
                }
                else
                {
                    // next submatrix
                    det *= aArray[indexArray[k - 1], k - 1];
                    for (j = (k + 1); j <= numberOfEqns; j++)
                    {
                        // The multiplier is stored back into the eliminated slot, so the lower
                        // triangle of aArray ends up holding the L factor used in the forward pass
                        // below. The caller's array is overwritten.
                        aArray[indexArray[j - 1], k - 1] = aArray[indexArray[j - 1], k - 1] / aArray[indexArray[k - 1], k - 1];
                        // The inner loop runs to numberOfEqns + 1, one column past the square
                        // system, so aArray needs at least N + 1 columns. The 102 x 102 arrays
                        // built by polynomialCurvefit cover this for degree up to MAX_DEGREE.
                        for (i = k + 1; i <= numberOfEqns + 1; i++)
                        {
                            aArray[indexArray[j - 1], i - 1] = aArray[indexArray[j - 1], i - 1] - aArray[indexArray[j - 1], k - 1] * aArray[indexArray[k - 1], i - 1];
                        }//i
                    }//j
                }//else
            }//k
            if (!errFound)
            {
                det *= aArray[indexArray[numberOfEqns - 1], numberOfEqns - 1];
                // Forward substitution with the stored multipliers, L * y = P * b, with bArray
                // read in pivot order. bArray itself is not changed.
                matrixArray[0] = bArray[indexArray[0]];
                // matrix multiplication
                for (j = 2; j <= numberOfEqns; j++)
                {
                    total = 0;
                    for (i = 1; i <= (j - 1); i++)
                    {
                        total = total + aArray[indexArray[j - 1], i - 1] * matrixArray[i - 1];
                    }//i
                    matrixArray[j - 1] = bArray[indexArray[j - 1]] - total;
                }//j
                 // case numbEq=2 is not integrated into this algorithm
                if (aArray[indexArray[numberOfEqns - 1], numberOfEqns - 1] == 0.0)
                {
                    msg = "Matrix is singular.  No solution possible.";
                    LoggingUtils.logErrorMessage(methodName, msg);
                    errFound = true;
                }
            }
            if (!errFound)
            {
                // backsubsitiution
                solutionArray[numberOfEqns - 1] = matrixArray[numberOfEqns - 1] / aArray[indexArray[numberOfEqns - 1], numberOfEqns - 1];
                for (j = numberOfEqns - 1; j >= 1; j--)
                {
                    total = 0;
                    for (i = (j + 1); i <= (numberOfEqns); i++)
                    {
                        total = total + aArray[indexArray[j - 1], i - 1] * solutionArray[i - 1];
                    }//i
                    solutionArray[j - 1] = (matrixArray[j - 1] - total) / aArray[indexArray[j - 1], j - 1];
                }//j
                status = true;
            } //fi
            return status;
        }//solveLinearEquations()
        /// <summary>
        /// Evaluate a polynomial with given coefficients at a given point
        /// </summary>
        /// <param name="polynomialCoefs">The coefficients of the polynomial to be evaluated</param>
        /// <param name="evaluationPoint">The point to be evaluated</param>
        /// <param name="polynomialDegree">The degree of the polynomial</param>
        /// <returns>the evaluated value of the polynomial.</returns>
        public static double evaluatePolynomial(double[] polynomialCoefs, double evaluationPoint, int polynomialDegree)
        {
            // Horner evaluation, from the highest coefficient down. polynomialCoefs needs at least
            // polynomialDegree + 1 entries.
            double polynomialResult = polynomialCoefs[polynomialDegree];
            int i = 0;
            for (i = polynomialDegree - 1; i >= 0; i--)
            {
                polynomialResult = polynomialCoefs[i] + (evaluationPoint * polynomialResult);
            }
            return polynomialResult;
        }//evaluatePolynomial

        /// <summary>
        /// Convert array of frequency values to have units Hz.
        /// </summary>
        /// <param name="freqArray">A pointer to the array which is to be converted.</param>
        /// <param name="numberOfFreqArrayElements">How may elements in the array
        /// are to be converted.  This will usually be the number of cal points
        /// or the number of output array elements.</param>
        public static void convertFreqArrayToHz(List<double> freqArray, int numberOfFreqArrayElements)
        {
            int i = 0;

            // Only the first numberOfFreqArrayElements entries are scaled by 1000, in place.
            for (i = 0; i < numberOfFreqArrayElements; i++)
            {
                freqArray[i] = freqArray[i] * 1000; // multiply by 1000
            }
        }

        /// <summary>
        /// Compare Firmware Rev
        /// </summary>
        /// <param name="dutFwRev">Firmware Rev of Unit Under Test</param>
        /// <param name="compareFwRev">Firmware rev to compare to</param>
        /// <returns>Returns true if the first firmware Rev is after the second</returns>
        public static bool FwRevAfter(string dutFwRev, string compareFwRev)
        { // Does not work with legacy firmware rev, e.g. C1A.4.0.R1
            char dutProdRev, compareProdRev;
            int dutMajorRev, compareMajorRev;
            int dutMinorRev, compareMinorRev;
            string dutDate, compareDate;

            // Fields are split on '.'. When both revisions have "XX" in field 1, only field 3,
            // minus any leading 'S', is compared as a number; when only one has it, the result is
            // false.
            if (compareFwRev.Split('.')[1] == "XX" && dutFwRev.Split('.')[1] == "XX")
            {
                dutDate = (dutFwRev.Split('.')[3]);
                compareDate = (compareFwRev.Split('.')[3]);
                return ProtoFwRevAfter(dutDate, compareDate);
            }
            else if (compareFwRev.Split('.')[1] == "XX" || dutFwRev.Split('.')[1] == "XX")
            {
                return false;
            }
            else
            {


                // Convert.ToChar(string) needs a one-character first field. Major and minor must
                // parse as Int16.
                dutProdRev = Convert.ToChar(dutFwRev.Split('.')[0]);
                dutMajorRev = Convert.ToInt16(dutFwRev.Split('.')[1]);
                dutMinorRev = Convert.ToInt16(dutFwRev.Split('.')[2]);

                compareProdRev = Convert.ToChar(compareFwRev.Split('.')[0]);
                compareMajorRev = Convert.ToInt16(compareFwRev.Split('.')[1]);
                compareMinorRev = Convert.ToInt16(compareFwRev.Split('.')[2]);

                if (dutProdRev > compareProdRev) return true;
                else if (dutProdRev == compareProdRev)
                {
                    if (dutMajorRev > compareMajorRev) return true;
                    else if (dutMajorRev == compareMajorRev)
                    {
                        // Equal revisions count as "after", because the comparison is >=.
                        if (dutMinorRev >= compareMinorRev) return true;
                        else return false;
                    }
                    else return false; //dutMajorRev < compareMajorRev
                }
                else return false;
            }
        }

        private static bool ProtoFwRevAfter(string dutFwRev, string fwRevCompare)
        {
            // Equal values return true. Leading 'S' characters are stripped before parsing.
            if (Convert.ToInt16(dutFwRev.TrimStart('S')) >= Convert.ToInt16(fwRevCompare.TrimStart('S')))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Converts a linear or power number to dB
        /// </summary>
        /// <param name="linearValue">A float value containing the number you need converted from a linear scale to dB</param>
        /// <param name="powerFlag">equal to true if operation is a power operation (10Log10) and false for a voltage or current</param>
        /// <returns>returns a double of number converted to dB</returns>
        public static double linearToDb(double linearValue, bool powerFlag)
        {
            if (powerFlag)
            {
                return 10 * Math.Log10(linearValue);
            }
            else
            {
                return 20 * Math.Log10(linearValue);
            }
        }

        /// <summary>
        /// Converts a value from dB to a linear scale
        /// </summary>
        /// <param name="dbValue">A double value containing the number you need converted from dB to a linear scale</param>
        /// <param name="powerFlag">equal to true if operation is a power operation (10^(x/10)) and false for a voltage or current (10^(x/20))</param>
        /// <returns>returns a double of number converted from dB to a linear scale</returns>
        public static double dbToLinear(double dbValue, bool powerFlag)
        {
            double linearValue = 0;
            if (powerFlag)
            {
                linearValue = Math.Pow(10, dbValue / 10);
            }
            else
            {
                linearValue = Math.Pow(10, dbValue / 20);
            }
            return linearValue;
        }


        /// <summary>
        /// A function that calculates the average value of all of the elements in a
        /// double array.
        /// </summary>
        /// <param name="array">A double array that the average is being calculated on.</param>
        /// <returns>Returns the mean of a double array as a double value.</returns>
        public static double Mean(double[] array)
        {
            double sum = 0;
            foreach (double datum in array) sum += datum;
            // An empty array gives NaN (0 / 0).
            return sum / array.Length;
        }


        /// <summary>
        /// Calculates the standard deviation of an array of doubles
        /// </summary>
        /// <param name="array">A double array that the standard deviation is being calculated on.</param>
        /// <returns>Standard Deviation of given input array</returns>
        public static double StandardDeviation(double[] array)
        {
            double average = Mean(array);
            double sumSquares = 0;
            foreach (double datum in array) sumSquares += (datum - average) * (datum - average);
            // This is the sample standard deviation (n - 1). A single element gives NaN (0 / 0).
            return Math.Sqrt(sumSquares / (array.Length - 1));
        }


    }
}
