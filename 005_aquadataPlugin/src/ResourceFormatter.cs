using System;
using System.Reflection;
using System.Resources;

namespace aquadataPlugin
{
    /// <summary>
    /// Klasse die die Resource verwaltet.
    /// Als Singleton implementiert.
    /// </summary>
    public class ResourceFormatter
    {
        /// <summary>
        /// Intanz dieser Klasse.
        /// </summary>
        private static ResourceFormatter _rsfLanguage;

        /// <summary>
        /// Privater Konstruktor.
        /// </summary>
        private ResourceFormatter()
        { }

        /// <summary>
        /// Erstellt eine neue Instanz dieser Klasse.
        /// </summary>
        /// <returns>Instanz dieser Klasse.</returns>
        public static ResourceFormatter CreateInstance()
        {
            // Lazy creation without locking; two threads calling at the same moment can each get
            // their own instance. This is harmless because the class holds no state.
            if (_rsfLanguage == null)
            {
                _rsfLanguage = new ResourceFormatter();
            }
            return _rsfLanguage;
        }     

        /// <summary>
        /// Gibt den übergebenen String in der aktuell eingestellten Sprache zurück.
        /// </summary>
        /// <param name="strIdentification">Schlüssel für den gesuchten Text.</param>
        /// <returns></returns>
        public String getString(String strIdentification)
        {
            String strValue = "";

            try
            {
                ResourceManager MyResourceManager;
                // The base name must match the embedded resource, assembly name plus
                // ".aquadataLanguage". A new ResourceManager is built on every call, so lookups
                // are not cached here.
                MyResourceManager = new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".aquadataLanguage", 
                                                        Assembly.GetExecutingAssembly());
                // Looks up text for the current UI culture. A missing key yields null, and any
                // exception yields the empty string.
                strValue = MyResourceManager.GetString(strIdentification);     
            }
            catch(Exception)
            {
            }
            
            return strValue;
        }

        /// <summary>
        /// Gibt alle Sprachen zurück, die im Plugin unterstützt werden.
        /// </summary>
        /// <returns>List mit allen unterstützten Sprachen.</returns>
        public System.Collections.Generic.List<System.Globalization.CultureInfo> getSupportedLanguages()
        {
            System.Resources.ResourceManager manager
                   = new System.Resources.ResourceManager(
                         System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".aquadataLanguage",
                         System.Reflection.Assembly.GetExecutingAssembly() );

            System.Globalization.CultureInfo[] cultures =
                   System.Globalization.CultureInfo.GetCultures(
                       System.Globalization.CultureTypes.NeutralCultures );

            System.Collections.Generic.List<System.Globalization.CultureInfo> resources =
                new System.Collections.Generic.List<System.Globalization.CultureInfo>();


            foreach( System.Globalization.CultureInfo  culture in cultures )
            {
                // Passing tryParents false makes only cultures with their own satellite resources,
                // or the invariant neutral set, count as supported.
                System.Resources.ResourceSet set = manager.GetResourceSet( culture, true, false );
                if( set != null )
                {
                    // The invariant culture has an empty name and stands for the default
                    // resources, so it is listed as English instead.
                    if (culture.ToString() != "")
                    {
                        resources.Add( culture );
                    }
                    else
                    {
                        resources.Add(new System.Globalization.CultureInfo("en"));
                    }
                }
            }

            return resources;
        }

    }
}
