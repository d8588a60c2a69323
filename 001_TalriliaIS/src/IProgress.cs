using System;

namespace TalriliaIS
{
	/// <summary>
	/// Describes an interface, which will be used for a progress bar dialog. 
	/// </summary>
	public interface IProgress
	{
		/// <summary>
		/// Sets an inital value for the progressbar.
		/// </summary>
		int StartValue { set;}

		/// <summary>
		/// Sets the complete value for the progressbar.
		/// </summary>
		int EndValue { set; }

		/// <summary>
		/// Gets the actual value of the progress bar.
		/// </summary>
		int ActualValue { get;}

		/// <summary>
		/// Sets the step value for the progressbar.
		/// </summary>
		int StepValue { set; }

		/// <summary>
		/// Moves to next step.
		/// </summary>
		void nextStep();

		/// <summary>
		/// Resets the progress bar.
		/// </summary>
		void resetProgress();
	}
}
