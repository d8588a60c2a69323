/*
 * Builds a checkable table of installable or installed components for a wizard page and passes the
 * user's choices to the current state. UpdateUI reads the SetupMode setting to choose custom
 * install or uninstall, clears the list, and adds one row per entry of Logic.Available or
 * Logic.Existing, with the row's upgrade code stored in its Tag. Rows are filled while
 * m_bUserAction is false, so that checks set by code are not reported. Checks the user makes are
 * sent as SwitchAction. Selecting a row shows its target directory, and the browse button writes a
 * new directory into the matching Installation and rebuilds the table. The navigation buttons send
 * Back, Excution or Exit to Logic.ActualState.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRATAVIO
{
    public class DlgShowComponents : DlgBase
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.Button m_BtnNext;
        internal System.Windows.Forms.Button m_BtnExit;
        internal System.Windows.Forms.Button m_BtnBack;
        private System.Windows.Forms.ListView m_LVwComponents;
        private System.Windows.Forms.ColumnHeader Title;
        private System.Windows.Forms.ColumnHeader Product;
        private System.Windows.Forms.ColumnHeader Version;
        private System.Windows.Forms.ColumnHeader Action;
        private System.Windows.Forms.ColumnHeader Installed;
        private System.Windows.Forms.ColumnHeader TargetDir;
        private System.Windows.Forms.TextBox m_EBxTargetDir;
        private System.Windows.Forms.Label m_TxtTargetDir;
        private System.Windows.Forms.Button m_BtnTargetDir;
        private System.Windows.Forms.Button m_BtnClean;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_BtnExit = new System.Windows.Forms.Button();
            this.m_BtnNext = new System.Windows.Forms.Button();
            this.m_BtnBack = new System.Windows.Forms.Button();
            this.m_LVwComponents = new System.Windows.Forms.ListView();
            this.Title = new System.Windows.Forms.ColumnHeader();
            this.Product = new System.Windows.Forms.ColumnHeader();
            this.Version = new System.Windows.Forms.ColumnHeader();
            this.Installed = new System.Windows.Forms.ColumnHeader();
            this.Action = new System.Windows.Forms.ColumnHeader();
            this.TargetDir = new System.Windows.Forms.ColumnHeader();
            this.m_EBxTargetDir = new System.Windows.Forms.TextBox();
            this.m_TxtTargetDir = new System.Windows.Forms.Label();
            this.m_BtnTargetDir = new System.Windows.Forms.Button();
            this.m_BtnClean = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_BtnExit
            // 
            this.m_BtnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_BtnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_BtnExit.Location = new System.Drawing.Point(690, 540);
            this.m_BtnExit.Name = "m_BtnExit";
            this.m_BtnExit.Size = new System.Drawing.Size(90, 25);
            this.m_BtnExit.TabIndex = 1;
            this.m_BtnExit.Text = "# E&xit";
            this.m_BtnExit.UseVisualStyleBackColor = true;
            this.m_BtnExit.Click += new System.EventHandler(this.m_BtnExit_Click);
            // 
            // m_BtnNext
            // 
            this.m_BtnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_BtnNext.Location = new System.Drawing.Point(570, 540);
            this.m_BtnNext.Name = "m_BtnNext";
            this.m_BtnNext.Size = new System.Drawing.Size(90, 25);
            this.m_BtnNext.TabIndex = 0;
            this.m_BtnNext.Text = "# &Next";
            this.m_BtnNext.UseVisualStyleBackColor = true;
            this.m_BtnNext.Click += new System.EventHandler(this.m_BtnNext_Click);
            // 
            // m_BtnBack
            // 
            this.m_BtnBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_BtnBack.Location = new System.Drawing.Point(470, 540);
            this.m_BtnBack.Name = "m_BtnBack";
            this.m_BtnBack.Size = new System.Drawing.Size(90, 25);
            this.m_BtnBack.TabIndex = 2;
            this.m_BtnBack.Text = "# &Back";
            this.m_BtnBack.UseVisualStyleBackColor = true;
            this.m_BtnBack.Click += new System.EventHandler(this.m_BtnBack_Click);
            // 
            // m_LVwComponents
            // 
            this.m_LVwComponents.CheckBoxes = true;
            this.m_LVwComponents.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                this.Title,
                this.Product,
                this.Version,
                this.Installed,
                this.Action,
                this.TargetDir});
            this.m_LVwComponents.FullRowSelect = true;
            this.m_LVwComponents.GridLines = true;
            this.m_LVwComponents.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.m_LVwComponents.HideSelection = false;
            this.m_LVwComponents.Location = new System.Drawing.Point(12, 12);
            this.m_LVwComponents.Name = "m_LVwComponents";
            this.m_LVwComponents.Size = new System.Drawing.Size(768, 454);
            this.m_LVwComponents.TabIndex = 3;
            this.m_LVwComponents.UseCompatibleStateImageBehavior = false;
            this.m_LVwComponents.View = System.Windows.Forms.View.Details;
            this.m_LVwComponents.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.m_LVwComponents_ItemChecked);
            this.m_LVwComponents.SelectedIndexChanged += new System.EventHandler(this.m_LVwComponents_SelectedIndexChanged);
            // 
            // Title
            // 
            this.Title.Text = "Title";
            this.Title.Width = 150;
            // 
            // Product
            // 
            this.Product.Text = "Product";
            this.Product.Width = 150;
            // 
            // Version
            // 
            this.Version.Text = "Version";
            this.Version.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Version.Width = 70;
            // 
            // Installed
            // 
            this.Installed.Text = "Installed";
            this.Installed.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Installed.Width = 70;
            // 
            // Action
            // 
            this.Action.Text = "Action";
            this.Action.Width = 80;
            // 
            // TargetDir
            // 
            this.TargetDir.Text = "TargetDir";
            this.TargetDir.Width = 244;
            // 
            // m_EBxTargetDir
            // 
            this.m_EBxTargetDir.Location = new System.Drawing.Point(44, 499);
            this.m_EBxTargetDir.Name = "m_EBxTargetDir";
            this.m_EBxTargetDir.ReadOnly = true;
            this.m_EBxTargetDir.Size = new System.Drawing.Size(673, 20);
            this.m_EBxTargetDir.TabIndex = 4;
            // 
            // m_TxtTargetDir
            // 
            this.m_TxtTargetDir.AutoSize = true;
            this.m_TxtTargetDir.Location = new System.Drawing.Point(41, 483);
            this.m_TxtTargetDir.Name = "m_TxtTargetDir";
            this.m_TxtTargetDir.Size = new System.Drawing.Size(51, 13);
            this.m_TxtTargetDir.TabIndex = 5;
            this.m_TxtTargetDir.Text = "TargetDir";
            // 
            // m_BtnTargetDir
            // 
            this.m_BtnTargetDir.Location = new System.Drawing.Point(723, 499);
            this.m_BtnTargetDir.Name = "m_BtnTargetDir";
            this.m_BtnTargetDir.Size = new System.Drawing.Size(25, 20);
            this.m_BtnTargetDir.TabIndex = 6;
            this.m_BtnTargetDir.Text = "...";
            this.m_BtnTargetDir.UseVisualStyleBackColor = true;
            this.m_BtnTargetDir.Click += new System.EventHandler(this.m_BtnTargetDir_Click);
            // 
            // m_BtnClean
            // 
            this.m_BtnClean.Location = new System.Drawing.Point(44, 541);
            this.m_BtnClean.Name = "m_BtnClean";
            this.m_BtnClean.Size = new System.Drawing.Size(151, 23);
            this.m_BtnClean.TabIndex = 7;
            this.m_BtnClean.Text = "#Clean";
            this.m_BtnClean.UseVisualStyleBackColor = true;
            this.m_BtnClean.Click += new System.EventHandler(this.m_BtnClean_Click);
            // 
            // DlgShowComponents
            // 
            this.AcceptButton = this.m_BtnNext;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_BtnExit;
            this.ClientSize = new System.Drawing.Size(792, 573);
            this.ControlBox = false;
            this.Controls.Add(this.m_BtnClean);
            this.Controls.Add(this.m_BtnTargetDir);
            this.Controls.Add(this.m_TxtTargetDir);
            this.Controls.Add(this.m_EBxTargetDir);
            this.Controls.Add(this.m_LVwComponents);
            this.Controls.Add(this.m_BtnBack);
            this.Controls.Add(this.m_BtnNext);
            this.Controls.Add(this.m_BtnExit);
            this.Icon = global::DRATAVIO.Properties.Resources.m_IcoMBus;
            this.Name = "DlgShowComponents";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "# Start Dialog Title";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Stays true except while ListViewInsertLine fills a row. Setting lvI.Checked there raises
        /// ItemChecked, and this flag stops that event from being forwarded as a user choice.
        /// </summary>
        private bool m_bUserAction = true;

        public DlgShowComponents()
        {
            InitializeComponent();
        }

        public override void LocalizeUI()
        {
            try
            {
                string[] uiTexts = T(new string[] {
                    "Txt_DlgCustomizeTitle",
                    "Txt_BtnBack",
                    "Txt_BtnNext",
                    "Txt_BtnExit",
                    "Txt_Column_Title",
                    "Txt_Column_Product",
                    "Txt_Column_Version",
                    "Txt_Column_Installed",
                    "Txt_Column_Action",
                    "Txt_Column_TargetDir",
                    "Txt_Clean",
                });

                // A null result from T leaves the designer placeholders. Each index matches the
                // position of its key in the array.
                if (null != uiTexts)
                {
                    Text = uiTexts[0];
                    m_BtnBack.Text = uiTexts[1];
                    m_BtnNext.Text = uiTexts[2];
                    m_BtnExit.Text = uiTexts[3];
                    // The columns are indexed in the order they were added in InitializeComponent:
                    // Title, Product, Version, Installed, Action, TargetDir.
                    m_LVwComponents.Columns[0].Text = uiTexts[4];
                    m_LVwComponents.Columns[1].Text = uiTexts[5];
                    m_LVwComponents.Columns[2].Text = uiTexts[6];
                    m_LVwComponents.Columns[3].Text = uiTexts[7];
                    m_LVwComponents.Columns[4].Text = uiTexts[8];
                    m_LVwComponents.Columns[5].Text = uiTexts[9];
                    m_TxtTargetDir.Text = uiTexts[9];
                    m_BtnClean.Text = uiTexts[10];
                }
            }
            catch (Exception err)
            {
                Helper.Log = err.ToString();
                System.Windows.Forms.MessageBox.Show(err.ToString(), "DlgShowComponents - LocalizeUI", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }
        public override void UpdateUI()
        {
            try
            {
                // job stays Unknown if SetupMode contains neither value, and then the list is only
                // cleared and left empty. If both values are present, CustomInstall is checked
                // first and wins.
                Installation.EnumAction job = Installation.EnumAction.Unknown;
                if (Helper.Cfg.SettingContains("SetupMode", "CustomInstall"))
                {
                    job = Installation.EnumAction.CustomInstall;
                }
                else if (Helper.Cfg.SettingContains("SetupMode", "Uninstall"))
                {
                    job = Installation.EnumAction.Uninstall;
                }

                // Clearing first means that repeated calls, such as the one after a folder is
                // picked, rebuild the rows instead of adding duplicates.
                this.m_LVwComponents.Items.Clear();
                if (Installation.EnumAction.CustomInstall == job &&
                    null != Logic.Available)
                {
                    Helper.Log = "\nBuild component details table for installation.";
                    foreach (KeyValuePair<string/*UpgradeCode*/, Installation> kvp in Logic.Available)
                    {
                        Installation setup = kvp.Value;
                        // installed stays null for components that are not already present, so
                        // their Installed column shows "---".
                        Installation installed = null;

                        if (null != Logic.Existing &&
                            Logic.Existing.ContainsKey(kvp.Key))
                        {
                            installed = Logic.Existing[kvp.Key];
                        }

                        // bInstall is true here, so the row's check and its grey styling follow
                        // the available component's action.
                        ListViewInsertLine(kvp.Key, setup, installed, true, job);
                    }
                }
                else if (Installation.EnumAction.Uninstall == job &&
                         null != Logic.Existing)
                {
                    Helper.Log = "\nBuild component details table for uninstallation.";
                    foreach (KeyValuePair<string/*UpgradeCode*/, Installation> kvp in Logic.Existing)
                    {
                        // In uninstall mode there is no setup, so the row takes its title, product
                        // and action from the installed entry and shows "---" in the Version
                        // column.
                        Installation setup = null;
                        Installation installed = kvp.Value;

                        ListViewInsertLine(kvp.Key, setup, installed, false, job);
                    }
                }

            }
            catch (Exception err)
            {
                // Errors are only logged, and the list may be left partly filled.
                Helper.Log = err.ToString();
            }
        }
        public override void ButtonBackEnabled(bool enable)
        {
            this.m_BtnBack.Enabled = enable;
        }
        public override void ButtonNextEnabled(bool enable)
        {
            this.m_BtnNext.Enabled = enable;
        }
        private void m_BtnExit_Click(object sender, EventArgs e)
        {
            try
            {
                Logic.ActualState.Action(State.EnumAction.Exit, null);
            }
            catch (Exception err)
            {
                Helper.Log = err.ToString();
            }
        }
        private void m_BtnNext_Click(object sender, EventArgs e)
        {
            try
            {
                // Next sends the Excution action to start the selected work.
                Logic.ActualState.Action(State.EnumAction.Excution, null);
            }
            catch (Exception err)
            {
                Helper.Log = err.ToString();
            }
        }
        private void m_BtnBack_Click(object sender, EventArgs e)
        {
            try
            {
                Logic.ActualState.Action(State.EnumAction.Back, null);
            }
            catch (Exception err)
            {
                Helper.Log = err.ToString();
            }
        }
        private void m_BtnClean_Click(object sender, EventArgs e)
        {
            try
            {
                CleanRegistry();
            }
            catch (Exception err)
            {
                Helper.Log = err.ToString();
            }
        }
        private void CleanRegistry()
        {
            // ShowDialog blocks until the registry-clean dialog closes.
            DlgCleanRegistry dlg = new DlgCleanRegistry();

            dlg.ShowDialog();
        }




        /// <summary>
        /// Adds a row only if setup or installed is Visible, taking the title, product and action
        /// from setup when it is present, otherwise from installed. Callers must pass at least one
        /// non-null Installation, and bInstall true requires a non-null setup, because LogItemState
        /// is given setup.UpgradeCode. Subitems are added in column order. The Action and TargetDir
        /// subitems get Names so that DisplayAction and DisplayTargetDir can find them with
        /// IndexOfKey.
        /// </summary>
        private void ListViewInsertLine(string sTag, Installation setup, Installation installed, bool bInstall, Installation.EnumAction job)
        {
            ListViewItem lvI = null;
            ListViewItem.ListViewSubItem lvI_Sub = null;

            try
            {
                if ((null != setup && setup.Visible) ||
                    (null != installed && installed.Visible))
                {
                    Helper.Log = String.Format("\n  Show {0} and let user select what to do.", (null != setup) ? setup.ProductName : installed.ProductName);

                    Installation.EnumAction actualState = (null != setup) ? setup.Action : installed.Action;

                    // This turns off forwarding of ItemChecked while Checked is set below. The
                    // finally block turns it back on even if an exception is thrown.
                    m_bUserAction = false;

                    lvI = m_LVwComponents.Items.Add((null != setup) ? setup.Title : installed.Title);
                    lvI.Tag = sTag;
                    lvI_Sub = lvI.SubItems.Add((null != setup) ? setup.ProductName : installed.ProductName);
                    lvI_Sub = lvI.SubItems.Add((null != setup) ? setup.Version : "---");
                    lvI_Sub = lvI.SubItems.Add((null != installed) ? installed.Version : "---");
                    // The "???" placeholder is replaced at once by DisplayAction with the action's
                    // enum name.
                    lvI_Sub = lvI.SubItems.Add("???");
                    lvI_Sub.Name = "Action";
                    DisplayAction((null != setup) ? setup : installed, lvI);
                    lvI_Sub = lvI.SubItems.Add("");
                    lvI_Sub.Name = "TargetDir";
                    // For install rows the directory is shown unless the action is SelfManaged.
                    // Rows built during an uninstall job never show a directory and keep an empty
                    // TargetDir cell.
                    if (Installation.EnumAction.SelfManaged != actualState ||
                        !bInstall)
                    {
                        if (Installation.EnumAction.Uninstall != job)
                        {
                            DisplayTargetDir((null != setup) ? setup : installed, lvI);
                        }
                    }
                    if (bInstall)
                    {
                        // SelfManaged components are drawn greyed, with a LightGray background and
                        // DarkGray text. All other rows use the normal window colors.
                        bool bPathFix = !(Installation.EnumAction.SelfManaged == actualState);

                        // An install row starts checked only when its action is CustomInstall.
                        lvI.Checked = (Installation.EnumAction.CustomInstall == actualState);
                        lvI.BackColor = ((bPathFix) ? SystemColors.Window : Color.LightGray);
                        lvI.ForeColor = ((bPathFix) ? SystemColors.WindowText : Color.DarkGray);
                        LogItemState(setup.UpgradeCode, lvI);
                    }
                    else
                    {
                        // An uninstall row starts checked when the installed entry's action is
                        // Uninstall.
                        lvI.Checked = (Installation.EnumAction.Uninstall == actualState);
                    }
                }
                else
                {
                    Helper.Log = String.Format("\n  Hide {0} and use default selected action.", (null != setup) ? setup.ProductName : installed.ProductName);
                }
            }
            catch (Exception err)
            {
                Helper.Log = err.ToString();
            }
            finally
            {
                m_bUserAction = true;
            }
        }

        /// <summary>
        /// Writes the enum name of setup.Action into the subitem named "Action". If no subitem has
        /// that name, IndexOfKey returns -1, the indexer throws, and the error is logged.
        /// </summary>
        private void DisplayAction(Installation setup, ListViewItem line)
        {
            try
            {
                if (null != line &&
                    null != line.SubItems &&
                    null != setup)
                {
                    line.SubItems[line.SubItems.IndexOfKey("Action")].Text = setup.Action.ToString();
                }
            }
            catch (Exception err)
            {
                Helper.Log = err.ToString();
            }
        }
        /// <summary>
        /// When TargetDir is null or empty, a default path is built and stored back into the
        /// Installation so that later reads see the same path. It starts from
        /// Helper.ProgramFilesx86(), adds Manufacturer, then adds ProductName, or Title if there is
        /// no product name. For example, root R with Manufacturer "Maker" and ProductName "Reader"
        /// gives R\Maker\Reader on Windows.
        /// </summary>
        private void DisplayTargetDir(Installation setup, ListViewItem line)
        {
            try
            {
                if (null != line &&
                    null != line.SubItems &&
                    null != setup)
                {
                    string sTargetDir = setup.TargetDir;
                    if (null == sTargetDir ||
                        0 == sTargetDir.Length)
                    {
                        sTargetDir = Helper.ProgramFilesx86();
                        if (null != setup.Manufacturer &&
                            0 < setup.Manufacturer.Length)
                        {
                            sTargetDir = sTargetDir + System.IO.Path.DirectorySeparatorChar + setup.Manufacturer;
                        }
                        if (null != setup.ProductName &&
                            0 < setup.ProductName.Length)
                        {
                            sTargetDir = sTargetDir + System.IO.Path.DirectorySeparatorChar + setup.ProductName;
                        }
                        else if (null != setup.Title &&
                                 0 < setup.Title.Length)
                        {
                            sTargetDir = sTargetDir + System.IO.Path.DirectorySeparatorChar + setup.Title;
                        }

                        setup.TargetDir = sTargetDir;
                    }

                    line.SubItems[line.SubItems.IndexOfKey("TargetDir")].Text = setup.TargetDir;
                }
            }
            catch (Exception err)
            {
                Helper.Log = err.ToString();
            }
        }
        /// <summary>
        /// Logs the row's state only for upgrade codes found in Logic.Available, and logs nothing
        /// for other codes. "Path is fix" prints True for SelfManaged components.
        /// </summary>
        private void LogItemState(string sUpgradeCode, ListViewItem line)
        {
            try
            {
                bool bPathFix = false;
                Installation setup = null;

                if (null != Logic.Available &&
                    Logic.Available.ContainsKey(sUpgradeCode))
                {
                    setup = Logic.Available[sUpgradeCode];
                    bPathFix = !(Installation.EnumAction.SelfManaged == setup.Action);

                    Helper.Log = String.Format("\n    {0}", setup.ProductName);
                    Helper.Log = String.Format("      Selected   : {0}", (line.Checked) ? "Yes" : "No");
                    Helper.Log = String.Format("      TargetDir  : {0}", setup.TargetDir);
                    Helper.Log = String.Format("      Path is fix: {0}", (!bPathFix).ToString());
                }
            }
            catch (Exception err)
            {
                Helper.Log = err.ToString();
            }
        }

        private void m_LVwComponents_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            try
            {
                Dictionary<string, string> args = null;

                // Only changes made by the user are handled here. Changes made while
                // ListViewInsertLine sets Checked are ignored.
                if (m_bUserAction)
                {
                    if (null != e.Item.Tag)
                    {
                        args = new Dictionary<string, string>();
                        args.Add("UpgradeCode", (string)e.Item.Tag);
                        args.Add("SwitchOn", e.Item.Checked.ToString());
                        // The state receives the row's upgrade code and its new check state as the
                        // text "True" or "False".
                        Logic.ActualState.Action(State.EnumAction.SwitchAction, args);
                    }
                    else
                    {
                        // A row without an upgrade code in its Tag cannot stay checked, so the
                        // check is undone.
                        e.Item.Checked = false;
                    }
                }
            }
            catch (Exception err)
            {
                Helper.Log = err.ToString();
            }
        }
        private void m_LVwComponents_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Only the first selected row is used. It copies that row's TargetDir cell into
                // the text box and stores its upgrade code in the browse button's Tag, which
                // m_BtnTargetDir_Click reads.
                if (null != m_LVwComponents && 0 < m_LVwComponents.SelectedItems.Count)
                {
                    ListViewItem line = m_LVwComponents.SelectedItems[0];
                    if (null != line && null != line.SubItems)
                    {
                        m_EBxTargetDir.Text = line.SubItems[line.SubItems.IndexOfKey("TargetDir")].Text;
                        m_BtnTargetDir.Tag = line.Tag;
                    }
                }
            }
            catch (Exception err)
            {
                Helper.Log = err.ToString();
            }
        }

        private void m_BtnTargetDir_Click(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog dlg = new FolderBrowserDialog();
                // The folder dialog opens at the directory currently shown for the selected row.
                dlg.SelectedPath = m_EBxTargetDir.Text;

                if (DialogResult.OK == dlg.ShowDialog())
                {
                    Installation setup = null;
                    string sUpgradeCode = (string)m_BtnTargetDir.Tag;

                    // Logic.Available is searched before Logic.Existing, so if a code appears in
                    // both, the available entry receives the new directory.
                    if (null != Logic.Available &&
                        Logic.Available.ContainsKey(sUpgradeCode))
                    {
                        setup = Logic.Available[sUpgradeCode];
                    }
                    else if (null != Logic.Existing &&
                             Logic.Existing.ContainsKey(sUpgradeCode))
                    {
                        setup = Logic.Existing[sUpgradeCode];
                    }
                    if (null != setup)
                    {
                        setup.TargetDir = dlg.SelectedPath;
                        m_EBxTargetDir.Text = setup.TargetDir;
                        // UpdateUI rebuilds every row so that the new directory appears in the
                        // TargetDir column. The rebuilt rows have no selection, but the text box
                        // keeps the new path.
                        UpdateUI();
                    }
                    else
                    {
                        // If no component matches the stored upgrade code, the chosen path is
                        // discarded and the text box is cleared.
                        m_EBxTargetDir.Text = "";
                    }
                }
            }
            catch (Exception err)
            {
                Helper.Log = err.ToString();
            }
        }
    }
}
