/*
 * Models an adjustable quantity with a name, a current value, lower and upper limits and a
 * resolution. The base ApplySetting passes a requested value through MiscUtils.clip with the
 * limits and then MiscUtils.applyResolution, and stores the outcome as SettingValue; ReadSetting
 * runs zero through the same two steps. DelegateSettingObj replaces ApplySetting with a call to a
 * supplied method and records the requested value unchanged.
 */
using System;

namespace Agilent.Dalvinor.MfgTools.MfgUtils
{
	// This class describes a setting. Setting can be, for example, bias V, bias I, laser current, etc.
	public class Setting
	{
		private string		mSettingName;
		/// <summary>
		/// Set only by the second and copy constructors; the first constructor leaves it null.
		/// </summary>
		private string		mSettingQueryName;
		private double		mSetting = 0.0;
		private double		mSettingLowerLimit = 0.0;
		private double		mSettingUpperLimit = 0.0;
		private double		mSettingResolution = 1.0;

		public Setting(string settingName, double setting,
				double settingLowerLimit, double settingUpperLimit, double settingResolution)
		{
			mSettingName = settingName;
			mSetting = setting;
			mSettingLowerLimit = settingLowerLimit;
			mSettingUpperLimit = settingUpperLimit;
			mSettingResolution = settingResolution;
		}

		public Setting(string settingName, string settingQueryName, double setting,
				double settingLowerLimit, double settingUpperLimit, double settingResolution)
		{
			mSettingName = settingName;
			mSettingQueryName = settingQueryName;
			mSetting = setting;
			mSettingLowerLimit = settingLowerLimit;
			mSettingUpperLimit = settingUpperLimit;
			mSettingResolution = settingResolution;
		}

		/// <summary>
		/// Copies all six fields, so the new object can be changed without affecting the original.
		/// </summary>
		public Setting(Setting origSetting)
		{
			mSettingName = origSetting.mSettingName;
			mSettingQueryName = origSetting.mSettingQueryName;
			mSetting = origSetting.mSetting;
			mSettingLowerLimit = origSetting.mSettingLowerLimit;
			mSettingUpperLimit = origSetting.mSettingUpperLimit;
			mSettingResolution = origSetting.mSettingResolution;
		}

		// This method is intended to be greatly overridden in derived classes
		public virtual void ApplySetting(double setting)
		{
			double d = 0.0;

			d = MiscUtils.clip(setting, SettingLowerLimit, SettingUpperLimit);
			d = MiscUtils.applyResolution(d, SettingResolution);
			// The stored value is the processed one, so SettingValue can differ from the argument
			// passed in.
			SettingValue = d;
		}

		// This method is intended to be greatly overridden in derived classes
		public virtual double ReadSetting()
		{
			// The base class has nothing to read from, so it starts at 0.0. The result still
			// overwrites SettingValue, replacing whatever ApplySetting stored.
			double ret = 0.0;

			ret = MiscUtils.clip(ret, SettingLowerLimit, SettingUpperLimit);
			ret = MiscUtils.applyResolution(ret, SettingResolution);
			SettingValue = ret;

			return (ret);
		}

		public virtual string SettingName
		{
			get { return mSettingName; }
			set { mSettingName = value; }
		}

		public virtual string SettingQueryName
		{
			get { return mSettingQueryName; }
			set { mSettingQueryName = value; }
		}

		public virtual double SettingValue
		{
			get { return mSetting; }
			set { mSetting = value; }
		}

		public virtual double SettingLowerLimit
		{
			get { return mSettingLowerLimit; }
			set { mSettingLowerLimit = value; }
		}

		public virtual double SettingUpperLimit
		{
			get { return mSettingUpperLimit; }
			set { mSettingUpperLimit = value; }
		}

		public virtual double SettingResolution
		{
			get { return mSettingResolution; }
			set { mSettingResolution = value; }
		}
	}

	// Allows converting an existing method (that takes a double) to
	// a Setting object by using .Net Delegates.
	public delegate void SettingDelegate(double setting);

	public class DelegateSettingObj : Setting
	{
		private SettingDelegate		mDelegate;

		/// <summary>
		/// initialSetting is only stored; the delegate is not called during construction.
		/// </summary>
		public DelegateSettingObj(SettingDelegate d,
				string settingName, double initialSetting,
				double lowerLimit, double upperLimit, double settingResolution):
			base( settingName, initialSetting, lowerLimit, upperLimit, settingResolution )
		{
			mDelegate = d;
		}

		/// <summary>
		/// Write-only, so the delegate can be swapped after construction but not read back.
		/// </summary>
		public SettingDelegate Delegate
		{
			set { mDelegate = value; }
		}

		public override void ApplySetting(double setting)
		{
			// The raw argument goes to the delegate and into SettingValue with no clip or
			// resolution step, so the limits are not enforced here. SettingValue is assigned after
			// the call, so it stays unchanged if the delegate throws.
			mDelegate(setting);
			SettingValue = setting;
		}
	}

}
