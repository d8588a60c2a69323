using System;

namespace TalriliaIS
{
	/// <summary>
	/// The progress window of the plug-in: the suite's progress window (021) showing its main bar
	/// only, seen through this plug-in's IProgress.
	/// </summary>
	public class CalculatedProgress : Progress.CalculatedProgress, IProgress
	{
		public CalculatedProgress() : base(true)
		{
		}

		public int StartValue { set { MainProgressStartValue = value; } }

		public int EndValue { set { MainProgressEndValue = value; } }

		public int ActualValue { get { return MainProgressActualValue; } }

		public int StepValue { set { MainProgressStepValue = value; } }

		public void nextStep()
		{
			MainProgressNextStep();
		}

		public void resetProgress()
		{
			resetMainProgress();
		}
	}
}
