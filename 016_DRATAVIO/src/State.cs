/*
 * Drives the dialog steps as linked states, each holding optional Back and Next links and an
 * optional dialog. Entering a state first asks the predecessor to Leave, which hides its dialog.
 * It then records the new state in Logic.ActualState, sets up and shows its dialog, and runs an
 * initial action. The base Action handles only Back, Next and Exit by entering the linked or exit
 * state, and it returns null for any other action. Exceptions are logged through Helper.Log and
 * never rethrown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Resources;

namespace DRATAVIO
{
	public class State
	{
		/// <summary>
		/// Records the state that was left when this one was entered, which is separate from the
		/// fixed Back link.
		/// </summary>
		private State m_Predecessor = null;
		internal State Predecessor
		{
			get { return m_Predecessor;}
			set { m_Predecessor = value;}
		}

		private State m_Back = null;
		internal State Back
		{
			get { return m_Back;}
			set { m_Back = value;}
		}

		private State m_Next = null;
		internal State Next
		{
			get { return m_Next;}
			set { m_Next = value;}
		}

		private DlgBase m_Dialog = null;
		internal DlgBase Dialog
		{
			get { return m_Dialog;}
			set { m_Dialog = value;}
		}

		internal State(DlgBase dialog)
		{
			Back = null;
			Next = null;
			Dialog = dialog;
		}

		internal State(DlgBase dialog, State back, State next)
		{
			Back = back;
			Next = next;
			Dialog = dialog;
		}

		internal enum EnumAction
		{
			  Unspecified 
			, Back
			, Next
			, Exit
			, SetLCID
			, LicenseAccepted
			, SelectMode
			, Excution
			, SwitchAction

		};	

		internal virtual State Enter(State predecessor)
		{
			return Enter(predecessor, EnumAction.Unspecified);
		}

		internal virtual State Enter(State predecessor, EnumAction perform)
		{
			// Starting from predecessor means that a refused Leave leaves the caller on the
			// previous state.
			State result = predecessor;
			try
			{
				// A null predecessor marks the first state; the base Leave always agrees.
				if((null == predecessor) || predecessor.Leave() )
				{
					Predecessor = predecessor;
					try
					{
						// Set before the dialog hooks run, so their warning text names this state.
						Logic.ActualState = this;
						Helper.Log = ("\r\nEntered state : " + this.ToString());
						Helper.Log = ("Showing dialog: " + ((Dialog != null) ? Dialog.ToString() : "none") + "\r\n");
					}
					catch(Exception ex)
					{
						Helper.Log = ex.ToString();
					}
					if(Dialog != null)
					{
						// Buttons are enabled only when the matching link exists.
						Dialog.ButtonBackEnabled((null != Back));
						Dialog.ButtonNextEnabled((null != Next));
						Dialog.Show();
						Dialog.LocalizeUI();
						Dialog.UpdateUI();
					}
					result = this;
					// The result of Action is ignored, so Enter returns this state even when the
					// action moved on and Logic.ActualState already holds a later one.
					Action(perform, null);
				}
			}
			catch(Exception ex)
			{
				Helper.Log = ex.ToString();
			}
			return result;
		}

		public virtual bool Leave()
		{
			try
			{
				Helper.Log = ("\r\nLeaving state : " + this.ToString());
				if(Dialog != null)
				{
					Dialog.Hide();
					Helper.Log = ("Hiding dialog : " + Dialog.ToString() + "\r\n");
				}
			}
			catch(Exception ex)
			{
				Helper.Log = ex.ToString();
			}
			// Returning false from an override stops Enter from switching states.
			return true;
		}

		internal virtual State Action(EnumAction perform, Dictionary<string, string> parameter)
		{
			State result = null;
			try
			{
				Helper.Log = ("Action: " + perform.ToString());
				if(parameter != null)
				{
					foreach(KeyValuePair<string, string> pair in parameter)
					{
						Helper.Log = ("  " + pair.Key + " = [" + pair.Value+ "]");
					}
				}

				switch(perform)
				{
					case State.EnumAction.Exit : result = Exit(); break;
					// A null Back or Next link throws here, which is logged, and null is returned.
					case State.EnumAction.Back : result = Back.Enter(this); break;
					case State.EnumAction.Next : result = Next.Enter(this); break;
				};

			}
			catch(Exception ex)
			{
				Helper.Log = ex.ToString();
			}
			return result;
		}

		internal virtual State Exit()
		{
			State result = null;
			try
			{
				// Entering StateExit with this as predecessor makes this state Leave first; the
				// returned value then comes from StateExit's Exit action.
				result = Logic.StateExit.Enter(this);
				result = Logic.StateExit.Action(State.EnumAction.Exit, null);
			}
			catch(Exception ex)
			{
				Helper.Log = ex.ToString();
			}
			return result;
		}
	}
}
