/*
 * Drives the matrix plug-in end to end through its WinForms controls. Each test builds a Plugin,
 * which the assertions show connected to a device with two matrices, and then selects tree nodes,
 * presses page buttons and answers the dialogs that open. Private fields of the plug-in and its
 * viewers are read by name through Field and Get, so renaming one breaks the tests only at run
 * time. Edits go through the Edit helper, and their results are checked both on the device through
 * p.Device and on the page shown afterwards. Drag sends real mouse events through the X server, so
 * the main screen test needs an X display.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using MatrixAdministrator;
using Xunit;

namespace TalteTo.Tests
{
    /// <summary>Connect, browse, edit pages, main screen, language.</summary>
    public class PagesTests
    {
        /// <summary>
        /// Right after construction the plug-in must hold an 8 by 4 matrix layout, both matrix
        /// names and firmware 1.2.0, with no host error. The computing units carry primary
        /// addresses 30 and 31, and the third slot holds -1. The row navigator gets one top node
        /// per matrix name, so its count of 2 matches the names array.
        /// </summary>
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
                Assert.Equal(new int[] { 30, 31, -1 }, new int[] { rws[0].PrimaryAddress, rws[1].PrimaryAddress, rws[2].PrimaryAddress });
                Assert.Equal(40000031, rws[1].SecondaryAddress);
                TreeView trv = Plugin.Get<TreeView>(p.Field<GUIControls.InfoPageViewer>("_ipvRowNavigator"), "_trvColumnNavigator");
                Assert.Equal(2, trv.Nodes.Count);
                Assert.Equal("Inputs", trv.Nodes[1].Text);
            }
        }

        /// <summary>
        /// Selecting matrix 0 lists its four rows. Selecting row 1 fills seven page controls; the
        /// first is an index page showing the unit's primary address 30, and the caption joins
        /// matrix and row name.
        /// </summary>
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
                Assert.Equal("30", Dialogs.Find<TextBox>(arlPages[0]).Text);
                Assert.Equal("Device: Bus", Plugin.Get<Label>(p.Field<GUIControls.RowPageViewer>("_rpvColumnNavigator"), "lblCaption").Text);

                // Two computing units: two channel tabs; the second shows channel 1's pages.
                TabControl tct = Plugin.Get<TabControl>(p.Field<GUIControls.RowPageViewer>("_rpvColumnNavigator"), "_tctChannel");
                Assert.Equal(2, tct.TabCount);
                // The tab is set and then the handler is called directly, as a click would call
                // it. The second tab's pages must then show address 31, the second unit, and its
                // page 2 is a NoPageControl.
                tct.SelectedIndex = 1;
                Plugin.Call(p.Field<GUIControls.RowPageViewer>("_rpvColumnNavigator"), "_tctChannel_Clicked", tct, EventArgs.Empty);
                Assert.Equal("31", Dialogs.Find<TextBox>(p.Pages[0]).Text);
                Assert.Equal("NoPageControl", p.Pages[2].GetType().Name);

                // A row of either matrix, with the other's rows still expanded, shows its own pages.
                p.Select(1);
                Label lblCaption = Plugin.Get<Label>(p.Field<GUIControls.RowPageViewer>("_rpvColumnNavigator"), "lblCaption");
                // Both matrices are expanded at this point. Choosing a row under node 0 and then
                // one under node 1 must switch caption and pages each time, ending with the second
                // matrix's row 1, whose value page shows 90.5.
                trv.SelectedNode = trv.Nodes[0].Nodes[1];
                Assert.Equal("Device: Bus", lblCaption.Text);
                Assert.Equal("30", Dialogs.Find<TextBox>(p.Pages[0]).Text);
                trv.SelectedNode = trv.Nodes[1].Nodes[1];
                Assert.Equal("Inputs: Input 2", lblCaption.Text);
                Assert.Equal("90.5", Dialogs.Find<TextBox>(p.Pages[0], "tbxValue").Text);
                Assert.Empty(p.Host.Errors);
            }
        }

        /// <summary>
        /// Code 4 on row 1 of matrix 0 is a structure change, as Edit_ControlBytePaths shows. With
        /// the device silent, its failure must reach the host as an error starting "4: " and leave
        /// no progress window open.
        /// </summary>
        [Fact]
        public void StructureChangeWhileTheDeviceFailsToAnswer_ItAndTheBrowsingAfterItAreReportedAndCloseTheProgressWindow()
        {
            using (Plugin p = new Plugin())
            {
                p.Select(0, 1);
                p.DeviceStopsAnswering();
                // 4: the write fails and the matrix information read again fails
                Edit(p, 3, f => Dialogs.Find<TextBox>(f, "tbxValue").Text = "3");
                Assert.Contains(p.Host.Errors, s => s.StartsWith("4: "));
                Assert.Equal(0, Plugin.ProgressWindows());
                // The device answers again; the navigators still show what was read before the failure.
                p.Field<PageHandler>("_pghPageHandler").connect();
                int intErrors = p.Host.Errors.Count;
                TabControl tct = Plugin.Get<TabControl>(p.Field<GUIControls.RowPageViewer>("_rpvColumnNavigator"), "_tctChannel");
                TreeView trv = Plugin.Get<TreeView>(p.Field<GUIControls.InfoPageViewer>("_ipvRowNavigator"), "_trvColumnNavigator");
                // After connect is called on the page handler, the test takes three browsing
                // steps: a channel tab change, a row selection and a matrix selection. Each must
                // add exactly one host error, and ++intErrors raises the expected count before
                // each comparison, so after the three steps the count is the start value plus 3.
                // No step may leave a progress window open.
                foreach (Action actChange in new Action[] {
                    () => { tct.SelectedIndex = 1; Plugin.Call(p.Field<GUIControls.RowPageViewer>("_rpvColumnNavigator"), "_tctChannel_Clicked", tct, EventArgs.Empty); },
                    () => trv.SelectedNode = trv.Nodes[0].Nodes[0],
                    () => trv.SelectedNode = trv.Nodes[1] })
                {
                    actChange();
                    Assert.Equal(++intErrors, p.Host.Errors.Count);
                    Assert.Equal(0, Plugin.ProgressWindows());
                }
            }
        }

        /// <summary>
        /// The asserted positions follow one pattern: matrix plus 1, then 0, then the row, then the
        /// page index plus 1. So page 2 of row 0 in matrix 0 lands at (1, 0, 0, 3), and page 1 of
        /// row 1 in matrix 1 lands at (2, 0, 1, 2). Stored values end with a semicolon, and the
        /// date 2027-01-02 03:04 becomes "02.01.27 03:04". The link page is the exception: it
        /// writes its target to (0, 0, 12, 9).
        /// </summary>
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
                // The pages shown after the edits must carry the new values. Page 3 shows "GJ"
                // after its list was set to index 2.
                Assert.Equal(new string[] { "Tank", "Cellar 2" }, new string[] { Dialogs.Find<TextBox>(p.Pages[0], "tbxValue1").Text, Dialogs.Find<TextBox>(p.Pages[0], "tbxValue2").Text });
                Assert.Equal("GJ", Dialogs.Find<TextBox>(p.Pages[3]).Text);

                p.Select(0, 1);
                // Both chosen indices, 0 and 2, are stored as "0;2;", and the first element text
                // box then shows "300" for index 0.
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

        [Fact]
        public void Edit_ControlBytePaths()
        {
            using (Plugin p = new Plugin())
            {
                // 1: calibration violation, written only after Yes
                p.Select(0, 2);
                string strQuestion = null;
                Func<Form, bool> answer = null;
                // answer is assigned anew in each round, and the callback given to Dialogs reads
                // that variable only when a form opens. This lets one Dialogs instance serve both
                // the No and the Yes round.
                using (Dialogs d = new Dialogs(f => answer(f)))
                {
                    foreach (string strAnswer in new string[] { "No", "Yes" })
                    {
                        answer = f =>
                        {
                            // The editor is told apart from the question box by its type name. Any
                            // other form is taken as the question: its caption is kept and the
                            // round's answer is clicked.
                            if (f.GetType().Name == "FloatPageEditValue") { Dialogs.Find<TextBox>(f, "tbxValue").Text = "500"; Dialogs.Find<Button>(f, "btnParametrieren").PerformClick(); }
                            else { strQuestion = f.Text; Dialogs.Click(f, strAnswer); }
                            return true;
                        };
                        Plugin.Get<Button>(p.Pages[0], "btnEdit").PerformClick();
                        // After No the device keeps its previous "100;"; after Yes it holds the
                        // entered "500;".
                        Assert.Equal(strAnswer == "No" ? "100;" : "500;", p.Device(1, 0, 2, 1));
                    }
                }
                Assert.Equal("Calibration", strQuestion);
                // 16: reload of the computing unit's data; 32: reload of the following columns
                Edit(p, 1, f => Dialogs.Find<TextBox>(f, "tbxValue").Text = "2.5");
                Assert.Equal("2.5;", p.Device(1, 0, 2, 2));
                Edit(p, 2, f => Dialogs.Find<TextBox>(f, "tbxValue").Text = "3");
                Assert.Equal("3", Dialogs.Find<TextBox>(p.Pages[2], "tbxValue").Text);

                // 2: address change, the host is told and the plug-in reconnects at the new address
                p.Select(0, 1);
                Edit(p, 0, f => Dialogs.Find<TextBox>(f, "tbxValue").Text = "7");
                // The host gets a change in which the primary address moves from 30 to 7, while
                // 40000030 appears on both sides. The page handler then uses address 7, and the
                // device holds "7;" at (0, 0, 9, 1).
                Assert.Equal(new int[] { 30, 40000030, 7, 40000030 }, p.Host.MeterChanges[0]);
                Assert.Equal(7, p.Field<PageHandler>("_pghPageHandler").PrimaryAddress);
                Assert.Equal("7;", p.Device(0, 0, 9, 1));

                // 4: structure change, matrix information read again
                Edit(p, 3, f => Dialogs.Find<TextBox>(f, "tbxValue").Text = "3");
                // Rows fall from 4 to 3 and the shown pages are cleared. After matrix 0 is
                // selected again, its tree lists 3 rows.
                Assert.Equal(3, p.Field<int>("_intMaxRows"));
                Assert.Empty(p.Pages);
                p.Select(0);
                TreeView trv = Plugin.Get<TreeView>(p.Field<GUIControls.InfoPageViewer>("_ipvRowNavigator"), "_trvColumnNavigator");
                Assert.Equal(3, trv.Nodes[0].Nodes.Count);
                Assert.Empty(p.Host.Errors);
            }
        }

        /// <summary>
        /// A value outside a page's limits ends up at the nearest limit. On row 0 page 2, 150
        /// stores "99.9;" and 0.1 stores "0.5;". On the second matrix the label reads "0 ... 20"
        /// and 99 stores "20;".
        /// </summary>
        [Fact]
        public void Edit_ValueOutsideLimitsIsRefusedAndLockedPageHasNoEdit()
        {
            using (Plugin p = new Plugin())
            {
                p.Select(0, 0);
                Edit(p, 2, f => Dialogs.Find<TextBox>(f, "tbxValue").Text = "150");
                Assert.Equal("99.9;", p.Device(1, 0, 0, 3));
                Edit(p, 2, f => Dialogs.Find<TextBox>(f, "tbxValue").Text = "0.1");
                Assert.Equal("0.5;", p.Device(1, 0, 0, 3));
                // the limits are read with a decimal point under a German culture too
                System.Globalization.CultureInfo culOld = System.Threading.Thread.CurrentThread.CurrentCulture;
                // Under de-DE the comma is the decimal separator, so reading the limits with the
                // current culture would misread 99.9. The finally block restores the thread's
                // culture so later code on this thread runs as before.
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                try
                {
                    Edit(p, 2, f => Dialogs.Find<TextBox>(f, "tbxValue").Text = "150");
                    Assert.Equal("99.9;", p.Device(1, 0, 0, 3));
                }
                finally
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = culOld;
                }
                p.Select(1);
                p.Select(1, 1);
                Edit(p, 1, f => Assert.Equal("0 ... 20", Dialogs.Find<Label>(f, "lblLimits").Text));
                Edit(p, 1, f => Dialogs.Find<TextBox>(f, "tbxValue").Text = "99");
                Assert.Equal("20;", p.Device(2, 0, 1, 2));
                p.Select(0);
                p.Select(0, 2);
                // Page 3 of row 2 in matrix 0 is locked, so its edit button must be hidden.
                Assert.False(Plugin.Get<Button>(p.Pages[3], "btnEdit").Visible);
            }
        }

        /// <summary>
        /// The details dialog of a page that failed to read must name the reason in its text box.
        /// The handler copies that text and closes the form.
        /// </summary>
        [Fact]
        public void NoPage_DetailsShowWhyThePageCouldNotBeRead()
        {
            using (Plugin p = new Plugin())
            {
                p.Select(1, 1);
                Assert.Equal("NoPageControl", p.Pages[2].GetType().Name);
                string strError = null;
                using (Dialogs d = new Dialogs(f => { strError = Dialogs.Find<TextBox>(f).Text; f.Close(); return true; }))
                {
                    Plugin.Get<Button>(p.Pages[2], "btnDetails").PerformClick();
                }
                Assert.Contains("Unknown page type", strError);
                // A position without a page has nothing to tell.
                using (Dialogs d = new Dialogs(f => { f.Close(); return true; }))
                {
                    Plugin.Get<Button>(p.Pages[3], "btnDetails").PerformClick();
                    // An empty Seen proves that no dialog opened at all for a position without a
                    // page.
                    Assert.Empty(d.Seen);
                }
            }
        }

        [Fact]
        public void MainScreen_OpensAndShowsADroppedPage()
        {
            using (Plugin p = new Plugin())
            {
                p.Field<ToolStripButton>("tsbMainScreen").PerformClick();
                Form frmMain = p.Field<Form>("_mscEditMainScreen");
                Assert.True(frmMain.Visible);
                Panel pnlPages = Plugin.Get<Panel>(frmMain, "pnlPages");
                Assert.Equal(new string[] { "FloatPageControl" }, Types(pnlPages));

                // Drag the unit page from the row and release it over the main screen (left of the label).
                p.Select(0, 0);
                Label lblIdentifier = Plugin.Get<Label>(p.Pages[3], "lblIdentifier");
                // Both points are in screen coordinates. The press lands 5 pixels into the label,
                // and the release lands 60 and 120 pixels from the main screen's top-left corner.
                Drag(lblIdentifier.PointToScreen(new System.Drawing.Point(5, 5)), new System.Drawing.Point(frmMain.Left + 60, frmMain.Top + 120));

                Assert.Equal("1.0.0.3;1.0.0.4;;;", p.Device(0, 0, 12, 9));
                Assert.Equal(new string[] { "FloatPageControl", "ListPageControl" }, Types(pnlPages));
                Assert.Empty(p.Host.Errors);
                frmMain.Close();
                Assert.Null(p.Field<Form>("_mscEditMainScreen"));
                p.Field<ToolStripButton>("tsbMainScreen").PerformClick();
                frmMain = p.Field<Form>("_mscEditMainScreen");
                Assert.Equal(new string[] { "FloatPageControl", "ListPageControl" }, Types(Plugin.Get<Panel>(frmMain, "pnlPages")));
                frmMain.Close();
            }
        }

        [Fact]
        public void Language_CultureChangeRelabelsPluginAndMainScreen()
        {
            // The two texts are emptied first, so the assertions pass only if cultureChanged
            // writes them again. The UI culture is restored in finally, and the texts written
            // under en-GB remain after that.
            System.Globalization.CultureInfo cuiOld = System.Threading.Thread.CurrentThread.CurrentUICulture;
            using (Plugin p = new Plugin())
            {
                p.Field<ToolStripButton>("tsbMainScreen").PerformClick();
                Form frmMain = p.Field<Form>("_mscEditMainScreen");
                p.Field<ToolStripButton>("tsbExport").ToolTipText = "";
                frmMain.Text = "";
                try
                {
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-GB");
                    p.Control.cultureChanged();
                }
                finally
                {
                    System.Threading.Thread.CurrentThread.CurrentUICulture = cuiOld;
                }
                Assert.Equal("&Export", p.Field<ToolStripButton>("tsbExport").ToolTipText);
                Assert.Equal("&Calibration", p.Field<ToolStripButton>("tsbVerification").ToolTipText);
                Assert.Equal("&Main Screen", frmMain.Text);
                frmMain.Close();
            }
        }

        /// <summary>
        /// These are the Xlib and XTest functions that Drag uses; the test needs both libraries and
        /// a running X display.
        /// </summary>
        [DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(string strName);
        [DllImport("libX11.so.6")] private static extern int XFlush(IntPtr ipDisplay);
        [DllImport("libX11.so.6")] private static extern int XCloseDisplay(IntPtr ipDisplay);
        [DllImport("libXtst.so.6")] private static extern int XTestFakeMotionEvent(IntPtr ipDisplay, int intScreen, int x, int y, ulong lngDelay);
        [DllImport("libXtst.so.6")] private static extern int XTestFakeButtonEvent(IntPtr ipDisplay, uint intButton, bool bolPress, ulong lngDelay);

        /// <summary>A drag as the user makes it: the X server (XTest) presses the left button at one screen point and releases it at the other.</summary>
        private static void Drag(System.Drawing.Point pntFrom, System.Drawing.Point pntTo)
        {
            // Passing null opens the display named by the DISPLAY environment variable.
            IntPtr ipDisplay = XOpenDisplay(null);
            foreach (System.Drawing.Point pnt in new System.Drawing.Point[] { pntFrom, pntTo })
            {
                // Screen -1 means the current screen. Button 1 is the left button: it is pressed
                // at the first point and released at the second. XFlush sends the queued events to
                // the server at once.
                XTestFakeMotionEvent(ipDisplay, -1, pnt.X, pnt.Y, 0);
                XTestFakeButtonEvent(ipDisplay, 1, pnt == pntFrom, 0);
                XFlush(ipDisplay);
                // The condition never becomes true, so the wait serves only as a pause after each
                // event.
                Dialogs.Wait(() => false, 1);
            }
            XCloseDisplay(ipDisplay);
        }

        /// <summary>
        /// Lists a control's children by type name, in the order of its Controls collection.
        /// </summary>
        private static string[] Types(Control ctlParent)
        {
            List<string> arl = new List<string>();
            foreach (Control c in ctlParent.Controls) arl.Add(c.GetType().Name);
            return arl.ToArray();
        }

        /// <summary>Presses the edit button of the page control at intIndex, fills its dialog and confirms it.</summary>
        internal static void Edit(Plugin p, int intIndex, Action<Form> fill, string strButton = "btnParametrieren")
        {
            // The page is fetched before its button is pressed. The dialog callback fills the
            // form, clicks strButton and returns true, and Assert.Single requires that exactly one
            // dialog opened.
            Control ctlPage = p.Pages[intIndex];
            using (Dialogs d = new Dialogs(f => { fill(f); Dialogs.Find<Button>(f, strButton).PerformClick(); return true; }))
            {
                Plugin.Get<Button>(ctlPage, "btnEdit").PerformClick();
                Assert.Single(d.Seen);
            }
            // DoEvents runs after Dialogs is disposed, so messages queued by the confirmed dialog
            // are handled before the caller checks pages or the device.
            Application.DoEvents();
        }

        /// <summary>
        /// Collects node captions in order, so a node's children can be compared with an expected
        /// array.
        /// </summary>
        private static string[] Texts(TreeNodeCollection nodes)
        {
            List<string> arl = new List<string>();
            foreach (TreeNode n in nodes) arl.Add(n.Text);
            return arl.ToArray();
        }
    }
}
