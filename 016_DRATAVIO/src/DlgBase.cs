/*
 * Looks up localized strings for dialogs and supplies the UI hooks that the state machine calls on
 * them. Each lookup reads the "Language" configuration parameter as an LCID, where an empty or
 * missing value becomes 0 and selects the resource manager's current UI culture. Failures are
 * logged through Helper.Log and replaced by "Error" placeholder text rather than thrown. The base
 * versions of the virtual hooks only show a warning box naming Logic.ActualState, so a dialog that
 * does not override them shows that warning instead of acting.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.Resources;
using System.Reflection;
using Microsoft.Win32;

namespace DRATAVIO
{
	/// <summary>
	/// Base form of the step dialogs; T and GetText read the "DRATAVIO.Text" resources of this assembly.
	/// </summary>
	public class DlgBase : Form
	{
		/// <summary>
		/// Static, so every dialog shares one manager created when the type is first used.
		/// </summary>
		private static ResourceManager s_ResourceManager = new ResourceManager("DRATAVIO.Text", Assembly.GetExecutingAssembly());

		public static string T(string id)
		{
			string result = "";
			try
			{
				string sLCID = Helper.Cfg.GetParameter("Language");
				// A value such as "1031" gives lcid 1031, while a non-numeric value makes
				// int.Parse throw and the catch below returns "Error - " plus the id.
				int lcid = ((null == sLCID) || (0 >= sLCID.Length)) ? 0 : int.Parse(sLCID);

				result = T(id, lcid);
			}
			catch(Exception ex)
			{
				Helper.Log = ex.ToString();
				result = "Error - " + id;
			}
			return result;
		}

		public static string T(string id, int lcid)
		{
			string result = "";
			try
			{
				// An lcid of 0 means no explicit culture is passed.
				if(0 != lcid)
				{
					// An LCID that CultureInfo does not recognize throws and produces "Error -
					// (lcid) id"; a missing id makes GetString return null.
					result = s_ResourceManager.GetString(id, new CultureInfo(lcid));
				}
				else
				{
					result = s_ResourceManager.GetString(id);
				}
			}
			catch(Exception ex)
			{
				Helper.Log = ex.ToString();
				result = "Error - (" + lcid.ToString() + ") " + id;
			}
			return result;
		}

		/// <summary>
		/// The configuration is read once for the whole array, and a null id array yields null.
		/// </summary>
		public string[] T(params string[] id)
		{
			string[] result = null;
			int i = 0;
			try
			{
				if(id != null)
				{
					string sLCID = Helper.Cfg.GetParameter("Language");
					int lcid = ((null == sLCID) || (0 >= sLCID.Length)) ? 0 : int.Parse(sLCID);
					result = new string[id.Length];

					for(i=0; i<id.Length; i++) 
					{
						result[i] = T(id[i], lcid);
					}
				}
			}
			catch(Exception ex)
			{
				// The index i marks where the failure happened, so entries before it keep their
				// text and those from i onward become "Error". With Language set to "abc" and
				// three ids, the parse fails before the loop and all three entries are "Error".
				Helper.Log = ex.ToString() + "\nId = " + id[i];
				if(result == null)
				{
					result = new string[id.Length];
				}
				for(; i<id.Length; i++) 
				{
					result[i] = "Error";
				}
			}

			return result;
		}

		/// <summary>
		/// Unlike T, this uses GetObject with a cast, so a resource that is not a string throws and
		/// gives "Error - " plus the id.
		/// </summary>
		public static string GetText(string id)
		{
			string result = "[not found]";
			try
			{
				string sLCID = Helper.Cfg.GetParameter("Language");
				int lcid = ((null == sLCID) || (0 >= sLCID.Length)) ? 0 : int.Parse(sLCID);
				if(0 != lcid)
				{
					result = (string)s_ResourceManager.GetObject(id, new CultureInfo(lcid));
				}
				else
				{
					result = (string)s_ResourceManager.GetObject(id);
				}
			}
			catch(Exception ex)
			{
				Helper.Log = ex.ToString();
				result = "Error - " + id;
			}
			return result;
		}

		//
		//	virtual methods
		//
		public virtual void LocalizeUI()
		{
			MessageBox.Show("LocalizeUI() - Missing method implementation...\n" + Logic.ActualState.ToString(), this.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);

		}

		public virtual void UpdateUI()
		{
			MessageBox.Show("UpdateUI() - Missing method implementation...\n" + Logic.ActualState.ToString(), this.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		public virtual void ShowMessage(string text)
		{
			MessageBox.Show("ShowMessage() - Missing method implementation...\n" + Logic.ActualState.ToString(), this.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		public virtual void ClearMessageBuffer()
		{
			MessageBox.Show("ClearMessageBuffer() - Missing method implementation...\n" + Logic.ActualState.ToString(), this.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// State.Enter calls these two hooks first, then Show, LocalizeUI and UpdateUI, in that
		/// order.
		/// </summary>
		public virtual void ButtonBackEnabled(bool enable)
		{
			MessageBox.Show("ButtonBackEnabled(bool) - Missing method implementation...\n" + Logic.ActualState.ToString(), this.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		public virtual void ButtonNextEnabled(bool enable)
		{
			MessageBox.Show("ButtonNextEnabled(bool) - Missing method implementation...\n" + Logic.ActualState.ToString(), this.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
	}
}
