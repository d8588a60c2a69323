// Test helper: the plug-ins started as the host starts them (the GUI helpers are in tests/Shared/Gui.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PluginInterface;
using TestShared;

namespace Plugins.Tests
{
    /// <summary>A plug-in control on a shown form, started as the host does: Host, Initialize, connect.</summary>
    sealed class Started<T> : IDisposable where T : UserControl, IPlugin, new()
    {
        public readonly T Plugin = new T();
        public readonly RecordingHost Host = new RecordingHost();
        public readonly Form Window = new Form();

        /// <param name="connectionType">0 point-to-point, 1 primary, 2 secondary address.</param>
        public Started(MeterLine line, int connectionType, int primary, int secondary, string version, string manufacturer = "AMT")
        {
            Window.ClientSize = new System.Drawing.Size(660, 580);
            Window.Controls.Add(Plugin.MainInterface);
            Window.Show();
            Plugin.Host = Host;
            Plugin.Initialize(0, connectionType, "COM" + line.ComPort, 2400, 0, primary, secondary, version, manufacturer);
            Plugin.connect();
            Gui.Pump();
        }

        public void Dispose()
        {
            Plugin.disconnect();
            ((IPlugin)Plugin).Dispose();
            Window.Dispose();
        }
    }
}
