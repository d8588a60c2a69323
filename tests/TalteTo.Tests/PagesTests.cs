using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MatrixAdministrator;
using Xunit;

namespace TalteTo.Tests
{
    /// <summary>Issue 8: connect, browse, edit pages, main screen, language.</summary>
    public class PagesTests
    {
        [Fact]
        public void Connect_ReadsMatrixInformationAndFillsNavigators()
        {
            using (Plugin p = new Plugin())
            {
                Assert.Empty(p.Host.Errors);
                Assert.Equal(8, p.Field<int>("_intMaxColumns"));
                Assert.Equal(4, p.Field<int>("_intMaxRows"));
                Assert.Equal(new string[] { "Device", "Inputs" }, p.Field<string[]>("_strMartrices"));
                Assert.Equal(new Version(1, 2, 0), p.Field<Version>("_vsnCPUFWVersion"));
                Assert.True(p.Field<ToolStripButton>("tsbConnectionSchema").Enabled);
                RW[] rws = Plugin.Get<RW[]>(p.Field<PageHandler>("_pghPageHandler"), "_rwsRechenwerk");
                Assert.Equal(new int[] { 5, 6, -1 }, new int[] { rws[0].PrimaryAddress, rws[1].PrimaryAddress, rws[2].PrimaryAddress });
                Assert.Equal(12345679, rws[1].SecondaryAddress);
                TreeView trv = Plugin.Get<TreeView>(p.Field<GUIControls.InfoPageViewer>("_ipvRowNavigator"), "_trvColumnNavigator");
                Assert.Equal(2, trv.Nodes.Count);
                Assert.Equal("Inputs", trv.Nodes[1].Text);
            }
        }

        [Fact]
        public void Browse_MatrixListsRowsRowListsPagesChannelTabReloads()
        {
            using (Plugin p = new Plugin())
            {
                p.Select(0);
                TreeView trv = Plugin.Get<TreeView>(p.Field<GUIControls.InfoPageViewer>("_ipvRowNavigator"), "_trvColumnNavigator");
                Assert.Equal(new string[] { "General", "Bus", "Service", "Info" }, Texts(trv.Nodes[0].Nodes));

                p.Select(0, 1);
                List<Control> arlPages = p.Pages;
                Assert.Equal(7, arlPages.Count);
                Assert.Equal("IndexPageControl", arlPages[0].GetType().Name);
                Assert.Equal("5", Dialogs.Find<TextBox>(arlPages[0]).Text);
                Assert.Equal("Device: Bus", Plugin.Get<Label>(p.Field<GUIControls.RowPageViewer>("_rpvColumnNavigator"), "lblCaption").Text);

                // Two computing units: two channel tabs; the second shows channel 1's pages.
                TabControl tct = Plugin.Get<TabControl>(p.Field<GUIControls.RowPageViewer>("_rpvColumnNavigator"), "_tctChannel");
                Assert.Equal(2, tct.TabCount);
                tct.SelectedIndex = 1;
                Plugin.Call(p.Field<GUIControls.RowPageViewer>("_rpvColumnNavigator"), "_tctChannel_Clicked", tct, EventArgs.Empty);
                Assert.Equal("6", Dialogs.Find<TextBox>(p.Pages[0]).Text);
                Assert.Equal("NoPageControl", p.Pages[2].GetType().Name);
                Assert.Empty(p.Host.Errors);
            }
        }

        [Fact]
        public void Edit_EachPageTypeWritesTheDeviceAndShowsTheNewValue()
        {
            using (Plugin p = new Plugin())
            {
                p.Select(0, 0);
                Edit(p, 0, f => { Dialogs.Find<TextBox>(f, "tbxValue1").Text = "Tank"; Dialogs.Find<TextBox>(f, "tbxValue2").Text = "Cellar 2"; });
                Assert.Equal("Tank;Cellar 2;", p.Device(1, 0, 0, 1));
                Edit(p, 1, f => Dialogs.Find<DateTimePicker>(f).Value = new DateTime(2027, 1, 2, 3, 4, 0));
                Assert.Equal("02.01.27 03:04;", p.Device(1, 0, 0, 2));
                Edit(p, 2, f => Dialogs.Find<TextBox>(f, "tbxValue").Text = "33.3");
                Assert.Equal("33.3;", p.Device(1, 0, 0, 3));
                Edit(p, 3, f => Dialogs.Find<ComboBox>(f).SelectedIndex = 2);
                Assert.Equal("2;", p.Device(1, 0, 0, 4));
                Edit(p, 5, f => Dialogs.Find<TextBox>(f, "tbxValue").Text = "2000.5");
                Assert.Equal("2000.5;", p.Device(1, 0, 0, 6));
                Edit(p, 6, f => Dialogs.Find<TextBox>(f, "tbxLinkPage").Text = "1.0.1.2");
                Assert.Equal("1.0.1.2;;;;", p.Device(0, 0, 12, 9));
                Assert.Equal(new string[] { "Tank", "Cellar 2" }, new string[] { Dialogs.Find<TextBox>(p.Pages[0], "tbxValue1").Text, Dialogs.Find<TextBox>(p.Pages[0], "tbxValue2").Text });
                Assert.Equal("GJ", Dialogs.Find<TextBox>(p.Pages[3]).Text);

                p.Select(0, 1);
                Edit(p, 2, f => { Dialogs.Find<ComboBox>(f, "cmbElementListOne").SelectedIndex = 0; Dialogs.Find<ComboBox>(f, "cmbElementListTwo").SelectedIndex = 2; });
                Assert.Equal("0;2;", p.Device(1, 0, 1, 3));
                Assert.Equal("300", Dialogs.Find<TextBox>(p.Pages[2], "tbxElementListOne").Text);

                p.Select(1);
                p.Select(1, 0);
                Edit(p, 0, f => Dialogs.Find<TextBox>(f, "tbxValue").Text = "250");
                Assert.Equal("250;", p.Device(2, 0, 0, 1));
                p.Select(1, 1);
                Edit(p, 1, f => Dialogs.Find<TextBox>(f, "tbxValue").Text = "7");
                Assert.Equal("7;", p.Device(2, 0, 1, 2));
                Assert.Equal("7", Dialogs.Find<TextBox>(p.Pages[1], "tbxValue").Text);
                Assert.Empty(p.Host.Errors);
            }
        }

        /// <summary>Presses the edit button of the page control at intIndex, fills its dialog and confirms it.</summary>
        internal static void Edit(Plugin p, int intIndex, Action<Form> fill, string strButton = "btnParametrieren")
        {
            Control ctlPage = p.Pages[intIndex];
            using (Dialogs d = new Dialogs(f => { fill(f); Dialogs.Find<Button>(f, strButton).PerformClick(); return true; }))
            {
                Plugin.Get<Button>(ctlPage, "btnEdit").PerformClick();
                Assert.Single(d.Seen);
            }
            Application.DoEvents();
        }

        private static string[] Texts(TreeNodeCollection nodes)
        {
            List<string> arl = new List<string>();
            foreach (TreeNode n in nodes) arl.Add(n.Text);
            return arl.ToArray();
        }
    }
}
