using System;
using System.Threading;

namespace Agilent.Dalvinor.MfgTools.MfgUtils
{
	// This class describes a measurement.
	public class Meas
	{
		private string		mMeasName;
		private double		mMeas = 0.0;
		private int			mMeasDelay_ms = 0;
		private int			mMeasNumAverages = 1;

		public Meas(string measName, double meas, int measDelay_ms, int measNumAverages)
		{
			mMeasName = measName;
			mMeas = meas;
			mMeasDelay_ms = measDelay_ms;
			mMeasNumAverages = measNumAverages;
		}

		public Meas(Meas origMeas)
		{
			mMeasName = origMeas.mMeasName;
			mMeas = origMeas.mMeas;
			mMeasDelay_ms = origMeas.mMeasDelay_ms;
			mMeasNumAverages = origMeas.mMeasNumAverages;
		}

		// This method is intended to be be overridden in derived classes
		public virtual bool SetupMeas()
		{
			bool b = false;

			return (b);
		}

		// This method is intended to be be overridden in derived classes
		public virtual double MakeMeas()
		{
			double d = 0.0;

			// The delay runs before the value is recorded. Zero means no wait, and a negative
			// value other than -1 makes Thread.Sleep throw.
			Thread.Sleep(mMeasDelay_ms);
			// The result is stored in MeasValue as well as returned, so readers of the Meas see
			// the latest reading.
			MeasValue = d;

			return (d);
		}

		public virtual string MeasName
		{
			get { return mMeasName; }
			set { mMeasName = value; }
		}

		public virtual double MeasValue
		{
			get { return mMeas; }
			set { mMeas = value; }
		}

		public virtual int MeasDelay_ms
		{
			get { return mMeasDelay_ms; }
			set { mMeasDelay_ms = value; }
		}

		public virtual int MeasNumAverages
		{
			get { return mMeasNumAverages; }
			set { mMeasNumAverages = value; }
		}
	}

	// Allows converting an existing method (that returns double) to
	// a Meas object by using .Net Delegates.
	public delegate double MeasDelegate();

	public class DelegateMeasObj : Meas
	{
		private MeasDelegate	mDelegate;

		public DelegateMeasObj(MeasDelegate d, string measurementName, double initialMeas,
				int delay_ms, int numAverages):
			base( measurementName, initialMeas, delay_ms, numAverages )
		{
			mDelegate = d;
		}

		public MeasDelegate Delegate
		{
			set { mDelegate = value; }
		}

		/// <summary>
		/// This override calls the delegate directly and does not apply MeasDelay_ms or
		/// MeasNumAverages. A null delegate throws NullReferenceException.
		/// </summary>
		public override double MakeMeas()
		{
			double ret;

			ret = mDelegate();
			MeasValue = ret;

			return (ret);
		}
	}

}
