namespace DRATAVIO.Properties
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to the resources DRATAVIO.Properties.Resources (Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new ResourceManager("DRATAVIO.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>Looks up a localized string similar to DRATAVIO.log.</summary>
        internal static string LogFile { get { return ResourceManager.GetString("LogFile", resourceCulture); } }

        /// <summary>Looks up a localized string similar to SOFTWARE\Dradatia\InstallationManager.</summary>
        internal static string RegistryKey { get { return ResourceManager.GetString("RegistryKey", resourceCulture); } }

        /// <summary>Looks up a localized string similar to {E5EE44F4-48AF-4513-BBB2-244E67ED1403}.</summary>
        internal static string UpgradeCode { get { return ResourceManager.GetString("UpgradeCode", resourceCulture); } }

        /// <summary>Looks up a localized string similar to DRATAVIO.exe.</summary>
        internal static string DisplayIcon { get { return ResourceManager.GetString("DisplayIcon", resourceCulture); } }

        internal static Icon m_IcoMBus { get { return (Icon)ResourceManager.GetObject("m_IcoMBus", resourceCulture); } }

        internal static Bitmap AMT_tranparent { get { return (Bitmap)ResourceManager.GetObject("AMT_tranparent", resourceCulture); } }
        internal static Bitmap m_ImgVelnefenHinten { get { return (Bitmap)ResourceManager.GetObject("m_ImgVelnefenHinten", resourceCulture); } }
        internal static Bitmap m_ImgVelnefenLinks { get { return (Bitmap)ResourceManager.GetObject("m_ImgVelnefenLinks", resourceCulture); } }
        internal static Bitmap Full { get { return (Bitmap)ResourceManager.GetObject("Full", resourceCulture); } }
        internal static Bitmap FullSelected { get { return (Bitmap)ResourceManager.GetObject("FullSelected", resourceCulture); } }
        internal static Bitmap FullDisabled { get { return (Bitmap)ResourceManager.GetObject("FullDisabled", resourceCulture); } }
        internal static Bitmap Custom { get { return (Bitmap)ResourceManager.GetObject("Custom", resourceCulture); } }
        internal static Bitmap CustomSelected { get { return (Bitmap)ResourceManager.GetObject("CustomSelected", resourceCulture); } }
        internal static Bitmap CustomDisabled { get { return (Bitmap)ResourceManager.GetObject("CustomDisabled", resourceCulture); } }
        internal static Bitmap Uninstall { get { return (Bitmap)ResourceManager.GetObject("Uninstall", resourceCulture); } }
        internal static Bitmap UninstallSelected { get { return (Bitmap)ResourceManager.GetObject("UninstallSelected", resourceCulture); } }
        internal static Bitmap UninstallDisabled { get { return (Bitmap)ResourceManager.GetObject("UninstallDisabled", resourceCulture); } }
    }
}
