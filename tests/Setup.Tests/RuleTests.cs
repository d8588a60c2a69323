/*
 * Checks how the wizard applies its package rules: which configured packages it accepts, where it
 * looks for a relative package file, when a package with a missing dependency is skipped, and how
 * an older installed version is replaced. Each test builds a Wizard, sometimes with extra
 * configuration sections or package files written into its folder, and reaches the mode page
 * before asserting.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DRATAVIO;
using Xunit;

namespace Setup.Tests
{
    public class RuleTests
    {
        [Fact]
        public void PackageWithAnotherUpgradeCodeThanConfiguredIsLeftOut()
        {
            // The extra section's code differs from the UpgradeCode inside the Velnefen package
            // file it names, so no package is added under that code.
            using (Wizard w = new Wizard("\n[Wrong]\n{11111111-2222-3333-4444-555555555555}\nSOURCE=" + Wizard.Packages + "/VelnefenMB.msi\n"))
            {
                w.ToModePage();
                Assert.Equal(3, Logic.Available.Count);
                Assert.False(Logic.Available.ContainsKey("{11111111-2222-3333-4444-555555555555}"));
            }
        }

        [Fact]
        public void PackageNamedRelativeIsFoundInSourceDir()
        {
            const string code = "{22222222-3333-4444-5555-666666666666}";
            using (Wizard w = new Wizard("\n[Relative]\n" + code + "\nSOURCE=rel.msi\n"))
            {
                // The package file's UpgradeCode matches the section code, while its ProductCode
                // is a different value.
                File.WriteAllText(Path.Combine(w.Dir, "rel.msi"), "ProductName=Relative\nProductVersion=1.0\nProductCode={22222222-0000-4444-5555-666666666666}\nUpgradeCode=" + code + "\n");
                // SOURCEDIR is set after Start, and packages are read only on the way to the mode
                // page, so the relative name is resolved against this folder.
                Helper.Cfg.SetParameter("SOURCEDIR", w.Dir);
                w.ToModePage();
                Assert.Equal(Path.Combine(w.Dir, "rel.msi"), Logic.Available[code].FileName);
                Assert.Equal("Relative", Logic.Available[code].ProductName);
            }
        }

        [Fact]
        public void PackageWhoseDependencyIsNeitherInstalledNorTickedIsNotInstalled()
        {
            using (Wizard w = new Wizard())
            {
                w.ToModePage();
                w.Check("m_RBtnCustomInstall");
                ListView list = Wizard.Get<ListView>(w.Dialog, "m_LVwComponents");
                list.Items.Cast<ListViewItem>().First(i => Wizard.Default == (string)i.Tag).Checked = true;
                w.Click("m_BtnNext");
                // Only the dependent package is ticked, and its dependency is neither installed
                // nor ticked, so Next marks it IgnoreDependencies and plans no install.
                Assert.Equal(Installation.EnumAction.IgnoreDependencies, Logic.Available[Wizard.Default].Action);
                Assert.DoesNotContain(" install ", w.Tasks);
            }
        }

        [Fact]
        public void OlderInstalledVersionIsRemovedBeforeTheNewerIsInstalled()
        {
            using (Wizard w = new Wizard())
            {
                string old = Path.Combine(w.Dir, "old.msi");
                File.WriteAllText(old, "ProductName=TALRILIAWinII\nProductVersion=2.0.0\nManufacturer=Dradatia\n" +
                                       "ProductCode={0F0F0F0F-1111-2222-3333-444444444444}\nUpgradeCode=" + Wizard.Talrilia + "\n");
                // Points the Talrilia section at the 2.0.0 file and restarts so the configuration
                // is read again; two Next clicks then install it in automatic mode.
                w.WriteCfg(old);
                w.Start();
                w.ToModePage();
                w.Click("m_BtnNext");
                w.Click("m_BtnNext");
                Assert.Equal("{0F0F0F0F-1111-2222-3333-444444444444}", MsiSetup.IsInstalled(Wizard.Talrilia));

                // Switches back to the 2.1.0 package; it has the same upgrade code, so the older
                // installed product is found.
                w.WriteCfg(Wizard.Packages + "/TALRILIAWinII.msi");
                w.Start();
                w.ToModePage();
                Assert.Equal(Installation.EnumAction.Selected, Logic.Available[Wizard.Talrilia].Action);
                w.Click("m_BtnNext");
                Assert.Contains("  remove TALRILIAWinII, Version 2.0.0", w.Tasks);
                Assert.Contains(" install TALRILIAWinII, Version 2.1.0", w.Tasks);
                w.Click("m_BtnNext");
                Assert.Equal(Logic.Available[Wizard.Talrilia].ProductCode, MsiSetup.IsInstalled(Wizard.Talrilia));
                // The older product's key under the test's registry path is gone.
                Assert.Null(Helper.OpenKey(Microsoft.Win32.Registry.LocalMachine, w.RegPath + @"\{0F0F0F0F-1111-2222-3333-444444444444}"));
            }
        }
    }
}
