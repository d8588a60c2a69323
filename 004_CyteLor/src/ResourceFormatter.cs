using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Globalization;
using System.Resources;

namespace CyteLor
{
    /// <summary>
    /// Klasse, die den Zugriff auf die Anwendungsresourcen vereinfacht.
    /// </summary>
    public class ResourceFormatter
    {
        /// <summary>
        /// Einstiegspunkt für alle Resourcenzugriffe.
        /// </summary>
        private static ResourceFormatter _rsfLanguage;

        /// <summary>
        /// Konstruktor. (Verhindert das direkte Instanziieren des ResourceFormatter.)
        /// </summary>
        private ResourceFormatter()
        {
        }

        /// <summary>
        /// Erzeugt den Einstiegspunkt für alle Resourcenzugriffe.
        /// </summary>
        /// <returns></returns>
        public static ResourceFormatter CreateInstance()
        {
            // Created on the first call; all callers share this one instance.
            if (_rsfLanguage == null)
            {
                _rsfLanguage = new ResourceFormatter();
            }
            return _rsfLanguage;
        }

        public string getString(String strIdentification)
        {
            // No culture is passed, so the thread's CurrentUICulture decides, not CyteLor.Culture;
            // an unknown key gives null.
            System.Resources.ResourceManager rmLanguage =
                new System.Resources.ResourceManager(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".CyteLor", System.Reflection.Assembly.GetExecutingAssembly());
            return rmLanguage.GetString(strIdentification);
        }

        public List<CultureInfo> getSupportedLanguages()
        {
            System.Resources.ResourceManager rmLanguage =
                new System.Resources.ResourceManager(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".CyteLor", System.Reflection.Assembly.GetExecutingAssembly());
            CultureInfo[] languages = System.Globalization.CultureInfo.GetCultures(CultureTypes.NeutralCultures);
            List<CultureInfo> supportedLanguages = new List<CultureInfo>(5);
            ResourceSet rs;

            foreach (CultureInfo language in languages)
            {
                //Es müssen nur die Neutralen abgefragt werden, da in der .rsprojekt .resx und die von .resx abgeleiteten .resources nur die Neutralen enthalten
                rs = rmLanguage.GetResourceSet(language, true, false);
                // tryParents is false, so only cultures with their own resource set are kept;
                // falling back to the parent resources would list every culture.
                if (rs != null)
                {
                    //Wenn die Standardsprache das .resx ist, ist CultureInfo "" und wird nicht angezeigt
                    //Deshalb hier die .resx bzw. den String "" auf en ändern
                    if (language.ToString() != "")
                    {
                        supportedLanguages.Add(language);
                    } else {
                        // The invariant culture stands for the base .resx and is listed as "en";
                        // if an en satellite also exists, en appears twice.
                        supportedLanguages.Add(new CultureInfo("en"));
                    }
                }
            }

            return supportedLanguages;
        }
    }
}
