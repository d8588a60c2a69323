/*
 * Drives the setup-mode page of the wizard, where the user picks full install, custom install or
 * uninstall. Each choice goes to Logic.ActualState as a SelectMode action with a SetupMode
 * parameter. UpdateUI sets the option buttons from the configured SetupMode and from whether
 * Logic.Available has entries, and m_bUserAction keeps those changes made by code from being sent
 * back as selections. Back, Next and Exit pass their actions to the same current state, which
 * decides what comes next.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DRATAVIO
{
	public partial class DlgSetWizzardMode : DlgBase
	{
		#region --- fields ----------------------------------------------------------

		/// <summary>
		/// The CheckedChanged handlers act only while this is true. It is false until UpdateUI
		/// reaches its end, and it stays false if UpdateUI throws before then.
		/// </summary>
		private bool m_bUserAction;

		#endregion --- fields ---

		#region --- methodes --------------------------------------------------------

		public DlgSetWizzardMode() 
		{
			InitializeComponent();
		}

		public override void LocalizeUI()
		{
			try
			{
				// The texts are used by position, so their order must match the key order here:
				// the title, the three buttons, then the three option descriptions. A null result
				// leaves the designer placeholder texts in place.
				string[] töks = T(new string[] { "Txt_DlgSelectModeTitle", "Txt_BtnBack", "Txt_BtnNext", "Txt_BtnExit", "Txt_FullInstall", "Txt_CustomInstall", "Txt_Uninstall" });
				if (null != töks)
				{
					this.Text = töks[0];
		
					m_BtnBack.Text = töks[1];
					m_BtnNext.Text = töks[2];
					m_BtnExit.Text = töks[3];

					m_TxtFullInstall.Text = töks[4];
					m_TxtCustomInstall.Text = töks[5];
					m_TxtUninstall.Text = töks[6];
				}
			}
			catch (Exception ex)
			{
				Helper.Log = ex.ToString();
				MessageBox.Show(ex.ToString(), "DlgSetWizzardMode - LocalizeUI", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		public override void UpdateUI()
		{
			try
			{
				// Cleared first so that setting Checked below does not send a SelectMode action
				// back to the state.
				m_bUserAction = false;

				// Both install options need at least one entry in Logic.Available, while uninstall
				// is always enabled.
				m_RBtnAutoInstall.Enabled = 0 < Logic.Available.Count;
				m_RBtnCustomInstall.Enabled = 0 < Logic.Available.Count;

				m_RBtnUninstall.Enabled = true;

				// A configured mode is shown as checked only when its button is enabled. For
				// example, SetupMode AutoInstall with zero available setups leaves all three
				// buttons unchecked.
				m_RBtnAutoInstall.Checked = Helper.Cfg.SettingContains("SetupMode", "AutoInstall") && m_RBtnAutoInstall.Enabled;
				m_RBtnCustomInstall.Checked = Helper.Cfg.SettingContains("SetupMode", "CustomInstall") && m_RBtnCustomInstall.Enabled;
				m_RBtnUninstall.Checked = Helper.Cfg.SettingContains("SetupMode", "Uninstall") && m_RBtnUninstall.Enabled;

				Helper.Log = "\nAutoInstall.Checked   = " + m_RBtnAutoInstall.Checked.ToString();
				Helper.Log = "CustomInstall.Checked = " + m_RBtnCustomInstall.Checked;
				Helper.Log = "Uninstall.Checked     = " + m_RBtnUninstall.Checked;

				// Each button shows one of three images: disabled, enabled and selected, or
				// enabled and not selected.
				m_RBtnAutoInstall.Image = m_RBtnAutoInstall.Enabled
											? ((m_RBtnAutoInstall.Checked) ? Properties.Resources.FullSelected : Properties.Resources.Full)
											: Properties.Resources.FullDisabled;

				m_RBtnCustomInstall.Image = m_RBtnCustomInstall.Enabled
											? ((m_RBtnCustomInstall.Checked) ? Properties.Resources.CustomSelected : Properties.Resources.Custom)
											: Properties.Resources.CustomDisabled;

				m_RBtnUninstall.Image = m_RBtnUninstall.Enabled
											? ((m_RBtnUninstall.Checked) ? Properties.Resources.UninstallSelected : Properties.Resources.Uninstall)
											: Properties.Resources.UninstallDisabled;

				m_bUserAction = true;
			}
			catch (Exception ex)
			{
				Helper.Log = ex.ToString();
			}
		}

		public override void ButtonBackEnabled(bool enable)
		{
			m_BtnBack.Enabled = enable;
		}

		public override void ButtonNextEnabled(bool enable)
		{
			m_BtnNext.Enabled = enable;
		}

		private void m_BtnExit_Click(object sender, EventArgs e)
		{
			try
			{
				Logic.ActualState.Action(State.EnumAction.Exit, null);
			}
			catch (Exception ex)
			{
				Helper.Log = ex.ToString();
			}
		}

		private void m_BtnNext_Click(object sender, EventArgs e)
		{
			try
			{
				// If no option is checked, the action is sent with an empty dictionary that has no
				// SetupMode entry.
				Dictionary<string, string> parameter = new Dictionary<string, string>();
				if (m_RBtnAutoInstall.Checked)
				{
					parameter.Add("SetupMode", "AutoInstall");
				}
				else if (m_RBtnCustomInstall.Checked)
				{
					parameter.Add("SetupMode", "CustomInstall");
				}
				else if (m_RBtnUninstall.Checked)
				{
					parameter.Add("SetupMode", "Uninstall");
				}
				Logic.ActualState.Action(State.EnumAction.SelectMode, parameter);
			}
			catch (Exception ex)
			{
				Helper.Log = ex.ToString();
			}
		}

		private void m_BtnBack_Click(object sender, EventArgs e)
		{
			try
			{
				Logic.ActualState.Action(State.EnumAction.Back, null);
			}
			catch (Exception ex)
			{
				Helper.Log = ex.ToString();
			}
		}

		/// <summary>
		/// Clicking a button that is already checked raises no CheckedChanged, so Click runs the
		/// same handler to send the selection anyway.
		/// </summary>
		private void m_RBtnAutoInstall_Click(object sender, EventArgs e)
		{
			m_RBtnAutoInstall_CheckedChanged(sender, e);
		}

		private void m_RBtnAutoInstall_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				// Reacts only to the button that became checked, not the one that lost its check,
				// and only while the dialog is visible and UpdateUI is not running.
				if (m_bUserAction && this.Visible && m_RBtnAutoInstall.Checked)
				{
					Dictionary<string, string> parameter = new Dictionary<string, string>();
					parameter.Add("SetupMode", "AutoInstall");
					Logic.ActualState.Action(State.EnumAction.SelectMode, parameter);
				}
			}
			catch (Exception ex)
			{
				Helper.Log = ex.ToString();
			}
		}

		private void m_RBtnCustomInstall_Click(object sender, EventArgs e)
		{
			m_RBtnCustomInstall_CheckedChanged(sender, e);
		}

		private void m_RBtnCustomInstall_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (m_bUserAction && this.Visible && m_RBtnCustomInstall.Checked)
				{
					Dictionary<string, string> parameter = new Dictionary<string, string>();
					parameter.Add("SetupMode", "CustomInstall");
					Logic.ActualState.Action(State.EnumAction.SelectMode, parameter);
				}
			}
			catch (Exception ex)
			{
				Helper.Log = ex.ToString();
			}
		}

		private void m_RBtnUninstall_Click(object sender, EventArgs e)
		{
			m_RBtnUninstall_CheckedChanged(sender, e);
		}

		private void m_RBtnUninstall_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (m_bUserAction && this.Visible && m_RBtnUninstall.Checked)
				{
					Dictionary<string, string> parameter = new Dictionary<string, string>();
					parameter.Add("SetupMode", "Uninstall");
					Logic.ActualState.Action(State.EnumAction.SelectMode, parameter);
				}
			}
			catch (Exception ex)
			{
				Helper.Log = ex.ToString();
			}
		}

		#endregion --- methodes ---
	}
}
