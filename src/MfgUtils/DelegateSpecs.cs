using System;

namespace Agilent.Dalvinor.MfgTools.MfgUtils
{
  //DELEGATES - to support iterate algorithms
  //delegate to a routine that adjusts a setting (DUT or SMU, measures a value
  //(SMU or DUT), etc.
  public delegate Double MeasDelegate();
  /// <summary>
  /// Applies a setting value; paired with MeasDelegate, which returns a measurement.
  /// </summary>
  public delegate void SettingDelegate(Double setting);
}
