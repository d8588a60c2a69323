/*
 * Reads and writes the values of one meter over M-Bus through an MBus object and a Connection.
 * Static tables hold request, response-header and write code strings. GetAttribute and RequestData
 * send a code, fetch the reply and split it with ExtractCookedData. Setters append a value encoded
 * by MBus.HexCode to a Send code; some first read the current byte and change only some of its
 * bits. A caller opens the port with InitCommunication and then calls Connect; static helpers turn
 * raw values into text, units and scaled numbers, and many methods keep exceptions in m_LastError
 * or s_LastError instead of throwing.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Resources;
using System.Reflection;
using System.Globalization;

using Communication;


namespace VelnefenMB
{
    /// <summary>
    /// Each instance owns one MBus and one Connection, but the Attribute, MBusData and
    /// MBusParameter tables below are static and shared by all instances. A read that fills one of
    /// those static entries, or a copy of it, changes the data that every other instance sees for
    /// that entry.
    /// </summary>
    public class VelnefenMB
    {
        /// <summary>
        /// Created in the constructor and not replaced afterwards. Every send, request and reply
        /// lookup in this class goes through it, and code that runs after a request reads its
        /// MBusData and RawDataHex members as belonging to the reply just fetched.
        /// </summary>
        private MBus m_MBus;
        /// <summary>
        /// Addressing state handed to every exchange. GetAttribute, DumpMemory and ResetCounter
        /// refuse to send while its Type is AddressMode.None, and the PrimaryAddress and
        /// SecondaryAddress properties read and write it directly.
        /// </summary>
        private MBus.Connection m_Connection;
        private string m_Variant;
        private string m_Manufacturer;
        /// <summary>
        /// Holds the text of the last exception or parse problem recorded by an instance method.
        /// Nothing in this class clears it, so after a later call succeeds it can still hold the
        /// message of an earlier failure.
        /// </summary>
        private string m_LastError;

        /// <summary>
        /// Delivers the translated text for given id.
        /// In case of problems, it returns an empty string
        /// </summary>
        /// <param name="id">text id to be translated in the current culture</param>
        /// <returns>localized text for the given id</returns>
        public static string T(string id)
        {
            string ret = "";
            try
            {
                ret = s_ResourceManager.GetString(id);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "ControlVelnefenMB - Text Ressource laden");
            }
            return ret;
        }

        #region STATIC

        /// <summary>
        /// The base name is the executing assembly's name plus ".Text", so the resources must be
        /// embedded under that name. If the assembly is renamed, every T lookup fails and goes into
        /// the message box.
        /// </summary>
        private static ResourceManager s_ResourceManager = new ResourceManager(
            Assembly.GetExecutingAssembly().GetName().Name + ".Text", 
            Assembly.GetExecutingAssembly());

        /// <summary>
        /// Shared by all instances and written by the static helpers GetDigits, ChangeValue and
        /// GetSpecialValue. When GetDigits reports failure, ChangeUnit returns this text in place
        /// of a converted value, so its callers receive an error message where they expect a
        /// number.
        /// </summary>
        private static string s_LastError = "";
 
        /// <summary>
        /// Connect succeeds only when this equals the manufacturer ID that the device reports, so
        /// it must be set before connecting. At its default of null the comparison holds only if
        /// GetManufacturID also returns null.
        /// </summary>
        public string Manufacturer
        {
            get { return m_Manufacturer; }
            set { m_Manufacturer = value; }
        }
 
        /// <summary>
        /// One parsed entry of a reply, filled by the three-argument ExtractCookedData. Value is
        /// the raw value field. Type comes from the type text at characters 32–36 of the info
        /// field, Style from characters 37–41 and Description from character 42 on. Unit is the
        /// text between the brackets in Description, and IndexA and IndexB are built from every
        /// second character of the first 32. RawData is set afterwards by the list overload.
        /// </summary>
        internal class CookedData
        {
            public string Description;
            public string Value;
            public string RawData;
            public string Unit;
            public MBus.DataType Type;
            public uint IndexA;
            public uint IndexB;
            public string Style;
        }

        /// <summary>
        /// get the last error of static method calls.
        /// </summary>
        public static string LastStaticError
        {
            // Reads the single static error text, so it shows whichever static helper failed last,
            // on any instance.
            get { return s_LastError; }
        }

        /// <summary>
        /// A pair of codes without parsing metadata. RequestData sends Request and fetches the
        /// reply, while GetStandardTelegram, ConfigureTelegram and ResetLogger send Send. Each
        /// entry in this file fills only one of the two strings and passes false for ReqUD2Needed,
        /// so RequestData reads m_MBus.CookedDataHex() after the send instead of asking for a UD2
        /// reply.
        /// </summary>
        internal struct MBusData
        {
            public MBusDataId Id;
            public string Request;
            public string Send;
            public bool ReqUD2Needed;

            public MBusData(MBusDataId n, string get, string set, bool reqUD2)
            {
                Id = n;
                Request = get;
                Send = set;
                ReqUD2Needed = reqUD2;
            }
        }
		
        /// <summary>
        /// Describes a counter-like value for ResetCounter(param, testValue). That method replaces
        /// "xx" in DIF_Request with VIF_min written as two lowercase hex digits, checks DeviceType
        /// against the connected device and refuses the write when WriteAccess is ReadOnly.
        /// </summary>
        internal class MBusParameter
        {
            /// <summary>
            /// The values occupy only the top two bits of a byte. ResetCounter compares WriteAccess
            /// only with ReadOnly, so Unrestricted, Level0 and Level1 all let that method write.
            /// </summary>
            public enum Access { Unrestricted = 0x00, Level1 = 0x40, Level0 = 0x80, ReadOnly = 0xC0 };

            /// <summary>
            /// Each member except ALL is a single bit, so DeviceType can combine several with |.
            /// ALL is the OR of the first five (0x1F) and leaves out TwinV (0x20), so ResetCounter
            /// does not write an entry marked ALL on a Twin_V device.
            /// </summary>
            public enum Velnefen
            {
                Standard = 0x01,
                BDE = 0x02,
                TwinE = 0x04,
                DTF = 0x08,
                ISPC = 0x10,
                ALL = Standard | BDE | TwinE | DTF | ISPC,
                TwinV = 0x20,
            };

            public string Name;

            public string DIF_Request;
            public byte VIF_min;
            public byte VIF_max;
            public byte VIF_E;

            public byte DIF_Response;
            public byte DIF_E;

            public Access WriteAccess;
            public bool AnyVIF;

            public Velnefen DeviceType;

            /// <summary>
            /// The static tables pass the arguments by position: request code, VIF_min, a third
            /// byte, VIF_max, display name, VIF_E, DIF_Response, DIF_E, write access, AnyVIF and
            /// device flags, in that order.
            /// </summary>
            public MBusParameter(string request, byte min, byte reel, byte max, string sName, byte VIF_ext, byte DIF_Resp, byte DIF_ext, Access write, bool bAnyVIF, Velnefen typ)
            {
                Name = sName;

                DIF_Request = request;
                VIF_min = min;
                VIF_max = max;
                VIF_E = VIF_ext;

                DIF_Response = DIF_Resp;
                DIF_E = DIF_ext;

                WriteAccess = write;
                AnyVIF = bAnyVIF;

                DeviceType = typ;
            }
        };

        /// <summary>
        /// These entries show how ResetCounter builds its code. MBusEnergie1 gives "08" + "01" =
        /// "0801". MBusEnergiePos gives "08" + "81" + "3B" = "08813B", because 129 is 0x81. The
        /// inserted digits are lowercase, so a VIF_min of 108 becomes "6c".
        /// </summary>
        internal static MBusParameter MBusEnergie1 = new MBusParameter("08xx", 1, 0, 15, "Energie 1", 0, 0x04, 0x00, MBusParameter.Access.Level0, true, MBusParameter.Velnefen.Standard | MBusParameter.Velnefen.TwinE | MBusParameter.Velnefen.DTF | MBusParameter.Velnefen.ISPC);
        internal static MBusParameter MBusEnergiePos = new MBusParameter("08xx3B", 129, 0, 143, "Energie pos.", 0x3B, 0x04, 0x00, MBusParameter.Access.Level0, true, MBusParameter.Velnefen.BDE);
        /// <summary>
        /// 0x8480 &gt;&gt; 8 evaluates to 0x84, so only the upper byte of the written constant
        /// reaches the byte parameter DIF_Resp. The same pattern with 0x8600, 0x8181 and 0x8383
        /// appears further down.
        /// </summary>
        internal static MBusParameter MBusEnergie2TwinE = new MBusParameter("8840", 1, 0, 15, "Energie 2", 0x00, 0x8480 >>8, 0x40, MBusParameter.Access.Level0, true, MBusParameter.Velnefen.TwinE);
        internal static MBusParameter MBusEnergieNeg = new MBusParameter("08xx3C", 129, 0, 143, "Energie neg.", 0x3C, 0x04, 0x00, MBusParameter.Access.Level0, true, MBusParameter.Velnefen.BDE);
        internal static MBusParameter MBusEnergie2DTF = new MBusParameter("8810", 1, 0, 15, "Energie 2", 0x00, 0x8480 >> 8, 0x10, MBusParameter.Access.Level0, true, MBusParameter.Velnefen.DTF);

        internal static MBusParameter MBusVolumen1 = new MBusParameter("08xx", 17, 0, 31, "Volumen 1", 0x00, 0x04, 0x00, MBusParameter.Access.Level0, true, MBusParameter.Velnefen.Standard | MBusParameter.Velnefen.TwinE | MBusParameter.Velnefen.DTF | MBusParameter.Velnefen.ISPC);
        internal static MBusParameter MBusVolumenPos = new MBusParameter("08xx3B", 145, 0, 159, "Volumen pos.", 0x3B, 0x04, 0x00, MBusParameter.Access.Level0, true, MBusParameter.Velnefen.BDE);
        internal static MBusParameter MBusVolumen2 = new MBusParameter("8840", 17, 0, 31, "Volumen 2", 0x00, 0x8480 >> 8, 0x40, MBusParameter.Access.Level0, true, MBusParameter.Velnefen.ISPC | MBusParameter.Velnefen.TwinE);
        internal static MBusParameter MBusVolumenNeg = new MBusParameter("08xx3C", 145, 0, 159, "Volumen neg.", 0x3C, 0x04, 0x00, MBusParameter.Access.Level0, true, MBusParameter.Velnefen.BDE);
        internal static MBusParameter MBusVolumenDTF = new MBusParameter("8810", 17, 0, 31, "Volumen 2 (DTF)", 0x00, 0x8480 >> 8, 0x10, MBusParameter.Access.Level0, true, MBusParameter.Velnefen.DTF);

        /// <summary>
        /// MBusStichtag1 and MBusStichtag2 use VIF_min 108 (0x6C), so ResetCounter sends "486c" and
        /// "88016c" for them. Their Level1 access still allows the write, because only ReadOnly is
        /// refused.
        /// </summary>
        internal static MBusParameter MBusStichtag1 = new MBusParameter("48xx", 108, 108, 109, "Stichtag 1.", 0x00, 0x42, 0x00, MBusParameter.Access.Level1, true, MBusParameter.Velnefen.ALL);//AnyVIF - YES !!!
        internal static MBusParameter MBusStichtag1_E1 = new MBusParameter("48xx", 0, 0, 15, "Stichtag 1 Energie 1", 0x00, 0x44, 0x00, MBusParameter.Access.Level0, true, MBusParameter.Velnefen.Standard | MBusParameter.Velnefen.TwinE | MBusParameter.Velnefen.DTF | MBusParameter.Velnefen.ISPC);
        internal static MBusParameter MBusStichtag1_E_pos = new MBusParameter("48xx3B", 128, 0, 143, "Stichtag 1 Energie pos.", 0x3B, 0x44, 0x00, MBusParameter.Access.Level0, true, MBusParameter.Velnefen.BDE);
        internal static MBusParameter MBusStichtag1_E2_TwinE = new MBusParameter("C840xx", 0, 0, 15, "Stichtag 1 Energie 2", 0x00, 0xC4, 0x40, MBusParameter.Access.Level0, true, MBusParameter.Velnefen.TwinE);
        internal static MBusParameter MBusStichtag1_E_neg = new MBusParameter("48xx3C", 128, 0, 143, "Stichtag 1 Energie neg.", 0x3C, 0x44, 0x00, MBusParameter.Access.Level0, true, MBusParameter.Velnefen.BDE);
        internal static MBusParameter MBusStichtag1_E2_DTF = new MBusParameter("C810xx", 0, 0, 15, "Stichtag 1 Energie 2", 0x00, 0xC4, 0x10, MBusParameter.Access.Level0, true, MBusParameter.Velnefen.DTF);
        internal static MBusParameter MBusStichtag1_V2 = new MBusParameter("C840xx", 16, 0, 31, "Stichtag 1 Volume 2", 0x00, 0xC4, 0x40, MBusParameter.Access.Level0, true, MBusParameter.Velnefen.ISPC);

        internal static MBusParameter MBusStichtag2 = new MBusParameter("8801xx", 108, 108, 109, "Stichtag 2", 0x00, 0x82, 0x01, MBusParameter.Access.Level1, false, MBusParameter.Velnefen.ALL);
        internal static MBusParameter MBusStichtag2_E1 = new MBusParameter("8801xx", 0, 0, 15, "Stichtag 2 Energie 1", 0x00, 0x84, 0x01, MBusParameter.Access.Level0, false, MBusParameter.Velnefen.Standard | MBusParameter.Velnefen.TwinE | MBusParameter.Velnefen.DTF | MBusParameter.Velnefen.ISPC);
        internal static MBusParameter MBusStichtag2_E_pos = new MBusParameter("8801xx3B", 128, 0, 143, "Stichtag 2 Energie pos.", 0x3B, 0x84, 0x01, MBusParameter.Access.Level0, false, MBusParameter.Velnefen.BDE);
        internal static MBusParameter MBusStichtag2_E2_TwinE = new MBusParameter("8841xx", 0, 0, 15, "Stichtag 2 Energie 2", 0x00, 0x84, 0x41, MBusParameter.Access.Level0, false, MBusParameter.Velnefen.TwinE);
        internal static MBusParameter MBusStichtag2_E_neg = new MBusParameter("8801xx3C", 128, 0, 143, "Stichtag 2 Energie neg.", 0x3C, 0x84, 0x01, MBusParameter.Access.Level0, false, MBusParameter.Velnefen.BDE);
        internal static MBusParameter MBusStichtag2_E2_DTF = new MBusParameter("8811xx", 0, 0, 15, "Stichtag 2 Energie 2", 0x00, 0x84, 0x11, MBusParameter.Access.Level0, false, MBusParameter.Velnefen.DTF);
        internal static MBusParameter MBusStichtag2_V2 = new MBusParameter("8841xx", 16, 0, 31, "Stichtag 2 Volume 2", 0x00, 0x84, 0x41, MBusParameter.Access.Level0, false, MBusParameter.Velnefen.ISPC);

        /// <summary>
        /// VIF_min 32 is 0x20, giving "0820". Because the entry is marked ALL, every device type in
        /// ResetCounter's switch except Twin_V accepts it.
        /// </summary>
        internal static MBusParameter MBusBetriebsstunden = new MBusParameter("08xx", 32, 34, 35, "Betriebsstunden", 0x00, 0x03, 0x00, MBusParameter.Access.Level0, true, MBusParameter.Velnefen.ALL);

        /// <summary>
        /// MBusLeistung, MBusLeistung2 and the Durchfluss entries are ReadOnly. For them
        /// ResetCounter sends the read code and requests the reply, then writes nothing and returns
        /// false.
        /// </summary>
        internal static MBusParameter MBusLeistung = new MBusParameter("08xx", 40, 46, 55, "Leistung", 0x00, 0x05, 0x00, MBusParameter.Access.ReadOnly, true, MBusParameter.Velnefen.ALL);
        internal static MBusParameter MBusLeistung2 = new MBusParameter("8840xx", 40, 46, 55, "Leistung 2", 0x00, 0x85, 0x40, MBusParameter.Access.ReadOnly, true, MBusParameter.Velnefen.TwinE);

        internal static MBusParameter MBusDurchfluss = new MBusParameter("08xx", 56, 62, 71, "Durchfluß", 0x00, 0x05, 0x00, MBusParameter.Access.ReadOnly, true, MBusParameter.Velnefen.ALL);
        internal static MBusParameter MBusDurchfluss2 = new MBusParameter("8840xx", 56, 62, 71, "Durchfluß 2", 0x00, 0x85, 0x40, MBusParameter.Access.ReadOnly, true, MBusParameter.Velnefen.ISPC | MBusParameter.Velnefen.TwinE);

        /// <summary>
        /// MBusVorlauf, MBusRuecklauf and MBusdeltaT are ReadOnly. Their Spitzenwert partners use
        /// the prefix "58" and Level1 access, so ResetCounter can overwrite the peak values but not
        /// the current ones.
        /// </summary>
        internal static MBusParameter MBusVorlauf = new MBusParameter("08xx", 88, 91, 91, "Vorlauf", 0x00, 0x05, 0x00, MBusParameter.Access.ReadOnly, true, MBusParameter.Velnefen.ALL);
        internal static MBusParameter MBusVorlaufSpitze = new MBusParameter("58xx", 88, 91, 91, "Vorlauf Spitzenwert", 0x00, 0x55, 0x00, MBusParameter.Access.Level1, false, MBusParameter.Velnefen.ALL);

        internal static MBusParameter MBusRuecklauf = new MBusParameter("08xx", 92, 95, 95, "Rücklauf", 0x00, 0x05, 0x00, MBusParameter.Access.ReadOnly, true, MBusParameter.Velnefen.ALL);
        internal static MBusParameter MBusRuecklaufSpitze = new MBusParameter("58xx", 92, 95, 95, "Rücklauf Spitzenwert", 0x00, 0x55, 0x00, MBusParameter.Access.Level1, false, MBusParameter.Velnefen.ALL);

        internal static MBusParameter MBusdeltaT = new MBusParameter("08xx", 96, 99, 99, "Delta-T", 0x00, 0x05, 0x00, MBusParameter.Access.ReadOnly, true, MBusParameter.Velnefen.ALL);
        internal static MBusParameter MBusdeltaT_Spitze = new MBusParameter("58xx", 96, 99, 99, "Delta-T Spitzenwert", 0x00, 0x55, 0x00, MBusParameter.Access.Level1, false, MBusParameter.Velnefen.ALL);

        internal static MBusParameter MBusTimeDate = new MBusParameter("08xx", 108, 109, 109, "Uhrzeit/Datum", 0x00, 0x04, 0x00, MBusParameter.Access.Unrestricted, true, MBusParameter.Velnefen.ALL);//AnyVIF - return YES !!!
        /// <summary>
        /// The address entries are marked ALL and are not ReadOnly, so ResetCounter overwrites them
        /// with zeros or testValue just as it does a counter. VIF_min 120 and 122 give "0878" and
        /// "087a".
        /// </summary>
        internal static MBusParameter MBusSekAddr = new MBusParameter("08xx", 120, 120, 120, "Sekundär Adresse", 0x00, 0x0C, 0x00, MBusParameter.Access.Level0, false, MBusParameter.Velnefen.ALL);
        internal static MBusParameter MBusPriAddr = new MBusParameter("08xx", 122, 122, 122, "Primär Adresse", 0x00, 0x01, 0x00, MBusParameter.Access.Unrestricted, false, MBusParameter.Velnefen.ALL);
        /// <summary>
        /// VIF_min 253 is 0xFD, so "08xx11" becomes "08fd11". The same substitution applies to the
        /// other entries with 253 further down.
        /// </summary>
        internal static MBusParameter MBusTextfeld = new MBusParameter("08xx11", 253, 253, 253, "Textfeld", 0x11, 0x0D, 0x00, MBusParameter.Access.Unrestricted, false, MBusParameter.Velnefen.ALL);

        /// <summary>
        /// The high-resolution entries are ReadOnly, so ResetCounter only reads them. Their VIF_min
        /// of 0 or 16 gives codes such as "0800" and "8840" + "10".
        /// </summary>
        internal static MBusParameter MBusEnergie1HR = new MBusParameter("08xx", 0, 1, 0, "Energie 1 (hochauflösend)", 0x00, 0x06, 0x00, MBusParameter.Access.ReadOnly, true, MBusParameter.Velnefen.Standard | MBusParameter.Velnefen.TwinE | MBusParameter.Velnefen.DTF | MBusParameter.Velnefen.ISPC);
        internal static MBusParameter MBusEnergiePosHR = new MBusParameter("08xx3B", 128, 128, 128, "Energie positive (hochauflösend). (mWh).", 0x3B, 0x06, 0x00, MBusParameter.Access.ReadOnly, true, MBusParameter.Velnefen.BDE);
        internal static MBusParameter MBusVolumen1HR = new MBusParameter("08xx", 16, 16, 16, "Volumen 1 (hochauflösend)", 0x00, 0x06, 0x00, MBusParameter.Access.ReadOnly, true, MBusParameter.Velnefen.Standard | MBusParameter.Velnefen.TwinE | MBusParameter.Velnefen.DTF | MBusParameter.Velnefen.ISPC);
        internal static MBusParameter MBusVolumenPosHR = new MBusParameter("08xx3B", 144, 144, 144, "Volumen pos. (hochauflösend, BDE)", 0x3B, 0x06, 0x00, MBusParameter.Access.ReadOnly, true, MBusParameter.Velnefen.BDE);
        internal static MBusParameter MBusEnergie2HR = new MBusParameter("8840xx", 0, 1, 0, "Energie 2 (hochauflösend, TwinE)", 0x00, 0x8600 >> 8, 0x40, MBusParameter.Access.ReadOnly, true, MBusParameter.Velnefen.TwinE);
        internal static MBusParameter MBusEnergieNegHR = new MBusParameter("08xx3C", 128, 128, 128, "Energie neg. (hochauflösend)", 0x3C, 0x06, 0x00, MBusParameter.Access.ReadOnly, true, MBusParameter.Velnefen.BDE);
        internal static MBusParameter MBusEnergie2HR_DTF = new MBusParameter("8810xx", 0, 1, 0, "Energie 2 (hochauflösend, DTF)", 0x00, 0x8600 >> 8, 0x10, MBusParameter.Access.ReadOnly, true, MBusParameter.Velnefen.DTF);
        internal static MBusParameter MBusVolumen2HR = new MBusParameter("8840xx", 16, 16, 16, "Volumen 2 (hochauflösend)", 0x00, 0x8600 >> 8, 0x40, MBusParameter.Access.ReadOnly, true, MBusParameter.Velnefen.ISPC | MBusParameter.Velnefen.TwinE);
        internal static MBusParameter MBusVolumenNegHR = new MBusParameter("08xx3C", 144, 144, 144, "Volumen neg. (hochauflösend BDE)", 0x3C, 0x06, 0x00, MBusParameter.Access.ReadOnly, true, MBusParameter.Velnefen.BDE);
        /// <summary>
        /// Here "xx" sits in the middle of "88xx10", so the result is "881010". Replace substitutes
        /// at whatever position "xx" appears, not at a fixed offset.
        /// </summary>
        internal static MBusParameter MBusVolumen2HR_DTF = new MBusParameter("88xx10", 16, 16, 16, "Volumen 2 (hochauflösend)", 0x00, 0x8600 >> 8, 0x10, MBusParameter.Access.ReadOnly, true, MBusParameter.Velnefen.DTF);

        /// <summary>
        /// 144 is 0x90, so the codes become "089028" and "089029". MBusImpulswert2 includes TwinV,
        /// so ResetCounter accepts it on Twin_V devices.
        /// </summary>
        internal static MBusParameter MBusImpulswert1 = new MBusParameter("08xx28", 144, 147, 159, "Impulswert 1", 0x28, 0x05, 0x00, MBusParameter.Access.Level0, true, MBusParameter.Velnefen.ALL);
        internal static MBusParameter MBusImpulswert2 = new MBusParameter("08xx29", 144, 147, 159, "Impulswert 2", 0x29, 0x05, 0x00, MBusParameter.Access.Level0, true, MBusParameter.Velnefen.TwinE | MBusParameter.Velnefen.ISPC | MBusParameter.Velnefen.TwinV);

        /// <summary>
        /// Both entries share the request "08xx27". VIF_min 253 gives "08fd27" and VIF_min 240
        /// gives "08f027".
        /// </summary>
        internal static MBusParameter MBusLoggerPeriode = new MBusParameter("08xx27", 253, 253, 253, "Logger Periode (Tage)", 0x27, 0x01, 0x00, MBusParameter.Access.Level1, false, MBusParameter.Velnefen.ALL);
        internal static MBusParameter MBusIntegrationszeit = new MBusParameter("08xx27", 240, 241, 243, "Integrationszeit (Minuten)", 0x27, 0x01, 0x00, MBusParameter.Access.Level1, false, MBusParameter.Velnefen.ALL);

        /// <summary>
        /// These entries are ReadOnly and marked ALL. Their request prefixes alternate between C8
        /// and 88 while the second byte counts up. Only the inserted "7e" is lowercase, so the
        /// first entry yields "C8017e".
        /// </summary>
        internal static MBusParameter MBusAufzeichnung1 = new MBusParameter("C801xx", 126, 126, 126, "Aufzeichnung 1", 0x00, 0xC0, 0x01, MBusParameter.Access.ReadOnly, false, MBusParameter.Velnefen.ALL);
        internal static MBusParameter MBusAufzeichnung2 = new MBusParameter("8802xx", 126, 126, 126, "Aufzeichnung 2", 0x00, 0x80, 0x02, MBusParameter.Access.ReadOnly, false, MBusParameter.Velnefen.ALL);
        internal static MBusParameter MBusAufzeichnung3 = new MBusParameter("C802xx", 126, 126, 126, "Aufzeichnung 3", 0x00, 0xC0, 0x02, MBusParameter.Access.ReadOnly, false, MBusParameter.Velnefen.ALL);
        internal static MBusParameter MBusAufzeichnung4 = new MBusParameter("8803xx", 126, 126, 126, "Aufzeichnung 4", 0x00, 0x80, 0x03, MBusParameter.Access.ReadOnly, false, MBusParameter.Velnefen.ALL);
        internal static MBusParameter MBusAufzeichnung5 = new MBusParameter("C803xx", 126, 126, 126, "Aufzeichnung 5", 0x00, 0xC0, 0x03, MBusParameter.Access.ReadOnly, false, MBusParameter.Velnefen.ALL);
        internal static MBusParameter MBusAufzeichnung6 = new MBusParameter("8804xx", 126, 126, 126, "Aufzeichnung 6", 0x00, 0x80, 0x04, MBusParameter.Access.ReadOnly, false, MBusParameter.Velnefen.ALL);
        internal static MBusParameter MBusAufzeichnung7 = new MBusParameter("C804xx", 126, 126, 126, "Aufzeichnung 7", 0x00, 0xC0, 0x04, MBusParameter.Access.ReadOnly, false, MBusParameter.Velnefen.ALL);
        internal static MBusParameter MBusAufzeichnung8 = new MBusParameter("8805xx", 126, 126, 126, "Aufzeichnung 8", 0x00, 0x80, 0x05, MBusParameter.Access.ReadOnly, false, MBusParameter.Velnefen.ALL);
        internal static MBusParameter MBusAufzeichnung9 = new MBusParameter("C805xx", 126, 126, 126, "Aufzeichnung 9", 0x00, 0xC0, 0x05, MBusParameter.Access.ReadOnly, false, MBusParameter.Velnefen.ALL);
        internal static MBusParameter MBusAufzeichnung10 = new MBusParameter("8806xx", 126, 126, 126, "Aufzeichnung 10", 0x00, 0x80, 0x06, MBusParameter.Access.ReadOnly, false, MBusParameter.Velnefen.ALL);
        internal static MBusParameter MBusAufzeichnung11 = new MBusParameter("C806xx", 126, 126, 126, "Aufzeichnung 11", 0x00, 0xC0, 0x06, MBusParameter.Access.ReadOnly, false, MBusParameter.Velnefen.ALL);
        internal static MBusParameter MBusAufzeichnung12 = new MBusParameter("8807xx", 126, 126, 126, "Aufzeichnung 12", 0x00, 0x80, 0x07, MBusParameter.Access.ReadOnly, false, MBusParameter.Velnefen.ALL);
        internal static MBusParameter MBusAufzeichnung13 = new MBusParameter("C807xx", 126, 126, 126, "Aufzeichnung 13", 0x00, 0xC0, 0x07, MBusParameter.Access.ReadOnly, false, MBusParameter.Velnefen.ALL);
        internal static MBusParameter MBusAufzeichnung14 = new MBusParameter("8808xx", 126, 126, 126, "Aufzeichnung 14", 0x00, 0x80, 0x08, MBusParameter.Access.ReadOnly, false, MBusParameter.Velnefen.ALL);
        internal static MBusParameter MBusAufzeichnung15 = new MBusParameter("C808xx", 126, 126, 126, "Aufzeichnung 15", 0x00, 0xC0, 0x08, MBusParameter.Access.ReadOnly, false, MBusParameter.Velnefen.ALL);

        /// <summary>
        /// MBusZugriffe becomes "08fd08", and MBusFirmware becomes "08fd0e" further down.
        /// </summary>
        internal static MBusParameter MBusZugriffe = new MBusParameter("08xx08", 253, 253, 253, "MBus Zugriffe", 0x08, 0x03, 0x00, MBusParameter.Access.ReadOnly, false, MBusParameter.Velnefen.ALL);
        /// <summary>
        /// 0x8181 &gt;&gt; 8 and 0x8383 &gt;&gt; 8 evaluate to 0x81 and 0x83. Both Tarifeingang
        /// entries are DTF-only and ReadOnly, and "8810xx30" becomes "8810fd30".
        /// </summary>
        internal static MBusParameter MBusTarifeingangStatus = new MBusParameter("8810xx30", 253, 253, 253, "Status Tarifeingang", 0x30, 0x8181 >> 8, 0x10, MBusParameter.Access.ReadOnly, true, MBusParameter.Velnefen.DTF);
        internal static MBusParameter MBusTarifeingangZeit = new MBusParameter("8810xx31", 253, 253, 253, "Kummulierte Zeit Tarifeingang", 0x32, 0x8383 >> 8, 0x10, MBusParameter.Access.ReadOnly, true, MBusParameter.Velnefen.DTF);
        internal static MBusParameter MBusFirmware = new MBusParameter("08xx0E", 253, 253, 253, "Firmware Version", 0x0E, 0x07, 0x00, MBusParameter.Access.ReadOnly, false, MBusParameter.Velnefen.ALL);
        internal static MBusParameter MBusAlarmBytes = new MBusParameter("08xx17", 253, 253, 253, "Alarm Bytes", 0x17, 0x02, 0x00, MBusParameter.Access.ReadOnly, false, MBusParameter.Velnefen.ALL);
        internal static MBusParameter MBusAlarmMaske = new MBusParameter("08xx18", 253, 253, 253, "Alarm Maske", 0x18, 0x02, 0x00, MBusParameter.Access.Level1, false, MBusParameter.Velnefen.ALL);
        internal static MBusParameter MBusHerstelldatum = new MBusParameter("08xx0B", 253, 253, 253, "Herstelldatum", 0x0B, 0x02, 0x00, MBusParameter.Access.Level0, false, MBusParameter.Velnefen.ALL);
        /// <summary>
        /// 128 is 0x80, so the code becomes "088033". The entry is ReadOnly, so ResetCounter never
        /// writes it.
        /// </summary>
        internal static MBusParameter MBusk_Faktor = new MBusParameter("08xx33", 128, 131, 143, "k-Faktor Eingang 1", 0x33, 0x05, 0x00, MBusParameter.Access.ReadOnly, true, MBusParameter.Velnefen.ALL);//AnyVIF - return YES !!!
		#endregion STATIC
        #region STATIC ATTRIBUTES
        /// <summary>
        /// Attribute arguments are positional: id, read code, PrecisionFrom (passed as the
        /// parameter named max), PrecisionTo, ResponseHeader, Send, DataType, an optional reqUD2
        /// flag and device types. ReadCode replaces "xx" with PrecisionFrom, so Energie1 reads with
        /// "0801". The device list restricts Available to five types here.
        /// </summary>
        internal static Attribute Energie1 = new Attribute(AttributeId.Energie1, "08xx", "01", "0F", "0406", "0F030032", MBus.DataType.TypA,
            EnumGeraeteTyp.DTF, EnumGeraeteTyp.FLU, EnumGeraeteTyp.ISPC, EnumGeraeteTyp.Light, EnumGeraeteTyp.Standard);
        
        /// <summary>
        /// ReadCode yields "08813B", and the entry is available only on BDE and BDV devices. Send
        /// "0F030032" is the same string Energie1 uses.
        /// </summary>
        internal static Attribute EnergiePos = new Attribute(AttributeId.EnergiePos, "08xx3B", "81", "8F", "04863B", "0F030032", MBus.DataType.TypA,
            EnumGeraeteTyp.BDE, EnumGeraeteTyp.BDV);
        
        /// <summary>
        /// ReadCode turns "8840xx" into "884001". Only Twin_E devices report it as available.
        /// </summary>
        internal static Attribute Energie2 = new Attribute(AttributeId.Energie2, "8840xx", "01", "0F", "844006", "0F031032", MBus.DataType.TypA,
            EnumGeraeteTyp.Twin_E);
        
        internal static Attribute EnergieNeg = new Attribute(AttributeId.EnergieNeg, "08xx3C", "81", "8F", "04863C", "0F031032", MBus.DataType.TypA,
            EnumGeraeteTyp.BDE, EnumGeraeteTyp.BDV);
        
        internal static Attribute Energie2_DTF = new Attribute(AttributeId.Energie2_DTF, "8810xx", "01", "0F", "841006", "0F030032", MBus.DataType.TypA,
            EnumGeraeteTyp.DTF);


        /// <summary>
        /// The volume counterpart of Energie1: ReadCode gives "0811", and it has the same five
        /// device types.
        /// </summary>
        internal static Attribute Volumen1 = new Attribute(AttributeId.Volumen1, "08xx", "11", "1F", "0415", "0F030832", MBus.DataType.TypA,
            EnumGeraeteTyp.DTF, EnumGeraeteTyp.FLU, EnumGeraeteTyp.ISPC, EnumGeraeteTyp.Light, EnumGeraeteTyp.Standard);
        
        /// <summary>
        /// ReadCode gives "08913B"; the entry is limited to BDE and BDV.
        /// </summary>
        internal static Attribute VolumenPos = new Attribute(AttributeId.VolumenPos, "08xx3B", "91", "9F", "04953B", "0F030832", MBus.DataType.TypA,
            EnumGeraeteTyp.BDE, EnumGeraeteTyp.BDV);
        
        internal static Attribute Volumen2 = new Attribute(AttributeId.Volumen2, "8840xx", "11", "1F", "844015", "0F031832", MBus.DataType.TypA,
            EnumGeraeteTyp.Twin_E);
        
        internal static Attribute VolumenNeg = new Attribute(AttributeId.VolumenNeg, "08xx3C", "91", "9F", "04953C", "0F031832", MBus.DataType.TypA,
            EnumGeraeteTyp.BDE, EnumGeraeteTyp.BDV);
        
        /// <summary>
        /// ReadCode gives "881011"; the entry is limited to DTF.
        /// </summary>
        internal static Attribute Volumen2_DTF = new Attribute(AttributeId.Volumen2_DTF, "8810xx", "11", "1F", "841015", "0F030832", MBus.DataType.TypA,
            EnumGeraeteTyp.DTF);


        /// <summary>
        /// Date only.
        /// </summary>
        internal static Attribute Stichtag1 = new Attribute(AttributeId.Stichtag1, "48xx", "6C", "6D", "426C", "426C", MBus.DataType.TypG);
        
        /// <summary>
        /// None of the Stichtag entries pass device types, so Available returns true for every
        /// type. Stichtag1Energie1 reads "4800", and Stichtag1EnergiePos reads "48803B".
        /// </summary>
        internal static Attribute Stichtag1Energie1 = new Attribute(AttributeId.Stichtag1Energie1, "48xx", "00", "0F", "4406", "0F03022A", MBus.DataType.TypA);
        
        internal static Attribute Stichtag1EnergiePos = new Attribute(AttributeId.Stichtag1EnergiePos, "48xx3B", "80", "8F", "44863B", "0F03022A", MBus.DataType.TypA);
        
        internal static Attribute Stichtag1Energie2 = new Attribute(AttributeId.Stichtag1Energie2, "C840xx", "00", "0F", "C44006", "0F030A2A", MBus.DataType.TypA);
        
        internal static Attribute Stichtag1EnergieNeg = new Attribute(AttributeId.Stichtag1EnergieNeg, "48xx3C", "80", "8F", "44863C", "0F030A2A", MBus.DataType.TypA);
        
        internal static Attribute Stichtag1EnergieDTF = new Attribute(AttributeId.Stichtag1EnergieDTF, "C810xx", "00", "0F", "C41006", "0F03022A", MBus.DataType.TypA);

        internal static Attribute Stichtag1Volumen2 = new Attribute(AttributeId.Stichtag1Volumen2, "C840xx", "10", "1F", "C44015", "0F030E2A", MBus.DataType.TypA);


        /// <summary>
        /// Date only.
        /// </summary>
        internal static Attribute Stichtag2 = new Attribute(AttributeId.Stichtag2, "8801xx", "6C", "6D", "82016C", "82016C", MBus.DataType.TypG);
        
        /// <summary>
        /// With PrecisionFrom "00", "8801xx" becomes "880100"; Stichtag2Volumen2 below turns
        /// "8841xx" into "884110".
        /// </summary>
        internal static Attribute Stichtag2Energie1 = new Attribute(AttributeId.Stichtag2Energie1, "8801xx", "00", "0F", "840106", "0F03142A", MBus.DataType.TypA);
        
        internal static Attribute Stichtag2EnergiePos = new Attribute(AttributeId.Stichtag2EnergiePos, "8801xx3B", "80", "8F", "8401863B", "0F03142A", MBus.DataType.TypA);
        
        internal static Attribute Stichtag2Energie2 = new Attribute(AttributeId.Stichtag2Energie2, "8841xx", "00", "0F", "844106", "0F031C2A", MBus.DataType.TypA);
        
        internal static Attribute Stichtag2EnergieNeg = new Attribute(AttributeId.Stichtag2EnergieNeg, "8801xx3C", "80", "8F", "8401863C", "0F031C2A", MBus.DataType.TypA);
        
        internal static Attribute Stichtag2EnergieDTF = new Attribute(AttributeId.Stichtag2EnergieDTF, "8811xx", "00", "0F", "841106", "0F03142A", MBus.DataType.TypA);

        internal static Attribute Stichtag2Volumen2 = new Attribute(AttributeId.Stichtag2Volumen2, "8841xx", "10", "1F", "844115", "0F03182A", MBus.DataType.TypA);

        /// <summary>
        /// ReadCode gives "0820". SetBetriebsstunden writes Send "0322" followed by
        /// HexCode(stunden, INT3).
        /// </summary>
        internal static Attribute Betriebsstunden = new Attribute(AttributeId.Betriebsstunden, "08xx", "20", "23", "0322", "0322", MBus.DataType.INT3);
        
        /// <summary>
        /// ReadCode gives "0828", and Send equals ResponseHeader.
        /// </summary>
        internal static Attribute Leistung = new Attribute(AttributeId.Leistung, "08xx", "28", "37", "052E", "052E",
            MBus.DataType.TypA);
        
        /// <summary>
        /// Send is empty here. WriteHex or SetZaehlerstand given this attribute would send only the
        /// value part.
        /// </summary>
        internal static Attribute Leistung2 = new Attribute(AttributeId.Leistung2, "8840xx", "28", "37",
            "85402E", "", MBus.DataType.TypA, EnumGeraeteTyp.Twin_E);
        
        internal static Attribute Durchfluss = new Attribute(AttributeId.Durchfluss, "08xx", "38", "47", "053E", "",
            MBus.DataType.TypA);
        
        internal static Attribute Durchfluss2 = new Attribute(AttributeId.Durchfluss2, "8840xx", "38", "47", "85403E", "",
            MBus.DataType.TypA, EnumGeraeteTyp.Twin_E);
        
        /// <summary>
        /// The temperature entries read "0858", "085C" and "0860" through ReadCode. Their
        /// Spitzenwert partners swap the prefix to "58".
        /// </summary>
        internal static Attribute TemperaturVorlauf = new Attribute(AttributeId.TemperaturVorlauf, "08xx", "58", "5B",
            "055B", "0F030030", MBus.DataType.TypA);
        
        internal static Attribute TemperaturVorlaufSpitze =
            new Attribute(AttributeId.TemperaturVorlaufSpitze, "58xx", "58", "5B", "555B", "0F03281C", MBus.DataType.TypA);

        internal static Attribute TemperaturRuecklauf = new Attribute(AttributeId.TemperaturRuecklauf, "08xx", "5C", "5F",
            "055F", "0F030430", MBus.DataType.TypA);
        
        internal static Attribute TemperaturRuecklaufSpitze = 
            new Attribute(AttributeId.TemperaturRuecklaufSpitze, "58xx", "5C", "5F", "555F", "0F03301C", 
            MBus.DataType.TypA);
        
        internal static Attribute TemperaturDifferenz = new Attribute(AttributeId.TemperaturDifferenz, "08xx", "60", "63",
            "0563", "0F030830", MBus.DataType.TypA);
        
        internal static Attribute TemperaturDifferenzSpitze =
            new Attribute(AttributeId.TemperaturDifferenzSpitze, "58xx", "60", "63", "5563", "0F03201C", MBus.DataType.TypA);
        
        /// <summary>
        /// ReadCode gives "086C". SetDatumZeit appends the TypF encoding of the date to Send
        /// "046D".
        /// </summary>
        internal static Attribute DatumZeit = new Attribute(AttributeId.DatumZeit, "08xx", "6C", "6D",
            "046D", "046D", MBus.DataType.TypF);

        /// <summary>
        /// This entry has no "xx" and passes reqUD2 false, so GetAttribute sends "0F02006201" and
        /// then takes m_MBus.CookedDataHex() instead of a UD2 reply. Its read code equals "0F02" +
        /// the rest of Send "0F030062" after "0F03" + "01", which is the pattern
        /// SetIntegrationszeitHex and SetLoggerPeriodeHex build.
        /// </summary>
        internal static Attribute Daempfung = new Attribute(AttributeId.Daempfung, "0F02006201", "", "", "", 
            "0F030062", MBus.DataType.INT1, false);
        
        /// <summary>
        /// PrecisionFrom is empty, so ReadCode returns "0878" unchanged. SetSekundaerAdresseHex
        /// writes Send "0F030008" followed by the BCD8 value.
        /// </summary>
        internal static Attribute SekundaerAdresse = new Attribute(AttributeId.SekundaerAdresse, "0878", "", "", 
            "0C78","0F030008", MBus.DataType.BCD8);
        
        /// <summary>
        /// SetPrimaerAdresseHex sends ResponseHeader "017A" followed by the value, not Send
        /// "0F030006".
        /// </summary>
        internal static Attribute PrimaerAdresse = new Attribute(AttributeId.PrimaerAdresse, "087A", "", "", 
            "017A", "0F030006", MBus.DataType.INT1);
        
        /// <summary>
        /// The high-resolution entries have fixed read codes without "xx" and an empty Send.
        /// ReadCode therefore returns Request unchanged.
        /// </summary>
        internal static Attribute Energie1HR = new Attribute(AttributeId.Energie1HR, "0800", "", "", "0600", "", MBus.DataType.TypA,
            EnumGeraeteTyp.DTF, EnumGeraeteTyp.FLU, EnumGeraeteTyp.ISPC, EnumGeraeteTyp.Light, EnumGeraeteTyp.Standard);
        
        internal static Attribute Energie1PosHR = new Attribute(AttributeId.Energie1PosHR, "08803B", "", "", "06803B", 
            "", MBus.DataType.TypA, EnumGeraeteTyp.BDE, EnumGeraeteTyp.BDV);

        internal static Attribute Volumen1HR = new Attribute(AttributeId.Volumen1HR, "0810", "", "", "0610", "", MBus.DataType.TypA,
            EnumGeraeteTyp.DTF, EnumGeraeteTyp.FLU, EnumGeraeteTyp.ISPC, EnumGeraeteTyp.Light, EnumGeraeteTyp.Standard);
        
        internal static Attribute Volumen1PosHR = new Attribute(AttributeId.Volumen1PosHR, "08903B", "", "", "06903B", 
            "", MBus.DataType.TypA, EnumGeraeteTyp.BDE, EnumGeraeteTyp.BDV);

        internal static Attribute Energie2HR = new Attribute(AttributeId.Energie2HR, "884000", "", "", "864000", "", MBus.DataType.TypA,
            EnumGeraeteTyp.Twin_E);
        
        internal static Attribute Energie2NegHR = new Attribute(AttributeId.Energie2NegHR, "08803C", "", "", "06803C", 
            "", MBus.DataType.TypA, EnumGeraeteTyp.BDE, EnumGeraeteTyp.BDV);
        
        internal static Attribute Energie2HR_DTF = new Attribute(AttributeId.Energie2HR_DTF, "881000", "", "", "861000", "", MBus.DataType.TypA,
            EnumGeraeteTyp.DTF);
        
        internal static Attribute Volumen2HR = new Attribute(AttributeId.Volumen2HR, "884010", "", "", "864010", "", MBus.DataType.TypA,
            EnumGeraeteTyp.Twin_E);
        
        internal static Attribute Volumen2NegHR = new Attribute(AttributeId.Volumen2NegHR, "08903C", "", "", "06903C", 
            "", MBus.DataType.TypA, EnumGeraeteTyp.BDE, EnumGeraeteTyp.BDV);

        internal static Attribute Volumen2HR_DTF = new Attribute(AttributeId.Volumen2HR_DTF, "881010", "", "", "861010", 
            "", MBus.DataType.TypA, EnumGeraeteTyp.DTF);
        
        /// <summary>
        /// ReadCode gives "089028". SetImpulswert1 appends the REAL4 encoding of the float to Send
        /// "0F030014"; Impulswert2 differs only in "29" and "0F030414".
        /// </summary>
        internal static Attribute Impulswert1 = new Attribute(AttributeId.Impulswert1, "08xx28", "90", "9F", "059328", "0F030014", MBus.DataType.REAL4);
        
        internal static Attribute Impulswert2 = new Attribute(AttributeId.Impulswert2, "08xx29", "90", "9F", "059329", "0F030414", MBus.DataType.REAL4);

        /// <summary>
        /// Send "01FD27" does not begin with "0F03", so SetLoggerPeriodeHex skips its read-modify
        /// step and sends "01FD27" followed by the value as given.
        /// </summary>
        internal static Attribute LoggerPeriode = new Attribute(AttributeId.LoggerPeriode, "08FD27", "", "", "01FD27", 
            "01FD27", MBus.DataType.INT1);

        /// <summary>
        /// ReadCode gives "08F027". Send "01F127" likewise does not begin with "0F03", so
        /// SetIntegrationszeitHex sends the value directly without first reading the current byte.
        /// </summary>
        internal static Attribute Integrationszeit = new Attribute(AttributeId.Integrationszeit, "08xx27", "F0", "F3",
            "01F127", "01F127", MBus.DataType.INT1);
        
        /// <summary>
        /// The Aufzeichnung entries read fixed codes with the same C8/88 alternation as the
        /// MBusAufzeichnung table. Their Send is empty, and Bezeichnung gives each its own numbered
        /// label.
        /// </summary>
        internal static Attribute Aufzeichnung1 = new Attribute(AttributeId.Aufzeichnung1, "C8017E", "", "", "C2016C", "", 
            MBus.DataType.TypA);

        internal static Attribute Aufzeichnung2 = new Attribute(AttributeId.Aufzeichnung2, "88027E", "", "", "82026C", "", 
            MBus.DataType.TypA);
        
        internal static Attribute Aufzeichnung3 = new Attribute(AttributeId.Aufzeichnung3, "C8027E", "", "", "C2026C", "", 
            MBus.DataType.TypA);
        
        internal static Attribute Aufzeichnung4 = new Attribute(AttributeId.Aufzeichnung4, "88037E", "", "", "82036C", "", 
            MBus.DataType.TypA);
        
        internal static Attribute Aufzeichnung5 = new Attribute(AttributeId.Aufzeichnung5, "C8037E", "", "", "C2036C", "", 
            MBus.DataType.TypA);
        
        internal static Attribute Aufzeichnung6 = new Attribute(AttributeId.Aufzeichnung6, "88047E", "", "", "82046C", "", 
            MBus.DataType.TypA);
        
        internal static Attribute Aufzeichnung7 = new Attribute(AttributeId.Aufzeichnung7, "C8047E", "", "", "C2046C", "", 
            MBus.DataType.TypA);
        
        internal static Attribute Aufzeichnung8 = new Attribute(AttributeId.Aufzeichnung8, "88057E", "", "", "82056C", "", 
            MBus.DataType.TypA);
        
        internal static Attribute Aufzeichnung9 = new Attribute(AttributeId.Aufzeichnung9, "C8057E", "", "", "C2056C", "", 
            MBus.DataType.TypA);
        
        internal static Attribute Aufzeichnung10 = new Attribute(AttributeId.Aufzeichnung10, "88067E", "", "", "82066C", "", 
            MBus.DataType.TypA);

        internal static Attribute Aufzeichnung11 = new Attribute(AttributeId.Aufzeichnung11, "C8067E", "", "", "C2066C", "", 
            MBus.DataType.TypA);

        internal static Attribute Aufzeichnung12 = new Attribute(AttributeId.Aufzeichnung12, "88077E", "", "", "82076C", "", 
            MBus.DataType.TypA);
        
        internal static Attribute Aufzeichnung13 = new Attribute(AttributeId.Aufzeichnung13, "C8077E", "", "", "C2076C", "", 
            MBus.DataType.TypA);
        
        internal static Attribute Aufzeichnung14 = new Attribute(AttributeId.Aufzeichnung14, "88087E", "", "", "82086C", "", 
            MBus.DataType.TypA);
        
        internal static Attribute Aufzeichnung15 = new Attribute(AttributeId.Aufzeichnung15, "C8087E", "", "", "C2086C", "", 
            MBus.DataType.TypA);

        /// <summary>
        /// The remaining fixed codes such as "08FD08" contain no "xx", so ReadCode returns them as
        /// they are.
        /// </summary>
        internal static Attribute Zugriffe = new Attribute(AttributeId.Zugriffe, "08FD08", "", "", "03FD08", "", 
            MBus.DataType.TypA);

        /// <summary>
        /// This entry is DTF-only, and its read and response codes differ only in their first byte.
        /// </summary>
        internal static Attribute TarifeingangStatus = new Attribute(AttributeId.TarifeingangStatus, "8810FD30", "", "", 
            "8110FD30", "", MBus.DataType.TypA, EnumGeraeteTyp.DTF);

        /// <summary>
        /// ReadCode turns "8810FDxx" into "8810FD31". Here "xx" is at the end.
        /// </summary>
        internal static Attribute TarifZeit = new Attribute(AttributeId.TarifZeit, "8810FDxx", "31", "33", 
            "8310FD32", "", MBus.DataType.TypA, EnumGeraeteTyp.DTF);
        
        internal static Attribute AlarmBytes = new Attribute(AttributeId.AlarmBytes, "08FD17", "", "", "02FD17", 
            "0F030038", MBus.DataType.TypA);
        
        internal static Attribute AlarmMaske = new Attribute(AttributeId.AlarmMaske, "08FD18", "", "", "02FD18", 
            "0F030310", MBus.DataType.TypA);
        
        /// <summary>
        /// ResponseHeader is empty and Send is "0F030000". No setter in this class uses this entry.
        /// </summary>
        internal static Attribute Herstellungsdatum = new Attribute(AttributeId.Herstellungsdatum, "08FD0B", "", "", "", 
            "0F030000", MBus.DataType.TypA);
        
        /// <summary>
        /// ReadCode gives "088033". Send is empty.
        /// </summary>
        internal static Attribute K_Faktor = new Attribute(AttributeId.K_Faktor, "08xx33", "80", "8F", "058333", "", 
            MBus.DataType.TypA);

        /// <summary>
        /// DataType is Vari, so when the reply's type text also says Vari, Value decodes it through
        /// GetSpecialValue. Send is empty; SetTextFeldHex writes with its own fixed codes instead.
        /// </summary>
        internal static Attribute TextFeld = new Attribute(AttributeId.TextFeld, "08FD11", "", "", "0DFD1128", "",
            MBus.DataType.Vari);
        
        /// <summary>
        /// This entry reads without a UD2 request, and Send is empty. SetGeberTypHex writes with
        /// its own fixed codes.
        /// </summary>
        internal static Attribute GeberTyp = new Attribute(AttributeId.GeberTyp, "0F02005C15", "", "", "", "", 
            MBus.DataType.Vari, false);

        /// <summary>
        /// Einbauseite and Medium share both codes. GetAttribute first fills Einbauseite from
        /// m_MBus.GetMedium() and then still sends this read code.
        /// </summary>
        internal static Attribute Einbauseite = new Attribute(AttributeId.Einbauseite, "0F02000A01", "", "",  "", 
            "0F03000A", MBus.DataType.INT1, false);
        
        internal static Attribute Medium = new Attribute(AttributeId.Medium, "0F02000A01", "", "", "", 
            "0F03000A", MBus.DataType.INT1, false);

        /// <summary>
        /// KonfigurationByte1, Sprache and TempFuehler share the read code "0F02011001" and the
        /// send code "0F030110", so they address one byte. SetSprache changes only bits 6–7 of it
        /// and SetTempFuehler only bit 5, and each reads the byte first so that the other bits are
        /// kept.
        /// </summary>
        internal static Attribute KonfigurationByte1 = new Attribute(AttributeId.KonfigurationByte1, "0F02011001", "", "", "", 
            "0F030110", MBus.DataType.Bin8, false);

        internal static Attribute AccessTag = new Attribute(AttributeId.AccessTag, "0F02005A15", "", "", "", 
            "0F03005A", MBus.DataType.Vari, false);

        internal static Attribute FluidName = new Attribute(AttributeId.FluidName, "0F02005615", "", "", "", 
            "0F030056", MBus.DataType.Vari, false);

        /// <summary>
        /// LockLevel and LockLevelTemp read through different codes but share Send "0F03000E".
        /// SetLockLevel appends one byte to that send code.
        /// </summary>
        internal static Attribute LockLevel = new Attribute(AttributeId.LockLevel, "0F02000E01", "", "",  "", 
            "0F03000E", MBus.DataType.Bin8, false);
        internal static Attribute LockLevelTemp = new Attribute(AttributeId.LockLevelTemp, "0F02033E01", "", "",  "", 
            "0F03000E", MBus.DataType.Bin8, false);


        /// <summary>
        /// Gives the firmware version.
        /// </summary>
        internal static Attribute VersionFW = new Attribute(AttributeId.VersionFW, "0F02020001", "", "", "", "", 
            MBus.DataType.TypA, false);

        /// <summary>
        /// The format entries are Bin24. GetSpecialValue reads the last byte of such a value as a
        /// decimal step plus a unit.
        /// </summary>
        internal static Attribute Energie1Format = new Attribute(AttributeId.Energie1Format, "0F02003C01", "", "", "", 
            "0F03003C", MBus.DataType.Bin24, false);
        internal static Attribute Volumen1Format = new Attribute(AttributeId.Volumen1Format, "0F02013C01", "", "", "", 
            "0F03013C", MBus.DataType.Bin24, false);
        /// <summary>
        /// <para>Only TwinE</para>
        /// </summary>
        internal static Attribute Energie2Format = new Attribute(AttributeId.Energie2Format, "0F02034401", "", "", "", 
            "0F03023C", MBus.DataType.Bin24, false, EnumGeraeteTyp.Twin_E);
        /// <summary>
        /// <para>Only TwinE</para>
        /// </summary>
        internal static Attribute Volumen2Format = new Attribute(AttributeId.Volumen2Format, "0F02004401", "", "", "", 
            "0F030044", MBus.DataType.Bin24, false, EnumGeraeteTyp.Twin_E);
        /// <summary>
        /// All codes are empty here. InitializeStatics gives the two Leistung format entries the
        /// value "000003", which GetSpecialValue shows as "0.001 kWh". GetAttribute on them returns
        /// false without sending, but its ResetData call clears that preset value first.
        /// </summary>
        internal static Attribute Leistung1Format = new Attribute(AttributeId.Leistung1Format, "", "", "", "", "", 
            MBus.DataType.Bin24, false);
        /// <summary>
        /// <para>Only TwinE</para>
        /// </summary>
        internal static Attribute Leistung2Format = new Attribute(AttributeId.Leistung2Format, "", "", "", "", "", 
            MBus.DataType.Bin24, false, EnumGeraeteTyp.Twin_E);
        
        /// <summary>
        /// The read codes equal the AusgangNNInfo requests. The third byte of each send code is 9
        /// times the first output number of the pair (00, 12, 24, 36 and 48 in hex), the same Id
        /// that SetAusgang computes as nr * 9.
        /// </summary>
        internal static Attribute Ausgang01Data = new Attribute(AttributeId.Ausgang01Data, "0F02002412", "", "", "28B6", "0F030024", 
            MBus.DataType.Bin16, false);
        internal static Attribute Ausgang23Data = new Attribute(AttributeId.Ausgang23Data, "0F02122412", "", "", "3AB6", "0F031224",
            MBus.DataType.Bin16, false);
        internal static Attribute Ausgang45Data = new Attribute(AttributeId.Ausgang45Data, "0F02242412", "", "", "4CB6", "0F032424",
            MBus.DataType.Bin16, false);
        internal static Attribute Ausgang67Data = new Attribute(AttributeId.Ausgang67Data, "0F02362412", "", "", "5EB6", "0F033624",
            MBus.DataType.Bin16, false);
        internal static Attribute Ausgang89Data = new Attribute(AttributeId.Ausgang89Data, "0F02482412", "", "", "70B6", "0F034824",
            MBus.DataType.Bin16, false);

        /// <summary>
        /// ResponseHeader "9BB6" is the same as NamurFilter's. SetSprache uses only Send and the
        /// shared read code.
        /// </summary>
        internal static Attribute Sprache = new Attribute(AttributeId.Sprache, "0F02011001", "", "", "9BB6", "0F030110", 
            MBus.DataType.Bin8, false); 

        /// <summary>
        /// Requests the Input & Output Configuration, Display settings
        /// </summary>
        internal static MBusData InputOutputSettings = new MBusData(MBusDataId.InputOutputSettings, "0F02011005", "", false);
        /// <summary>
        /// GetEreigniswerte parses the first value of this reply as ten four-byte numbers with
        /// their byte order reversed.
        /// </summary>
        internal static MBusData Ereigniswerte = new MBusData(MBusDataId.Ereigniswerte, "0F02002E28", "", false);
        /// <summary>
        /// Requests the selection bytes for the first 2 digital Outputs
        /// </summary>
        internal static MBusData Ausgang01Info = new MBusData(MBusDataId.Ausgang01Info, "0F02002412", "", false);
        /// <summary>
        /// Requests the selection bytes for the 2nd 2 digital Outputs
        /// </summary>
        internal static MBusData Ausgang23Info = new MBusData(MBusDataId.Ausgang23Info, "0F02122412", "", false);
        /// <summary>
        /// Requests the selection bytes for the 3rd 2 digital Outputs
        /// </summary>
        internal static MBusData Ausgang45Info = new MBusData(MBusDataId.Ausgang45Info, "0F02242412", "", false);
        /// <summary>
        /// Requests the selection bytes for the 4th 2 digital Outputs
        /// </summary>
        internal static MBusData Ausgang67Info = new MBusData(MBusDataId.Ausgang67Info, "0F02362412", "", false);
        /// <summary>
        /// Requests the selection bytes for the 5th 2 digital Outputs
        /// </summary>
        internal static MBusData Ausgang89Info = new MBusData(MBusDataId.Ausgang89Info, "0F02482412", "", false);

        /// <summary>
        /// The selection requests concatenate several short read codes, as SelektionAlarm joins
        /// "08FD18" and "08FD17". GetStandardTelegram sends such a Request after the
        /// telegram-length switch.
        /// </summary>
        internal static MBusData SelektionAlarm = new MBusData(MBusDataId.SelektionAlarm, "08FD1808FD17", "", false);
        internal static MBusData SelektionAnyVIF = new MBusData(MBusDataId.SelektionAnyVIF, "087E", "", false);
        internal static MBusData SelektionFabNr = new MBusData(MBusDataId.SelektionFabNr, "0878", "", false);
        internal static MBusData SelektionHiRes = new MBusData(MBusDataId.SelektionHiRes, "0800080408100814", "", false);
        internal static MBusData SelektionImpulswerte = new MBusData(MBusDataId.SelektionImpulswerte, "089328089329", "", false);
        internal static MBusData SelektionLogger1 = new MBusData(MBusDataId.SelektionLogger1, "C8017E", "", false);
        internal static MBusData SelektionLogger2 = new MBusData(MBusDataId.SelektionLogger2, "88027E", "", false);
        /// <summary>
        /// Only Send is filled here, so Request is the empty string rather than null and passes
        /// GetStandardTelegram's null test.
        /// </summary>
        internal static MBusData SelektionStandard = new MBusData(MBusDataId.SelektionStandard, "", "08010811486C480188016C8801018801010822082E083E085B585B085F585F08635863086D", false);
        internal static MBusData SelektionStichtag1 = new MBusData(MBusDataId.SelektionStichtag1, "487E", "", false);
        internal static MBusData SelektionStichtag2 = new MBusData(MBusDataId.SelektionStichtag2, "88017E", "", false);
        internal static MBusData SelektionTextfeld = new MBusData(MBusDataId.SelektionTextfeld, "08FD11", "", false);

        /// <summary>
        /// Boolflag
        /// Not VIF but byte
        /// 00 Kurzes Telegramm
        /// 01 Langes Telegramm
        /// </summary>
        internal static MBusData TelegramShort = new MBusData(MBusDataId.TelegramShort, "", "0F03006A00", false);
        /// <summary>
        /// Boolflag
        /// Not VIF but byte
        /// 00 Kurzes Telegramm
        /// 01 Langes Telegramm
        /// </summary>
        internal static MBusData TelegramLong = new MBusData(MBusDataId.TelegramLong, "", "0F03006A01", false);

        /// <summary>
        /// ResetLogger sends ResetLoggerData.Send and then ResetLoggerIndex.Send, using the
        /// SendRawDataHex overload that takes no connection.
        /// </summary>
        internal static MBusData ResetLoggerData = new MBusData(MBusDataId.ResetLoggerData, "", "0F03004800", false);

        internal static MBusData ResetLoggerIndex = new MBusData(MBusDataId.ResetLoggerIndex, "", "0F03014800", false);

        /// <summary>
        /// The Service entries differ only in the byte after "0F02", which steps by 4 from 00 here
        /// to 8C for ServiceErrorAI. Each is read as TypF without a UD2 request, and Send is empty,
        /// so this class only reads them.
        /// </summary>
        internal static Attribute ServiceE1RollOver = new Attribute(AttributeId.ServiceE1RollOver, "0F02002804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceV1RollOver = new Attribute(AttributeId.ServiceV1RollOver, "0F02042804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceE2RollOver = new Attribute(AttributeId.ServiceE2RollOver, "0F02082804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceV2RollOver = new Attribute(AttributeId.ServiceV2RollOver, "0F020C2804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceSetMBusNr = new Attribute(AttributeId.ServiceSetMBusNr, "0F02102804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceSetDateMBus = new Attribute(AttributeId.ServiceSetDateMBus, "0F02142804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceSetDateDisplay = new Attribute(AttributeId.ServiceSetDateDisplay, "0F02182804", "", "", "", "",
            MBus.DataType.TypF, false);
        internal static Attribute ServiceWatchdogError = new Attribute(AttributeId.ServiceWatchdogError, "0F021C2804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceChkSumErrorMainCounter = new Attribute(AttributeId.ServiceChkSumErrorMainCounter, "0F02202804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceFactoryDefault = new Attribute(AttributeId.ServiceFactoryDefault, "0F02242804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceImpulsSoftware = new Attribute(AttributeId.ServiceImpulsSoftware, "0F02282804", "", "", "", "",
            MBus.DataType.TypF, false);
        internal static Attribute ServicePowerOnDate = new Attribute(AttributeId.ServicePowerOnDate, "0F022C2804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceResetLockbit = new Attribute(AttributeId.ServiceResetLockbit, "0F02302804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceSetLockbit = new Attribute(AttributeId.ServiceSetLockbit, "0F02342804", "", "", "", "",
            MBus.DataType.TypF, false);
        internal static Attribute ServiceRelaisOverflow = new Attribute(AttributeId.ServiceRelaisOverflow, "0F02382804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceTemperaturAlarmHW = new Attribute(AttributeId.ServiceTemperaturAlarmHW, "0F023C2804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceTemperaturAlarmSW = new Attribute(AttributeId.ServiceTemperaturAlarmSW, "0F02402804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceOverflowMainCounter = new Attribute(AttributeId.ServiceOverflowMainCounter, "0F02442804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceOverflowHW = new Attribute(AttributeId.ServiceOverflowHW, "0F02482804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceAlarmRAM = new Attribute(AttributeId.ServiceAlarmRAM, "0F024C2804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceChkSumErrorROM = new Attribute(AttributeId.ServiceChkSumErrorROM, "0F02502804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceAlarmBackup = new Attribute(AttributeId.ServiceAlarmBackup, "0F02542804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceAlarmOption = new Attribute(AttributeId.ServiceAlarmOption, "0F02582804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceAlarmOvervoltage = new Attribute(AttributeId.ServiceAlarmOvervoltage, "0F025C2804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceSetTestMode = new Attribute(AttributeId.ServiceSetTestMode, "0F02602804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceResetTestMode = new Attribute(AttributeId.ServiceResetTestMode, "0F02642804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceStichdatumChanged = new Attribute(AttributeId.ServiceStichdatumChanged, "0F02682804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceLoggerChanged = new Attribute(AttributeId.ServiceLoggerChanged, "0F026C2804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceResetMaxima = new Attribute(AttributeId.ServiceResetMaxima, "0F02702804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceOverflowMBus = new Attribute(AttributeId.ServiceOverflowMBus, "0F02742804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceRewriteFirmware = new Attribute(AttributeId.ServiceRewriteFirmware, "0F02782804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceSetAccessTag = new Attribute(AttributeId.ServiceSetAccessTag, "0F027C2804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceSetScratchpad = new Attribute(AttributeId.ServiceSetScratchpad, "0F02802804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceSetCounter = new Attribute(AttributeId.ServiceSetCounter, "0F02842804", "", "", "", "",
            MBus.DataType.TypF, false);
        internal static Attribute ServiceErrorRTC = new Attribute(AttributeId.ServiceErrorRTC, "0F02882804", "", "", "", "", 
            MBus.DataType.TypF, false);
        internal static Attribute ServiceErrorAI = new Attribute(AttributeId.ServiceErrorAI, "0F028C2804", "", "", "", "",
            MBus.DataType.TypF, false);
        /// <summary>
        /// SetNamurFilter reads into this static field, changes bits 0x01 and 0x10 and writes Send
        /// "0F030210" followed by the byte.
        /// </summary>
        internal static Attribute NamurFilter = new Attribute(AttributeId.NamurFilter, "0F02021001", "", "", "9BB6", 
            "0F030210", MBus.DataType.Bin8, false);
        /// <summary>
        /// SetWaermetraeger changes bit 0x02 of this byte through Send "0F03000C". It also writes
        /// the fluid number through WaermetraegerNr's Send "0F030012".
        /// </summary>
        internal static Attribute Waermetraeger = new Attribute(AttributeId.Waermetraeger, "0F02000C01", "", "", "F5B7", 
            "0F03000C", MBus.DataType.Bin8, false);
        internal static Attribute WaermetraegerNr = new Attribute(AttributeId.WaermetraegerNr, "0F02001201", "", "", "9FB6", 
            "0F030012", MBus.DataType.INT1, false);
        /// <summary>
        /// The four temperature limits are REAL4. SetTempBereich appends the float encoding to the
        /// Send of whichever one it is given.
        /// </summary>
        internal static Attribute TempWarmseiteVon = new Attribute(AttributeId.TempWarmseiteVon, "0F02061A04", "", "", "EEB6", 
            "0F03061A", MBus.DataType.REAL4, false);
        internal static Attribute TempWarmseiteBis = new Attribute(AttributeId.TempWarmseiteBis, "0F020A1A04", "", "", "F2B6", 
            "0F030A1A", MBus.DataType.REAL4, false);
        internal static Attribute TempKaltseiteVon = new Attribute(AttributeId.TempKaltseiteVon, "0F02061804", "", "", "E0B6", 
            "0F030618", MBus.DataType.REAL4, false);
        internal static Attribute TempKaltseiteBis = new Attribute(AttributeId.TempKaltseiteBis, "0F020A1804", "", "", "E4B6", 
            "0F030A18", MBus.DataType.REAL4, false);
        internal static Attribute TempFuehler = new Attribute(AttributeId.TempFuehler, "0F02011001", "", "", "9AB6", 
            "0F030110", MBus.DataType.Bin8, false);
        /// <summary>
        /// Send is just "0F", so SetHintergrund appends the licht value: EnumHintergrund.LichtEin
        /// (0x15) produces "0F15".
        /// </summary>
        internal static Attribute Hintergrund = new Attribute(AttributeId.Hintergrund, "0F02004C01", "", "", "0000", 
            "0F", MBus.DataType.Bin8, false);
        /// <summary>
        /// These Send strings are the same as TelegramShort.Send and TelegramLong.Send.
        /// GetStandardTelegram uses these Attribute entries, while ConfigureTelegram uses the
        /// MBusData pair.
        /// </summary>
        internal static Attribute KurzesTelegramm = new Attribute(AttributeId.KurzesTelegramm, "", "", "", "", "0F03006A00",
            MBus.DataType.TypB);
        internal static Attribute LangesTelegramm = new Attribute(AttributeId.LangesTelegramm, "", "", "", "", "0F03006A01",
            MBus.DataType.TypB);
        /// <summary>
        /// Both entries are REAL4. SetSchleichmengeQ and SetSchleichmengeT append the float
        /// encoding to "0F030066" and "0F030816".
        /// </summary>
        internal static Attribute SchleichmengeQ = new Attribute(AttributeId.SchleichmengeQ, "0F02006604", "", "", "F6B6", 
            "0F030066", MBus.DataType.REAL4, false);
        internal static Attribute SchleichmengeT = new Attribute(AttributeId.SchleichmengeT, "0F02081604", "", "", "D6B6", 
            "0F030816", MBus.DataType.REAL4, false);

        /// <summary>
        /// Static field initializers run in textual order, so this call runs after Leistung1Format
        /// and Leistung2Format have been built. Moved above them, it would set data that their own
        /// initializers then replace with a fresh empty list.
        /// </summary>
        private static bool Statics = InitializeStatics();
        /// <summary>
        /// InitStandard copies the struct values of the fields above. It must stay after their
        /// declarations, or it would copy default, unbuilt Attributes. The copies share each
        /// original's DataList, so reading through s_Standard also fills the static fields.
        /// </summary>
        internal static List<Attribute> s_Standard = InitStandard();

        /// <summary>
        /// A mutable struct. Assignment copies every field, but DataList and DeviceType are
        /// references, so all copies see the same parsed data. Methods that must update the
        /// caller's Attribute, such as GetAttribute, take it by ref.
        /// </summary>
        internal struct Attribute
        {
            public AttributeId Id;
            public string Request;
            public string ResponseHeader;
            public string Send;
            public MBus.DataType DataType;
            public string PrecisionFrom;
            public string PrecisionTo;
            public List<CookedData> DataList;
            public bool ReqUD2Needed;
            public string CoockedData;
            public string MBusData;
            public List<EnumGeraeteTyp> DeviceType;
            /// <summary>
            /// RawValue and Value write here when they fail. When they run on a copy, such as a
            /// List element or a by-value parameter, the text stays in that copy and the caller
            /// never sees it.
            /// </summary>
            public string m_LastError;

            /// <summary>
            /// Every field is assigned before Init is called, because C# allows a struct
            /// constructor to call an instance method only once all fields are definitely assigned.
            /// The parameter named max is stored as PrecisionFrom and min as PrecisionTo.
            /// </summary>
            public Attribute(VelnefenMB.AttributeId n, string get, string max, string min, string response, string set, MBus.DataType setType)
            {
                Id = AttributeId.Unbekannt;
                Request = "";
                ResponseHeader = "";
                Send = "";
                DataType = MBus.DataType.ReadOnly;
                PrecisionFrom = "";
                PrecisionTo = "";
                DataList = null;
                ReqUD2Needed = true;
                CoockedData = "";
                MBusData = "";
                DeviceType = null;
                m_LastError = "";
                Init(n, get, max, min, response, set, setType, true, new VelnefenMB.EnumGeraeteTyp[0]);
            }
            public Attribute(VelnefenMB.AttributeId n, string get, string max, string min, string response, string set, MBus.DataType setType, bool reqUD2)
            {
                Id = AttributeId.Unbekannt;
                Request = "";
                ResponseHeader = "";
                Send = "";
                DataType = MBus.DataType.ReadOnly;
                PrecisionFrom = "";
                PrecisionTo = "";
                DataList = null;
                ReqUD2Needed = true;
                CoockedData = "";
                MBusData = "";
                DeviceType = null;
                m_LastError = "";
                Init(n, get, max, min, response, set, setType, reqUD2, new VelnefenMB.EnumGeraeteTyp[0]);
            }

            /// <summary>
            /// A bool as the eighth argument binds to the reqUD2 overloads. EnumGeraeteTyp values
            /// that follow go into the params array, and the tables use both forms.
            /// </summary>
            public Attribute(VelnefenMB.AttributeId n, string get, string max, string min, string response, string set, MBus.DataType setType, params VelnefenMB.EnumGeraeteTyp[] typen)
            {
                Id = AttributeId.Unbekannt;
                Request = "";
                ResponseHeader = "";
                Send = "";
                DataType = MBus.DataType.ReadOnly;
                PrecisionFrom = "";
                PrecisionTo = "";
                DataList = null;
                ReqUD2Needed = true;
                CoockedData = "";
                MBusData = "";
                DeviceType = null;
                m_LastError = "";
                Init(n, get, max, min, response, set, setType, true, typen);
            }
            public Attribute(VelnefenMB.AttributeId n, string get, string max, string min, string response, string set, 
                MBus.DataType setType, bool reqUD2, params VelnefenMB.EnumGeraeteTyp[] typen)
            {
                Id = AttributeId.Unbekannt;
                Request = "";
                ResponseHeader = "";
                Send = "";
                DataType = MBus.DataType.ReadOnly;
                PrecisionFrom = "";
                PrecisionTo = "";
                DataList = null;
                ReqUD2Needed = true;
                CoockedData = "";
                MBusData = "";
                DeviceType = null;
                m_LastError = "";
                Init(n, get, max, min, response, set, setType, reqUD2, typen);
            }

            /// <summary>
            /// The device types are copied into a new list, so later changes to the array do not
            /// affect DeviceType. An empty array leaves the list empty, which Available treats as
            /// available on every type.
            /// </summary>
            private void Init(VelnefenMB.AttributeId n, string get, string max, string min, string response, string set, 
                MBus.DataType setType, bool reqUD2, params VelnefenMB.EnumGeraeteTyp[] typen)
            {
                Id = n;
                Request = get;
                ResponseHeader = response;
                Send = set;
                DataType = setType;
                PrecisionFrom = max;
                PrecisionTo = min;
                DataList = new List<CookedData>();
                ReqUD2Needed = reqUD2;
                CoockedData = "";
                MBusData = "";

                DeviceType = new List<EnumGeraeteTyp>();
                foreach (EnumGeraeteTyp t in typen)
                {
                    DeviceType.Add(t);
                }
            }
            /// <summary>
            /// Returns the Code for reading this Attribute.
            /// The variables for the getstring are replaced by
            /// the accuracy information if required.
            /// </summary>
            public string ReadCode()
            {
                string get = Request;

                // Replace substitutes every "xx" in the request. With an empty PrecisionFrom the
                // request is returned as it is, "xx" included. A null Request with a non-empty
                // PrecisionFrom throws NullReferenceException.
                if ((null != PrecisionFrom) && (0 < PrecisionFrom.Length))
                {
                    get = get.Replace("xx", PrecisionFrom);
                }
                return get;
            }
            /// <summary>
            /// Returns the Code for writing this Attribute.
            /// </summary>
            public string SendCode()
            {
                // Unlike ReadCode, no "xx" substitution takes place: the stored Send string is
                // returned as is.
                return Send;
            }

            /// <summary>
            /// Gets the raw value.
            /// It is taken from coockedData structure.
            /// </summary>
            public string RawValue
            {
                get
                {
                    string ret = "";
                    try
                    {
                        // When RawData is at least 8 characters long and starts with "0F", the
                        // first six characters are dropped, so "0F0300AB12" becomes "AB12". Any
                        // other RawData is returned whole, and a null or empty RawData gives "".
                        // WriteHex applies the same rule to the data it writes.
                        if ((null != Data) && (null != Data.RawData) && (0 < Data.RawData.Length))
                        {
                            if (((8 <= Data.RawData.Length) && ("0F" == Data.RawData.Substring(0, 2))))
                            {
                                ret = Data.RawData.Substring(6, Data.RawData.Length - 6);
                            }
                            else
                            {
                                ret = Data.RawData;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        m_LastError = ex.ToString();
                    }
                    return ret;
                }
            }

            /// <summary>
            /// Gets the value.
            /// It is taken from coockedData structure.
            /// </summary>
            public string Value
            {
                get
                {
                    string val = "";
                    try
                    {
                        // The switch tests Data.Type, the type parsed from the reply, but the TypG
                        // test and GetSpecialValue use the declared DataType. For REAL4, both '.'
                        // and ',' become the current culture's decimal separator before parsing,
                        // so "12.5" shows as "12,5" under a comma culture. Text containing both
                        // characters ends up with two separators, fails to parse and leaves val
                        // empty.
                        switch (Data.Type)
                        {
                            case MBus.DataType.REAL4:
                                val = double.Parse(Data.Value.Replace('.', System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0]).Replace(',', System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0]), NumberStyles.Float).ToString();
                                break;
                            case MBus.DataType.Spez:
                            case MBus.DataType.Vari:
                                val = GetSpecialValue(ref this);
                                break;
                            default:
                                if (MBus.DataType.TypG == DataType)
                                {
                                    // For a TypG attribute, everything after the last '.' is
                                    // replaced by "xx", so "A.B.C" becomes "A.B.xx". A value
                                    // without any '.' becomes just "xx".
                                    val = Data.Value.Substring(0, Data.Value.LastIndexOf('.') + 1) + "xx";
                                }
                                else
                                {
                                    val = Data.Value;
                                }
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        m_LastError = ex.ToString();
                    }
                    return val;
                }
            }

            /// <summary>
            /// Gets the first data entry.
            /// It is taken from coockedData structure.
            /// </summary>
            public CookedData Data
            {
                // This getter can change the struct. It creates DataList when it is null, which
                // happens only in a default-constructed Attribute, and adds a ReadOnly placeholder
                // when the list is empty. Data therefore returns an entry even before any read,
                // but that entry's Value, RawData and Description start as null.
                get
                {
                    if (null == DataList)
                    {
                        DataList = new List<CookedData>();
                    }
                    if (0 == DataList.Count)
                    {
                        DataList.Add(new CookedData());
                        DataList[0].Type = MBus.DataType.ReadOnly;
                    }
                    return DataList[0];
                }
                set
                {
                    // Replaces entry 0 and needs the list to already hold one entry. On an empty
                    // list the List indexer throws ArgumentOutOfRangeException.
                    if (null == DataList)
                    {
                        DataList = new List<CookedData>();
                    }
                    DataList[0] = value;
                }
            }
            /// <summary>
            /// Invalidate the data.
            /// </summary>
            public void ResetData()
            {
                // Clears the list object that every copy of this Attribute shares, so the data
                // seen through the static field and through s_Standard is emptied too. On a
                // default-constructed Attribute, DataList is null and Clear throws.
                DataList.Clear();
            }

            public bool Available(EnumGeraeteTyp typ)
            {
                // A null or empty DeviceType makes the attribute available on every type.
                // Otherwise typ must be in the list: EnergiePos.Available(BDV) is true and
                // EnergiePos.Available(Standard) is false.
                bool ret = true;

                if ((null != DeviceType) && (0 < DeviceType.Count))
                {
                    ret = -1 < DeviceType.IndexOf(typ);
                }
                return ret;
            }

            public override bool Equals(object obj)
            {
                // Two attributes are equal when their Ids match, whatever their codes or data. A
                // null obj throws NullReferenceException when GetType is called on it.
                if (obj.GetType() != this.GetType())
                {
                    return false;
                }
                return Id == ((Attribute)obj).Id;
            }

            public static string Bezeichnung(VelnefenMB.Attribute a)
            {
                // Maps the Id to a resource key passed to T, so the label follows the current UI
                // culture.
                string ret = "?";
                switch (a.Id)
                {
                    case VelnefenMB.AttributeId.Energie1:
                        ret = VelnefenMB.T("Energie_Eingang_1");
                        break;
                    case VelnefenMB.AttributeId.EnergiePos:
                        ret = VelnefenMB.T("Energie_Pos.");
                        break;
                    case VelnefenMB.AttributeId.Energie2:
                        ret = VelnefenMB.T("Energie_Eingang_2");
                        break;
                    case VelnefenMB.AttributeId.EnergieNeg:
                        ret = VelnefenMB.T("Energie_Neg.");
                        break;
                    case VelnefenMB.AttributeId.Energie2_DTF:
                        ret = VelnefenMB.T("Energie_DTF");
                        break;

                    case VelnefenMB.AttributeId.Volumen1:
                        ret = VelnefenMB.T("Volumen_Eingang_1");
                        break;
                    case VelnefenMB.AttributeId.VolumenPos:
                        ret = VelnefenMB.T("Volumen_Pos.");
                        break;
                    case VelnefenMB.AttributeId.Volumen2:
                        ret = VelnefenMB.T("Volumen_Eingang_2");
                        break;
                    case VelnefenMB.AttributeId.VolumenNeg:
                        ret = VelnefenMB.T("Volumen_Neg.");
                        break;
                    case VelnefenMB.AttributeId.Volumen2_DTF:
                        ret = VelnefenMB.T("Volumen_DTF");
                        break;

                    case VelnefenMB.AttributeId.Stichtag1:
                        ret = VelnefenMB.T("Stichtag_1");
                        break;
                    case VelnefenMB.AttributeId.Stichtag1Energie1:
                        ret = VelnefenMB.T("Stichtag_1_Energie_Eingang_1");
                        break;
                    case VelnefenMB.AttributeId.Stichtag1EnergiePos:
                        ret = VelnefenMB.T("Stichtag_1_Energie_Pos.");
                        break;
                    case VelnefenMB.AttributeId.Stichtag1Energie2:
                        ret = VelnefenMB.T("Stichtag_1_Energie_Eingang_2");
                        break;
                    case VelnefenMB.AttributeId.Stichtag1EnergieNeg:
                        ret = VelnefenMB.T("Stichtag_1_Energie_Neg.");
                        break;
                    case VelnefenMB.AttributeId.Stichtag1EnergieDTF:
                        ret = VelnefenMB.T("Stichtag_1_Energie_DTF");
                        break;
                    case VelnefenMB.AttributeId.Stichtag1Volumen2:
                        ret = VelnefenMB.T("Stichtag_1_Volumen_Eingang_2");
                        break;
                    case VelnefenMB.AttributeId.Stichtag2:
                        ret = VelnefenMB.T("Stichtag_2");
                        break;
                    case VelnefenMB.AttributeId.Stichtag2Energie1:
                        ret = VelnefenMB.T("Stichtag_2_Energie_Eingang_1");
                        break;
                    case VelnefenMB.AttributeId.Stichtag2EnergiePos:
                        ret = VelnefenMB.T("Stichtag_2_Energie_Pos.");
                        break;
                    case VelnefenMB.AttributeId.Stichtag2Energie2:
                        ret = VelnefenMB.T("Stichtag_2_Energie_Eingang_2");
                        break;
                    case VelnefenMB.AttributeId.Stichtag2EnergieNeg:
                        ret = VelnefenMB.T("Stichtag_2_Energie_Neg.");
                        break;
                    case VelnefenMB.AttributeId.Stichtag2EnergieDTF:
                        ret = VelnefenMB.T("Stichtag_2_Energie_DTF");
                        break;
                    case VelnefenMB.AttributeId.Stichtag2Volumen2:
                        ret = VelnefenMB.T("Stichtag_2_Volumen_Eingang_2");
                        break;

                    case VelnefenMB.AttributeId.Betriebsstunden:
                        ret = VelnefenMB.T("Betriebsstunden");
                        break;
                    case VelnefenMB.AttributeId.Leistung:
                        ret = VelnefenMB.T("Leistung_Eingang_1");
                        break;
                    case VelnefenMB.AttributeId.Leistung2:
                        ret = VelnefenMB.T("Leistung_Eingang_2");
                        break;
                    case VelnefenMB.AttributeId.Durchfluss:
                        ret = VelnefenMB.T("");
                        break;
                    case VelnefenMB.AttributeId.Durchfluss2:
                        ret = VelnefenMB.T("");
                        break;
                    case VelnefenMB.AttributeId.TemperaturVorlauf:
                        ret = VelnefenMB.T("Temperatur_Vorlauf");
                        break;
                    case VelnefenMB.AttributeId.TemperaturVorlaufSpitze:
                        ret = VelnefenMB.T("Temperatur_Vorlauf_Spitzenwert");
                        break;
                    case VelnefenMB.AttributeId.TemperaturRuecklauf:
                        ret = VelnefenMB.T("Temperatur_Rücklauf");
                        break;
                    case VelnefenMB.AttributeId.TemperaturRuecklaufSpitze:
                        ret = VelnefenMB.T("Temperatur_Rücklauf_Spitzenwert");
                        break;
                    case VelnefenMB.AttributeId.TemperaturDifferenz:
                        ret = VelnefenMB.T("Temperatur-Differenz");
                        break;
                    case VelnefenMB.AttributeId.TemperaturDifferenzSpitze:
                        ret = VelnefenMB.T("Temperatur-Differenz_Spitzenwert");
                        break;
                    case VelnefenMB.AttributeId.DatumZeit:
                        ret = VelnefenMB.T("Datum_/_Uhrzeit");
                        break;
                    case VelnefenMB.AttributeId.SekundaerAdresse:
                        ret = VelnefenMB.T("Sekundär_Adresse");
                        break;
                    case VelnefenMB.AttributeId.PrimaerAdresse:
                        ret = VelnefenMB.T("Primär_Adresse");
                        break;
                    case VelnefenMB.AttributeId.TextFeld:
                        ret = VelnefenMB.T("Text_Feld_Anzeige");
                        break;


                    case VelnefenMB.AttributeId.Energie1HR:
                        ret = VelnefenMB.T("Energie_Eingang_1_HR");
                        break;
                    case VelnefenMB.AttributeId.Energie1PosHR:
                        ret = VelnefenMB.T("Energie_Pos._HR");
                        break;
                    case VelnefenMB.AttributeId.Volumen1HR:
                        ret = VelnefenMB.T("Volumen_Eingang_1_HR");
                        break;
                    case VelnefenMB.AttributeId.Volumen1PosHR:
                        ret = VelnefenMB.T("Volumen_Pos._HR");
                        break;

                    case VelnefenMB.AttributeId.Energie2HR:
                        ret = VelnefenMB.T("Energie_Eingang_2_HR");
                        break;
                    case VelnefenMB.AttributeId.Energie2NegHR:
                        ret = VelnefenMB.T("Energie_Neg._HR");
                        break;
                    case VelnefenMB.AttributeId.Energie2HR_DTF:
                        ret = VelnefenMB.T("Energie_Eingang_2_HR_DTF");
                        break;

                    case VelnefenMB.AttributeId.Volumen2HR:
                        ret = VelnefenMB.T("Volumen_Eingang_2_HR");
                        break;
                    case VelnefenMB.AttributeId.Volumen2NegHR:
                        ret = VelnefenMB.T("Volumen_Neg._HR");
                        break;
                    case VelnefenMB.AttributeId.Volumen2HR_DTF:
                        ret = VelnefenMB.T("Volumen_Eingang_2_HR_DTF");
                        break;
                    case VelnefenMB.AttributeId.Impulswert1:
                        ret = VelnefenMB.T("Impulswert_Eingang_1_(l/Imp)");
                        break;
                    case VelnefenMB.AttributeId.Impulswert2:
                        ret = VelnefenMB.T("Impulswert_Eingang_2_(l/Imp)");
                        break;
                    case VelnefenMB.AttributeId.LoggerPeriode:
                        ret = VelnefenMB.T("Logger_Periode");
                        break;
                    case VelnefenMB.AttributeId.Integrationszeit:
                        ret = VelnefenMB.T("Integrationszeit");
                        break;
                    case VelnefenMB.AttributeId.NamurFilter:
                        ret = VelnefenMB.T("Entprellfilter");
                        break;

                    case VelnefenMB.AttributeId.Aufzeichnung1:
                        ret = VelnefenMB.T("Aufzeichnung_1");
                        break;
                    case VelnefenMB.AttributeId.Aufzeichnung2:
                        ret = VelnefenMB.T("Aufzeichnung_2");
                        break;
                    case VelnefenMB.AttributeId.Aufzeichnung3:
                        ret = VelnefenMB.T("Aufzeichnung_3");
                        break;
                    case VelnefenMB.AttributeId.Aufzeichnung4:
                        ret = VelnefenMB.T("Aufzeichnung_4");
                        break;
                    case VelnefenMB.AttributeId.Aufzeichnung5:
                        ret = VelnefenMB.T("Aufzeichnung_5");
                        break;
                    case VelnefenMB.AttributeId.Aufzeichnung6:
                        ret = VelnefenMB.T("Aufzeichnung_6");
                        break;
                    case VelnefenMB.AttributeId.Aufzeichnung7:
                        ret = VelnefenMB.T("Aufzeichnung_7");
                        break;
                    case VelnefenMB.AttributeId.Aufzeichnung8:
                        ret = VelnefenMB.T("Aufzeichnung_8");
                        break;
                    case VelnefenMB.AttributeId.Aufzeichnung9:
                        ret = VelnefenMB.T("Aufzeichnung_9");
                        break;
                    case VelnefenMB.AttributeId.Aufzeichnung10:
                        ret = VelnefenMB.T("Aufzeichnung_10");
                        break;
                    case VelnefenMB.AttributeId.Aufzeichnung11:
                        ret = VelnefenMB.T("Aufzeichnung_11");
                        break;
                    case VelnefenMB.AttributeId.Aufzeichnung12:
                        ret = VelnefenMB.T("Aufzeichnung_12");
                        break;
                    case VelnefenMB.AttributeId.Aufzeichnung13:
                        ret = VelnefenMB.T("Aufzeichnung_13");
                        break;
                    case VelnefenMB.AttributeId.Aufzeichnung14:
                        ret = VelnefenMB.T("Aufzeichnung_14");
                        break;
                    case VelnefenMB.AttributeId.Aufzeichnung15:
                        ret = VelnefenMB.T("Aufzeichnung_15");
                        break;
                    case VelnefenMB.AttributeId.Zugriffe:
                        ret = VelnefenMB.T("Zugriffe");
                        break;

                    case VelnefenMB.AttributeId.TarifeingangStatus:
                        ret = VelnefenMB.T("Status_Tarifeingang");
                        break;
                    case VelnefenMB.AttributeId.TarifZeit:
                        ret = VelnefenMB.T("Tarif_Zeit");
                        break;

                    case VelnefenMB.AttributeId.AlarmBytes:
                        ret = VelnefenMB.T("Alarm_Bytes");
                        break;
                    case VelnefenMB.AttributeId.AlarmMaske:
                        ret = VelnefenMB.T("Alarm_Maske");
                        break;
                    case VelnefenMB.AttributeId.Herstellungsdatum:
                        ret = VelnefenMB.T("Herstellungsdatum");
                        break;
                    case VelnefenMB.AttributeId.K_Faktor:
                        ret = VelnefenMB.T("k-Faktor");
                        break;
                    case VelnefenMB.AttributeId.Einbauseite:
                        ret = VelnefenMB.T("Einbauseite");
                        break;
                    case VelnefenMB.AttributeId.GeberTyp:
                        ret = VelnefenMB.T("Geber-Typ");
                        break;
                    case VelnefenMB.AttributeId.LockLevel:
                        ret = VelnefenMB.T("Schutzgrad");
                        break;
                    case VelnefenMB.AttributeId.VersionFW:
                        ret = VelnefenMB.T("Firmware_Version");
                        break;
                    case VelnefenMB.AttributeId.Energie1Format:
                        ret = VelnefenMB.T("Energie_Eingang_1_Format");
                        break;
                    case VelnefenMB.AttributeId.Volumen1Format:
                        ret = VelnefenMB.T("Volumen_Eingang_1_Format");
                        break;
                    case VelnefenMB.AttributeId.Energie2Format:
                        ret = VelnefenMB.T("Energie_Eingang_2_Format");
                        break;
                    case VelnefenMB.AttributeId.Volumen2Format:
                        ret = VelnefenMB.T("Volumen_Eingang_2_Format");
                        break;
                    case VelnefenMB.AttributeId.Leistung1Format:
                        ret = VelnefenMB.T("Leistung_Eingang_1_Format");
                        break;
                    case VelnefenMB.AttributeId.Leistung2Format:
                        ret = VelnefenMB.T("Leistung_Eingang_2_Format");
                        break;

                    case VelnefenMB.AttributeId.Ausgang01Data:
                        ret = VelnefenMB.T("Ausgang_0/1_Einstellungen");
                        break;
                    case VelnefenMB.AttributeId.Ausgang23Data:
                        ret = VelnefenMB.T("Ausgang_2/3_Einstellungen");
                        break;
                    case VelnefenMB.AttributeId.Ausgang45Data:
                        ret = VelnefenMB.T("Ausgang_4/5_Einstellungen");
                        break;
                    case VelnefenMB.AttributeId.Ausgang67Data:
                        ret = VelnefenMB.T("Ausgang_6/7_Einstellungen");
                        break;
                    case VelnefenMB.AttributeId.Ausgang89Data:
                        ret = VelnefenMB.T("Ausgang_8/9_Einstellungen");
                        break;

                    case VelnefenMB.AttributeId.Waermetraeger:
                        ret = VelnefenMB.T("Wärmeträger");
                        break;
                    case VelnefenMB.AttributeId.Medium:
                        ret = VelnefenMB.T("Medium");
                        break;

                    // Ids without a case of their own, such as the Service entries, fall back to
                    // the enum member name, for example "ServiceAlarmRAM".
                    default:
                        ret = a.Id.ToString();
                        break;
                }
                return ret;
            }
        }

        /// <summary>
        /// Unbekannt is -1 and the other members count up from 0 in declaration order, so inserting
        /// a member shifts the number of every later one. The constructors set Unbekannt before
        /// Init stores the real Id. Bezeichnung and the "could not be read" text in GetAttribute
        /// use the member names.
        /// </summary>
        internal enum AttributeId
        {
            Unbekannt = -1,
            Energie1,
            EnergiePos,
            Energie2,
            EnergieNeg,
            Energie2_DTF,
            Volumen1,
            VolumenPos,
            Volumen2,
            VolumenNeg,
            Volumen2_DTF,
            Stichtag1,
            Stichtag1Energie1,
            Stichtag1EnergiePos,
            Stichtag1Energie2,
            Stichtag1EnergieNeg,
            Stichtag1EnergieDTF,
            Stichtag1Volumen2,
            Stichtag2,
            Stichtag2Energie1,
            Stichtag2EnergiePos,
            Stichtag2Energie2,
            Stichtag2EnergieNeg,
            Stichtag2EnergieDTF,
            Stichtag2Volumen2,
            Betriebsstunden,
            Leistung,
            Leistung2,
            Durchfluss,
            Durchfluss2,
            TemperaturVorlauf,
            TemperaturVorlaufSpitze,
            TemperaturRuecklauf,
            TemperaturRuecklaufSpitze,
            TemperaturDifferenz,
            TemperaturDifferenzSpitze,
            DatumZeit,

            SekundaerAdresse,
            PrimaerAdresse,
            TextFeld,

            Energie1HR,
            Energie1PosHR,
            Volumen1HR,
            Volumen1PosHR,

            Energie2HR,
            Energie2NegHR,
            Energie2HR_DTF,

            Volumen2HR,
            Volumen2NegHR,
            Volumen2HR_DTF,

            Impulswert1,
            Impulswert2,
            LoggerPeriode,

            Integrationszeit,

            Aufzeichnung1,
            Aufzeichnung2,
            Aufzeichnung3,
            Aufzeichnung4,
            Aufzeichnung5,
            Aufzeichnung6,
            Aufzeichnung7,
            Aufzeichnung8,
            Aufzeichnung9,
            Aufzeichnung10,
            Aufzeichnung11,
            Aufzeichnung12,
            Aufzeichnung13,
            Aufzeichnung14,
            Aufzeichnung15,

            Zugriffe,
            TarifeingangStatus,
            TarifZeit,

            VersionFW,

            AlarmBytes,
            AlarmMaske,
            Herstellungsdatum,
            K_Faktor,
            Einbauseite,

            GeberTyp,
            AccessTag,
            FluidName,
            LockLevel,
            Energie1Format,
            Volumen1Format,
            Energie2Format,
            Volumen2Format,
            Leistung1Format,
            Leistung2Format,
            Ausgang01Data,
            Ausgang23Data,
            Ausgang45Data,
            Ausgang67Data,
            Ausgang89Data,

            ServiceE1RollOver,
            ServiceV1RollOver,
            ServiceE2RollOver,
            ServiceV2RollOver,
            ServiceSetMBusNr,
            ServiceSetDateMBus,
            ServiceSetDateDisplay,
            ServiceWatchdogError,
            ServiceChkSumErrorMainCounter,
            ServiceFactoryDefault,
            ServiceImpulsSoftware,
            ServicePowerOnDate,
            ServiceResetLockbit,
            ServiceSetLockbit,
            ServiceRelaisOverflow,
            ServiceTemperaturAlarmHW,
            ServiceTemperaturAlarmSW,
            ServiceOverflowMainCounter,
            ServiceOverflowHW,
            ServiceAlarmRAM,
            ServiceChkSumErrorROM,
            ServiceAlarmBackup,
            ServiceAlarmOption,
            ServiceAlarmOvervoltage,
            ServiceSetTestMode,
            ServiceResetTestMode,
            ServiceStichdatumChanged,
            ServiceLoggerChanged,
            ServiceResetMaxima,
            ServiceOverflowMBus,
            ServiceRewriteFirmware,
            ServiceSetAccessTag,
            ServiceSetScratchpad,
            ServiceSetCounter,
            ServiceErrorRTC,
            ServiceErrorAI,
            NamurFilter,
            Waermetraeger,
            WaermetraegerNr,
            TempWarmseiteVon,
            TempWarmseiteBis,
            TempKaltseiteVon,
            TempKaltseiteBis,
            TempFuehler,
            Hintergrund,
            KurzesTelegramm,
            LangesTelegramm,
            LockLevelTemp,
            Sprache,
            KonfigurationByte1,
            Medium,
            SchleichmengeQ,
            SchleichmengeT,
            Daempfung,
            HardwareVersionNr,
            SoftwareVersionNr,
            FirmwareVersionMin,
            FirmwareVersionMaj
        }

        public enum SetAttributeType
        {
            ReadOnly,
            VIF1,
            VIF2,
            TypF,
            TypG,
            Bin8,
            Bin16,
            Bin24,
            Float,
            BCD8,
            ASCII,
        }
        /// <summary>
        /// SetAusgang turns these into the type bits of an output's function byte, and
        /// GetAusgangInfo turns the bits back. Plain and numbered members such as Leistung and
        /// Leistung1 encode to the same bits, and decoding yields only the numbered ones; isLike
        /// lets the two forms match.
        /// </summary>
        public enum EnumAusgangTyp
        {
            Unbekannt,
            Leistung,
            Leistung1,
            Energie,
            Energie1,
            Leistung2,
            Energie2,
            Durchfluss,
            Durchfluss1,
            Volumen,
            Volumen1,
            Durchfluss2,
            Volumen2,
            deltaT,
            TempKaltseite,
            TempWarmseite,
            Auszeit,
            AuszeitEingang1,
            AuszeitEingang2,
            Laufzeit,
            Datum,
            Alarm
        };

        /// <summary>
        /// SetBaudRate writes the chosen value as two hex digits into m_MBus.CI_BYTE, Baud2400 as
        /// "BB", and then reopens the port at the speed named by the member.
        /// </summary>
        internal enum EnumBaudRate
        {
            Baud300 = 0xB8,
            Baud2400 = 0xBB,
            Baud9600 = 0xBD
        };

        /// <summary>
        /// Written in hex these minute values are 0F, 1E, 3C and 78, the four inputs that
        /// SetIntegrationszeitHex maps to the bit patterns 0x00, 0x08, 0x10 and 0x18.
        /// </summary>
        internal enum EnumIntegrationszeit
        {
            Min15 = 15,
            Min30 = 30,
            Min60 = 60,
            Min120 = 120
        };

        /// <summary>
        /// SetLoggerPeriodeHex maps these day counts to the codes 0–6 in the low three bits: Woche
        /// (7) becomes 4 and Monat (30) becomes 6.
        /// </summary>
        internal enum EnumLoggerPeriode
        {
            Keine = 0,
            Tage1 = 1,
            Tage2 = 2,
            Tage3 = 3,
            Woche = 7,
            HalberMonat = 15,
            Monat = 30
        };

        internal enum EnumDaempfung
        {
            Zeit15s = 0x01,
            Zeit30s = 0x03,
            Zeit1min = 0x05,
            Zeit3min = 0x14,
            Zeit20min = 0x7F,
            Zeit2s = 0x80
        };

        /// <summary>
        /// SendCommand sends "0F" followed by the member value encoded by MBus.HexCode as INT1.
        /// </summary>
        internal enum EnumCmd
        {
            Spitzenwerte = 0x08,
            Aufzeichnung = 0x16,
            LichtAn = 0x15,
            LichtAus = 0x14,
            Ereignis = 0x17,
            Alarm = 0x1C,
            Hoch = 0x19,
            Runter = 0x1A,
            Eingabe = 0x18,
            HochRunter = 0x1B,
        };

        /// <summary>
        /// SetHintergrund appends the number to Hintergrund.Send. The values are the same as
        /// EnumCmd.LichtAus and EnumCmd.LichtAn.
        /// </summary>
        internal enum EnumHintergrund
        {
            LichtAus = 0x14,
            LichtEin = 0x15
        };

        /// <summary>
        /// The levels sit in bits 6–7. SetLockLevel ORs in 0x02 when blinking is off and 0x01 for a
        /// temporary level. GetLocklevel maps 0x80 to 1, 0x00 to 2, 0xC0 to 0 and the remaining
        /// pattern 0x40 to 99.
        /// </summary>
        internal enum EnumLockLevel
        {
            LockLevel2 = 0x00,
            LockLevel1 = 0x80,
            LockLevel0 = 0xC0,
        };

        internal enum EnumWaermetraeger
        {
            Wasser,
            Glykol,
            Unknown
        }
        /// <summary>
        /// GetEinbauseite returns Kalt for medium code 0x04, Warm for 0x0C and Unbekannt for
        /// anything else, including 0x07. SetEinbauseite writes the member's number as one byte.
        /// </summary>
        internal enum EnumEinbauseite
        {
            Unbekannt = 0x00,
            Kalt = 0x04,
            Wasser = 0x07,
            Warm = 0x0C
        }
        /// <summary>
        /// GetTyp produces these from the device's type code, and the Attribute constructors take
        /// lists of them. ResetCounter maps each one to a MBusParameter.Velnefen flag: BDV to BDE,
        /// and FLU and Light to Standard.
        /// </summary>
        internal enum EnumGeraeteTyp
        {
            Unbekannt = 0x0000,
            Standard = 0x0080,
            Light = 0x0081,
            FLU = 0x0082,
            Twin_V = 0x0088,
            BDE = 0x0090,
            BDV = 0x0098,
            Twin_E = 0x00A0,
            ISPC = 0x00A8,
            DTF = 0x00B0
        }
        
        /// <summary>
        /// DecodeAusgang maps each two-bit field of the output byte: 0 is frei, 1 Strom, 2 Relais
        /// and 3 anderer. unbekannt is the default for FunktionAusgang.AusgangTyp and for each
        /// element of a new InfoInOut.Ausgang array.
        /// </summary>
        public enum EnumAusgang
        {
            unbekannt,
            frei,
            Strom,
            Relais,
            anderer,
            Ereigniszaehler
        }
        public enum EnumKodierung
        {
            unbekannt,
            linear,
            quadratisch
        }
        public enum EnumPulsTyp
        {
            unbekannt,
            NamurPassiv,
            Optisch
        }
        public enum EnumStrom
        {
            unbekannt,
            Typ_0_20mA,
            Typ_4_20mA
        }

        /// <summary>
        /// Filled by GetInputOutputSettings. An Eingang element stays null when the value is too
        /// short to decode it; otherwise it holds an ImpulsIn or a StromIn, which callers tell
        /// apart by runtime type.
        /// </summary>
        public class InfoInOut
        {
            public class Input { }
            public class ImpulsIn : Input
            {
                public bool Entprellfilter;
                public EnumPulsTyp Signal;
            }
            public class StromIn : Input
            {
                public EnumKodierung Kodierung;
                public EnumStrom Signal;
            }
            public EnumSprache Sprache;
            public Input[] Eingang = new Input[2];
            public EnumAusgang[] Ausgang = new EnumAusgang[4];
        }
        /// <summary>
        /// One output as decoded by GetAusgangInfo. Parameter1 and Parameter2 are eight hex digits
        /// each, with the byte order of the reply reversed. RawData keeps the 18-character block,
        /// and Number is the output index 0–9 set by the list overload.
        /// </summary>
        public class FunktionAusgang
        {
            public EnumFunktionAusgang Funktion;
            public EnumAusgangTyp Typ;
            public bool Inversion;
            public String Parameter1;
            public String Parameter2;
            public String Einheit;
            public string RawData;
            public byte Number;
            public EnumAusgang AusgangTyp;
            public FunktionAusgang()
            {
                this.AusgangTyp = EnumAusgang.unbekannt;
            }
        }

        public enum EnumFunktionAusgang
        {
            unbekannt,
            Keine,
            Inaktiv,
            Impuls,
            Alarm,
            Eingang1,
            Eingang2,
            Grenzwert,
            Bereich,
            Hysterese,
            Analog
        }

        internal enum MBusDataId
        {
            InputOutputSettings,
            Ereigniswerte,
            Ausgang01Info,
            Ausgang23Info,
            Ausgang45Info,
            Ausgang67Info,
            Ausgang89Info,
            Daempfung,
            SelektionAlarm,
            SelektionAnyVIF,
            SelektionFabNr,
            SelektionHiRes,
            SelektionImpulswerte,
            SelektionLogger1,
            SelektionLogger2,
            SelektionStandard,
            SelektionStichtag1,
            SelektionStichtag2,
            SelektionTextfeld,
            Baud300,
            Baud2400,
            Baud9600,
            TelegramShort,
            TelegramLong,
            ResetLoggerData,
            ResetLoggerIndex
        }
        /// <summary>
        /// The unit codes are multiples of 4, so the two low bits can hold the number of decimals.
        /// SetEinheit sends unit + komma, so MWh (0x04) with 2 decimals is 0x06, and GetUnitString
        /// and GetDigits split that back with the masks 0xFC and 0x03. A komma above 3 spills into
        /// the unit bits: MWh + 4 reads back as GWh.
        /// </summary>
        internal enum EnumEinheit
        {
            kWh = 0x00,
            MWh = 0x04,
            GWh = 0x08,
            MJ = 0x0C,
            GJ = 0x10,
            TJ = 0x14,
            l = 0x18,
            m3 = 0x1C,
            Ml = 0x20,
            kBtu = 0x24,
            MBtu = 0x28,
            MCal = 0x2C,
            GCal = 0x30,
            unknown = 0x31
        };
        /// <summary>
        /// SetSprache shifts the number into bits 6–7, so IT (3) becomes 0xC0, and DecodeSprache
        /// reads the same two bits. unbekannt stops SetSprache from writing.
        /// </summary>
        public enum EnumSprache
        {
            unbekannt = -1,
            DE = 0,
            EN = 1,
            FR = 2,
            IT = 3
        };
        #endregion STATIC ATTRIBUTES

        /// <summary>
        /// Creates the bus object and an empty connection but opens no port. InitCommunication must
        /// run before Connect, because Connect checks m_MBus.IsOpen().
        /// </summary>
        public VelnefenMB()
        {
            m_MBus = new MBus();
            m_Connection = new MBus.Connection();
        }

        /// <summary>
        /// Replacing the connection also changes what PrimaryAddress and SecondaryAddress read and
        /// write, since they go through m_Connection.
        /// </summary>
        public MBus.Connection Connection
        {
            get { return m_Connection; }
            set { m_Connection = value; }
        }

        /// <summary>
        /// Forwards to m_MBus. SetBaudRate reopens the port with this value, so it has to hold the
        /// port in use.
        /// </summary>
        public uint COMPort
        {
            get { return m_MBus.COMPort; }
            set { m_MBus.COMPort = value; }
        }

        public uint COMSpeed
        {
            get { return m_MBus.COMSpeed; }
            set { m_MBus.COMSpeed = value; }
        }

        /// <summary>
        /// Reads and writes the connection directly. Connect and GetBusInfo overwrite it with the
        /// address the device reports, and SetPrimaerAdresse sets it after a successful write.
        /// </summary>
        public byte PrimaryAddress
        {
            get { return m_Connection.PrimaryAddress; }
            set { m_Connection.PrimaryAddress = value; }
        }

        public int SecondaryAddress
        {
            get { return m_Connection.SecondaryAddress; }
            set { m_Connection.SecondaryAddress = value; }
        }

        public string Variant
        {
            get { return m_Variant; }
            set { m_Variant = value; }
        }

        /// <summary>
        /// Asks m_MBus afresh on each read. GetBusInfo copies this number into SecondaryAddress.
        /// </summary>
        public int Serialnumber
        {
            get { return m_MBus.GetSerialnumber(); }
        }
        /// <summary>
        /// Gets the last error of method call.
        /// For static methods use property LastStaticError.
        /// </summary>
        public string LastError
        {
            get { return m_LastError; }
        }

        /// <summary>
        /// Initializes the serial communication with a master module.
        /// corresponding to the masters settings.
        /// </summary>
        /// <returns>boolean           false if fails
        ///                            true if ok</returns>
        public bool InitCommunication(uint port, uint speed)
        {
            // Returns false when the port cannot be opened. An exception from OpenCOMPort is
            // swallowed without touching m_LastError, so its cause is lost.
            bool ret = false;
            try
            {
                if (null != m_MBus)
                {
                    ret = m_MBus.OpenCOMPort(port, speed);
                }
            }
            catch (Exception)
            {
            }
            return ret;
        }

        /// <summary>
        /// Initializes the serial communication with a master module.
        /// corresponding to the masters settings.
        /// </summary>
        /// <returns>boolean           false if fails
        ///                            true if ok</returns>
        public bool InitCommunication(uint port, uint speed, bool useFIFO)
        {
            bool ret = false;
            try
            {
                if (null != m_MBus)
                {
                    // useFIFO is passed straight to OpenCOMPort; otherwise this overload behaves
                    // exactly like the two-argument one.
                    ret = m_MBus.OpenCOMPort(port, speed, useFIFO);
                }
            }
            catch (Exception)
            {
            }
            return ret;
        }

        public bool Connect(MBus.AddressMode type)
        {
            bool ret = false;
            string res = "";

            try
            {
                if (null != m_MBus && m_MBus.IsOpen())
                {
                    // Connecting needs an open port, a reply longer than 12 characters and a
                    // manufacturer ID equal to Manufacturer. Only then is PrimaryAddress replaced
                    // by the address the device reports. A null reply throws inside the try and is
                    // recorded in m_LastError.
                    res = m_MBus.RequestUD2CookedDataHex(m_Connection);
                    if (12 < res.Length && m_MBus.GetManufacturID() == Manufacturer)
                    {
                        ret = true;
                        PrimaryAddress = (byte)m_MBus.GetPrimaryAddress();
                    }
                }
            }
            catch (Exception ex)
            {
                m_LastError = ex.ToString();
            }
            return ret;
        }

        public bool Disconnect()
        {
            bool ret = false;
            // The result stays false whatever CloseConnection does, so it says nothing about
            // whether closing worked.
            m_MBus.CloseConnection(m_Connection);
            return ret;
        }
        internal void GetBusInfo()
        {
            // Copies the addresses that m_MBus reports into m_Connection through the two address
            // properties.
            PrimaryAddress = (byte)m_MBus.GetPrimaryAddress();
            SecondaryAddress = m_MBus.GetSerialnumber();
        }
        /// <summary>
        /// Returns a selection of meter values within one MBus telegram.
        /// These selections are available just by setting the MBusData Id.
        /// </summary>
        /// <returns>number of values fetched</returns>
        internal uint GetStandardTelegram(MBusData id, bool bShortTelegram, ref List<CookedData> values)
        {

            string ret = "";
            try
            {
                // The telegram-length switch (KurzesTelegramm or LangesTelegramm) is sent first
                // and the selection request second. The reply is requested only when both sends
                // succeed; otherwise values stays untouched and the count returned is its current
                // size.
                if (null != id.Request)
                {
                    if (m_MBus.SendRawDataHex(m_Connection, (bShortTelegram ? VelnefenMB.KurzesTelegramm.Send : VelnefenMB.LangesTelegramm.Send))
                        && m_MBus.SendRawDataHex(m_Connection, id.Request))
                    {

                        ret = m_MBus.RequestUD2CookedDataHex(m_Connection);
                        // ExtractCookedData writes the first pair into values[0], so an empty list
                        // gets a placeholder first. Entries the caller passed in stay, and further
                        // pairs are appended after them, so the returned count includes those
                        // entries too.
                        if (0 == values.Count)
                        {
                            values.Add(new CookedData());
                        }
                        ExtractCookedData(ref values, ret);
                    }
                }
            }
            catch (Exception ex)
            {
                m_LastError = ex.ToString();
            }

            return (uint)values.Count;
        }

        /// <summary>
        /// Gets the state of MBus.
        /// </summary>
        internal int GetMBusState(ref string state)
        {
            return m_MBus.GetState(ref state);
        }


        /// <summary>
        /// Reads the given attributes one by one.
        /// </summary>
        /// <returns>number of attributes read</returns>
        internal uint GetAttributes(ref List<Attribute> read, ProgressTickEvent tick)
        {
            uint ret = 0;
            // Reads the attributes in order and stops at the first failure or as soon as the port
            // is closed. tick is called after each success. Each struct copy is written back into
            // the list, so the count returned is the number of leading attributes that were read.
            for (int i = 0; i < read.Count && m_MBus.IsOpen(); ++i)
            {
                Attribute a = read[i];
                if (!GetAttribute(ref a))
                {
                    break;
                }
                read[i] = a;

                ++ret;
                tick();
            }
            return ret;
        }

        /// <summary>
        /// get a attributes value.
        /// </summary>
        /// <param name="a">attribute to retrieve its current value</param>
        /// <returns>true if successful</returns>
        internal bool GetAttribute(ref Attribute a)
        {
            bool ret = false;
            string str = "";
            // ResetData empties the shared list, and the Data access below then adds the
            // placeholder that ExtractCookedData needs as list[0]. Its Description keeps the
            // failure text if nothing is parsed.
            a.ResetData();

            a.Data.Description = a.Id.ToString() + " could not be read";
            try
            {
                // For Einbauseite and Waermetraeger the value comes from m_MBus.GetMedium(). Both
                // also have read codes, so the request below still runs, and the text set here
                // survives only if the reply has fewer than three pipe-separated fields.
                if (AttributeId.Einbauseite == a.Id)
                {
                    a.Data.Type = MBus.DataType.String;
                    switch (GetEinbauseite())
                    {
                        case EnumEinbauseite.Kalt:
                            a.Data.Value = T("Kaltseite");
                            break;
                        case EnumEinbauseite.Warm:
                            a.Data.Value = T("Warmseite");
                            break;
                        default:
                            a.Data.Value = "???";
                            break;
                    }
                }
                if (AttributeId.Waermetraeger == a.Id)
                {
                    a.Data.Type = MBus.DataType.String;
                    switch (GetWaermetraeger())
                    {
                        case EnumWaermetraeger.Wasser:
                            a.Data.Value = T("Wasser");
                            break;
                        case EnumWaermetraeger.Glykol:
                            a.Data.Value = T("Glykol");
                            break;
                        default:
                            a.Data.Value = "???";
                            break;
                    }
                }
                // The read needs a non-empty code, a connection type other than None and a
                // successful send. The result is true as soon as those hold, even if the reply
                // cannot be parsed, because ExtractCookedData catches its own errors.
                if ((null != a.ReadCode())
                    && (0 < a.ReadCode().Length)
                    && (MBus.AddressMode.None != m_Connection.Type)
                    && (m_MBus.SendRawDataHex(m_Connection, a.ReadCode())))
                {
                    // Attributes built with reqUD2 false, such as the "0F02" memory reads, take
                    // the buffered reply from CookedDataHex instead of sending a UD2 request.
                    if (a.ReqUD2Needed)
                    {
                        str = m_MBus.RequestUD2CookedDataHex(m_Connection);
                    }
                    else
                    {
                        str = m_MBus.CookedDataHex();
                    }
                    a.CoockedData = str;
                    a.MBusData = m_MBus.MBusData;

                    // CoockedData and MBusData keep the unparsed reply on the attribute. The list
                    // overload then overwrites the placeholder at index 0 and appends further
                    // entries.
                    ExtractCookedData(ref a.DataList, str);
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                m_LastError = ex.ToString();
            }
            return ret;
        }

        internal void DumpMemory(byte from, byte to, StreamWriter file)
        {
            string ds = "";
            string res = "";
            string cooked = "";
            // offset is both the number of bytes asked for per request (0x40) and the step of
            // start. start is a byte, so adding 0x40 to 0xC0 wraps to 0 and ends the do-while,
            // giving four requests per page at 00, 40, 80 and C0.
            byte offset = 0x40;
            byte start = 0x00;
            // A missing connection is reported through a message box instead of a return value,
            // and nothing is written to file.
            if (MBus.AddressMode.None == m_Connection.Type)
            {
                MessageBox.Show("Der Port ist vermutlich belegt.", "Keine Verbindung");
                return;
            }
            // Pages run from "from" to "to" inclusive. When from is greater than to, nothing is
            // requested.
            for (int page = from; page <= to; ++page)
            {
                start = 0;
                do
                {
                    // The request is "0F00" followed by start, page and offset as two hex digits
                    // each, so page 3 at start 0x80 gives "0F00800340".
                    ds = "0F00";
                    ds += string.Format("{0:X02}", start);
                    ds += string.Format("{0:X02}", page);
                    ds += string.Format("{0:X02}", offset);
                    m_MBus.SendRawDataHex(m_Connection, ds);
                    res = m_MBus.ReceiveRawDataHex();

                    res = ExtractRawData(res, 0);
                    // Only a reply of exactly 6 + 2 × 64 = 134 hex characters is written out. Any
                    // other length, including the empty string ExtractRawData returns on failure,
                    // skips that block without any notice.
                    if ((6 + (2 * offset)) == res.Length)
                    {
                        byte adr = 0;
                        int pos = res.Length - 2;
                        int sensbefor = 0;
                        // The loop walks backwards two characters at a time and flushes a line at
                        // each 32-character (16-byte) boundary. The first boundary, at position
                        // 132, only resets cooked. With 134 characters the loop stops at position
                        // 6, after three lines; the fourth is written below.
                        while ((6 <= pos) && (pos > res.Length - ((sensbefor + 1) * 32)))
                        {
                            if (0 == (pos - 4) % 32)
                            {
                                if (0 < sensbefor)
                                {
                                    // Each line starts with the byte at characters 2–3 plus 16 for
                                    // every block already written, then the byte at characters
                                    // 4–5. The block at the end of the reply therefore gets the
                                    // base address and the earlier blocks +16, +32 and +48; byte
                                    // arithmetic wraps past 0xFF.
                                    adr = byte.Parse(res.Substring(2, 2), NumberStyles.AllowHexSpecifier);
                                    adr += (byte)((sensbefor - 1) * 16);
                                    cooked = res.Substring(4, 2) + "\t" + cooked;
                                    cooked = string.Format("{0:X02}", adr) + "\t" + cooked;
                                    cooked += "\n";
                                    file.WriteLine(cooked);
                                }
                                sensbefor++;
                                cooked = "";
                            }
                            cooked = res.Substring(pos, 2) + " " + cooked;
                            pos -= 2;
                        }
                        // After the loop, the block at characters 6–37 is written the same way
                        // with the base address + 48. Flush pushes each reply's four lines to the
                        // file before the next request.
                        adr = byte.Parse(res.Substring(2, 2), NumberStyles.AllowHexSpecifier);
                        adr += (byte)((sensbefor - 1) * 16);
                        cooked = res.Substring(4, 2) + "\t" + cooked;
                        cooked = string.Format("{0:X02}", adr) + "\t" + cooked;
                        cooked += "\n";
                        file.WriteLine(cooked);
                        file.Flush();
                    }
                    start += offset;
                }
                while (0 != start);
            }
        }

        internal string GetMBusData(MBusData data)
        {
            // Passes the entry's Request and ReqUD2Needed on, so the result is the first parsed
            // value of the reply or null.
            return RequestData(data.Request, data.ReqUD2Needed);
        }
        internal string RequestData(string ReadCode, bool ReqUD2Needed)
        {
            string ret = null;

            try
            {
                // ret stays null when the send fails or an exception occurs.
                if (m_MBus.SendRawDataHex(m_Connection, ReadCode))
                {
                    if (ReqUD2Needed)
                    {
                        ret = m_MBus.RequestUD2CookedDataHex(m_Connection);
                    }
                    else
                    {
                        ret = m_MBus.CookedDataHex();
                    }
                    // l always holds the placeholder, so the result becomes l[0].Value. That is
                    // null when the reply had fewer than three pipe-separated fields, and in that
                    // case the raw reply text is discarded.
                    List<CookedData> l = new List<CookedData>();
                    l.Add(new CookedData());
                    ExtractCookedData(ref l, ret);
                    if (0 < l.Count)
                    {
                        ret = l[0].Value;
                    }
                }

            }
            catch (Exception ex)
            {
                m_LastError = ex.ToString();
            }

            return ret;
        }
        internal void ExtractCookedData(ref List<CookedData> list, string source)
        {
            try
            {
                // The reply is split on '|'. Field 0 is skipped and the rest are read as (info,
                // value) pairs, so "h|i1|v1|i2|v2" fills list[0] from i1 and v1 and appends one
                // entry from i2 and v2. A trailing unpaired field is ignored.
                string[] fields = source.Split(new char[] { '|' });

                CookedData d = null;
                for (int i = 2; i < fields.Length; i += 2)
                {
                    if (2 == i)
                    {
                        ExtractCookedData(list[0], fields[i - 1], fields[i]);
                        // The first pair goes into the existing list[0], so the caller must supply
                        // at least one entry; an empty list throws here and the catch records it.
                        list[0].RawData = ExtractRawData(m_MBus.RawDataHex, 0);
                    }
                    else
                    {
                        d = new CookedData();
                        ExtractCookedData(d, fields[i - 1], fields[i]);
                        list.Add(d);
                        // The raw-data index for a later pair is (i - 2) / 2, which gives 1 for
                        // the second pair. ExtractRawData returns a non-empty string only for
                        // index 0, so appended entries get "" as RawData.
                        d.RawData = ExtractRawData(m_MBus.RawDataHex, (byte)((i - 2) >> 1));
                    }
                }
            }
            catch (Exception ex)
            {
                m_LastError = "ExtractCookedData\t" + ex.ToString();
            }
        }

        string ExtractRawData(string telegram, byte index)
        {
            string ret = "";

            try
            {
                uint length = 0;
                // The search starts at the first "68" and requires another "68" exactly six
                // characters later, "B4" at +22 and "05" at +24. Each IndexOf that starts at the
                // expected position and returns that same position confirms the text is there.
                if (0 == index && 0 < telegram.Length)
                {
                    int pos = telegram.IndexOf("68");
                    if ((pos + 6) == telegram.IndexOf("68", pos + 6)
                        && (pos + 22) == telegram.IndexOf("B4", pos + 22)
                        && (pos + 24) == telegram.IndexOf("05", pos + 24))
                    {
                        // length is the byte at characters +2 and +3. The result starts 38
                        // characters after pos and is 2 × length − 30 characters long, so a length
                        // of 0x1F gives 32 characters. A substring past the end of the telegram
                        // throws, is recorded, and leaves "".
                        length = uint.Parse(telegram.Substring(pos + 2, 2), NumberStyles.AllowHexSpecifier);
                        if ((pos + 6 + length) < telegram.Length)
                        {
                            ret = telegram.Substring(pos + 38, (int)(2 * length - 30));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_LastError = ex.ToString();
            }

            return ret;
        }

        void ExtractCookedData(CookedData d, string info, string value)
        {
            try
            {
                // info must have at least 37 characters; shorter text makes this Substring throw
                // into the outer catch, which appends the raw fields to Description and leaves
                // Type unset.
                string einheit = info.Substring(32, 5);

                d.Value = value;
                try
                {
                    d.Description = "";
                    // Description is the text after character 42. At exactly 42 characters it
                    // stays empty but the indices are still parsed; below 42 an error note is
                    // appended instead.
                    if (42 < info.Length)
                    {
                        d.Description = info.Substring(42);
                    }
                    if (42 <= info.Length)
                    {
                        d.Style = info.Substring(37, 5);
                        int c = 0;
                        string hex = "";
                        // IndexA is built from characters 0, 2, …, 14 and IndexB from 16, 18, …,
                        // 30. Info starting "1020304050607080" gives IndexA 0x12345678.
                        for (; c < 16; c += 2)
                        {
                            hex += info.Substring(c, 1);
                        }
                        d.IndexA = uint.Parse(hex, System.Globalization.NumberStyles.HexNumber);
                        c = 0;
                        hex = "";
                        for (; c < 16; c += 2)
                        {
                            hex += info.Substring(16 + c, 1);
                        }
                        d.IndexB = uint.Parse(hex, System.Globalization.NumberStyles.HexNumber);
                    }
                    else
                    {
                        d.Description += " (Error) - Substring(42): not enough characters [" + info + "]";
                    }
                }
                catch (Exception)
                {
                    // Substring(0, 32) cannot fail here, because Substring(32, 5) above has
                    // already succeeded.
                    d.Description += " (Exception) - uint.Parse(info.Substring()): [" + info.Substring(0, 32) + "]";
                }
                // The type is chosen from the first matching text in the order shown. Text
                // matching none of them gives ReadOnly.
                if (einheit.Contains("INT1"))
                {
                    d.Type = MBus.DataType.INT1;
                }
                else if (einheit.Contains("INT2"))
                {
                    d.Type = MBus.DataType.INT2;
                }
                else if (einheit.Contains("INT3"))
                {
                    d.Type = MBus.DataType.INT3;
                }
                else if (einheit.Contains("INT4"))
                {
                    d.Type = MBus.DataType.INT4;
                }
                else if (einheit.Contains("INT6"))
                {
                    d.Type = MBus.DataType.INT6;
                }
                else if (einheit.Contains("INT8"))
                {
                    d.Type = MBus.DataType.INT8;
                }
                else if (einheit.Contains("REAL4"))
                {
                    d.Type = MBus.DataType.REAL4;
                }
                else if (einheit.Contains("Vari"))
                {
                    d.Type = MBus.DataType.Vari;
                }
                else if (einheit.Contains("BCD8"))
                {
                    d.Type = MBus.DataType.BCD8;
                }
                else if (einheit.Contains("Spec"))
                {
                    d.Type = MBus.DataType.Spez;
                }
                else
                {
                    d.Type = MBus.DataType.ReadOnly;
                }
                // extract the unit only
                int b = d.Description.IndexOf('[') + 1;
                int e = d.Description.IndexOf(']') - 1;
                // Description "Energy [kWh]" gives Unit "kWh". Without '[' b is 0, so a lone ']'
                // takes Unit from the start of the text. Without ']' Unit is left unset, and a ']'
                // before '[' throws into the outer catch.
                if ((0 <= b) && (0 <= e))
                {
                    d.Unit = d.Description.Substring(b, e - b + 1);
                }

            }
            catch (Exception)
            {
                // The inner try keeps a failing concatenation from escaping. The method itself
                // never throws to its caller.
                d.Description += " (Exception) - Raw Data: ";
                try
                {
                    d.Description += "info[" + info + "], value[" + value + "]";
                }
                catch (Exception)
                {
                }
            }
            return;
        }
        internal EnumEinbauseite GetEinbauseite()
        {
            // Only 0x04 and 0x0C are recognised. Any other medium code, 0x07 included, gives
            // Unbekannt.
            EnumEinbauseite ret = VelnefenMB.EnumEinbauseite.Unbekannt;
            switch (m_MBus.GetMedium())
            {
                case 0x04:
                    ret = VelnefenMB.EnumEinbauseite.Kalt;
                    break;
                case 0x0C:
                    ret = VelnefenMB.EnumEinbauseite.Warm;
                    break;
                default:
                    ret = VelnefenMB.EnumEinbauseite.Unbekannt;
                    break;
            }
            return ret;
        }
        internal EnumWaermetraeger GetWaermetraeger()
        {
            // 0x04 and 0x0C both give Wasser, 0x07 gives Glykol and anything else gives Unknown.
            // The attribute overload further down decides from bit 0x02 of a read value instead.
            VelnefenMB.EnumWaermetraeger ret = VelnefenMB.EnumWaermetraeger.Wasser;
            switch (m_MBus.GetMedium())
            {
                case 0x04:
                    ret = VelnefenMB.EnumWaermetraeger.Wasser;
                    break;
                case 0x0C:
                    ret = VelnefenMB.EnumWaermetraeger.Wasser;
                    break;
                case 0x07:
                    ret = VelnefenMB.EnumWaermetraeger.Glykol;
                    break;
                default:
                    ret = VelnefenMB.EnumWaermetraeger.Unknown;
                    break;
            }
            return ret;
        }
        internal EnumGeraeteTyp GetTyp()
        {
            VelnefenMB.EnumGeraeteTyp ret = EnumGeraeteTyp.Unbekannt;

            int typ = m_MBus.GetTyp();

            // Any odd code is reported as Light before the switch is reached. The switch sees only
            // bits 1–7 of the code, so 0xA0 gives Twin_E and 0x190 is treated as 0x90, BDE.
            if (0 != (typ & 0x01))
            {
                ret = VelnefenMB.EnumGeraeteTyp.Light;
            }
            else
            {
                switch (m_MBus.GetTyp() & 0xFE)
                {
                    case 0x80:
                        ret = VelnefenMB.EnumGeraeteTyp.Standard;
                        break;
                    case 0x81:
                        ret = VelnefenMB.EnumGeraeteTyp.Light;
                        break;
                    case 0x82:
                        ret = VelnefenMB.EnumGeraeteTyp.FLU;
                        break;
                    case 0x88:
                        ret = VelnefenMB.EnumGeraeteTyp.Twin_V;
                        break;
                    case 0x90:
                        ret = VelnefenMB.EnumGeraeteTyp.BDE;
                        break;
                    case 0x98:
                        ret = VelnefenMB.EnumGeraeteTyp.BDV;
                        break;
                    case 0xA0:
                        ret = VelnefenMB.EnumGeraeteTyp.Twin_E;
                        break;
                    case 0xA8:
                        ret = VelnefenMB.EnumGeraeteTyp.ISPC;
                        break;
                    case 0xB0:
                        ret = VelnefenMB.EnumGeraeteTyp.DTF;
                        break;
                    default:
                        ret = VelnefenMB.EnumGeraeteTyp.Unbekannt;
                        break;
                }
            }

            return ret;
        }
        internal EnumSprache SpracheEnum(int nr)
        {
            // Numbers outside 0–3 give unbekannt, which SetSprache(int) uses to skip the write.
            VelnefenMB.EnumSprache ret = VelnefenMB.EnumSprache.unbekannt;
            switch (nr)
            {
                case 0:
                    ret = VelnefenMB.EnumSprache.DE;
                    break;
                case 1:
                    ret = VelnefenMB.EnumSprache.EN;
                    break;
                case 2:
                    ret = VelnefenMB.EnumSprache.FR;
                    break;
                case 3:
                    ret = VelnefenMB.EnumSprache.IT;
                    break;
            }
            return ret;
        }
        internal InfoInOut GetInputOutputSettings()
        {
            VelnefenMB.InfoInOut ret = new VelnefenMB.InfoInOut();
            string s = "";
            // s is the first value of the InputOutputSettings reply, or null. The method has no
            // exception handling, so a value that is not hex, or too short for a Substring, throws
            // to the caller.
            s = GetMBusData(VelnefenMB.InputOutputSettings);
            // Abfrage der Ein- und Ausgänge

            if ((null != (object)s) && (0 < s.Length))
            {
                byte hex = 0;
                // The byte at characters 10–11 holds both inputs: its low three bits go to
                // Eingang[0] and its high nibble to Eingang[1]. The byte at characters 12–13 gives
                // the language.
                if (13 <= s.Length)
                {
                    hex = byte.Parse(s.Substring(10, 2), NumberStyles.AllowHexSpecifier);
                    DecodeEingang(ref ret.Eingang[0], (byte)(hex & 0x07));
                    DecodeEingang(ref ret.Eingang[1], (byte)(hex >> 4));

                    hex = byte.Parse(s.Substring(12, 2), NumberStyles.AllowHexSpecifier);
                    DecodeSprache(ref ret.Sprache, hex);
                }
                // The byte at characters 4–5 carries four two-bit output fields, lowest first.
                // 0x9C gives frei, anderer, Strom and Relais for Ausgang[0] to Ausgang[3].
                if (5 <= s.Length)
                {
                    hex = byte.Parse(s.Substring(4, 2), NumberStyles.AllowHexSpecifier);
                    DecodeAusgang(ref ret.Ausgang[0], hex);
                    DecodeAusgang(ref ret.Ausgang[1], (byte)(hex >> 2));
                    DecodeAusgang(ref ret.Ausgang[2], (byte)(hex >> 4));
                    DecodeAusgang(ref ret.Ausgang[3], (byte)(hex >> 6));
                }
            }
            return ret;
        }

        private void DecodeSprache(ref VelnefenMB.EnumSprache sprache, byte info)
        {
            // Only bits 6–7 count, so each of the four patterns assigns a language and sprache is
            // always set.
            switch ((info >> 6) & 0x03)
            {
                case 0:
                    sprache = VelnefenMB.EnumSprache.DE;
                    break;
                case 1:
                    sprache = VelnefenMB.EnumSprache.EN;
                    break;
                case 2:
                    sprache = VelnefenMB.EnumSprache.FR;
                    break;
                case 3:
                    sprache = VelnefenMB.EnumSprache.IT;
                    break;
            };
        }
        private void DecodeEingang(ref VelnefenMB.InfoInOut.Input eingang, byte info)
        {
            //Bit 2 Eingang (0= Impulseingang; 1= Stromeingang)
            //Bit 1 Löschverzögerung (0= Impuls = 2s entprellt; 1= Impuls = 4ms unentprellt)
            //Bit 0 Impulstyp (0= Impulseingang NAMUR Passiv; 1= Impulseingang Optisch)
            //Bit 1 Eingangsstromtyp (Typ 0= 0-20 mA; Typ 1= 4-20 mA)
            //Bit 0 Eingangsstromtyp (Typ Linear; Typ Quadratisch)
            if (0 == (info & 0x04))
            {
                // In the code, bit 1 chooses Optisch over NamurPassiv and a set bit 0 turns
                // Entprellfilter off. 0x02 gives an optical input with the filter on.
                eingang = new VelnefenMB.InfoInOut.ImpulsIn();

                ((VelnefenMB.InfoInOut.ImpulsIn)eingang).Signal = ((info & 0x02) > 0 ? VelnefenMB.EnumPulsTyp.Optisch : VelnefenMB.EnumPulsTyp.NamurPassiv);
                ((VelnefenMB.InfoInOut.ImpulsIn)eingang).Entprellfilter = (0 < (info & 0x01) ? false : true);
            }
            else
            {
                // For a current input, bit 1 chooses 4–20 mA over 0–20 mA and bit 0 quadratic over
                // linear coding. An input value of 0x05 gives 0–20 mA, quadratic.
                eingang = new VelnefenMB.InfoInOut.StromIn();

                ((VelnefenMB.InfoInOut.StromIn)eingang).Signal = ((info & 0x02) > 0 ? VelnefenMB.EnumStrom.Typ_4_20mA : VelnefenMB.EnumStrom.Typ_0_20mA);
                ((VelnefenMB.InfoInOut.StromIn)eingang).Kodierung = ((info & 0x01) > 0 ? VelnefenMB.EnumKodierung.quadratisch : VelnefenMB.EnumKodierung.linear);
            }
        }
        private void DecodeAusgang(ref VelnefenMB.EnumAusgang ausgang, byte info)
        {
            // Only the two lowest bits are used, so callers shift the byte to reach each output's
            // field.
            switch (info & 0x03)
            {
                case 0:
                    ausgang = VelnefenMB.EnumAusgang.frei;
                    break;
                case 1:
                    ausgang = VelnefenMB.EnumAusgang.Strom;
                    break;
                case 2:
                    ausgang = VelnefenMB.EnumAusgang.Relais;
                    break;
                case 3:
                    ausgang = VelnefenMB.EnumAusgang.anderer;
                    break;
                default:
                    ausgang = VelnefenMB.EnumAusgang.unbekannt;
                    break;
            }
        }

        internal List<uint> GetEreigniswerte()
        {
            List<uint> ret = new List<uint>();
            string s = "";

            // The value must have at least 84 characters for the first number to be read; a
            // shorter value ends in the catch with an empty list.
            s = GetMBusData(VelnefenMB.Ereigniswerte);

            // Abfrage der Ereigniswerte

            if ((null != (object)s) && (0 < s.Length)
                && (83 <= s.Length))
            {
                try
                {
                    string hex = "";
                    // Number i comes from the four bytes at characters 8i − 4 to 8i + 3, taken in
                    // reverse byte order, so "78563412" becomes 0x12345678. i runs from 10 down to
                    // 1, so list[0] is the number stored highest in the reply.
                    for (int i = 10; 0 < i; --i)
                    {
                        hex = "";

                        hex += s.Substring(2 * i * 4 + 2, 2);
                        hex += s.Substring(2 * i * 4, 2);
                        hex += s.Substring(2 * i * 4 - 2, 2);
                        hex += s.Substring(2 * i * 4 - 4, 2);
                        ret.Add(uint.Parse(hex, NumberStyles.AllowHexSpecifier));
                    }
                }
                catch (Exception ex)
                {
                    m_LastError = "GetEreigniswerte\t" + ex.ToString();
                }
            }
            return ret;
        }

        public static bool isLike(EnumAusgangTyp lhs, EnumAusgangTyp rhs)
        {
            // The grouped kinds match their other variants but not themselves: isLike(Leistung,
            // Leistung) is false while isLike(Leistung, Leistung1) is true. The relation is
            // symmetric, and all other kinds compare by plain equality.
            bool isLike = false;
            switch (lhs)
            {
                case EnumAusgangTyp.Leistung:
                    isLike = (EnumAusgangTyp.Leistung1 == rhs || EnumAusgangTyp.Leistung2 == rhs);
                    break;
                case EnumAusgangTyp.Leistung1:
                    isLike = (EnumAusgangTyp.Leistung == rhs || EnumAusgangTyp.Leistung2 == rhs);
                    break;
                case EnumAusgangTyp.Leistung2:
                    isLike = (EnumAusgangTyp.Leistung1 == rhs || EnumAusgangTyp.Leistung == rhs);
                    break;

                case EnumAusgangTyp.Energie:
                    isLike = (EnumAusgangTyp.Energie1 == rhs || EnumAusgangTyp.Energie2 == rhs);
                    break;
                case EnumAusgangTyp.Energie1:
                    isLike = (EnumAusgangTyp.Energie == rhs || EnumAusgangTyp.Energie2 == rhs);
                    break;
                case EnumAusgangTyp.Energie2:
                    isLike = (EnumAusgangTyp.Energie1 == rhs || EnumAusgangTyp.Energie == rhs);
                    break;

                case EnumAusgangTyp.Durchfluss:
                    isLike = (EnumAusgangTyp.Durchfluss1 == rhs || EnumAusgangTyp.Durchfluss2 == rhs);
                    break;
                case EnumAusgangTyp.Durchfluss1:
                    isLike = (EnumAusgangTyp.Durchfluss == rhs || EnumAusgangTyp.Durchfluss2 == rhs);
                    break;
                case EnumAusgangTyp.Durchfluss2:
                    isLike = (EnumAusgangTyp.Durchfluss1 == rhs || EnumAusgangTyp.Durchfluss == rhs);
                    break;

                case EnumAusgangTyp.Volumen:
                    isLike = (EnumAusgangTyp.Volumen1 == rhs || EnumAusgangTyp.Volumen2 == rhs);
                    break;
                case EnumAusgangTyp.Volumen1:
                    isLike = (EnumAusgangTyp.Volumen == rhs || EnumAusgangTyp.Volumen2 == rhs);
                    break;
                case EnumAusgangTyp.Volumen2:
                    isLike = (EnumAusgangTyp.Volumen1 == rhs || EnumAusgangTyp.Volumen == rhs);
                    break;

                case EnumAusgangTyp.Auszeit:
                    isLike = (EnumAusgangTyp.AuszeitEingang1 == rhs || EnumAusgangTyp.AuszeitEingang2 == rhs);
                    break;
                case EnumAusgangTyp.AuszeitEingang1:
                    isLike = (EnumAusgangTyp.Auszeit == rhs || EnumAusgangTyp.AuszeitEingang2 == rhs);
                    break;
                case EnumAusgangTyp.AuszeitEingang2:
                    isLike = (EnumAusgangTyp.AuszeitEingang1 == rhs || EnumAusgangTyp.Auszeit == rhs);
                    break;
                default:
                    isLike = (lhs == rhs);
                    break;
            }
            return isLike;
        }

        internal List<FunktionAusgang> GetFunktionAusgang()
        {
            // Five reads of two outputs each give numbers 0–9. A read that returns null or fewer
            // than 40 characters adds nothing, and the outputs after it keep their fixed numbers.
            List<FunktionAusgang> ret = new List<FunktionAusgang>();

            // Abfrage der Ausgangsinformationen
            GetAusgangInfo(ref ret, GetMBusData(VelnefenMB.Ausgang01Info),0);
            GetAusgangInfo(ref ret, GetMBusData(VelnefenMB.Ausgang23Info),2);
            GetAusgangInfo(ref ret, GetMBusData(VelnefenMB.Ausgang45Info),4);
            GetAusgangInfo(ref ret, GetMBusData(VelnefenMB.Ausgang67Info),6);
            GetAusgangInfo(ref ret, GetMBusData(VelnefenMB.Ausgang89Info),8);

            return ret;
        }

        internal void GetAusgangInfo(ref List<FunktionAusgang> result, string data, byte number)
        {
            // The 18-character block at position 22 is output "number" and the block at position 4
            // is number + 1, so outputs are added in ascending order.
            if (null != (object)result && null != (object)data && 40 <= data.Length)
            {
				VelnefenMB.FunktionAusgang ausgang = new VelnefenMB.FunktionAusgang();
				GetAusgangInfo(ref ausgang, data.Substring(22, 18));
                ausgang.Number = number;
				result.Add(ausgang);
				ausgang = new VelnefenMB.FunktionAusgang();
                GetAusgangInfo(ref ausgang, data.Substring(4, 18));
                ausgang.Number = (byte)(number+1);
                result.Add(ausgang);
			}
        }

        internal byte GetAlarmGruppen(string parameter)
        {
            byte ret = 0;
            Int16 alarm = 0;

            try
            {
                // The first four hex characters are read with their two bytes swapped, so "1800"
                // is parsed as 0x0018. Hex parsing into Int16 accepts values up to FFFF as
                // negative numbers. A failure is swallowed and returns 0.
                alarm = Int16.Parse(parameter.Substring(2, 2) + parameter.Substring(0, 2), NumberStyles.AllowHexSpecifier);

                // Each group bit is set when any bit of its alarm pattern is set; 0x0018 gives
                // group 0x02. SetAusgang's Bin8 branch applies the opposite mapping.
                ret |= (byte)(((alarm & 0x0003) != 0) ? 0x01 : 0);
                ret |= (byte)(((alarm & 0x0018) != 0) ? 0x02 : 0);
                ret |= (byte)(((alarm & 0x0004) != 0) ? 0x04 : 0);
                ret |= (byte)(((alarm & 0x0060) != 0) ? 0x08 : 0);
                ret |= (byte)(((alarm & 0x0600) != 0) ? 0x10 : 0);
                ret |= (byte)(((alarm & 0x1000) != 0) ? 0x20 : 0);
                ret |= (byte)(((alarm & 0xE980) != 0) ? 0x40 : 0);
            }
            catch (Exception)
            {
            }

            return ret;
        }

        internal void GetAusgangInfo(ref FunktionAusgang ausgang, string data)
        {
            byte nByte = 0;

            // The block has 18 characters: characters 16–17 are the function byte, and characters
            // 0–7 and 8–15 are the two parameters. If the function byte cannot be parsed, nByte
            // stays 0 and the output reads as Inaktiv.
            string funktion = data.Substring(16, 2);
            if ((null != (object)funktion) && (0 < funktion.Length))
            {
                try
                {
                    nByte = byte.Parse(funktion, NumberStyles.AllowHexSpecifier);
                }
                catch (Exception ex)
                {
                    m_LastError = "GetAusgangInfo - funktion, Parse(" + funktion + ")\t" + ex.ToString();
                }
            }
            // Each parameter is four bytes with their order reversed. The block "44332211" +
            // "88776655" + "A1" gives Parameter1 "55667788" and Parameter2 "11223344".
            ausgang.Parameter1 = data.Substring(14, 2);
            ausgang.Parameter1 += data.Substring(12, 2);
            ausgang.Parameter1 += data.Substring(10, 2);
            ausgang.Parameter1 += data.Substring(8, 2);

            ausgang.Parameter2 = data.Substring(6, 2);
            ausgang.Parameter2 += data.Substring(4, 2);
            ausgang.Parameter2 += data.Substring(2, 2);
            ausgang.Parameter2 += data.Substring(0, 2);

            ausgang.RawData = data;
            
			// Eingang1 (0x50) and Eingang2 (0x58) are tested first, because their top three bits
			// 010 would otherwise fall into the Alarm group 0x40.
			if ((nByte & 0xF8) == 0x50)
			{
                ausgang.Funktion = VelnefenMB.EnumFunktionAusgang.Eingang1;
			}
			else if ((nByte & 0xF8) == 0x58)
			{
                ausgang.Funktion = VelnefenMB.EnumFunktionAusgang.Eingang2;
			}
			else
			{
				// The top three bits choose the function: 0xA1 & 0xE0 = 0xA0 gives Bereich.
				// Inaktiv clears both parameters, Impuls and Grenzwert clear Parameter2, and Alarm
				// replaces Parameter1 with its group mask in eight hex digits.
				switch (nByte & 0xE0)
				{
					case 0x00:
                        ausgang.Funktion = VelnefenMB.EnumFunktionAusgang.Inaktiv;
                        ausgang.Parameter1 = "00000000";
                        ausgang.Parameter2 = "00000000";
						break;
					case 0x20:
                        ausgang.Funktion = VelnefenMB.EnumFunktionAusgang.Impuls;
                        ausgang.Parameter2 = "00000000";
						break;
					case 0x40:
						ausgang.Funktion = VelnefenMB.EnumFunktionAusgang.Alarm;
                        ausgang.Parameter1 = string.Format("{0:X08}", GetAlarmGruppen(ausgang.Parameter1));
						break;
					case 0x80:
						ausgang.Funktion = VelnefenMB.EnumFunktionAusgang.Grenzwert;
                        ausgang.Parameter2 = "00000000";
						break;
					case 0xA0:
						ausgang.Funktion = VelnefenMB.EnumFunktionAusgang.Bereich;
						break;
					case 0xC0:
						ausgang.Funktion = VelnefenMB.EnumFunktionAusgang.Hysterese;
						break;
					case 0xE0:
                        ausgang.Funktion = VelnefenMB.EnumFunktionAusgang.Analog;
						break;
					default:
                        ausgang.Funktion = VelnefenMB.EnumFunktionAusgang.unbekannt;
						break;
				}
			}
            // Bit 0 is the inversion flag, so 0xA1 gives Inversion true.
            ausgang.Inversion = (0x01 == (nByte & 0x01));
			if (VelnefenMB.EnumFunktionAusgang.Inaktiv != ausgang.Funktion)
			{
				// Bits 1–4 choose the measured quantity. For Impuls the first four cases give
				// counters in Wh or l, and for the other functions rates in kW or m3/h: 0xA1 &
				// 0x1E = 0 gives Leistung1 in "kW". Inaktiv outputs get Unbekannt and no Einheit.
				switch (nByte & 0x1E)
				{
					case 0x00:
						ausgang.Typ = (0 == ausgang.Funktion.CompareTo(VelnefenMB.EnumFunktionAusgang.Impuls) ? EnumAusgangTyp.Energie1 : EnumAusgangTyp.Leistung1);
						ausgang.Einheit = (0 == ausgang.Funktion.CompareTo(VelnefenMB.EnumFunktionAusgang.Impuls) ? "Wh" : "kW");
						break;
					case 0x02:
						ausgang.Typ = (0 == ausgang.Funktion.CompareTo(VelnefenMB.EnumFunktionAusgang.Impuls) ? EnumAusgangTyp.Volumen1 : EnumAusgangTyp.Durchfluss1);
						ausgang.Einheit = (0 == ausgang.Funktion.CompareTo(VelnefenMB.EnumFunktionAusgang.Impuls) ? "l" : "m3/h");
						break;
					case 0x04:
						ausgang.Typ = (0 == ausgang.Funktion.CompareTo(VelnefenMB.EnumFunktionAusgang.Impuls) ? EnumAusgangTyp.Energie2 : EnumAusgangTyp.Leistung2);
						ausgang.Einheit = (0 == ausgang.Funktion.CompareTo(VelnefenMB.EnumFunktionAusgang.Impuls) ? "Wh" : "kW");
						break;
					case 0x06:
						ausgang.Typ = (0 == ausgang.Funktion.CompareTo(VelnefenMB.EnumFunktionAusgang.Impuls) ? EnumAusgangTyp.Volumen2 : EnumAusgangTyp.Durchfluss2);
						ausgang.Einheit = (0 == ausgang.Funktion.CompareTo(VelnefenMB.EnumFunktionAusgang.Impuls) ? "l" : "m3/h");
						break;
					case 0x08:
						ausgang.Typ = EnumAusgangTyp.deltaT;
						ausgang.Einheit = "K";
						break;
					case 0x0A:
						ausgang.Typ = EnumAusgangTyp.TempKaltseite;
						ausgang.Einheit = "°C";
						break;
					case 0x0C:
						ausgang.Typ = EnumAusgangTyp.TempWarmseite;
						ausgang.Einheit = "°C";
						break;
					case 0x0E:
						ausgang.Typ = EnumAusgangTyp.AuszeitEingang1;
						ausgang.Einheit = "s";
						break;
					case 0x10:
						ausgang.Typ = EnumAusgangTyp.AuszeitEingang2;
						ausgang.Einheit = "s";
						break;
					case 0x12:
						ausgang.Typ = EnumAusgangTyp.Laufzeit;
						ausgang.Einheit = "";
						break;
					case 0x14:
						ausgang.Typ = EnumAusgangTyp.Datum;
						ausgang.Einheit = "";
						break;
					default:
						ausgang.Typ = EnumAusgangTyp.Unbekannt;
						ausgang.Einheit = "?";
						break;
				}
			}
            else
            {
                ausgang.Typ = VelnefenMB.EnumAusgangTyp.Unbekannt;
            }
        }
        internal bool GetNamurFilter(VelnefenMB.Attribute a, ref bool bFilterEingang1, ref bool bFilterEingang2)
        {
            bool ret = false;
            try
            {
                if ((null != (object)a.Value) && (VelnefenMB.AttributeId.NamurFilter == a.Id))
                {
                    // Reads the byte at characters 4–5 of the data value, so the value needs at
                    // least six characters. A clear bit means the filter is on: 0x11 reports both
                    // filters off. The attribute is passed by value, so errors in Value stay in
                    // the copy.
                    byte by = (byte)int.Parse(a.Data.Value.Substring(4, 2), NumberStyles.AllowHexSpecifier);
                    bFilterEingang1 = (0 == (by & 0x01));
                    bFilterEingang2 = (0 == (by & 0x10));
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                m_LastError = "GetNamurFilter\t" + ex.ToString();
            }
            return ret;
        }
        internal bool GetWaermetraeger(VelnefenMB.Attribute a, ref EnumWaermetraeger fluid)
        {
            bool ret = false;
            try
            {
                if ((null != (object)a.Value) && (VelnefenMB.AttributeId.Waermetraeger == a.Id))
                {
                    // The whole Value is parsed as hex and only its low byte is kept, so "1F02"
                    // gives 0x02 and therefore Glykol.
                    byte by = (byte)int.Parse(a.Value, NumberStyles.AllowHexSpecifier);
                    fluid = (0 == (by & 0x02) ? EnumWaermetraeger.Wasser : EnumWaermetraeger.Glykol);
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                m_LastError = "GetWaermetraeger\t" + ex.ToString();
            }
            return ret;
        }
        internal bool GetLocklevel(VelnefenMB.Attribute a, ref byte level, ref bool blink)
        {
            bool ret = false;
            try
            {
                if (null != (object)a.Value)
                {
                    if ((VelnefenMB.AttributeId.LockLevel == a.Id) || (VelnefenMB.AttributeId.LockLevelTemp == a.Id))
                    {
                        byte by = (byte)int.Parse(a.Value, NumberStyles.AllowHexSpecifier);
                        // Only bits 6–7 choose the level, and blink is reported when bit 0x02 is
                        // clear. Both rules mirror SetLockLevel: the byte 0x83 gives level 1 with
                        // blinking off.
                        switch (by & 0xC0)
                        {
                            case (int)EnumLockLevel.LockLevel1:
                                level = 1;
                                break;
                            case (int)EnumLockLevel.LockLevel2:
                                level = 2;
                                break;
                            case (int)EnumLockLevel.LockLevel0:
                                level = 0;
                                break;
                            default:
                                level = 99;
                                break;
                        }
                        blink = 0 == (by & 0x02);
                        ret = true;
                    }
                }
            }
            catch (Exception ex)
            {
                m_LastError = "GetLocklevel\t" + ex.ToString();
            }
            return ret;
        }
        internal bool GetTempFuehler(VelnefenMB.Attribute a, ref bool Pt100)
        {
            bool ret = false;
            try
            {
                if ((null != (object)a.Value) && (VelnefenMB.AttributeId.TempFuehler == a.Id))
                {
                    byte by = (byte)int.Parse(a.Value, NumberStyles.AllowHexSpecifier);
                    // Pt100 is reported when bit 0x20 is clear, the opposite of the bit
                    // SetTempFuehler sets for a sensor that is not Pt100.
                    Pt100 = (0 == (by & 0x20));
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                m_LastError = "GetFuehlertyp\t" + ex.ToString();
            }
            return ret;
        }
        internal bool GetHintergrund(VelnefenMB.Attribute a, ref bool ein)
        {
            bool ret = false;
            try
            {
                if ((null != (object)a.Value) && (VelnefenMB.AttributeId.Hintergrund == a.Id))
                {
                    byte by = (byte)int.Parse(a.Value, NumberStyles.AllowHexSpecifier);
                    // Only bit 0x80 of the parsed value decides; any value from 0x80 up sets ein.
                    ein = (0 != (by & 0x80));
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                m_LastError = "GetHintergrund\t" + ex.ToString();
            }
            return ret;
        }
        internal string Vorlage()
        {
            string ret = "";
            return ret;
        }

        internal bool ResetCounter(VelnefenMB.MBusParameter param, byte testValue = 0)
        {
            bool ret = false;
            try
            {
                // The read code is DIF_Request with "xx" replaced by VIF_min as lowercase hex. For
                // MBusEnergie1 that is "0801".
                string s = param.DIF_Request;
                bool suitable = true;
                s = s.Replace("xx", string.Format("{0:x02}", param.VIF_min));

                if ((MBus.AddressMode.None != m_Connection.Type) && (m_MBus.SendRawDataHex(m_Connection, s) && m_MBus.RequestUD2(m_Connection)))
                {
                    // suitable ends up true when the device's flag is absent from
                    // param.DeviceType, and the write below runs only when it is false, that is
                    // when the flag is present. Unbekannt and other types outside the switch keep
                    // true, so nothing is written for them.
                    switch (GetTyp())
                    {
                        case VelnefenMB.EnumGeraeteTyp.BDE:
                            suitable = (0 == (param.DeviceType & MBusParameter.Velnefen.BDE));
                            break;
                        case VelnefenMB.EnumGeraeteTyp.BDV:
                            suitable = (0 == (param.DeviceType & MBusParameter.Velnefen.BDE));
                            break;
                        case VelnefenMB.EnumGeraeteTyp.DTF:
                            suitable = (0 == (param.DeviceType & MBusParameter.Velnefen.DTF));
                            break;
                        case VelnefenMB.EnumGeraeteTyp.FLU:
                            suitable = (0 == (param.DeviceType & MBusParameter.Velnefen.Standard));
                            break;
                        case VelnefenMB.EnumGeraeteTyp.ISPC:
                            suitable = (0 == (param.DeviceType & MBusParameter.Velnefen.ISPC));
                            break;
                        case VelnefenMB.EnumGeraeteTyp.Light:
                            suitable = (0 == (param.DeviceType & MBusParameter.Velnefen.Standard));
                            break;
                        case VelnefenMB.EnumGeraeteTyp.Standard:
                            suitable = (0 == (param.DeviceType & MBusParameter.Velnefen.Standard));
                            break;
                        case VelnefenMB.EnumGeraeteTyp.Twin_E:
                            suitable = (0 == (param.DeviceType & MBusParameter.Velnefen.TwinE));
                            break;
                        case VelnefenMB.EnumGeraeteTyp.Twin_V:
                            suitable = (0 == (param.DeviceType & MBusParameter.Velnefen.TwinV));
                            break;
                    }
                    if ((!suitable) && (MBusParameter.Access.ReadOnly != param.WriteAccess))
                    {
                        string res = "";
                        string vif = "";
                        string data = "";
                        // ExtractDataHex splits the reply just received. The two strings it fills
                        // through res and vif are sent first, followed by as many replacement
                        // digits as the returned data string has.
                        data = MBus.ExtractDataHex(m_MBus.MBusData, ref res, ref vif);
                        string replace = "";
                        string send = res + vif;
                        // With testValue 0 every digit becomes '0'. Otherwise the data starts with
                        // testValue as two lowercase hex digits followed by zeros: 5 with 8 data
                        // digits gives "05000000". Fewer than two data digits throws into the
                        // catch.
                        if (0 == testValue)
                        {
                            replace = new string('0', data.Length);
                        }
                        else
                        {
                            replace = string.Format("{0:x02}", testValue);
                            replace += new string('0', data.Length - 2);
                        }
                        send += replace;
                        ret = m_MBus.SendRawDataHex(m_Connection, send);
                    }
                }
            }
            catch (Exception ex)
            {
                m_LastError = ex.ToString();
            }

            return ret;
        }
        internal bool ResetCounter()
        {
            bool ret = false;
            try
            {
                // The four writes go to the offsets 00, 08, 10 and 18 with four zero bytes each,
                // and a fifth writes one zero byte.
                string zero = "00000000";

                string s = "0F03";
                s += "003204";
                s += zero;
                // &= on bool does not short-circuit, so every write is sent even after one fails.
                // The result is true only if all five succeed.
                ret = m_MBus.SendRawDataHex(m_Connection, s);

                s = "0F03";
                s += "083204";
                s += zero;
                ret &= m_MBus.SendRawDataHex(m_Connection, s);

                s = "0F03";
                s += "103204";
                s += zero;
                ret &= m_MBus.SendRawDataHex(m_Connection, s);

                s = "0F03";
                s += "183204";
                s += zero;
                ret &= m_MBus.SendRawDataHex(m_Connection, s);
                //Ereigniszähler
                s = "0F03203201";
                s += "00";
                ret &= m_MBus.SendRawDataHex(m_Connection, s);
            }
            catch (Exception ex)
            {
                m_LastError = "ResetCounter\t" + ex.ToString();
            }
            return ret;
        }
        internal bool SendCommand(VelnefenMB.EnumCmd cmd)
        {
            bool ret = false;
            try
            {
                string tmp = "0F";
                // The result depends only on the send succeeding; no reply is requested.
                tmp += MBus.HexCode((int)cmd, MBus.DataType.INT1);
                ret = m_MBus.SendRawDataHex(m_Connection, tmp);
            }
            catch (Exception ex)
            {
                m_LastError = "SendCommand\t" + ex.ToString();
            }
            return ret;
        }
        internal bool SetAusgang(Byte nr, EnumFunktionAusgang funktion, EnumAusgangTyp typ, string parameter1, string parameter2, bool invert, bool resetEreignisWert)
        {
            bool ret = false;
            byte nTyp = 0, nParameter = 0;
            MBus.DataType dType = MBus.DataType.ReadOnly;
            bool convert = true;
            // This switch sets the type bits (bits 1–4) and how the parameters are encoded:
            // measured quantities use REAL4, Laufzeit and Datum use TypF, and Alarm uses Bin8.
            // Plain and numbered kinds share bits, so Volumen and Volumen1 both give 0x02.
            switch (typ)
            {
                case EnumAusgangTyp.Leistung:
                    nTyp |= 0x00;
                    dType = MBus.DataType.REAL4;
                    break;
                case EnumAusgangTyp.Leistung1:
                    nTyp |= 0x00;
                    dType = MBus.DataType.REAL4;
                    break;
                case EnumAusgangTyp.Energie:
                    nTyp |= 0x00;
                    dType = MBus.DataType.REAL4;
                    break;
                case EnumAusgangTyp.Energie1:
                    nTyp |= 0x00;
                    dType = MBus.DataType.REAL4;
                    break;
                case EnumAusgangTyp.Durchfluss:
                    nTyp |= 0x02;
                    dType = MBus.DataType.REAL4;
                    break;
                case EnumAusgangTyp.Durchfluss1:
                    nTyp |= 0x02;
                    dType = MBus.DataType.REAL4;
                    break;
                case EnumAusgangTyp.Volumen:
                    nTyp |= 0x02;
                    dType = MBus.DataType.REAL4;
                    break;
                case EnumAusgangTyp.Volumen1:
                    nTyp |= 0x02;
                    dType = MBus.DataType.REAL4;
                    break;
                case EnumAusgangTyp.Leistung2:
                    nTyp |= 0x04;
                    dType = MBus.DataType.REAL4;
                    break;
                case EnumAusgangTyp.Energie2:
                    nTyp |= 0x04;
                    dType = MBus.DataType.REAL4;
                    break;
                case EnumAusgangTyp.Durchfluss2:
                    nTyp |= 0x06;
                    dType = MBus.DataType.REAL4;
                    break;
                case EnumAusgangTyp.Volumen2:
                    nTyp |= 0x06;
                    dType = MBus.DataType.REAL4;
                    break;
                case EnumAusgangTyp.deltaT:
                    nTyp |= 0x08;
                    dType = MBus.DataType.REAL4;
                    break;
                case EnumAusgangTyp.TempKaltseite:
                    nTyp |= 0x0A;
                    dType = MBus.DataType.REAL4;
                    break;
                case EnumAusgangTyp.TempWarmseite:
                    nTyp |= 0x0C;
                    dType = MBus.DataType.REAL4;
                    break;
                case EnumAusgangTyp.Auszeit:
                    nTyp |= 0x0E;
                    dType = MBus.DataType.REAL4;
                    break;
                case EnumAusgangTyp.AuszeitEingang1:
                    nTyp |= 0x0E;
                    dType = MBus.DataType.REAL4;
                    break;
                case EnumAusgangTyp.AuszeitEingang2:
                    nTyp |= 0x10;
                    dType = MBus.DataType.REAL4;
                    break;
                case EnumAusgangTyp.Laufzeit:
                    nTyp |= 0x12;
                    dType = MBus.DataType.TypF;
                    break;
                case EnumAusgangTyp.Datum:
                    nTyp |= 0x14;
                    dType = MBus.DataType.TypF;
                    break;
                case EnumAusgangTyp.Alarm:
                    dType = MBus.DataType.Bin8;
                    break;
                default:
                    nTyp |= 0x00;
                    dType = MBus.DataType.REAL4;
                    break;
            }
            // This switch adds the function in bits 5–7, plus bit 0 for inversion, and sets how
            // many parameters follow: one for Impuls and Grenzwert, two for Bereich, Hysterese and
            // Analog. Inaktiv and Impuls ignore invert. Eingang1 and Eingang2 use 0x50 and 0x58.
            switch (funktion)
            {
                case EnumFunktionAusgang.Inaktiv:
                    nTyp |= 0x00;
                    break;
                case EnumFunktionAusgang.Impuls:
                    nTyp |= 0x20;
                    nParameter = 1;
                    break;
                case EnumFunktionAusgang.Alarm:
                    nTyp |= (byte)(invert ? 0x41 : 0x40);
                    break;
                case EnumFunktionAusgang.Eingang1:
                    nTyp |= (byte)(invert ? 0x51 : 0x50);
                    break;
                case EnumFunktionAusgang.Eingang2:
                    nTyp |= (byte)(invert ? 0x59 : 0x58);
                    break;
                case EnumFunktionAusgang.Grenzwert:
                    nTyp |= (byte)(invert ? 0x81 : 0x80);
                    nParameter = 1;
                    break;
                case EnumFunktionAusgang.Bereich:
                    nTyp |= (byte)(invert ? 0xA1 : 0xA0);
                    nParameter = 2;
                    break;
                case EnumFunktionAusgang.Hysterese:
                    nTyp |= (byte)(invert ? 0xC1 : 0xC0);
                    nParameter = 2;
                    break;
                case EnumFunktionAusgang.Analog:
                    nTyp |= (byte)(invert ? 0xE1 : 0xE0);
                    nParameter = 2;
                    break;
            }
            string hexWert1 = "";
            string hexWert2 = "";
            string korrigiertHexWert2 = "";
            // The encoding is chosen by typ, while the function only sets the parameter count, so
            // Alarm with a Leistung typ still goes through REAL4 with no parameters. hexWert1
            // collects the parameters and then the function byte, and the sends below need it to
            // be at least 18 characters long.
            switch (dType)
            {
                case MBus.DataType.REAL4:
                    {
                        try
                        {
                            float fWert1 = 0, fWert2 = 0;
                            // With no parameters the block is sixteen zeros; with one it is eight
                            // zeros followed by the encoded parameter1.
                            if (0 < nParameter)
                            {
                                fWert1 = float.Parse(parameter1);
                                hexWert2 = MBus.HexCode(fWert1, dType);
                            }
                            else
                            {
                                hexWert1 += "0000000000000000";
                            }
                            if (1 < nParameter)
                            {
                                fWert2 = float.Parse(parameter2);
                                // With two parameters the larger value comes first. parameter1
                                // "10" with parameter2 "5" gives HexCode(10) + HexCode(5), and
                                // swapping the inputs gives the same block. float.Parse uses the
                                // current culture, so the decimal separator must match it.
                                if (fWert2 <= fWert1)
                                {
                                    korrigiertHexWert2 = hexWert2;
                                    hexWert2 = MBus.HexCode(fWert2, dType);
                                }
                                else
                                {
                                    korrigiertHexWert2 = MBus.HexCode(fWert2, dType);
                                }
                                hexWert1 += korrigiertHexWert2;
                                hexWert1 += hexWert2;
                            }
                            else if (0 < nParameter)
                            {
                                hexWert1 += "00000000" + hexWert2;
                            }
                        }
                        catch (Exception ex)
                        {
                            m_LastError = ex.ToString();
                            convert = false;
                        }

                        break;
                    }
                // Reached only for typ Alarm. parameter1 is a decimal group mask whose seven bits
                // spread to the alarm pattern GetAlarmGruppen reverses: "2" sets 0x0018 and gives
                // twelve zeros followed by "0018". An unparsable mask sets convert to false, and
                // nothing is sent.
                case MBus.DataType.Bin8:
                    {
                        byte n = 0;
                        try
                        {
                            n = byte.Parse(parameter1);
                            Int16 grp = 0;

                            grp |= (Int16)(((n & 0x01) != 0) ? 0x0003 : 0);
                            grp |= (Int16)(((n & 0x02) != 0) ? 0x0018 : 0);
                            grp |= (Int16)(((n & 0x04) != 0) ? 0x0004 : 0);
                            grp |= (Int16)(((n & 0x08) != 0) ? 0x0060 : 0);
                            grp |= (Int16)(((n & 0x10) != 0) ? 0x0600 : 0);
                            grp |= (Int16)(((n & 0x20) != 0) ? 0x1000 : 0);
                            grp |= (Int16)(((n & 0x40) != 0) ? 0xE980 : 0);
                            hexWert1 = "00000000";
                            hexWert1 += "0000" + string.Format("{0:X04}", grp);
                        }
                        catch (Exception ex)
                        {
                            m_LastError = ex.ToString();
                            convert = false;
                        }
                        break;
                    }
                // TypF (Laufzeit, Datum) and any other type have no encoder here, so convert is
                // false and the method returns false without sending.
                case MBus.DataType.TypF:
                    {
                        convert = false;
                        break;
                    }
                default:
                    {
                        convert = false;
                        break;
                    }
            }

            // The function byte is appended last, as two hex digits.
            hexWert1 += string.Format("{0:X02}", nTyp);
            try
            {
                if (convert)
                {
                    // The block is written in two parts: characters 6–17 at Id nr × 9 and
                    // characters 0–5 at Id 6 + nr × 9, so nr 2 sends "0F0312" + "24" + 12
                    // characters and then "0F0318" + "24" + 6. nr × 9 matches the third byte of
                    // the AusgangNNData send codes for even nr, so outputs lie nine bytes apart.
                    string Id = string.Format("{0:X02}", nr * 9);
                    string check = hexWert1.Substring(6, 12);
                    ret = m_MBus.SendRawDataHex(m_Connection, "0F03" + Id + "24" + check);
                    Id = string.Format("{0:X02}", 6 + nr * 9);
                    check = hexWert1.Substring(0, 6);
                    if (ret)
                    {
                        ret = ret && m_MBus.SendRawDataHex(m_Connection, "0F03" + Id + "24" + check);
                    }
                    // The optional reset writes four zero bytes at Id nr × 4 with "2E", then one
                    // zero byte at Id nr with "54". Each write runs only if every earlier one
                    // succeeded.
                    if (resetEreignisWert)
                    {
                        Id = string.Format("{0:X02}", nr * 4);
                        check = "00000000";
                        if (ret)
                        {
                            ret = ret && m_MBus.SendRawDataHex(m_Connection, "0F03" + Id + "2E" + check);
                        }
                        Id = string.Format("{0:X02}", nr);
                        check = "00";
                        if (ret)
                        {
                            ret = ret && m_MBus.SendRawDataHex(m_Connection, "0F03" + Id + "54" + check);
                        }
                    }
                    // "0F1C" is sent last, and only when every earlier write succeeded.
                    if (ret)
                    {
                        ret = ret && m_MBus.SendRawDataHex(m_Connection, "0F1C");
                    }
                }
            }
            catch (Exception ex)
            {
                m_LastError = "SetAusgang\t" + ex.ToString();
            }
            return ret;
        }
        
        internal bool SetAusgangHex(Byte nr, string command)
        {
            bool ret = false;
            string check = "";
            try
            {
                // Writes an already encoded block of at least 18 characters, split like
                // SetAusgang's, without the reset. &= does not short-circuit, so all three sends
                // go out even after a failure, and the result is true only if all succeed.
                if (18 <= command.Length)
                {
                    string Id = string.Format("{0:X02}", nr * 9);
                    check = command.Substring(6, 12);
                    ret = m_MBus.SendRawDataHex(m_Connection, "0F03" + Id + "24" + check);
                    Id = string.Format("{0:X02}", 6 + nr * 9);
                    check = command.Substring(0, 6);
                    ret &= m_MBus.SendRawDataHex(m_Connection, "0F03" + Id + "24" + check);
                    ret &= m_MBus.SendRawDataHex(m_Connection, "0F1C");
                }
            }
            catch (Exception ex)
            {
                m_LastError = "SetAusgangHex\t" + ex.ToString();
            }
            return ret;
        }

        internal bool SetLogger(int periode, int integrationszeit)
        {
            bool ret = false;

            try
            {
                // |= on bool evaluates both sides, so both settings are attempted, and the result
                // is true if either write succeeded.
                ret |= SetIntegrationszeit(integrationszeit);
                ret |= SetLoggerPeriode(periode);
            }
            catch (Exception ex)
            {
                m_LastError = "SetLogger\t" + ex.ToString();
            }
            return ret;
        }

        internal bool SetIntegrationszeit(int integrationszeit)
        {
            bool ret = false;
            try
            {
                // The minutes are encoded with Integrationszeit's DataType, INT1, so 60 arrives at
                // the Hex method as its hex text.
                ret = SetIntegrationszeitHex(MBus.HexCode(integrationszeit, VelnefenMB.Integrationszeit.DataType));
            }
            catch (Exception ex)
            {
                m_LastError = "SetIntegrationszeit\t" + ex.ToString();
            }
            return ret;
        }

        internal bool SetIntegrationszeitHex(string integrationszeit)
        {
            bool ret = false;

            try
            {
                // The read-modify step runs only for a send code starting with "0F03". Such a code
                // is turned into the read code "0F02" + its remainder + "01": "0F030062" would
                // become "0F02006201". With the table's "01F127" this block is skipped and the
                // value is sent as given.
                if ((null != VelnefenMB.Integrationszeit.SendCode())
                    && (4 <= VelnefenMB.Integrationszeit.SendCode().Length)
                    && ("0F03" == VelnefenMB.Integrationszeit.SendCode().Substring(0, 4)))
                {
                    VelnefenMB.Attribute a = new VelnefenMB.Attribute(VelnefenMB.AttributeId.Integrationszeit, "0F02" 
                        + VelnefenMB.Integrationszeit.SendCode().Substring(4, VelnefenMB.Integrationszeit.SendCode().Length - 4) + "01",
                        "", "", "", "", MBus.DataType.Bin8, false);
                    if (GetAttribute(ref a))
                    {
                        byte b = (byte)int.Parse(a.Value, NumberStyles.AllowHexSpecifier);
                        // Bits 3–4 are cleared and set from the minutes, read as hex: 0x5A with
                        // "3C" (60) becomes 0x42 | 0x10 = 0x52. Any other value leaves both bits
                        // clear.
                        b &= 0xE7;
                        switch (int.Parse(integrationszeit, NumberStyles.AllowHexSpecifier))
                        {
                            case 0x0F:
                                b |= 0x00;
                                break;
                            case 0x1E:
                                b |= 0x08;
                                break;
                            case 0x3C:
                                b |= 0x10;
                                break;
                            case 0x78:
                                b |= 0x18;
                                break;
                        }
                        integrationszeit = string.Format("{0:X02}", b);
                    }
                }
                // This send runs whether or not the read-modify step ran or the read succeeded.
                // After a failed read the unmodified input is sent.
                ret = m_MBus.SendRawDataHex(m_Connection, VelnefenMB.Integrationszeit.SendCode() + integrationszeit);
            }
            catch (Exception ex)
            {
                m_LastError = "SetIntegrationszeitHex\t" + ex.ToString();
            }
            return ret;
        }

        internal bool SetLoggerPeriode(int periode)
        {
            bool ret = false;

            try
            {
                ret = SetLoggerPeriodeHex(MBus.HexCode(periode, VelnefenMB.LoggerPeriode.DataType));
            }
            catch (Exception ex)
            {
                m_LastError = "SetLoggerPeriode\t" + ex.ToString();
            }
            return ret;
        }

        internal bool SetLoggerPeriodeHex(string periode)
        {
            bool ret = false;

            try
            {
                // Same pattern as SetIntegrationszeitHex. With the table's "01FD27" the read is
                // skipped and the value goes out unchanged.
                if ((null != VelnefenMB.LoggerPeriode.SendCode())
                    && (4 <= VelnefenMB.LoggerPeriode.SendCode().Length)
                    && ("0F03" == VelnefenMB.LoggerPeriode.SendCode().Substring(0, 4)))
                {
                    VelnefenMB.Attribute a = new VelnefenMB.Attribute(VelnefenMB.AttributeId.LoggerPeriode, "0F02" + VelnefenMB.LoggerPeriode.SendCode().Substring(4,
                        VelnefenMB.LoggerPeriode.SendCode().Length - 4) + "01", "", "", "", "", MBus.DataType.Bin8, false);
                    if (GetAttribute(ref a))
                    {
                        byte b = (byte)int.Parse(a.Value, NumberStyles.AllowHexSpecifier);
                        // The low three bits are cleared and set to the code for the day count,
                        // read as hex. A current byte of 0x2B with "07" becomes 0x28 | 0x04 =
                        // 0x2C, and "1E" (30) selects code 6. 4, 5, 6 and any unlisted count leave
                        // the bits at 0.
                        b &= 0xF8;
                        switch (int.Parse(periode, NumberStyles.AllowHexSpecifier))
                        {
                            case 0:
                                b |= 0x00;
                                break;
                            case 1:
                                b |= 0x01;
                                break;
                            case 2:
                                b |= 0x02;
                                break;
                            case 3:
                                b |= 0x03;
                                break;
                            case 7:
                                b |= 0x04;
                                break;
                            case 15:
                                b |= 0x05;
                                break;
                            case 30:
                                b |= 0x06;
                                break;
                            case 4:
                                break;
                            case 5:
                                break;
                            case 6:
                                break;
                        }
                        periode = string.Format("{0:X02}", b);
                    }
                }
                ret = m_MBus.SendRawDataHex(m_Connection, VelnefenMB.LoggerPeriode.SendCode() + periode);
            }
            catch (Exception ex)
            {
                m_LastError = "SetLoggerPeriodeHex\t" + ex.ToString();
            }
            return ret;
        }
        internal bool SetLockLevel(VelnefenMB.EnumLockLevel level, bool blink, bool temporary)
        {
            bool ret = false;
            // The enum value already sits in bits 6–7; 0x02 is added when blinking is off and 0x01
            // for a temporary level.
            byte lockLevel = (byte)level;
            byte bitBlink = 0x02;
            byte bitTemporaer = 0x01;

            string s = VelnefenMB.LockLevel.Send;
            try
            {
                if (!blink)
                {
                    lockLevel |= bitBlink;
                }
                if (temporary)
                {
                    lockLevel |= bitTemporaer;
                }

                // LockLevel1 with blinking off and temporary set gives 0x83, so "0F03000E83" is
                // sent.
                s += string.Format("{0:X02}", lockLevel);
                ret = m_MBus.SendRawDataHex(m_Connection, s);
            }
            catch (Exception ex)
            {
                m_LastError = "SetLockLevel\t" + ex.ToString();
            }
            return ret;
        }
        internal bool IncreaseLockLevel()
        {
            bool ret = false;

            try
            {
                // Sends the fixed command "0F0A" and reports only whether the send succeeded.
                ret = m_MBus.SendRawDataHex(m_Connection, "0F0A");
            }
            catch (Exception ex)
            {
                m_LastError = "IncreaseLockLevel\t" + ex.ToString();
            }
            return ret;
        }
        internal bool ResetLogger()
        {
            bool ret = false;

            try
            {
                // &= does not short-circuit, so the index reset is sent even if the data reset
                // failed. These calls pass no connection.
                ret = m_MBus.SendRawDataHex(VelnefenMB.ResetLoggerData.Send);
                ret &= m_MBus.SendRawDataHex(VelnefenMB.ResetLoggerIndex.Send);
            }
            catch (Exception ex)
            {
                m_LastError = "ResetLoggerData\t" + ex.ToString();
            }
            return ret;
        }
        internal bool SetStichtag1(System.DateTime datum)
        {
            bool ret = false;

            try
            {
                // The date is encoded with Stichtag1's TypG and appended to its Send "426C".
                // SetStichtag2 does the same with "82016C".
                ret = SetStichtag1Hex(MBus.HexCode(datum, VelnefenMB.Stichtag1.DataType));
            }
            catch (Exception ex)
            {
                m_LastError = "SetStichtag1\t" + ex.ToString();
            }
            return ret;
        }
        internal bool SetStichtag1Hex(string datum)
        {
            bool ret = false;

            try
            {
                ret = m_MBus.SendRawDataHex(m_Connection, VelnefenMB.Stichtag1.SendCode() + datum);
            }
            catch (Exception ex)
            {
                m_LastError = "SetStichtag1Hex\t" + ex.ToString();
            }
            return ret;
        }
        internal bool SetStichtag2(System.DateTime datum)
        {
            bool ret = false;

            try
            {
                ret = SetStichtag2Hex(MBus.HexCode(datum, VelnefenMB.Stichtag2.DataType));
            }
            catch (Exception ex)
            {
                m_LastError = "SetStichtag2\t" + ex.ToString();
            }
            return ret;
        }

        internal bool SetStichtag2Hex(string datum)
        {
            bool ret = false;

            try
            {
                ret = m_MBus.SendRawDataHex(m_Connection, VelnefenMB.Stichtag2.SendCode() + datum);
            }
            catch (Exception ex)
            {
                m_LastError = "SetStichtag2Hex\t" + ex.ToString();
            }
            return ret;
        }
        internal bool SetBetriebsstunden(int stunden)
        {
            bool ret = false;

            try
            {
                // The hours are encoded as INT3 after "0322"; the caller must keep the number
                // within what that type holds.
                ret = m_MBus.SendRawDataHex(m_Connection, VelnefenMB.Betriebsstunden.SendCode() + MBus.HexCode(stunden, VelnefenMB.Betriebsstunden.DataType));
            }
            catch (Exception ex)
            {
                m_LastError = "SetBetriebsstunden\t" + ex.ToString();
            }
            return ret;
        }
        internal bool SetDatumZeit(System.DateTime datum)
        {
            bool ret = false;

            try
            {
                // The date and time are encoded as TypF after "046D".
                ret = m_MBus.SendRawDataHex(m_Connection, VelnefenMB.DatumZeit.SendCode() + MBus.HexCode(datum, VelnefenMB.DatumZeit.DataType));
            }
            catch (Exception ex)
            {
                m_LastError = "SetDatumZeit\t" + ex.ToString();
            }
            return ret;
        }
        internal bool SetDaempfung(byte index)
        {
            bool ret = false;
            try
            {
                // The index is sent as one INT1 byte after "0F030062", with no check against
                // EnumDaempfung.
                ret = m_MBus.SendRawDataHex(m_Connection, VelnefenMB.Daempfung.SendCode() + MBus.HexCode((int)index, VelnefenMB.Daempfung.DataType));
            }
            catch (Exception ex)
            {
                m_LastError = "SetDaempfung\t" + ex.ToString();
            }
            return ret;
        }
        internal bool SetSekundaerAdresse(int adresse)
        {
            bool ret = false;

            try
            {
                // The number is BCD8-encoded and written after Send "0F030008".
                ret = SetSekundaerAdresseHex(MBus.HexCode(adresse, VelnefenMB.SekundaerAdresse.DataType));
            }
            catch (Exception ex)
            {
                m_LastError = "SetSekundaerAdresse\t" + ex.ToString();
            }
            return ret;
        }

        internal bool SetSekundaerAdresseHex(string adresse)
        {
            bool ret = false;

            try
            {
                ret = m_MBus.SendRawDataHex(m_Connection, VelnefenMB.SekundaerAdresse.SendCode() + adresse);
            }
            catch (Exception ex)
            {
                m_LastError = "SetSekundaerAdresseHex\t" + ex.ToString();
            }
            return ret;
        }

        internal bool SetPrimaerAdresse(Byte adresse)
        {
            bool ret = false;

            try
            {
                // PrimaryAddress changes only after the device accepted the write, so m_Connection
                // keeps the old address when the write fails.
                ret = SetPrimaerAdresseHex(MBus.HexCode((int)adresse, VelnefenMB.PrimaerAdresse.DataType));
                if (ret)
                {
                    PrimaryAddress = adresse;
                }
            }
            catch (Exception ex)
            {
                m_LastError = "SetPrimaerAdresse\t" + ex.ToString();
            }
            return ret;
        }
        internal bool SetPrimaerAdresseHex(string adresse)
        {
            bool ret = false;

            try
            {
                // This write uses ResponseHeader "017A" as its prefix, not Send.
                ret = m_MBus.SendRawDataHex(m_Connection, VelnefenMB.PrimaerAdresse.ResponseHeader + adresse);
            }
            catch (Exception ex)
            {
                m_LastError = "SetPrimaerAdresseHex\t" + ex.ToString();
            }
            return ret;
        }
        internal bool SetTextFeld(string text)
        {
            bool ret = false;

            try
            {
                // Shorter text returns false without sending. Code page 850 is a single-byte
                // encoding, so 40 characters give 40 bytes, and characters it lacks are mapped by
                // the encoding's default fallback.
                if (40 <= text.Length)
                {
                    Encoding cp850 = Encoding.GetEncoding(850);
                    Encoding unicode = Encoding.Unicode;
                    // Convert the string into a byte[].
                    byte[] unicodeBytes = unicode.GetBytes(text);
                    // Perform the conversion from one encoding to the other.
                    byte[] cp850Bytes = Encoding.Convert(unicode, cp850, unicodeBytes);
                    // Only bytes 0–39 are passed to HexCode, which makes the hex string of at
                    // least 80 characters that SetTextFeldHex requires.
                    ret = SetTextFeldHex(MBus.HexCode(cp850Bytes, VelnefenMB.TextFeld.DataType, 0, 40));

                }

            }
            catch (Exception ex)
            {
                m_LastError = "SetTextFeld\t" + ex.ToString();
            }
            return ret;
        }

        internal bool SetTextFeldHex(string text)
        {
            bool ret = false;

            try
            {
                if (80 <= text.Length)
                {
                    // Nutzlast muss linksbündig geschoben werden, reverse auf Byteebene
                    text = MBus.ReverseStringHex(text);
                    ret = true;
                    // Each chunk is reversed again before sending. Six 6-byte chunks go to offsets
                    // 00, 06, 0C, 12, 18 and 1E, and a 4-byte chunk to 24, which makes 40 bytes.
                    // &= sends all seven even after a failure.
                    ret &= m_MBus.SendRawDataHex(m_Connection, "0F03001E" + MBus.ReverseStringHex(text.Substring(0, 12)));
                    ret &= m_MBus.SendRawDataHex(m_Connection, "0F03061E" + MBus.ReverseStringHex(text.Substring(12, 12)));
                    ret &= m_MBus.SendRawDataHex(m_Connection, "0F030C1E" + MBus.ReverseStringHex(text.Substring(24, 12)));
                    ret &= m_MBus.SendRawDataHex(m_Connection, "0F03121E" + MBus.ReverseStringHex(text.Substring(36, 12)));
                    ret &= m_MBus.SendRawDataHex(m_Connection, "0F03181E" + MBus.ReverseStringHex(text.Substring(48, 12)));
                    ret &= m_MBus.SendRawDataHex(m_Connection, "0F031E1E" + MBus.ReverseStringHex(text.Substring(60, 12)));
                    ret &= m_MBus.SendRawDataHex(m_Connection, "0F03241E" + MBus.ReverseStringHex(text.Substring(72, 8)));
                }
            }
            catch (Exception ex)
            {
                m_LastError = "SetTextFeldHex\t" + ex.ToString();
            }
            return ret;
        }
        internal bool SetGeberTyp(string text)
        {
            bool ret = false;

            try
            {
                // Needs at least 20 characters and passes bytes 0–19, giving the 40 hex characters
                // SetGeberTypHex requires.
                if (20 <= text.Length)
                {
                    Encoding cp850 = Encoding.GetEncoding(850);
                    Encoding unicode = Encoding.Unicode;
                    // Convert the string into a byte[].
                    byte[] unicodeBytes = unicode.GetBytes(text);
                    // Perform the conversion from one encoding to the other.
                    byte[] cp850Bytes = Encoding.Convert(unicode, cp850, unicodeBytes);
                    ret = SetGeberTypHex(MBus.HexCode(cp850Bytes, VelnefenMB.GeberTyp.DataType, 0, 20));

                }

            }
            catch (Exception ex)
            {
                m_LastError = "SetGeberTyp\t" + ex.ToString();
            }
            return ret;
        }

        internal bool SetGeberTypHex(string text)
        {
            bool ret = false;

            try
            {
                if (40 <= text.Length)
                {
                    // Nutzlast muss linksbündig geschoben werden, reverse auf Byteebene
                    text = MBus.ReverseStringHex(text);
                    ret = true;
                    // Five 4-byte chunks go to offsets 00, 04, 08, 0C and 10 with the code byte
                    // 5C, each reversed again before sending.
                    ret &= m_MBus.SendRawDataHex(m_Connection, "0F03005C" + MBus.ReverseStringHex(text.Substring(0, 8)));
                    ret &= m_MBus.SendRawDataHex(m_Connection, "0F03045C" + MBus.ReverseStringHex(text.Substring(8, 8)));
                    ret &= m_MBus.SendRawDataHex(m_Connection, "0F03085C" + MBus.ReverseStringHex(text.Substring(16, 8)));
                    ret &= m_MBus.SendRawDataHex(m_Connection, "0F030C5C" + MBus.ReverseStringHex(text.Substring(24, 8)));
                    ret &= m_MBus.SendRawDataHex(m_Connection, "0F03105C" + MBus.ReverseStringHex(text.Substring(32, 8)));
                }
            }
            catch (Exception ex)
            {
                m_LastError = "SetGeberTypHex\t" + ex.ToString();
            }
            return ret;
        }

        internal bool SetFluidNameHex(string text)
        {
            bool ret = false;

            try
            {
                if (40 <= text.Length)
                {
                    // Nutzlast muss linksbündig geschoben werden, reverse auf Byteebene
                    text = MBus.ReverseStringHex(text);
                    ret = true;
                    // Four 5-byte chunks go to offsets 00, 05, 0A and 0F with the code byte 56,
                    // which is 20 bytes in all; characters after the first 40 are not sent.
                    ret &= m_MBus.SendRawDataHex(m_Connection, "0F030056" + MBus.ReverseStringHex(text.Substring(0, 10)));
                    ret &= m_MBus.SendRawDataHex(m_Connection, "0F030556" + MBus.ReverseStringHex(text.Substring(10, 10)));
                    ret &= m_MBus.SendRawDataHex(m_Connection, "0F030A56" + MBus.ReverseStringHex(text.Substring(20, 10)));
                    ret &= m_MBus.SendRawDataHex(m_Connection, "0F030F56" + MBus.ReverseStringHex(text.Substring(30, 10)));
                }
            }
            catch (Exception ex)
            {
                m_LastError = "SetFluidNameHex\t" + ex.ToString();
            }
            return ret;
        }
        internal bool WriteHex(string data, VelnefenMB.Attribute a)
        {
            bool ret = false;

            try
            {
                // A value that RawValue would shorten (starting "0F", at least 8 characters) loses
                // its first six characters here too, so a value read back can be written through
                // the attribute's Send.
                if ((8 <= data.Length)
                    && ("0F" == data.Substring(0,2)))
                {
                    ret = m_MBus.SendRawDataHex(m_Connection, a.SendCode() + data.Substring(6, data.Length - 6));
                }
                else
                {
                    ret = m_MBus.SendRawDataHex(m_Connection, a.SendCode() + data);
                }
            }
            catch (Exception ex)
            {
                m_LastError = "WriteHex\t" + ex.ToString();
            }
            return ret;
        }
        internal bool SetZaehlerstand(float menge, VelnefenMB.Attribute a)
        {
            bool ret = false;

            try
            {
                // The amount is encoded with the attribute's own DataType, so the same method
                // serves REAL4 and other counter types.
                ret = m_MBus.SendRawDataHex(m_Connection, a.SendCode() + MBus.HexCode(menge, a.DataType));
            }
            catch (Exception ex)
            {
                m_LastError = "SetZaehlerstand\t" + ex.ToString();
            }
            return ret;
        }
        internal bool SetImpulswert1(float menge)
        {
            bool ret = false;

            try
            {
                // The Impulswert and Schleichmenge setters below all follow one pattern: the float
                // is encoded with the attribute's DataType, and the Hex variant appends it to that
                // attribute's Send.
                ret = SetImpulswert1Hex(MBus.HexCode(menge, VelnefenMB.Impulswert1.DataType));
            }
            catch (Exception ex)
            {
                m_LastError = "SetImpulswert1\t" + ex.ToString();
            }
            return ret;
        }

        internal bool SetImpulswert1Hex(string menge)
        {
            bool ret = false;

            try
            {
                ret = m_MBus.SendRawDataHex(m_Connection, VelnefenMB.Impulswert1.SendCode() + menge);
            }
            catch (Exception ex)
            {
                m_LastError = "SetImpulswert1Hex\t" + ex.ToString();
            }
            return ret;
        }
        internal bool SetImpulswert2(float menge)
        {
            bool ret = false;

            try
            {
                ret = SetImpulswert2Hex(MBus.HexCode(menge, VelnefenMB.Impulswert2.DataType));
            }
            catch (Exception ex)
            {
                m_LastError = "SetImpulswert2\t" + ex.ToString();
            }
            return ret;
        }

        internal bool SetImpulswert2Hex(string menge)
        {
            bool ret = false;

            try
            {
                ret = m_MBus.SendRawDataHex(m_Connection, VelnefenMB.Impulswert2.SendCode() + menge);
            }
            catch (Exception ex)
            {
                m_LastError = "SetImpulswert2Hex\t" + ex.ToString();
            }
            return ret;
        }

        internal bool SetSchleichmengeQ(float menge)
        {
            bool ret = false;

            try
            {
                ret = SetSchleichmengeQHex(MBus.HexCode(menge, VelnefenMB.SchleichmengeQ.DataType));
            }
            catch (Exception ex)
            {
                m_LastError = "SetSchleichmengeQ\t" + ex.ToString();
            }
            return ret;
        }

        internal bool SetSchleichmengeQHex(string menge)
        {
            bool ret = false;

            try
            {
                ret = m_MBus.SendRawDataHex(m_Connection, VelnefenMB.SchleichmengeQ.SendCode() + menge);
            }
            catch (Exception ex)
            {
                m_LastError = "SetSchleichmengeQHex\t" + ex.ToString();
            }
            return ret;
        }

        internal bool SetSchleichmengeT(float menge)
        {
            bool ret = false;

            try
            {
                ret = SetSchleichmengeTHex(MBus.HexCode(menge, VelnefenMB.SchleichmengeT.DataType));
            }
            catch (Exception ex)
            {
                m_LastError = "SetSchleichmengeT\t" + ex.ToString();
            }
            return ret;
        }

        internal bool SetSchleichmengeTHex(string menge)
        {
            bool ret = false;

            try
            {
                ret = m_MBus.SendRawDataHex(m_Connection, VelnefenMB.SchleichmengeT.SendCode() + menge);
            }
            catch (Exception ex)
            {
                m_LastError = "SetSchleichmengeTHex\t" + ex.ToString();
            }
            return ret;
        }
        internal bool SetEinbauseite(VelnefenMB.EnumEinbauseite seite)
        {
            bool ret = false;

            try
            {
                // The enum value is written as an INT1 byte after "0F03000A".
                ret = m_MBus.SendRawDataHex(m_Connection, VelnefenMB.Einbauseite.SendCode() + MBus.HexCode((int)seite, VelnefenMB.Einbauseite.DataType));
            }
            catch (Exception ex)
            {
                m_LastError = "SetEinbauseite\t" + ex.ToString();
            }
            return ret;
        }
        internal bool SetEinheit(VelnefenMB.Attribute a, VelnefenMB.EnumEinheit einheit, byte komma)
        {
            bool ret = false;
            try
            {
                // The unit code and the decimal count are added, so komma must be 0–3 to keep the
                // unit bits intact.
                ret = m_MBus.SendRawDataHex(m_Connection, a.SendCode() + MBus.HexCode((int)einheit + komma, a.DataType));
            }
            catch (Exception ex)
            {
                m_LastError = "SetEinheit\t" + ex.ToString();
            }
            return ret;
        }


        internal bool SetNamurFilter(bool bFilterEingang1, bool bFilterEingang2)
        {
            bool ret = false;
            try
            {
                // The read goes into the static field itself, so the refreshed value is seen by
                // every instance and every copy sharing its list.
                VelnefenMB.NamurFilter.ResetData();
                GetAttribute(ref NamurFilter);
                // The whole Value is parsed as hex. Bits 0x01 and 0x10 are cleared and set from
                // the flags, and all other bits are written back unchanged.
                byte by = (byte)int.Parse(VelnefenMB.NamurFilter.Value, NumberStyles.AllowHexSpecifier);
                by &= 0xEE;
                if (bFilterEingang2)
                {
                    by |= 0x10;
                }
                if (bFilterEingang1)
                {
                    by |= 0x01;
                }
                ret = m_MBus.SendRawDataHex(m_Connection, VelnefenMB.NamurFilter.Send + string.Format("{0:X02}", by));
            }
            catch (Exception ex)
            {
                m_LastError = "SetNamurFilter\t" + ex.ToString();
            }
            return ret;
        }
        internal bool SetSprache(Int32 nr)
        {
            bool ret = false;
            // Numbers outside 0–3 return false without any read or write.
            VelnefenMB.EnumSprache sprache = SpracheEnum(nr);
            if (VelnefenMB.EnumSprache.unbekannt != sprache)
            {
                ret = SetSprache(sprache);
            }
            return ret;
        }
        internal bool SetSprache(VelnefenMB.EnumSprache sprache)
        {
            bool ret = false;

            try
            {
                if (VelnefenMB.EnumSprache.unbekannt != sprache)
                {
                    VelnefenMB.Sprache.ResetData();
                    GetAttribute(ref Sprache);
                    // Bits 6–7 are replaced by the language: 0x25 with FR (2) gives 0xA5.
                    // TempFuehler's bit 5 in the same byte is kept.
                    byte by = (byte)int.Parse(Sprache.Value, NumberStyles.AllowHexSpecifier);
                    by &= 0x3F;
                    by |= (byte)(((int)sprache) << 6);
                    ret = m_MBus.SendRawDataHex(m_Connection, VelnefenMB.Sprache.Send + string.Format("{0:X02}", by));
                }
            }
            catch (Exception ex)
            {
                m_LastError = "SetSprache\t" + ex.ToString();
            }
            return ret;
        }
        internal bool SetWaermetraeger(byte fluid)
        {
            bool ret = false;
            try
            {
                VelnefenMB.Waermetraeger.ResetData();
                GetAttribute(ref Waermetraeger);
                // RawValue is used here rather than Value, so a reply whose RawData starts with
                // "0F" is parsed without its first six characters.
                byte by = (byte)int.Parse(VelnefenMB.Waermetraeger.RawValue, NumberStyles.AllowHexSpecifier);
                by &= 0xFD;
                if (0 < fluid)
                {
                    by |= 0x02;
                }
                // |= sends both writes and reports success if either one worked. Any fluid above 0
                // sets bit 0x02, while the fluid number itself goes out as one byte.
                ret = m_MBus.SendRawDataHex(m_Connection, VelnefenMB.Waermetraeger.Send + string.Format("{0:X02}", by));
                ret |= m_MBus.SendRawDataHex(m_Connection, VelnefenMB.WaermetraegerNr.Send + string.Format("{0:X02}", fluid));
            }
            catch (Exception ex)
            {
                m_LastError = "SetWaermetraeger\t" + ex.ToString();
            }
            return ret;
        }

        internal bool SetTempFuehler(bool Pt100)
        {
            bool ret = false;
            try
            {
                // The read-modify pattern of SetNamurFilter applied to bit 0x20, which is set when
                // Pt100 is false.
                VelnefenMB.TempFuehler.ResetData();
                GetAttribute(ref TempFuehler);
                byte by = (byte)int.Parse(VelnefenMB.TempFuehler.Value, NumberStyles.AllowHexSpecifier);
                by &= 0xDF;
                if (!Pt100)
                {
                    by |= 0x20;
                }
                ret = m_MBus.SendRawDataHex(m_Connection, VelnefenMB.TempFuehler.Send + string.Format("{0:X02}", by));
            }
            catch (Exception ex)
            {
                m_LastError = "SetTempFuehler\t" + ex.ToString();
            }
            return ret;
        }

        internal bool SetHintergrund(VelnefenMB.EnumHintergrund licht)
        {
            bool ret = false;
            try
            {
                // No read first: the enum value is appended directly to "0F", giving "0F14" or
                // "0F15".
                ret = m_MBus.SendRawDataHex(m_Connection, VelnefenMB.Hintergrund.Send + string.Format("{0:X02}", (int)licht));
            }
            catch (Exception ex)
            {
                m_LastError = "SetHintergrund\t" + ex.ToString();
            }
            return ret;
        }
        internal bool SetTempBereich(VelnefenMB.Attribute a, decimal grenzwert)
        {
            bool ret = false;
            try
            {
                // The decimal limit is converted to float and REAL4-encoded after the given
                // attribute's Send. The error text uses the struct's default ToString, which is
                // its type name.
                ret = m_MBus.SendRawDataHex(m_Connection, a.Send + MBus.HexCode((float)grenzwert, MBus.DataType.REAL4));
            }
            catch (Exception ex)
            {
                m_LastError = "SetTempBereich - " + a.ToString() + "\t" + ex.ToString();
            }
            return ret;
        }

        internal bool SetBaudRate(VelnefenMB.EnumBaudRate speed)
        {
            bool ret = false;

            try
            {
                // The new rate's code goes into CI_BYTE and an empty payload is sent with it. The
                // local port is then reopened at the matching speed.
                m_MBus.CI_BYTE = string.Format("{0:X02}", (int)speed);
                m_MBus.SendRawDataHex(m_Connection, "");
                // The result comes only from reopening the port; the send result is not checked.
                switch (speed)
                {
                    case EnumBaudRate.Baud300:
                        ret = InitCommunication(COMPort, 300);
                        break;
                    case EnumBaudRate.Baud2400:
                        ret = InitCommunication(COMPort, 2400);
                        break;
                    case EnumBaudRate.Baud9600:
                        ret = InitCommunication(COMPort, 9600);
                        break;
                }
            }
            catch (Exception ex)
            {
                m_LastError = "SetBaudRate\t" + ex.ToString();
            }
            finally
            {
                // The finally block restores CI_BYTE to "51" even after an exception, so later
                // sends use that value again.
                try
                {
                    m_MBus.CI_BYTE = "51";
                }
                catch (Exception ex)
                {
                    m_LastError = ex.ToString();
                }
            }

            return ret;
        }
        internal bool ConfigureTelegram(bool bShort)
        {
            bool ret = false;

            try
            {
                // The result is true whenever no exception occurs, whether or not the send
                // succeeded.
                m_MBus.SendRawDataHex(m_Connection, (bShort ? VelnefenMB.TelegramShort.Send : TelegramLong.Send));
                ret = true;
            }
            catch (Exception ex)
            {
                m_LastError = "ConfigureTelegram\t" + ex.ToString();
            }
            return ret;
        }

        internal void Test()
        {
            // Default-constructed Attributes have a null DataList, which the Data getter creates
            // on first use. The value "42879" with "Volume[l]" and the format "F2B71D" (unit m3)
            // convert to "42.879 m3", and the result is discarded.
            VelnefenMB.Attribute FluXVolume = new VelnefenMB.Attribute();
            FluXVolume.DataType = MBus.DataType.TypA;
            FluXVolume.Data.Value = "42879";
            FluXVolume.Data.Description = "Volume[l]";
            VelnefenMB.Attribute FluXVolFormat = new VelnefenMB.Attribute();
            FluXVolFormat.DataType = MBus.DataType.Bin24;
            FluXVolFormat.Data.Value = "F2B71D";
            FluXVolFormat.Data.Description = "";
            ChangeUnit(FluXVolume, FluXVolFormat);
        }

        #region STATIC BERECHNUNGEN

        private static bool InitializeStatics()
        {
            // Assigning through Data on the static field adds the placeholder to its own list, so
            // the value stays on the field and on every later copy. GetSpecialValue shows "000003"
            // as "0.001 kWh".
            VelnefenMB.Leistung1Format.Data.Value = "000003";
            VelnefenMB.Leistung2Format.Data.Value = "000003";

            return true;
        }

        internal static List<Attribute> InitStandard()
        {
            // The attributes are copied in the order listed. The copies share each field's
            // DataList, so values read through this list also appear on the static fields.
            List<Attribute> l = new List<Attribute>();
            l.AddRange(new Attribute[]{
                VelnefenMB.Energie1, 
                VelnefenMB.Volumen1,
                VelnefenMB.Stichtag1,
                VelnefenMB.Stichtag1Energie1,
                VelnefenMB.Stichtag2,
                VelnefenMB.Stichtag2Energie1,
                VelnefenMB.Betriebsstunden,
                VelnefenMB.Leistung,
                VelnefenMB.Durchfluss,
                VelnefenMB.TemperaturVorlauf,
                VelnefenMB.TemperaturVorlaufSpitze,
                VelnefenMB.TemperaturRuecklauf,
                VelnefenMB.TemperaturRuecklaufSpitze,
                VelnefenMB.TemperaturDifferenz,
                VelnefenMB.TemperaturDifferenzSpitze,
                VelnefenMB.DatumZeit,
                VelnefenMB.SekundaerAdresse,
                VelnefenMB.PrimaerAdresse,
                VelnefenMB.TextFeld,
                VelnefenMB.Energie1HR,
                VelnefenMB.Volumen1HR,
                VelnefenMB.Impulswert1,
                VelnefenMB.LoggerPeriode,
                VelnefenMB.Integrationszeit,
                VelnefenMB.Aufzeichnung1,
                VelnefenMB.Aufzeichnung2,
                VelnefenMB.Aufzeichnung3,
                VelnefenMB.Aufzeichnung4,
                VelnefenMB.Aufzeichnung5,
                VelnefenMB.Aufzeichnung6,
                VelnefenMB.Aufzeichnung7,
                VelnefenMB.Aufzeichnung8,
                VelnefenMB.Aufzeichnung9,
                VelnefenMB.Aufzeichnung10,
                VelnefenMB.Aufzeichnung11,
                VelnefenMB.Aufzeichnung12,
                VelnefenMB.Aufzeichnung13,
                VelnefenMB.Aufzeichnung14,
                VelnefenMB.Aufzeichnung15,
                VelnefenMB.Zugriffe,
                VelnefenMB.VersionFW,
                VelnefenMB.AlarmBytes,
                VelnefenMB.AlarmMaske,
                VelnefenMB.Herstellungsdatum,
                VelnefenMB.K_Faktor});
            return l;
        }
        internal static List<VelnefenMB.EnumEinheit> GetEinheit(VelnefenMB.AttributeId id)
        {
            List<VelnefenMB.EnumEinheit> ret = new List<VelnefenMB.EnumEinheit>();
            // Only the four counters below have choices; any other id returns an empty list.
            switch(id)
            {
                case (VelnefenMB.AttributeId.Energie1):
                case (VelnefenMB.AttributeId.Energie2):
                    {
                        ret.Add(VelnefenMB.EnumEinheit.kWh);
                        ret.Add(VelnefenMB.EnumEinheit.MWh);
                        ret.Add(VelnefenMB.EnumEinheit.GWh);
                        ret.Add(VelnefenMB.EnumEinheit.MJ);
                        ret.Add(VelnefenMB.EnumEinheit.GJ);
                        break;
                    }
                case (VelnefenMB.AttributeId.Volumen1):
                case (VelnefenMB.AttributeId.Volumen2):
                    {
                        ret.Add(VelnefenMB.EnumEinheit.l);
                        ret.Add(VelnefenMB.EnumEinheit.m3);
                        break;
                    }
            }
            return ret;
        }
        /// <summary>
        /// Reads the decimal places from a format text like the ones GetSpecialValue makes. "0.001
        /// kWh" with "12345" gives "12.345 kWh", and "1.0 kWh" gives "12345 kWh".
        /// </summary>
        internal static string GetValue(ref string sValue, ref string sUnit)
        {
            string ret = "";

            int n = sUnit.IndexOf('.');
            int digits = 0;
            if (-1 < n)
            {
                n++;
                // The digits after the '.' that are '0' or '1' are counted, and one is taken away
                // when the last of them is '0', so "0.01" counts 2 and "1.0" counts 0.
                while ((n < sUnit.Length) && ('0' == sUnit[n] || '1' == sUnit[n]))
                {
                    n++;
                    digits++;
                }
                if ('0' == sUnit[n - 1])
                {
                    digits--;
                }
                // If the value has no more characters than the decimal count, or sUnit has no '.',
                // the number is left out and only the unit text is returned.
                if (digits < sValue.Length)
                {
                    ret = sValue.Substring(0, sValue.Length - digits);
                    if (0 < digits)
                    {
                        ret += ".";
                        ret += sValue.Substring(sValue.Length - digits, digits);
                    }
                }
            }
            // Everything from the last space on, space included, is appended as the unit.
            n = sUnit.LastIndexOf(' ');
            if (-1 < n)
            {
                ret += sUnit.Substring(n, sUnit.Length - n);
            }
            return ret;
        }
        internal static int GetDigits(string sValue, string sDescription, ref string sIntValue, ref string sUnitFrom, ref bool bOk)
        {
            int ret = 0;
            
            if ((null != sValue) && (null != sDescription))
            {
                bOk = true;

                try
                {
                    // The text inside the brackets is the source unit, and the text before '[' is
                    // kept as val for counting zeros below.
                    string upper = sDescription.ToUpper();
                    int i, e, x;
                    string val = "";
                    i = upper.IndexOf('[');
                    x = upper.IndexOf(']');
                    if ((-1 < i) && (-1 < x) && (i < x))
                    {
                        sUnitFrom = upper.Substring(i + 1, x - i - 1);
                        val = upper.Substring(0, i);
                    }
                    // A "10E" exponent in the description is parsed up to the next space or line
                    // break. int.Parse accepts the trailing space: "… 10E-3" gives -3. A parse
                    // failure sets bOk to false.
                    i = upper.IndexOf("10E") + 3;
                    if (2 < i)
                    {
                        e = upper.IndexOfAny(new char[] { ' ', '\n' }, i + 1);
                        if (e < 0)
                        {
                            e = upper.Length - 1;
                        }
                        if (e < upper.Length)
                        {
                            try
                            {
                                ret = int.Parse(upper.Substring(i, e - i + 1));
                            }
                            catch (Exception ex)
                            {
                                s_LastError = "GetDigits (Description) - int.Parse(";
                                try
                                {
                                    s_LastError += upper.Substring(i, e - i + 1);
                                }
                                catch (Exception)
                                {
                                    s_LastError += "Exception: Substring(" + upper + ", " + i.ToString() + ", " + (e - i + 1).ToString();
                                }
                                s_LastError += ")\t" + ex.ToString();
                                bOk = false;
                            }
                        }
                    }
                    // An "E+" exponent in the value is added to the result, and upper is cut to
                    // the mantissa: "1234E+2" adds 2 and leaves "1234".
                    upper = sValue.ToUpper();
                    i = upper.IndexOf("E+") + 2;
                    if (1 < i)
                    {
                        e = upper.IndexOfAny(new char[] { ' ', '\n' }, i + 1);
                        if (e < 0)
                        {
                            e = upper.Length - 1;
                        }
                        if (e < upper.Length)
                        {
                            try
                            {
                                ret += int.Parse(upper.Substring(i, e - i + 1));
                                upper = upper.Substring(0, i - 2);
                            }
                            catch (Exception ex)
                            {
                                s_LastError = "GetDigits (Value) - int.Parse(";
                                try
                                {
                                    s_LastError += upper.Substring(i, e - i + 1);
                                }
                                catch (Exception)
                                {
                                    s_LastError += "Exception: Substring(" + upper + ", " + i.ToString() + ", " + (e - i + 1).ToString();
                                    bOk = false;
                                }
                                s_LastError += ")\t" + ex.ToString();
                            }
                        }
                        // Zeros after the first '1' in val add one each ("1000 …" adds 3), but
                        // this runs only when the value contains "E+". sIntValue gets the
                        // mantissa, or the whole upper-cased value when there is no exponent.
                        x = val.IndexOf('1') + 1;
                        while (x < val.Length && ('0' == val[x++]))
                        {
                            ret++;
                        }
                    }
                    sIntValue = upper;
                }
                catch (Exception ex)
                {
                    s_LastError = "GetDigits\t" + ex.ToString();
                    bOk = false;
                }
            }
            return ret;
        }
        internal static string ChangeValue(string sOld, int digits)
        {
            string ret = "";
            int pos = 0;
            try
            {
                ret = sOld;
                // A positive count moves the decimal point right, padding with zeros: "12.5" with
                // 2 gives "1250.0", and "125" with 2 gives "12500".
                if (0 < digits)
                {
                    ret = ret.Insert(ret.Length, new string('0', digits));
                    pos = sOld.IndexOf('.');
                    if (0 <= pos)
                    {
                        sOld = ret.Substring(0, pos);
                        sOld += ret.Substring(pos + 1, digits);
                        sOld += ".";
                        sOld += ret.Substring(pos + digits + 1, ret.Length - (pos + digits + 1));
                        ret = sOld;
                    }
                }
                else if(digits < 0)
                {
                    // A negative count moves the point left and pads with leading zeros as needed:
                    // "12.5" with -3 gives "0.0125" and "1234.5" with -2 gives "12.345".
                    digits = 0 - digits;
                    pos = sOld.IndexOf('.');
                    if (0 <= pos)
                    {
                        if (0 <= digits - pos)
                        {
                            ret = ret.Insert(0, new string('0', 1 + digits - pos));
                            pos = digits + 1;
                        }
                        sOld = ret.Substring(0, pos);
                        sOld += ret.Substring(pos + 1, ret.Length - pos - 1);
                        sOld = sOld.Insert(pos - digits, ".");
                        ret = sOld;
                    }
                    else
                    {
                        // Without a '.', "42879" with -3 gives "42.879". Short values are padded
                        // first, so "5" becomes "0.005", and a value exactly as long as the count
                        // gets a leading "0": "879" gives "0.879".
                        if (ret.Length - digits < 0)
                        {
                            ret = ret.Insert(0, new string('0', 1 + digits - ret.Length));
                        }
                        ret = ret.Insert(ret.Length - digits, ".");
                        if ('.' == ret[0])
                        {
                            ret = "0" + ret;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                s_LastError = ex.ToString();
            }
            return ret;
        }

        internal static string ChangeUnit(string sValue, string sDescription, string sUnitTarget)
        {
            string ret = "";

            try
            {
                string s = "";
                string u = "";
                int digits = 0;
                bool b = true;
                // GetDigits returns the exponent found in the description and value, and
                // GetUnitFaktor adds the scale between units. "42879" in "Volume[l]" converted to
                // m3 gives 0 + (3 − 6) = −3, so the result is "42.879 m3".
                digits = GetDigits(sValue, sDescription, ref s, ref u, ref b);
                if (b)
                {
                    digits += GetUnitFaktor(u, sUnitTarget);
                    ret = ChangeValue(s, digits);
                    ret += " " + sUnitTarget;
                }
                else
                {
                    ret = s_LastError;
                }
            }
            catch (Exception ex)
            {
                ret = ex.ToString();
            }

            return ret;
        }

        internal static string ChangeUnit(VelnefenMB.Attribute value, VelnefenMB.Attribute unit)
        {
            // The target unit is taken from the last byte of the unit attribute's value through
            // GetUnitString, and the source from the brackets of the value's Description.
            return ChangeUnit(value.Data.Value, value.Data.Description, GetUnitString(ref unit));
        }

        internal static int GetUnitFaktor(string sFrom, string sTo)
        {
            // "Ml" is replaced before upper-casing, because "ML" after upper-casing is the
            // millilitre check. Matching is by substring in the order shown, so "ML" is tested
            // before "L" and "KWH" before "WH".
            if ("Ml" == sFrom)
            {
                sFrom = "MegaLiter";
            }
            if ("Ml" == sTo)
            {
                sTo = "MegaLiter";
            }
            sFrom = sFrom.ToUpper();
            sTo = sTo.ToUpper();

            // The result is the source power of ten minus the target power of ten. Volumes count
            // from ml (0): l is 3, m3 is 6 and megalitre is 9, so ("l", "m3") gives -3. An unknown
            // target leaves the source value unchanged, and an unknown source gives -1.
            int ret = -1;
            if (0 <= sFrom.IndexOf("ML"))
            {
                ret = 0;
            }
            else if (0 <= sFrom.IndexOf("M3"))
            {
                ret = 6;
            }
            else if (0 <= sFrom.IndexOf("MEGALITER"))
            {
                ret = 9;
            }
            else if (0 <= sFrom.IndexOf("L"))
            {
                ret = 3;
            }
            if (0 <= ret)
            {
                if (0 <= sTo.IndexOf("ML"))
                {
                    ret = ret - 0;
                }
                else if (0 <= sTo.IndexOf("M3"))
                {
                    ret = ret - 6;
                }
                else if (0 <= sTo.IndexOf("MEGALITER"))
                {
                    ret = ret - 9;
                }
                else if (0 <= sTo.IndexOf("L"))
                {
                    ret = ret - 3;
                }
                return ret;
            }
            // Energy counts from Wh (0): kWh is 3, MWh 6 and GWh 9, so ("MWh", "kWh") gives 3.
            // Power is handled the same way with W, kW, MW and GW.
            if (0 <= sFrom.IndexOf("KWH"))
            {
                ret = 3;
            }
            else if (0 <= sFrom.IndexOf("MWH"))
            {
                ret = 6;
            }
            else if (0 <= sFrom.IndexOf("GWH"))
            {
                ret = 9;
            }
            else if (0 <= sFrom.IndexOf("WH"))
            {
                ret = 0;
            }
            if (0 <= ret)
            {
                if (0 <= sTo.IndexOf("KWH"))
                {
                    ret = ret - 3;
                }
                else if (0 <= sTo.IndexOf("MWH"))
                {
                    ret = ret - 6;
                }
                else if (0 <= sTo.IndexOf("GWH"))
                {
                    ret = ret - 9;
                }
                else if (0 <= sTo.IndexOf("WH"))
                {
                    ret = ret - 0;
                }
                return ret;
            }
            if (0 <= sFrom.IndexOf("KW"))
            {
                ret = 3;
            }
            else if (0 <= sFrom.IndexOf("MW"))
            {
                ret = 6;
            }
            else if (0 <= sFrom.IndexOf("GW"))
            {
                ret = 9;
            }
            else if (0 <= sFrom.IndexOf("W"))
            {
                ret = 0;
            }
            if (0 <= ret)
            {
                if (0 <= sTo.IndexOf("KW"))
                {
                    ret = ret - 3;
                }
                else if (0 <= sTo.IndexOf("MW"))
                {
                    ret = ret - 6;
                }
                else if (0 <= sTo.IndexOf("GW"))
                {
                    ret = ret - 9;
                }
                else if (0 <= sTo.IndexOf("W"))
                {
                    ret = ret - 0;
                }
                return ret;
            }
            return ret;
        }

        internal static string GetUnitString(ref VelnefenMB.Attribute a)
        {
            string ret = "";
            if (null != (object)a.Data && null != (object)a.Data.Value)
            {
                int pos = 0;
                if (0 < (pos = a.Data.Value.Length - 1))
                {
                    // The last two hex characters of the value, masked with 0xFC, give the unit,
                    // so "F2B71D" gives 0x1C and "m3". A value shorter than two characters gives
                    // "", and non-hex text throws, since nothing is caught here.
                    switch ((byte)(int.Parse(a.Data.Value.Substring(pos - 1, 2), NumberStyles.AllowHexSpecifier) & 0xFC))
                    {
                        case 0x00:
                            ret = "kWh";
                            break;
                        case 0x04:
                            ret = "MWh";
                            break;
                        case 0x08:
                            ret = "GWh";
                            break;
                        case 0x0C:
                            ret = "MJ";
                            break;
                        case 0x10:
                            ret = "GJ";
                            break;
                        case 0x14:
                            ret = "TJ";
                            break;
                        case 0x18:
                            ret = "l";
                            break;
                        case 0x1C:
                            ret = "m3";
                            break;
                        case 0x20:
                            ret = "Ml";
                            break;
                        case 0x24:
                            ret = "kBtu";
                            break;
                        case 0x28:
                            ret = "MBtu";
                            break;
                        case 0x2C:
                            ret = "MCal";
                            break;
                        case 0x30:
                            ret = "GCal";
                            break;
                        default:
                            ret = "???";
                            break;
                    }
                }
            }
            return ret;
        }

        internal static EnumEinheit GetUnit(VelnefenMB.Attribute a)
        {
            EnumEinheit ret = EnumEinheit.unknown;
            int pos = (a.Data != null && a.Data.Value != null ? a.Data.Value.Length - 1 : -1);
            if (0 < pos)
            {
                // Same table as GetUnitString, returned as EnumEinheit. A missing or one-character
                // value gives unknown.
                switch ((byte)(int.Parse(a.Data.Value.Substring(pos - 1, 2), NumberStyles.AllowHexSpecifier) & 0xFC))
                {
                    case 0x00:
                        ret = VelnefenMB.EnumEinheit.kWh;
                        break;
                    case 0x04:
                        ret = VelnefenMB.EnumEinheit.MWh;
                        break;
                    case 0x08:
                        ret = VelnefenMB.EnumEinheit.GWh;
                        break;
                    case 0x0C:
                        ret = VelnefenMB.EnumEinheit.MJ;
                        break;
                    case 0x10:
                        ret = VelnefenMB.EnumEinheit.GJ;
                        break;
                    case 0x14:
                        ret = VelnefenMB.EnumEinheit.TJ;
                        break;
                    case 0x18:
                        ret = VelnefenMB.EnumEinheit.l;
                        break;
                    case 0x1C:
                        ret = VelnefenMB.EnumEinheit.m3;
                        break;
                    case 0x20:
                        ret = VelnefenMB.EnumEinheit.Ml;
                        break;
                    case 0x24:
                        ret = VelnefenMB.EnumEinheit.kBtu;
                        break;
                    case 0x28:
                        ret = VelnefenMB.EnumEinheit.MBtu;
                        break;
                    case 0x2C:
                        ret = VelnefenMB.EnumEinheit.MCal;
                        break;
                    case 0x30:
                        ret = VelnefenMB.EnumEinheit.GCal;
                        break;
                    default:
                        ret = VelnefenMB.EnumEinheit.unknown;
                        break;
                }
            }
            return ret;
        }

        internal static byte GetDigits(VelnefenMB.Attribute a)
        {
            byte ret = 0;
            int pos = (a.Data != null && a.Data.Value != null ? a.Data.Value.Length - 1 : -1);
            if (0 < pos)
            {
                // The two low bits of the last byte are the number of decimals, so "000003" gives
                // 3; GetSpecialValue shows this as the step "0.001 ".
                ret = (byte)(int.Parse(a.Data.Value.Substring(pos - 1, 2), NumberStyles.AllowHexSpecifier) & 0x03);
            }
            return ret;
        }

        internal static string GetSpecialValue(ref VelnefenMB.Attribute a)
        {
            string ret = "";
            string s = "";
            try
            {
                int len;
                switch (a.DataType)
                {
                    // The branch is chosen by the declared DataType. INT1 and Bin8 take the last
                    // two characters once the value has at least six, and the whole value
                    // otherwise.
                    case MBus.DataType.INT1:
                        if (6 <= a.Data.Value.Length)
                        {
                            ret = a.Data.Value.Substring(a.Data.Value.Length - 2, 2);
                        }
                        else
                        {
                            ret = a.Data.Value;
                        }
                        break;
                    case MBus.DataType.REAL4:
                        // REAL4 reverses the byte order of RawValue and converts it with
                        // HexCodeToFloat; the float is then formatted in the current culture.
                        ret = MBus.HexCodeToFloat(MBus.ReverseStringHex(a.RawValue)).ToString();
                        break;
                    case MBus.DataType.Bin8:
                        if (6 <= a.Data.Value.Length)
                        {
                            ret = a.Data.Value.Substring(a.Data.Value.Length - 2, 2);
                        }
                        else
                        {
                            ret = a.Data.Value;
                        }
                        break;
                    // The check is on RawData's length, but the fields are read from Data.Value
                    // characters 4–11, as minute, hour, day and month bytes.
                    case MBus.DataType.TypF:
                        {
                            if (12 <= a.Data.RawData.Length)
                            {
                                s = a.Data.Value.Substring(4, 2);
                                byte m = (byte)int.Parse(s, NumberStyles.AllowHexSpecifier);
                                s = a.Data.Value.Substring(6, 2);
                                byte h = (byte)int.Parse(s, NumberStyles.AllowHexSpecifier);
                                s = a.Data.Value.Substring(8, 2);
                                byte t = (byte)int.Parse(s, NumberStyles.AllowHexSpecifier);
                                s = a.Data.Value.Substring(10, 2);
                                byte j = (byte)int.Parse(s, NumberStyles.AllowHexSpecifier);

                                int tag = (t & 0x1F);
                                int monat = (j & 0x0F);
                                // The year takes three bits from the day byte and four from the
                                // month byte: t = 0x6F gives tag 15 and year bits 3, and j = 0x1C
                                // gives monat 12 and adds 8, so jahr is 11.
                                int jahr = ((t & 0xE0) >> 5) | ((j & 0xF0) >> 1);
                                int stunden = (h & 0x3F);
                                int minuten = (m & 0x1F);
                                // Out-of-range fields leave the result empty, and the year is
                                // printed with two digits.
                                if ((1 <= tag && tag <= 31)
                                    && (1 <= monat && monat <= 12)
                                    && (stunden <= 24)
                                    && (minuten <= 59))
                                {
                                    ret = string.Format("{0:d02}", tag) + ".";
                                    ret += string.Format("{0:d02}", monat) + ".";
                                    ret += string.Format("{0:d02}", jahr) + " ";
                                    ret += string.Format("{0:d02}", stunden) + ":";
                                    ret += string.Format("{0:d02}", minuten);
                                }
                            }
                            break;
                        }
                    // The last byte gives a decimal step and a unit: "000003" gives "0.001 kWh"
                    // and "F2B71D" gives "0.1 m3".
                    case MBus.DataType.Bin24:
                        {
                            len = a.Data.Value.Length - 1;
                            if (0 < len)
                            {
                                s = a.Data.Value.Substring(len - 1, 2);
                                byte b = (byte)(int.Parse(s, NumberStyles.AllowHexSpecifier) & 0xFC);
                                byte e = (byte)(int.Parse(s, NumberStyles.AllowHexSpecifier) & 0x03);
                                ret = (new string[4]{
                                    "1.0 ", 
                                    "0.1 ", 
                                    "0.01 ", 
                                    "0.001 "})[e];
                                switch (b)
                                {
                                    case 0x00:
                                        {
                                            ret += "kWh";
                                            break;
                                        }
                                    case 0x04:
                                        {
                                            ret += "MWh";
                                            break;
                                        }
                                    case 0x08:
                                        {
                                            ret += "GWh";
                                            break;
                                        }
                                    case 0x0C:
                                        {
                                            ret += "MJ";
                                            break;
                                        }
                                    case 0x10:
                                        {
                                            ret += "GJ";
                                            break;
                                        }
                                    case 0x14:
                                        {
                                            ret += "TJ";
                                            break;
                                        }
                                    case 0x18:
                                        {
                                            ret += "l";
                                            break;
                                        }
                                    case 0x1C:
                                        {
                                            ret += "m3";
                                            break;
                                        }
                                    case 0x20:
                                        {
                                            ret += "Ml";
                                            break;
                                        }
                                    case 0x24:
                                        {
                                            ret += "kBtu";
                                            break;
                                        }
                                    case 0x28:
                                        {
                                            ret += "MBtu";
                                            break;
                                        }
                                    case 0x2C:
                                        {
                                            ret += "MCal";
                                            break;
                                        }
                                    case 0x30:
                                        {
                                            ret += "GCal";
                                            break;
                                        }
                                    default: ret += "???";
                                        break;
                                }
                            }
                            break;
                        }
                    // The text length is read from RawData characters 6–7, and RawData must be
                    // exactly 8 + 2 × that length characters long.
                    case MBus.DataType.Vari:
                        {
                            if (10 <= a.Data.RawData.Length)
                            {
                                uint idx;
                                try
                                {
                                    idx = uint.Parse(a.Data.RawData.Substring(6, 2), NumberStyles.AllowHexSpecifier);
                                    if ((8 + (2 * idx)) == a.Data.RawData.Length)
                                    {
                                        s = a.Data.RawData.Substring(6, 2);
                                        // * binds before &, so the character count is (2 × length)
                                        // & 0xFC: a length of 10 gives 20 characters but a length
                                        // of 5 gives only 8. The bytes are reversed and decoded as
                                        // code page 850.
                                        idx = (byte)(2 * int.Parse(s, NumberStyles.AllowHexSpecifier) & 0xFC);
                                        string cp850 = a.Data.RawData.Substring(8, (int)idx);
                                        string revert = "";
                                        int i = 0;
                                        for (; i < cp850.Length; i += 2)
                                        {
                                            revert = cp850.Substring(i, 2) + revert;
                                        }
                                        cp850 = revert;
                                        ret = MBus.HexCP850ToString(cp850);
                                    }
                                }
                                catch (Exception)
                                { }
                            }
                            // The fallback walks Data.Value backwards in two-character steps,
                            // stops at a '\0' character and keeps codes up to 128. "414243"
                            // becomes "CBA".
                            if (0 == ret.Length)
                            {
                                len = a.Data.Value.Length - 1;
                                for (; 0 < len; len -= 2)
                                {
                                    if ('\0' == a.Data.Value[len])
                                    {
                                        break;
                                    }
                                    s = a.Data.Value.Substring(len - 1, 2);
                                    char c = (char)uint.Parse(s, NumberStyles.AllowHexSpecifier);
                                    if (128 >= c)
                                    {
                                        ret += c;
                                    }
                                }
                            }
                            break;
                        }
                    case MBus.DataType.TypA:
                        {
                            // For VersionFW only the last byte is shown, in decimal: "…0C" gives
                            // "12". Other TypA values are returned as is.
                            if (a.Id == VelnefenMB.AttributeId.VersionFW)
                            {
                                len = a.Data.Value.Length - 1;
                                if (0 < len)
                                {
                                    if ('\0' != a.Data.Value[len])
                                    {
                                        s = a.Data.Value.Substring(len - 1, 2);
                                        ret = uint.Parse(s, NumberStyles.AllowHexSpecifier).ToString();
                                    }
                                }
                            }
                            else
                            {
                                ret = a.Data.Value;
                            }

                            break;
                        }
                    default:
                        ret = a.Data.Value;
                        break;
                }
            }
            catch (Exception ex)
            {
                // On an exception, whatever was built so far is returned, and the error goes to
                // the shared s_LastError.
                s_LastError = "GetSpecialValue\t" + ex.ToString();
            }

            return ret;
        }
        internal static string AlarmBezeichnung(int bit)
        {
            // Maps alarm bit positions 0–15 to fixed German texts; any other bit number gives "".
            string ret = "";
            switch (bit)
            {
                case 0:
                    ret = "Hardware-Option";
                    break;
                case 1:
                    ret = "Unterspannung";
                    break;
                case 2:
                    ret = "Überspannung";
                    break;
                case 3:
                    ret = "EEPROM-Error (extern / 24C65)";
                    break;
                case 4:
                    ret = "Überlauf";
                    break;
                case 5:
                    ret = "Backup";
                    break;
                case 6:
                    ret = "RAM";
                    break;
                case 7:
                    ret = "ROM/EPROM Checksumme";
                    break;
                case 8:
                    ret = "Temperatur Kaltseite (Hardware)";
                    break;
                case 9:
                    ret = "Temperatur Warmseite (Hardware)";
                    break;
                case 10:
                    ret = "delta T";
                    break;
                case 11:
                    ret = "Temperatur Kaltseite (Software)";
                    break;
                case 12:
                    ret = "Temperatur Warmseite (Software)";
                    break;
                case 13:
                    ret = "Namur";
                    break;
                case 14:
                    ret = "Analogeingang";
                    break;
                case 15:
                    ret = "Software-Option (Relais-Überlauf, RTC Datumfehler)";
                    break;
            }
            return ret;
        }



        #endregion STATIC BERECHNUNGEN
    }
}
