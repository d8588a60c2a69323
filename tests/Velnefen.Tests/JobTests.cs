using System;
using System.Windows.Forms;
using VelnefenMB;
using Xunit;

namespace Velnefen.Tests
{
    public class JobTests
    {
        [Fact]
        public void ConnectShowsDeviceTabAndOverviewReadsMeter()
        {
            Plugin.Run(p =>
            {
                Assert.Equal((int)ControlVelnefenMB.EnumTabPage.Geraet, p.Get<TabControl>("m_TabCtrlMain").SelectedIndex);
                Assert.Equal("5", p.Get<Label>("m_TxtAdrNr").Text);
                Assert.Equal("20250001", p.Get<Label>("m_TxtFabNr").Text);
                p.Tab(ControlVelnefenMB.EnumTabPage.Parameter);
                Assert.Equal("VELNEFEN MB", p.Get<TextBox>("m_TBxTyp").Text);
                Assert.Contains("Heizung Haus A", p.Get<TextBox>("m_TBxKommentar").Text);
                Assert.Equal("70.5 °C", p.Get<TextBox>("m_TBxTempWarmseite").Text.Replace(',', '.'));
            });
        }
    }
}
