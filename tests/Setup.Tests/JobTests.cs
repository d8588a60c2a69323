/*
 * Drives the installer wizard end to end through its real dialogs, with one Wizard per test. Each
 * test checks the page reached after each click, the values the dialogs store in Helper.Cfg and
 * Logic.Available, and the files and registry keys that an install or removal leaves behind.
 * Navigation goes through Click and Check, and results are read from the current dialog's private
 * controls. FullInstall is shared so later tests can start from an installed state and then
 * restart with Start on the same folder and registry path. The last test instead launches the
 * built program under Mono and inspects the log it writes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DRATAVIO;
using Microsoft.Win32;
using Xunit;

namespace Setup.Tests
{
    public class JobTests
    {
        [Fact]
        public void LanguagePageSwitchesTextsAndLeadsToWelcome()
        {
            using (Wizard w = new Wizard())
            {
                // The first page is language selection, and its Next button is labelled in German
                // until another language is chosen.
                Assert.Same(Logic.StateSelectLanguage, w.Current);
                Assert.Equal("&Weiter >", Wizard.Get<Button>(w.Dialog, "m_BtnNext").Text);
                // Choosing English stores the language parameter and relabels the buttons at once,
                // before any page change.
                w.Check("m_RBtnEnglish");
                Assert.Equal("1033", Helper.Cfg.GetParameter("Language"));
                Assert.Equal("&Next >", Wizard.Get<Button>(w.Dialog, "m_BtnNext").Text);
                w.Click("m_BtnNext");
                Assert.Same(Logic.StateWelcome, w.Current);
                Assert.IsType<DlgWelcome>(w.Dialog);
                Assert.StartsWith("Welcome to the Dradatia", Wizard.Get<Label>(w.Dialog, "m_TxtWelcome").Text);
            }
        }

        [Fact]
        public void LicencePageGatesTheWizard()
        {
            using (Wizard w = new Wizard())
            {
                // Two Next clicks pass the language and welcome pages and land on the licence
                // page, the same steps ToModePage begins with.
                w.Click("m_BtnNext");
                w.Click("m_BtnNext");
                Assert.Same(Logic.StateAcceptLicense, w.Current);
                Assert.False(Wizard.Get<Button>(w.Dialog, "m_BtnNext").Enabled);
                // PerformClick does nothing on a disabled button, so the wizard stays on the
                // licence page.
                w.Click("m_BtnNext");
                Assert.Same(Logic.StateAcceptLicense, w.Current);
                w.Check("m_RBtnAccept");
                Assert.True(Wizard.Get<Button>(w.Dialog, "m_BtnNext").Enabled);
                // Declining after accepting disables Next again and records the refusal in the
                // configuration.
                w.Check("m_RBtnDecline");
                Assert.False(Wizard.Get<Button>(w.Dialog, "m_BtnNext").Enabled);
                Assert.Equal("No", Helper.Cfg.GetParameter("LicenceAccepted"));
            }
        }

        [Fact]
        public void PackagesAreReadForTheModePage()
        {
            using (Wizard w = new Wizard())
            {
                w.ToModePage();
                // The three packages come from the three configuration sections that WriteCfg
                // writes, keyed by their section codes.
                Assert.Equal(3, Logic.Available.Count);
                Installation talrilia = Logic.Available[Wizard.Talrilia];
                Assert.Equal("TALRILIAWinII", talrilia.ProductName);
                Assert.Equal("2.1.0", talrilia.Version);
                // Selected comes from STATE=SELECTED in the section; the Velnefen section has no
                // STATE line, so it stays NotSelected.
                Assert.Equal(Installation.EnumAction.Selected, talrilia.Action);
                Assert.Equal(Installation.EnumAction.NotSelected, Logic.Available[Wizard.Velnefen].Action);
                // The Default package depends on the Talrilia package, which nothing has installed
                // yet in this test's registry path.
                Assert.Equal(Installation.EnumState.NotInstalled, Logic.Available[Wizard.Default].Dependencies[Wizard.Talrilia]);
                // Automatic install is the preselected mode.
                Assert.True(Wizard.Get<RadioButton>(w.Dialog, "m_RBtnAutoInstall").Checked);
            }
        }

        /// <summary>Mode page Full: tasks, execute through the stand-in, results, goodbye.</summary>
        internal static void FullInstall(Wizard w)
        {
            w.ToModePage();
            // In automatic mode, Next lists tasks for every Selected package, so the unselected
            // Velnefen package gets none.
            w.Click("m_BtnNext");
            Assert.Same(Logic.StateShowTasks, w.Current);
            Assert.Contains(" install TALRILIAWinII, Version 2.1.0", w.Tasks);
            Assert.Contains(" install TALRILIAWinII DefaultPlugin, Version 1.0.0", w.Tasks);
            Assert.DoesNotContain("VelnefenMB", w.Tasks);
            // The second Next runs the tasks and writes the results into the same text box that
            // Tasks reads.
            w.Click("m_BtnNext");
            Assert.Same(Logic.StateShowResults, w.Current);
            Assert.Contains(" * installed DefaultPlugin - TALRILIAWinII DefaultPlugin", w.Tasks);
        }

        [Fact]
        public void FullInstallInstallsTheSelectedPackages()
        {
            using (Wizard w = new Wizard())
            {
                FullInstall(w);
                // Each package lands in TARGETDIR/<section title>, since WriteCfg sets TARGETDIR
                // to Dir/target for every section.
                Assert.True(File.Exists(Path.Combine(w.Dir, "target/TALRILIAWinII/TALRILIAWinII.txt")));
                Assert.True(File.Exists(Path.Combine(w.Dir, "target/DefaultPlugin/DefaultPlugin.txt")));
                // IsInstalled maps an upgrade code to the installed product code, or to null when
                // none is installed.
                Assert.True(Helper.IsGUID(MsiSetup.IsInstalled(Wizard.Talrilia)));
                Assert.Null(MsiSetup.IsInstalled(Wizard.Velnefen));
                // One subkey exists per installed product under this test's own registry path:
                // Talrilia and Default.
                Assert.Equal(2, Helper.GetSubKeyNames(Registry.LocalMachine, w.RegPath).Length);
                w.Click("m_BtnNext");
                Assert.Same(Logic.StateGoodbye, w.Current);
                Assert.IsType<DlgGoodbye>(w.Dialog);
            }
        }

        [Fact]
        public void CustomInstallInstallsTheTickedPackageIntoTheChosenFolder()
        {
            using (Wizard w = new Wizard())
            {
                w.ToModePage();
                // Choosing custom mode switches to the component list straight away, without a
                // Next click.
                w.Check("m_RBtnCustomInstall");
                Assert.Same(Logic.StateShowComponents, w.Current);
                ListView list = Wizard.Get<ListView>(w.Dialog, "m_LVwComponents");
                Assert.Equal(3, list.Items.Count);
                // Rows are found by their Tag, which holds the package's upgrade code.
                Func<string, ListViewItem> row = code => list.Items.Cast<ListViewItem>().First(i => code == (string)i.Tag);
                row(Wizard.Talrilia).Checked = true;
                row(Wizard.Velnefen).Checked = true;
                // Unticking puts the action back to NotSelected, while the ticked package gets
                // CustomInstall rather than Selected.
                row(Wizard.Velnefen).Checked = false;
                Assert.Equal(Installation.EnumAction.NotSelected, Logic.Available[Wizard.Velnefen].Action);
                Assert.Equal(Installation.EnumAction.CustomInstall, Logic.Available[Wizard.Talrilia].Action);

                // "..." opens the folder dialog; the home folder (Personal) is chosen there.
                string chosen = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                // Selecting the row makes it the one the folder button applies to; DoEvents lets
                // the selection change be handled first.
                row(Wizard.Talrilia).Selected = true;
                Application.DoEvents();
                // The handler must be armed before the click, because Click does not return until
                // the modal folder dialog closes; the timer then fires inside that dialog's
                // message loop.
                Wizard.OnModal(f => Wizard.All(f).OfType<TreeView>().Any(), f =>
                {
                    TreeView tree = Wizard.All(f).OfType<TreeView>().First();
                    // Picks the Personal node under the tree's first root node, matching the path
                    // held in chosen.
                    tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "Personal");
                    Wizard.All(f).OfType<Button>().First(b => b.Text == "OK").PerformClick();
                });
                w.Click("m_BtnTargetDir");
                Assert.Equal(chosen, Logic.Available[Wizard.Talrilia].TargetDir);
                // Sub-item 5 of the row shows the package's target folder.
                Assert.Equal(chosen, row(Wizard.Talrilia).SubItems[5].Text);

                w.Click("m_BtnNext");
                Assert.Same(Logic.StateShowTasks, w.Current);
                Assert.Contains(" install TALRILIAWinII, Version 2.1.0", w.Tasks);
                // The Default package was not ticked, so it gets no task even though its section
                // is marked selected.
                Assert.DoesNotContain("DefaultPlugin", w.Tasks);
                w.Click("m_BtnNext");
                Assert.True(File.Exists(Path.Combine(chosen, "TALRILIAWinII/TALRILIAWinII.txt")));
                Assert.Null(MsiSetup.IsInstalled(Wizard.Default));
            }
        }

        [Fact]
        public void UninstallRemovesTheTickedComponent()
        {
            using (Wizard w = new Wizard())
            {
                FullInstall(w);
                // Restarts the wizard on the same folder and registry path, so the mode page now
                // sees the two installed packages.
                w.Start();
                w.ToModePage();
                Assert.Equal(2, Logic.Existing.Count);
                w.Check("m_RBtnUninstall");
                Assert.Same(Logic.StateShowComponents, w.Current);
                ListView list = Wizard.Get<ListView>(w.Dialog, "m_LVwComponents");
                // In uninstall mode the list shows only installed packages: two rows instead of
                // three.
                Assert.Equal(2, list.Items.Count);
                list.Items.Cast<ListViewItem>().First(i => Wizard.Default == (string)i.Tag).Checked = true;
                w.Click("m_BtnNext");
                Assert.Contains("  remove TALRILIAWinII DefaultPlugin, Version 1.0.0", w.Tasks);
                // Only the ticked dependent package is removed; the package it depends on stays
                // installed and keeps its registry key.
                Assert.DoesNotContain("remove TALRILIAWinII,", w.Tasks);
                w.Click("m_BtnNext");
                Assert.Contains(" * removed DefaultPlugin - TALRILIAWinII DefaultPlugin", w.Tasks);
                Assert.Null(MsiSetup.IsInstalled(Wizard.Default));
                Assert.False(File.Exists(Path.Combine(w.Dir, "target/DefaultPlugin/DefaultPlugin.txt")));
                Assert.True(Helper.IsGUID(MsiSetup.IsInstalled(Wizard.Talrilia)));
                Assert.Single(Helper.GetSubKeyNames(Registry.LocalMachine, w.RegPath));
            }
        }

        [Fact]
        public void CleanRegistryExportsAndDeletesTheKeysOfAProduct()
        {
            using (Wizard w = new Wizard())
            {
                FullInstall(w);
                // The product code is kept now, because IsInstalled returns null once the registry
                // has been cleaned.
                string product = MsiSetup.IsInstalled(Wizard.Talrilia);
                w.Start();
                w.ToModePage();
                w.Check("m_RBtnUninstall");
                string log = null;
                // The clean-registry dialog is modal, so its steps are queued before the Clean
                // button opens it; the log text is read before Exit closes the dialog.
                Wizard.OnModal(f => f is DlgCleanRegistry, f =>
                {
                    // Selects the first entry, which the asserts below expect to be the Talrilia
                    // product.
                    Wizard.Get<ComboBox>(f, "m_CBxClean").SelectedIndex = 0;
                    Wizard.Get<Button>(f, "m_BtnClean").PerformClick();
                    log = Wizard.Get<TextBox>(f, "m_TBxLog").Text;
                    Wizard.Get<Button>(f, "m_BtnExit").PerformClick();
                });
                w.Click("m_BtnClean");
                Assert.Contains(" --- This product has been found.", log);
                Assert.Contains("Product Code : " + product, log);
                // The export file and the Installer\Products key are named by the code packed with
                // Helper.CompressCode, not by the braced product code.
                string packed = Helper.CompressCode(product);
                Assert.True(File.Exists(Path.Combine(w.Dir, "DRATAVIO_HKEY_LOCAL_MACHINE_SOFTWARE_Classes_Installer_Products_" + packed + ".reg")));
                Assert.Null(Registry.ClassesRoot.OpenSubKey(@"Installer\Products\" + packed));
                Assert.Null(MsiSetup.IsInstalled(Wizard.Talrilia));
                // What the dialog logged also goes into the wizard's log file.
                Assert.Contains(" --- This product has been found.", File.ReadAllText(w.LogFile));
            }
        }

        [Fact]
        public void LogFileRecordsTheRunFromProgramStart()
        {
            string dir = Path.Combine(Wizard.Root, "start");
            Directory.CreateDirectory(dir);
            // Runs the built program as a separate Mono process, so the real Main and its start-up
            // logging run instead of the steps that Start copies.
            ProcessStartInfo psi = new ProcessStartInfo("mono", Path.Combine(Wizard.Repo, "016_DRATAVIO/bin/Debug/net48/DRATAVIO.exe"));
            psi.UseShellExecute = false;
            // TMPDIR points the process's temporary folder at dir, where the log file is looked
            // for below.
            psi.EnvironmentVariables["TMPDIR"] = dir;
            // MONO_IOMAP makes Mono map path case and separators the way Windows paths are
            // written.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            string log = Path.Combine(dir, "DRATAVIO.log");
            using (Process p = Process.Start(psi))
            {
                try
                {
                    Stopwatch watch = Stopwatch.StartNew();
                    // Polls every 200 ms for at most 30 seconds until the log shows that the first
                    // state was entered; after a timeout the loop still ends, and the asserts
                    // below fail.
                    while (watch.ElapsedMilliseconds < 30000 && !(File.Exists(log) && Read(log).Contains("Entered state : DRATAVIO.StateSelectLanguage")))
                    {
                        System.Threading.Thread.Sleep(200);
                    }
                }
                finally
                {
                    // The wizard never exits by itself, so it is always killed, even when the
                    // polling throws.
                    p.Kill();
                    p.WaitForExit(5000);
                }
            }
            string text = Read(log);
            Assert.Contains("TalriliaWin Installation Manager started up.", text);
            Assert.Contains("Entered state : DRATAVIO.StateSelectLanguage", text);
            // the configuration's parameters are listed under both headings
            Assert.Matches(@"Default Configuration Parameter:\s+Section : \s+Tag     : \s+Key     : ConfigFile", text);
            Assert.Matches(@"Current Configuration Parameter:\s+Section : \s+Tag     : \s+Key     : INSTALLDIR\s+Value   : /opt/Dradatia", text);
        }

        static string Read(string file)
        {
            // FileShare.ReadWrite lets the log be read while the running program still holds it
            // open for writing.
            using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader r = new StreamReader(fs))
            {
                return r.ReadToEnd();
            }
        }
    }
}
