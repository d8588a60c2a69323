using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using MatrixAdministrator;
using Xunit;

namespace TalteTo.Tests
{
    /// <summary>Issue 9: export, macros, connection schema, clone, verification.</summary>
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
                string[] strLines = File.ReadAllLines(strFile + ".csv");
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
                PagesTests.Edit(p, 2, f => Dialogs.Find<TextBox>(f, "tbxValue").Text = "33.3");
                PagesTests.Edit(p, 3, f => Dialogs.Find<ComboBox>(f).SelectedIndex = 2);
                using (Dialogs d = new Dialogs(f => { Dialogs.FileDialog(f, strMacro); return true; }))
                {
                    p.Field<ToolStripButton>("tsbStopRecord").PerformClick();
                }
                Assert.Contains("<WritePageData channel=\"0\" row=\"16\" column=\"3\">33.3;</WritePageData>", File.ReadAllText(strMacro));

                // A second macro fails: no page at its address.
                string strBad = Path.Combine(p.Dir, "bad.pmf");
                File.WriteAllText(strBad, File.ReadAllText(strMacro).Replace("row=\"16\" column=\"3\"", "row=\"7\" column=\"7\""));
                PagesTests.Edit(p, 2, f => Dialogs.Find<TextBox>(f, "tbxValue").Text = "50");
                Assert.Equal("50;", p.Device(1, 0, 0, 3));

                List<string> arlErrors = new List<string>();
                Dictionary<int, List<CommunicationErrorArgument>> dicErrors = null;
                using (Dialogs d = new Dialogs(f =>
                {
                    // The macro list: find the macros in the file explorer (file system, no WMI) and double-click them.
                    GUIControls.FileExplorer fep = Dialogs.Find<GUIControls.FileExplorer>(f);
                    TreeView tvFolders = Plugin.Get<TreeView>(fep, "tvFolders");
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
                        Plugin.Call(fep, "lvFiles_DoubleClick", lvFiles, EventArgs.Empty);
                    }
                    GUIControls.ListViewEx lve = Dialogs.Find<GUIControls.ListViewEx>(f);
                    Assert.Equal(2, lve.Items.Count);
                    Dialogs.Find<NumericUpDown>(f).Value = 10;
                    Dialogs.Click(f, "Start");
                    dicErrors = Plugin.Get<Dictionary<int, List<CommunicationErrorArgument>>>(f, "_arlPageMacroErrors");
                    Assert.Equal(2, Plugin.Get<List<Control>>(f, "_arlMacroResultImage").Count);
                    lve.Items[1].Selected = true;
                    // (a dialog opened from this handler is answered by a timer of its own)
                    using (Dialogs d2 = new Dialogs(g =>
                    {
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
                Assert.Equal(new int[] { 1 }, new List<int>(dicErrors.Keys).ToArray());
                Assert.Equal(new string[] { "7 No page at channel 0, column 7, row 7" }, arlErrors.ToArray());
            }
        }

        private static TreeNode Find(TreeNodeCollection nodes, string strText)
        {
            foreach (TreeNode tn in nodes) if (tn.Text == strText) return tn;
            throw new InvalidOperationException("No node " + strText);
        }
    }
}
