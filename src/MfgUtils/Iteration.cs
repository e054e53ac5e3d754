/*
 * Pairs one Setting with one Meas so a caller can drive a setting and read back a measurement
 * through a single object, alongside a tolerance, counters and an error flag that the class itself
 * only stores. Every Setting and Meas member here forwards to those two objects, so their state
 * lives there and not in Iteration. MeasureAtSetting is the one combined step: apply the setting,
 * then measure. FindMinMaxIteration adds a flag that chooses whether a maximum or a minimum is
 * sought.
 */
namespace Agilent.Dalvinor.MfgTools.MfgUtils
{
	// This class describes a measurement and setting pair. It also has information about how to iterate
	// to make this measurement at this setting.
	public class Iteration
	{
		private string		mIterationName;
		/// <summary>
		/// Held by reference: the constructor and the forwarding properties write straight into
		/// these objects, so any other holder of the same Setting or Meas sees the changes.
		/// </summary>
		private Setting 	mSettingObj;
		private Meas		mMeasObj;
		
		/// <summary>
		/// These four fields are only stored and exposed through properties; no method in this
		/// class reads them.
		/// </summary>
		private double mTolerance = 0.0;
		private	int mMaxNumIterations = 0;
		private int mNumIterations = 0;
		private int mErrorFlag = 0;
		
		public Iteration(string iterationName, Setting settingObj, Meas measObj,
			double setting, double meas, double tolerance, int maxNumIterations,
			int numIterations, int errorFlag)
		{
			mIterationName = iterationName;
			mSettingObj = settingObj;
			mMeasObj = measObj;
			mTolerance	 		= tolerance;
			mMaxNumIterations 	= maxNumIterations;
			mNumIterations		= numIterations;
			mErrorFlag			= errorFlag;

			// Initial values are assigned directly rather than through ApplySetting, so they are
			// not clipped, rounded or passed to a delegate.
			settingObj.SettingValue = setting;
			measObj.MeasValue = meas;
		}

		/// <summary>
		/// Order matters: the setting must be applied before MakeMeas so the returned value is
		/// taken at the new setting. The Meas types shown also store the result in their own
		/// MeasValue.
		/// </summary>
		public virtual double MeasureAtSetting(double setting)
		{
			mSettingObj.ApplySetting(setting);
			return mMeasObj.MakeMeas();
		}

		public virtual double MakeMeas()
		{
			return (mMeasObj.MakeMeas());
		}

		public virtual void ApplySetting(double setting)
		{
			mSettingObj.ApplySetting(setting);
		}

		public virtual double ReadSetting()
		{
			return (mSettingObj.ReadSetting());
		}

		public virtual string IterationName
		{
			get { return mIterationName; }
			set { mIterationName = value; }
		}

		public virtual Setting SettingObj
		{
			get { return mSettingObj; }
		}

		public virtual string SettingName
		{
			get { return mSettingObj.SettingName; }
		}

		public virtual double SettingValue
		{
			get { return mSettingObj.SettingValue; }
			set { mSettingObj.SettingValue = value; }
		}

		public virtual double SettingLowerLimit
		{
			get { return mSettingObj.SettingLowerLimit; }
			set { mSettingObj.SettingLowerLimit = value; }
		}

		public virtual double SettingUpperLimit
		{
			get { return mSettingObj.SettingUpperLimit; }
			set { mSettingObj.SettingUpperLimit = value; }
		}

		public virtual double SettingResolution
		{
			get { return mSettingObj.SettingResolution; }
			set { mSettingObj.SettingResolution = value; }
		}

		public virtual string MeasName
		{
			get { return mMeasObj.MeasName; }
		}

		public virtual Meas MeasObj
		{
			get { return mMeasObj; }
		}

		public virtual double MeasValue
		{
			get { return mMeasObj.MeasValue; }
			set { mMeasObj.MeasValue = value; }
		}

		public virtual int MeasDelay_ms
		{
			get { return mMeasObj.MeasDelay_ms; }
			set { mMeasObj.MeasDelay_ms = value; }
		}

		public virtual double Tolerance
		{
			get { return mTolerance; }
			set { mTolerance = value; }
		}

		public virtual	int MaxNumIterations
		{
			get { return mMaxNumIterations; }
			set { mMaxNumIterations = value; }
		}

		public virtual	int NumIterations
		{
			get { return mNumIterations; }
			set { mNumIterations = value; }
		}

		public virtual int ErrorFlag
		{
			get { return mErrorFlag; }
			set { mErrorFlag = value; }
		}
	}

	// This class describes a measurement and setting pair where we are
	// looking for the setting at which a minimum or maximum occurs.
	// The additional data members describe where to look for the
	// minimum or maximum measurement.
	public class FindMinMaxIteration : Iteration
	{
		private bool 		mFindMaximum = true;

		/// <summary>
		/// A new search starts with NumIterations and ErrorFlag at zero.
		/// </summary>
		public FindMinMaxIteration(string iterationName, Setting settingObj, Meas measObj,
									double setting, double meas, double tolerance,
									bool findMaximum, int maxNumIterations):
		base( iterationName, settingObj, measObj,
				setting, meas, tolerance, maxNumIterations, 0, 0)
		{
			mFindMaximum	= findMaximum;
		}

		/// <summary>
		/// A copy shares the original's Setting and Meas objects rather than cloning them, so both
		/// iterations drive the same setting. Its counters and error flag restart at zero.
		/// </summary>
		public FindMinMaxIteration(FindMinMaxIteration origFindMinMax):
		base( origFindMinMax.IterationName, origFindMinMax.SettingObj, origFindMinMax.MeasObj,
				origFindMinMax.SettingValue, origFindMinMax.MeasValue,
				origFindMinMax.Tolerance, origFindMinMax.MaxNumIterations, 0, 0)
		{
			mFindMaximum = origFindMinMax.mFindMaximum;
		}

		public bool FindMaximum
		{
			get { return mFindMaximum; }
			set { mFindMaximum = value; }
		}
	}

}
