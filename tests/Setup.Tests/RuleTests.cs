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
            using (Wizard w = new Wizard("\n[Wrong]\n{11111111-2222-3333-4444-555555555555}\nSOURCE=" + Wizard.Packages + "/VelnefenMB.msi\n"))
            {
                w.ToModePage();
                Assert.Equal(3, Logic.Available.Count);
                Assert.False(Logic.Available.ContainsKey("{11111111-2222-3333-4444-555555555555}"));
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
                w.WriteCfg(old);
                w.Start();
                w.ToModePage();
                w.Click("m_BtnNext");
                w.Click("m_BtnNext");
                Assert.Equal("{0F0F0F0F-1111-2222-3333-444444444444}", MsiSetup.IsInstalled(Wizard.Talrilia));

                w.WriteCfg(Wizard.Packages + "/TALRILIAWinII.msi");
                w.Start();
                w.ToModePage();
                Assert.Equal(Installation.EnumAction.Selected, Logic.Available[Wizard.Talrilia].Action);
                w.Click("m_BtnNext");
                Assert.Contains("  remove TALRILIAWinII, Version 2.0.0", w.Tasks);
                Assert.Contains(" install TALRILIAWinII, Version 2.1.0", w.Tasks);
                w.Click("m_BtnNext");
                Assert.Equal(Logic.Available[Wizard.Talrilia].ProductCode, MsiSetup.IsInstalled(Wizard.Talrilia));
                Assert.Null(Helper.OpenKey(Microsoft.Win32.Registry.LocalMachine, w.RegPath + @"\{0F0F0F0F-1111-2222-3333-444444444444}"));
            }
        }
    }
}
