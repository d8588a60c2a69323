/*
 * Drives the plug-in's toolbar end to end through the Plugin fixture. It covers CSV export, macro
 * recording and replay, printing the connection schema, cloning rows through an XML file, the
 * verification button and the calibration dialog. Each toolbar click opens a modal form; a Dialogs
 * callback fills it, clicks through and closes it while the click is still running. Results are
 * then checked in files under p.Dir, on the device through p.Device, and in the errors the host
 * collected. Private fields, methods and handlers are reached through Plugin.Get, Plugin.Call or
 * plain reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using MatrixAdministrator;
using Xunit;

namespace TalteTo.Tests
{
    /// <summary>Export, macros, connection schema, clone, verification.</summary>
    public class ToolbarTests
    {
        [Fact]
        public void Export_WizardWritesChosenMatricesToCsvWithSeparator()
        {
            using (Plugin p = new Plugin())
            {
                string strFile = Path.Combine(p.Dir, "export");
                using (Dialogs d = new Dialogs(f =>
                {
                    // Unchecks the second matrix, so no Inputs rows reach the file. Separator
                    // choice 1 gives the tab-separated lines expected below.
                    Dialogs.Find<CheckedListBox>(f).SetItemChecked(1, false);
                    Dialogs.Click(f, "Next");
                    Dialogs.Find<ComboBox>(f, "cmbSeparator").SelectedIndex = 1;
                    Dialogs.Click(f, "Next");
                    Dialogs.Find<TextBox>(f, "tbxFileName").Text = strFile;
                    Dialogs.Click(f, "Finish");
                    return true;
                }))
                {
                    p.Field<ToolStripButton>("tsbExport").PerformClick();
                }
                // The wizard appends the .csv extension to the name entered.
                string[] strLines = File.ReadAllLines(strFile + ".csv");
                // Each expected line is matched whole, trailing tabs included, so the column count
                // is checked too.
                Assert.Equal("VELNEFEN master\t\t4711\t", strLines[0]);
                Assert.Contains("Factor\tFlow factor\t12.5\tm3/h\t\t\t", strLines);
                Assert.Contains("Serial\tBaud rate / parity\t9600\teven\t\t\t", strLines);
                Assert.DoesNotContain(strLines, l => l.StartsWith("Input 1"));
                Assert.Empty(p.Host.Errors);
            }
        }

        [Fact]
        public void Macro_RecordSavesPmfAndPlayReplaysWithResultsAndErrors()
        {
            using (Plugin p = new Plugin())
            {
                string strMacro = Path.Combine(p.Dir, "record.pmf");
                p.Field<ToolStripButton>("tsbStartRecord").PerformClick();
                p.Select(0, 0);
                // Both edits happen while recording; only the first is looked for in the saved
                // file.
                PagesTests.Edit(p, 2, f => Dialogs.Find<TextBox>(f, "tbxValue").Text = "33.3");
                PagesTests.Edit(p, 3, f => Dialogs.Find<ComboBox>(f).SelectedIndex = 2);
                using (Dialogs d = new Dialogs(f => { Dialogs.FileDialog(f, strMacro); return true; }))
                {
                    p.Field<ToolStripButton>("tsbStopRecord").PerformClick();
                }
                // The edit of page index 2 in row 0, which p.Device(1, 0, 0, 3) reads, is recorded
                // as channel 0, row 16, column 3.
                Assert.Contains("<WritePageData channel=\"0\" row=\"16\" column=\"3\">33.3;</WritePageData>", File.ReadAllText(strMacro));

                // A second macro fails: no page at its address.
                string strBad = Path.Combine(p.Dir, "bad.pmf");
                // The copy points its write at row 7, column 7, where the device has no page; the
                // recorded file itself is left unchanged.
                File.WriteAllText(strBad, File.ReadAllText(strMacro).Replace("row=\"16\" column=\"3\"", "row=\"7\" column=\"7\""));
                // Writing 50 first makes the replay of the good macro visible, because it must
                // bring 33.3 back.
                PagesTests.Edit(p, 2, f => Dialogs.Find<TextBox>(f, "tbxValue").Text = "50");
                Assert.Equal("50;", p.Device(1, 0, 0, 3));

                List<string> arlErrors = new List<string>();
                Dictionary<int, List<CommunicationErrorArgument>> dicErrors = null;
                using (Dialogs d = new Dialogs(f =>
                {
                    // The macro list: find the macros in the file explorer (file system, no WMI) and double-click them.
                    GUIControls.FileExplorer fep = Dialogs.Find<GUIControls.FileExplorer>(f);
                    TreeView tvFolders = Plugin.Get<TreeView>(fep, "tvFolders");
                    // The walk starts at the third child of the first root node. It descends one
                    // folder per part of p.Dir, selecting each folder before searching its
                    // children.
                    TreeNode tn = tvFolders.Nodes[0].Nodes[2];
                    foreach (string strPart in p.Dir.Trim('/').Split('/'))
                    {
                        tvFolders.SelectedNode = tn;
                        tn = Find(tn.Nodes, strPart);
                    }
                    tvFolders.SelectedNode = tn;
                    ListView lvFiles = Plugin.Get<ListView>(fep, "lvFiles");
                    foreach (string strName in new string[] { "record.pmf", "bad.pmf" })
                    {
                        lvFiles.SelectedItems.Clear();
                        foreach (ListViewItem itm in lvFiles.Items) itm.Selected = (itm.Text == strName);
                        // Selects only the named file, then calls the double-click handler, which
                        // puts the file on the macro list.
                        Plugin.Call(fep, "lvFiles_DoubleClick", lvFiles, EventArgs.Empty);
                    }
                    GUIControls.ListViewEx lve = Dialogs.Find<GUIControls.ListViewEx>(f);
                    Assert.Equal(2, lve.Items.Count);
                    Dialogs.Find<NumericUpDown>(f).Value = 10;
                    Dialogs.Click(f, "Start");
                    // Read after Start has returned; the error lists are keyed by the macro's
                    // position in the list.
                    dicErrors = Plugin.Get<Dictionary<int, List<CommunicationErrorArgument>>>(f, "_arlPageMacroErrors");
                    Assert.Equal(2, Plugin.Get<List<Control>>(f, "_arlMacroResultImage").Count);
                    lve.Items[1].Selected = true;
                    // (a dialog opened from this handler is answered by a timer of its own)
                    using (Dialogs d2 = new Dialogs(g =>
                    {
                        // Columns 4 and 5 of each error line are joined, with trailing NUL
                        // characters cut from the second.
                        foreach (ListViewItem itm in ((PageMakroError)g).livPageMacroError.Items) arlErrors.Add(itm.SubItems[4].Text + " " + itm.SubItems[5].Text.TrimEnd((char)0));
                        g.Close();
                        return true;
                    }))
                    {
                        Plugin.Call(f, "lviListMacro_DoubleClick", lve, EventArgs.Empty);
                    }
                    Dialogs.Click(f, "Close");
                    return true;
                }))
                {
                    p.Field<ToolStripButton>("tsbPlayRecord").PerformClick();
                }
                Assert.Equal("33.3;", p.Device(1, 0, 0, 3));
                // Only the macro at position 1 failed, with one error naming channel 0, column 7,
                // row 7.
                Assert.Equal(new int[] { 1 }, new List<int>(dicErrors.Keys).ToArray());
                Assert.Equal(new string[] { "7 No page at channel 0, column 7, row 7" }, arlErrors.ToArray());
            }
        }

        [Fact]
        public void ConnectionSchema_PrintsTheTerminalPlan()
        {
            // Mono binds the print system at start: the printer stand-in (stubs/Printer) comes with a
            // runner of its own.
            string strSpool = Environment.GetEnvironmentVariable("PRINTER_SPOOL");
            // Only a process without TALTETO_CHILD creates the spool folder; its path reaches the
            // runner through PRINTER_SPOOL.
            if (Environment.GetEnvironmentVariable("TALTETO_CHILD") == null)
            {
                strSpool = Path.Combine(Path.GetTempPath(), "talteto-spool-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(strSpool);
            }
            try
            {
                // The runner's library path puts stubs/Printer/bin first. Where Child.Run returns
                // false, the printing has run elsewhere, and only the single PostScript file it
                // left is checked.
                if (!Child.Run("TalteTo.Tests.ToolbarTests.ConnectionSchema_PrintsTheTerminalPlan", "PRINTER_SPOOL=" + strSpool,
                               "LD_LIBRARY_PATH=" + Path.Combine(Child.RepoRoot, "stubs/Printer/bin") + ":" + Environment.GetEnvironmentVariable("LD_LIBRARY_PATH")))
                {
                    Assert.Single(Directory.GetFiles(strSpool, "*.ps"));
                    return;
                }
            }
            finally
            {
                // The finally runs in both processes, but only the one that created the folder
                // deletes it.
                if (Environment.GetEnvironmentVariable("TALTETO_CHILD") == null) Directory.Delete(strSpool, true);
            }

            using (Plugin p = new Plugin())
            {
                // The print system must list the print-to-file printer that the library path
                // supplies.
                Assert.Contains("TALRILIA-PrintFile", System.Linq.Enumerable.Cast<string>(System.Drawing.Printing.PrinterSettings.InstalledPrinters));
                using (Dialogs d = new Dialogs(f => { Dialogs.Click(f, "OK"); return true; }))
                {
                    p.Field<ToolStripButton>("tsbConnectionSchema").PerformClick();
                    Assert.Single(d.Seen);
                }
                string[] strJobs = Directory.GetFiles(strSpool, "*.ps");
                Assert.Single(strJobs);
                // The "%%Pages: 1" comment in the PostScript job shows that the schema went onto
                // one page.
                Assert.Contains("%%Pages: 1", File.ReadAllText(strJobs[0]));
                Assert.Empty(p.Host.Errors);

                // The text on that page: captions and modules as read from the device.
                PageHandler pgh = p.Field<PageHandler>("_pghPageHandler");
                object[] args = new object[] { new TabellenText() };
                // Reflection passes the TabellenText through the args array, and it is read back
                // from args[0] below.
                typeof(PageHandler).GetMethod("GetTabellenText", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(pgh, args);
                Modul[] modules = new Modul[10];
                // After Invoke, argsModule[4] holds the modules array, even if the method replaced
                // it through a ref or out parameter.
                object[] argsModule = new object[] { 5, 17, 18, true, modules, ModulTyp.Input };
                typeof(PageHandler).GetMethod("GetModuleInfo", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(pgh, argsModule);
                modules = (Modul[])argsModule[4];
                string strPlan = (string)typeof(PageHandler).GetMethod("GetKlemmenTxt", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(pgh, new object[] { modules, args[0] });
                // The plan uses CRLF line ends and fixed-width columns, so each part is matched
                // with its exact spaces.
                Assert.StartsWith("VELNEFEN master \t# 4711\r\n", strPlan);
                Assert.Contains("Module 1", strPlan);
                foreach (string strPart in new string[] { "   Module 1    |      Terminal     | Inputs\r\n", "|   02              | water,pulse,rising,on\r\n", "|              04   | \r\n", " Power Supply  |" })
                {
                    Assert.Contains(strPart, strPlan);
                }
            }
        }

        [Fact]
        public void Clone_ExportsChosenRowsAndClonesPagesAtOrAboveLockLevel()
        {
            using (Plugin p = new Plugin())
            {
                string strClone = Path.Combine(p.Dir, "clone.xml");
                PageHandler pgh = p.Field<PageHandler>("_pghPageHandler");
                using (Dialogs d = new Dialogs(f =>
                {
                    Dialogs.Find<Button>(f, "btnLoad").PerformClick();
                    TreeView tev = Dialogs.Find<TreeView>(f, "tevMatrices");
                    Assert.Equal(new string[] { "General", "Bus", "Service", "Info" }, new string[] { tev.Nodes[0].Nodes[0].Text, tev.Nodes[0].Nodes[1].Text, tev.Nodes[0].Nodes[2].Text, tev.Nodes[0].Nodes[3].Text });
                    // Double-clicking a node adds that row to the export: General and Service of
                    // the first matrix, and the first row of the second. The Bus row is left out,
                    // which is why "Primary address" must be absent from the file.
                    foreach (TreeNode tn in new TreeNode[] { tev.Nodes[0].Nodes[0], tev.Nodes[0].Nodes[2], tev.Nodes[1].Nodes[0] })
                    {
                        tev.SelectedNode = tn;
                        Plugin.Call(f, "tevMatrices_DoubleClick", tev, EventArgs.Empty);
                    }
                    using (Dialogs d2 = new Dialogs(g => { Dialogs.FileDialog(g, strClone); return true; }))
                    {
                        Dialogs.Find<Button>(f, "btnChoose").PerformClick();
                    }
                    Dialogs.Find<Button>(f, "btnExport").PerformClick();
                    // The export runs as a job whose end is detected when the progress bar is
                    // hidden again.
                    Assert.True(Dialogs.Wait(() => !Dialogs.Find<ProgressBar>(f, "pgbExport").Visible));
                    Assert.True(File.Exists(strClone));

                    // Pages changed on the device after the export: cloning writes them back,
                    // except the page below the device's lock level.
                    pgh.writePage(0, 0x10, 3, "77;");
                    // Together with the 77 just written to row 0x10, column 3, this overwrites
                    // exported values on the device; next, the file's 42 is raised to 43.
                    pgh.writePage(0, 0x20, 1, "999;");
                    File.WriteAllText(strClone, File.ReadAllText(strClone).Replace("<Value>42</Value>", "<Value>43</Value>"));
                    Dialogs.Find<TabControl>(f).SelectedIndex = 1;
                    Application.DoEvents();
                    Dialogs.Find<Button>(f, "btnClone").PerformClick();
                    Assert.True(Dialogs.Wait(() => !Dialogs.Find<ProgressBar>(f, "pgbClone").Visible));
                    // A successful clone leaves the error list empty and the error tab off the tab
                    // control.
                    Assert.Empty(Plugin.Get<ListView>(f, "livErrorPages").Items);
                    Assert.False(Plugin.Get<TabControl>(f, "tbcFunctionTab").TabPages.Contains(Plugin.Get<TabPage>(f, "tbpError")));

                    // a clone file gone since it was chosen: the job's error is shown
                    File.Move(strClone, strClone + ".away");
                    // With the file moved away, this clone job fails.
                    Dialogs.Find<Button>(f, "btnClone").PerformClick();
                    // Cancel (still enabled only if the job's end was not handled) lets the form close.
                    try { Assert.True(Dialogs.Wait(() => !Dialogs.Find<ProgressBar>(f, "pgbClone").Visible)); }
                    finally { Dialogs.Find<Button>(f, "btnCancel").PerformClick(); }
                    Assert.True(Plugin.Get<TabControl>(f, "tbcFunctionTab").TabPages.Contains(Plugin.Get<TabPage>(f, "tbpError")));
                    Assert.Contains("Exception", Plugin.Get<Label>(f, "lblException").Text);
                    // The file is moved back so the asserts after the dialog can read it.
                    File.Move(strClone + ".away", strClone);
                    Dialogs.Find<Button>(f, "btnClose").PerformClick();
                    return true;
                }))
                {
                    p.Field<ToolStripButton>("tsbClone").PerformClick();
                }
                string strXml = File.ReadAllText(strClone);
                Assert.Contains("Flow factor", strXml);
                Assert.DoesNotContain("Primary address", strXml);
                // Cloning restores 12.5 and 10 over the later changes. The device still holds 42
                // for the page whose value the file raised to 43.
                Assert.Equal("12.5;", p.Device(1, 0, 0, 3));
                Assert.Equal("10;", p.Device(2, 0, 0, 1));
                Assert.Equal("42;", p.Device(1, 0, 2, 4));
                Assert.Empty(p.Host.Errors);
            }
        }

        [Fact]
        public void Verification_OnlyWithLicenseeDataAndTheKeyCheckRefuses()
        {
            using (Plugin p = new Plugin())
            {
                // Without licensee data the button stays hidden.
                Assert.False(p.Field<ToolStripButton>("tsbVerification").Visible);
            }
            // With licensee data given, the button shows, and the company line is read into the
            // plug-in's AppINI.
            using (Plugin p = new Plugin(true, "Company=Test GmbH\nCity=Hamburg\nID=4660\n"))
            {
                ToolStripButton tsb = p.Field<ToolStripButton>("tsbVerification");
                Assert.True(tsb.Visible);
                Assert.Equal("Test GmbH", p.Field<PluginInterface.AppINI>("_aiiIni").Company);
                using (Dialogs d = new Dialogs(f => { f.Close(); return true; }))
                {
                    tsb.PerformClick();
                    // The click must open no dialog; the one-period wait gives a dialog time to
                    // appear.
                    Dialogs.Wait(() => false, 1);
                    Assert.Empty(d.Seen);
                }
                Assert.Empty(p.Host.Errors);
            }
        }

        [Fact]
        public void Calibration_DialogPeriodeAndPageHandlerCalibration()
        {
            using (Plugin p = new Plugin())
            {
                int intPeriode = 0;
                using (Calibration clb = new Calibration())
                using (Dialogs d = new Dialogs(f => { Dialogs.Find<NumericUpDown>(f).Value = 3; Dialogs.Click(f, "Calibration"); return true; }))
                {
                    // The callback sets the period to 3 and clicks Calibration, which closes the
                    // dialog with OK.
                    Assert.Equal(DialogResult.OK, clb.ShowDialog());
                    intPeriode = clb.Periode;
                }
                Assert.Equal(3, intPeriode);
                PageHandler pgh = p.Field<PageHandler>("_pghPageHandler");
                // The period is added to the start year, so 2026 + 3 gives the end year "2029".
                // The result then appears in row 11, column 8 as "3132;".
                pgh.calibration("2026", (2026 + intPeriode).ToString(), 4660);
                Assert.Empty(p.Host.Errors);
                Assert.Equal("3132;", p.Device(0, 0, 11, 8));

                // Refused by the device: the error reaches the host under the step's label.
                pgh.writePage(0, 11, 8, "0;");
                // After the write and the disconnect, the second calibration must fail, and its
                // single host error is labelled with step 3.
                pgh.disconnect();
                pgh.calibration("2026", "2029", 4660);
                Assert.Single(p.Host.Errors);
                Assert.StartsWith("3: Not connected", p.Host.Errors[0]);
            }
        }

        private static TreeNode Find(TreeNodeCollection nodes, string strText)
        {
            foreach (TreeNode tn in nodes) if (tn.Text == strText) return tn;
            // A missing folder stops the walk with the name that was not found.
            throw new InvalidOperationException("No node " + strText);
        }
    }
}
