/*
 * Looks up strings from the executing assembly's TalteToLanguage resources through one lazily
 * created shared instance, and lists the neutral cultures that have a resource set.
 */
using System;
using System.Text;

// Dateien hinzugefügt
using System.Resources;
using System.Globalization;
using System.Reflection;
using System.Collections;

namespace TalteToLanguage
{
    public class ResourceFormatter
    {
        /// <summary>
        /// Shared instance, filled on the first CreateInstance call.
        /// </summary>
        private static ResourceFormatter _rsfLanguage = null;

        private ResourceFormatter()
		{
        }

        public static ResourceFormatter CreateInstance()
        {
            if (_rsfLanguage == null)
                _rsfLanguage = new ResourceFormatter();

            return _rsfLanguage;
        }

        public string getString(string strIdentification)
        {
            try
            {
                // The base name is the assembly's simple name plus ".TalteToLanguage"; a new
                // manager is built on every call.
                ResourceManager rmc = new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".TalteToLanguage", Assembly.GetExecutingAssembly());
                return rmc.GetString(strIdentification);
            }
            catch (Exception er)
            {
                er.ToString();
                // Any exception yields an empty string.
                return "".ToString();
            }
        }

        public ArrayList getSupportedLanguages()
        {
            ResourceManager rmc = new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".TalteToLanguage", Assembly.GetExecutingAssembly());

            CultureInfo[] neutralCultures = CultureInfo.GetCultures(CultureTypes.NeutralCultures);
            ArrayList neutralCults = new ArrayList();
            ResourceSet rrc = null;

            //check wich languages are realy supportet
            foreach (CultureInfo ci in neutralCultures)
            {
                // With tryParents false, only a culture whose own resources load gives a set, so
                // fallback cultures are not listed.
                rrc = rmc.GetResourceSet(ci, true, false);
                if (rrc != null)
                {
                    // The invariant culture has an empty name; its default resources are listed as
                    // English.
                    if (ci.ToString() != "")
                        neutralCults.Add(ci);
                    else
                        neutralCults.Add(new CultureInfo("en"));
                }
            }

            return neutralCults;
        }
    }
}
