/*
 * A modal dialog that lets the user pick the function of one output and its parameters, then hands
 * the choices back through read-only properties. The caller assigns Ausgang before showing it. The
 * Shown handler enables only the functions the output's AusgangTyp allows, builds the layout for
 * the stored function and preselects its source and inversion. Each function radio button rebuilds
 * the parameter list, labels, edit boxes and inversion captions through its Display method, which
 * also records the function in m_Funktion. Selecting or checking a list item sets m_Typ and
 * appends a unit to enabled parameter labels, and the write button folds alarm checkboxes into
 * Parameter1 and captures the reset flag before the dialog closes with OK.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using Communication;
using static VelnefenMB.VelnefenMB;

namespace VelnefenMB
{
    public partial class OutputFunction : Form
    {
        /// <summary>
        /// Looks up strings in the resource named after the executing assembly plus ".Text",
        /// embedded in that same assembly. It is static, so all instances of the dialog share it.
        /// </summary>
        private static ResourceManager s_ResourceManager = new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".Text", Assembly.GetExecutingAssembly());

        /// <summary>
        /// Returns the localized text for id. A lookup that throws is reported in a message box and
        /// yields an empty string, so the dialog still opens. A missing key makes GetString return
        /// null instead, and concatenating null with a suffix leaves just the suffix.
        /// </summary>
        public static String T(String id)
        {
            string strText = "";

            try
            {
                strText = s_ResourceManager.GetString(id);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString(), "ControlVelnefenMB - Text Ressource laden");
            }

            return strText;
        }

        /// <summary>
        /// The output being edited. Every Display method except DisplayFunktionInaktiv reads its
        /// Parameter1 or Parameter2, so it must be set before the dialog is shown for any function
        /// other than Inaktiv.
        /// </summary>
        private FunktionAusgang m_Ausgang;
        
        /// <summary>
        /// Function of the layout built last. Each Display method overwrites it, and Shown then
        /// resets it to the output's stored function.
        /// </summary>
        private EnumFunktionAusgang m_Funktion;
        /// <summary>
        /// Source type taken from the Tag of the selected item, or of the first checked item; the
        /// caller reads it back through Typ.
        /// </summary>
        private EnumAusgangTyp m_Typ;
        /// <summary>
        /// Set by the Normal and Invertiert CheckedChanged handlers and seeded from the output in
        /// Shown.
        /// </summary>
        private bool m_Inversion;
        /// <summary>
        /// Copied from the checkbox only when the write button is clicked, so it stays false after
        /// a cancel.
        /// </summary>
        private bool m_ResetEreignisWert;
        
        public OutputFunction()
        {
            // The designer controls must exist before their fixed captions can be replaced with
            // localized texts. The parameter labels and inversion captions are set later, per
            // function, by the Display methods.
            InitializeComponent();

            this.Text                  = T("AusgabeFunktionFenster");
            m_BtnAbbrechen.Text        = T("Abbrechen");
            m_BtnSchreiben.Text        = T("Schreiben");
            m_GBxFunktion.Text         = T("Funktion");
            m_RBtnFunktionInaktiv.Text = T("Inaktiv");
            m_RBtnFunktionImpuls.Text  = T("Impuls");
            m_RBtnFunktionAnalog.Text  = T("Analog");
            m_RBtnFunktionAlarm.Text   = T("Alarm");
            m_RBtnFunktionGrenzwert.Text = T("Grenzwert");
            m_RBtnFunktionBereich.Text = T("Bereich");
            m_RBtnFunktionHysterese.Text = T("Hysterese");
            m_CBxResetWert.Text        = T("EreigniswertLoeschen");
        }

        /// <summary>
        /// Settable so the caller can hand in the output before ShowDialog; the other properties
        /// are read-only results.
        /// </summary>
        public FunktionAusgang Ausgang
        {
            get
            {
                return m_Ausgang;
            }
            set
            {
                m_Ausgang = value;
            }
        }

        public EnumFunktionAusgang Funktion
        {
            get
            {
                return m_Funktion;
            }
        }

        public EnumAusgangTyp Typ
        {
            get
            {
                return m_Typ;
            }
        }

        /// <summary>
        /// Read straight from the edit box, so it holds whatever the user typed. After a write in
        /// Alarm mode it holds the decimal bit mask.
        /// </summary>
        public String Parameter1
        {
            get
            {
                return m_EBxParameter1.Text;
            }
        }

        public String Parameter2
        {
            get
            {
                return m_EBxParameter2.Text;
            }
        }

        public bool Inversion
        {
            get
            {
                return m_Inversion;
            }
        }

        public bool ResetEreignisWert
        {
            get
            {
                return m_ResetEreignisWert;
            }
        }

        /// <summary>
        /// Runs when the form first appears, after the caller has had the chance to set Ausgang.
        /// </summary>
        private void OutputFunction_Shown(object sender, EventArgs e)
        {
            if (m_Ausgang != null)
            {
                // Which functions are available depends on the output kind. A Strom output allows
                // only Analog besides Inaktiv. An Ereigniszaehler output allows everything except
                // Impuls and Analog. Any other kind allows everything except Analog.
                m_RBtnFunktionImpuls.Enabled = 
                    EnumAusgang.Ereigniszaehler != m_Ausgang.AusgangTyp &&
                    EnumAusgang.Strom           != m_Ausgang.AusgangTyp;
                m_RBtnFunktionAnalog.Enabled = EnumAusgang.Strom == m_Ausgang.AusgangTyp;
                m_RBtnFunktionAlarm.Enabled = EnumAusgang.Strom != m_Ausgang.AusgangTyp;
                m_RBtnFunktionGrenzwert.Enabled = EnumAusgang.Strom != m_Ausgang.AusgangTyp;
                m_RBtnFunktionBereich.Enabled = EnumAusgang.Strom != m_Ausgang.AusgangTyp;
                m_RBtnFunktionHysterese.Enabled = EnumAusgang.Strom != m_Ausgang.AusgangTyp;

                // Builds the layout for the stored function and then selects its button. Values
                // not matched by a case fall back to the Inaktiv layout.
                switch (m_Ausgang.Funktion)
                {
                    case EnumFunktionAusgang.Impuls:
                        m_RBtnFunktionImpuls.Select();
                        break;
                    case EnumFunktionAusgang.Analog:
                        DisplayFunktionAnalog();
                        m_RBtnFunktionAnalog.Select();
                        break;
                    case EnumFunktionAusgang.Alarm:
                        DisplayFunktionAlarm();
                        m_RBtnFunktionAlarm.Select();
                        break;
                    case EnumFunktionAusgang.Grenzwert:
                        DisplayFunktionGrenzwert();
                        m_RBtnFunktionGrenzwert.Select();
                        break;
                    case EnumFunktionAusgang.Bereich:
                        DisplayFunktionBereich();
                        m_RBtnFunktionBereich.Select();
                        break;
                    case EnumFunktionAusgang.Hysterese:
                        DisplayFunktionHysterese();
                        m_RBtnFunktionHysterese.Select();
                        break;
                    default:
                        DisplayFunktionInaktiv();
                        m_RBtnFunktionInaktiv.Select();
                        break;
                }

                // Restores the stored function and type after the Display calls, which had set
                // m_Funktion themselves. m_Typ must be set before SelectFunktion, because that
                // method compares the list tags against it.
                m_Funktion = m_Ausgang.Funktion;
                m_Typ = m_Ausgang.Typ;

                // Assigns and tests in one step: m_Inversion takes the stored value, and that
                // value picks which inversion button is selected.
                if (m_Inversion = m_Ausgang.Inversion)
                {
                    m_RBtnInvertiert.Select();
                }
                else
                {
                    m_RBtnNormal.Select();
                }

                // Selecting the matching list item raises SelectedIndexChanged, which appends the
                // unit to the enabled parameter labels.
                SelectFunktion();
            }
            else
            {
                // Without an output every function except Inaktiv is disabled, because the other
                // Display methods read the output's parameters.
                m_RBtnFunktionImpuls.Enabled = m_RBtnFunktionAnalog.Enabled = m_RBtnFunktionAlarm.Enabled =
                    m_RBtnFunktionGrenzwert.Enabled = m_RBtnFunktionBereich.Enabled = m_RBtnFunktionHysterese.Enabled = false;
                DisplayFunktionInaktiv();
                m_RBtnFunktionInaktiv.Select();
            }
        }

        /// <summary>
        /// Empties the list and disables both edit boxes and both inversion buttons. Nothing here
        /// reads m_Ausgang, so this is the only layout usable without an output.
        /// </summary>
        private void DisplayFunktionInaktiv()
        {
            m_Funktion = EnumFunktionAusgang.Inaktiv;

            m_LVwFunktionParam.Items.Clear();
            m_LVwFunktionParam.CheckBoxes = false;
            m_LVwFunktionParam.MultiSelect = false;

            m_LblParameter1.Text = T("Parameter") + " 1";
            m_EBxParameter1.Enabled = false;
            m_EBxParameter1.Text = "";
            m_LblParameter2.Text = T("Parameter") + " 2";
            m_EBxParameter2.Enabled = false;
            m_EBxParameter2.Text = "";

            m_RBtnNormal.Enabled = false;
            m_RBtnNormal.Text = T("Normal");
            m_RBtnInvertiert.Enabled = false;
            m_RBtnInvertiert.Text = T("Invertiert");
        }

        /// <summary>
        /// Offers the four counting sources. Only Parameter1, labelled as the pulse value, is
        /// editable, and inversion is disabled.
        /// </summary>
        private void DisplayFunktionImpuls()
        {
            m_Funktion = EnumFunktionAusgang.Impuls;

            m_LVwFunktionParam.Items.Clear();
            m_LVwFunktionParam.CheckBoxes = false;
            m_LVwFunktionParam.MultiSelect = false;
            // Each item's Tag holds its EnumAusgangTyp, which SelectFunktion and the two list
            // event handlers cast back.
            m_LVwFunktionParam.Items.Add(T("Energie") + " 1").Tag = EnumAusgangTyp.Energie1;
            m_LVwFunktionParam.Items.Add(T("Volumen") + " 1").Tag = EnumAusgangTyp.Volumen1;
            m_LVwFunktionParam.Items.Add(T("Energie") + " 2").Tag = EnumAusgangTyp.Energie2;
            m_LVwFunktionParam.Items.Add(T("Volumen") + " 2").Tag = EnumAusgangTyp.Volumen2;

            m_LblParameter1.Text = T("Impulswert");
            m_EBxParameter1.Enabled = true;
            // The stored parameter is hex code text. MBus.HexCodeToFloat turns it into a float,
            // and float.ToString formats it with the current culture.
            m_EBxParameter1.Text = (MBus.HexCodeToFloat(m_Ausgang.Parameter1)).ToString();
            m_LblParameter2.Text = T("Parameter") + " 2";
            m_EBxParameter2.Enabled = false;
            m_EBxParameter2.Text = "";

            m_RBtnNormal.Enabled = false;
            m_RBtnNormal.Text = T("Normal");
            m_RBtnInvertiert.Enabled = false;
            m_RBtnInvertiert.Text = T("Invertiert");
        }

        /// <summary>
        /// Lists the measured values that can drive the current output. The two edit boxes are
        /// labelled for the 0(4) mA end and the 20 mA end, and the inversion buttons are captioned
        /// with the 0..20 mA and 4..20 mA ranges.
        /// </summary>
        private void DisplayFunktionAnalog()
        {
            m_Funktion = EnumFunktionAusgang.Analog;

            m_LVwFunktionParam.Items.Clear();
            m_LVwFunktionParam.CheckBoxes = false;
            m_LVwFunktionParam.MultiSelect = false;
            m_LVwFunktionParam.Items.Add(T("Leistung") + " 1").Tag = EnumAusgangTyp.Leistung1;
            m_LVwFunktionParam.Items.Add(T("")         + " 1").Tag = EnumAusgangTyp.Durchfluss1;
            m_LVwFunktionParam.Items.Add(T("Leistung") + " 2").Tag = EnumAusgangTyp.Leistung2;
            m_LVwFunktionParam.Items.Add(T("")         + " 2").Tag = EnumAusgangTyp.Durchfluss2;
            m_LVwFunktionParam.Items.Add(T("deltaTemperatur")).Tag = EnumAusgangTyp.deltaT;
            m_LVwFunktionParam.Items.Add(T("TemperaturKaltseite")).Tag = EnumAusgangTyp.TempKaltseite;
            m_LVwFunktionParam.Items.Add(T("TemperaturWarmseite")).Tag = EnumAusgangTyp.TempWarmseite;

            m_LblParameter1.Text = "0(4) mA " + T("");
            m_EBxParameter1.Enabled = true;
            m_EBxParameter1.Text = (MBus.HexCodeToFloat(m_Ausgang.Parameter1)).ToString();
            m_LblParameter2.Text = "20 mA " + T("");
            m_EBxParameter2.Enabled = true;
            m_EBxParameter2.Text = (MBus.HexCodeToFloat(m_Ausgang.Parameter2)).ToString();

            m_RBtnNormal.Enabled = true;
            m_RBtnNormal.Text = "0 .. 20 mA";
            m_RBtnInvertiert.Enabled = true;
            m_RBtnInvertiert.Text = "4 .. 20 mA";
        }

        /// <summary>
        /// Shows seven alarm causes as checkboxes whose states come from the low byte of
        /// Parameter1, read as hexadecimal.
        /// </summary>
        private void DisplayFunktionAlarm()
        {
            ListViewItem item;
            byte alarmEinstellung = 0;
            
            // Example: a Parameter1 of "0A" parses to 10 and masks to 0x0A, which checks items 2
            // and 4 (bits 0x02 and 0x08). Text that is not valid hex makes int.Parse throw
            // FormatException here.
            alarmEinstellung = (byte)(int.Parse(m_Ausgang.Parameter1, System.Globalization.NumberStyles.AllowHexSpecifier) & 0xFF);

            m_Funktion = EnumFunktionAusgang.Alarm;

            m_LVwFunktionParam.Items.Clear();
            // CheckBoxes puts the list into check mode, which SelectedIndexChanged ignores;
            // choices then arrive through ItemChecked.
            m_LVwFunktionParam.CheckBoxes = true;
            m_LVwFunktionParam.MultiSelect = true;
            
            // Bit n-1 of the mask belongs to item n, so item 1 is 0x01 and item 7 is 0x40, and the
            // 0x80 bit has no item. The write handler depends on this same item order.
            item = new ListViewItem("1 " + T("Fühlerdefekt"));
            // All seven items share the Alarm tag, so checking any of them sets m_Typ to Alarm.
            item.Tag = EnumAusgangTyp.Alarm;
            item.Checked = 0 != (alarmEinstellung & 0x01);
            m_LVwFunktionParam.Items.Add(item);

            item = new ListViewItem("2 " + T("Temperatur"));
            item.Tag = EnumAusgangTyp.Alarm;
            item.Checked = 0 != (alarmEinstellung & 0x02);
            m_LVwFunktionParam.Items.Add(item);

            item = new ListViewItem("3 " + T("deltaTemperatur"));
            item.Tag = EnumAusgangTyp.Alarm;
            item.Checked = 0 != (alarmEinstellung & 0x04);
            m_LVwFunktionParam.Items.Add(item);

            item = new ListViewItem("4 " + T("NamurStrom"));
            item.Tag = EnumAusgangTyp.Alarm;
            item.Checked = 0 != (alarmEinstellung & 0x08);
            m_LVwFunktionParam.Items.Add(item);

            item = new ListViewItem("5 " + T("Speisung"));
            item.Tag = EnumAusgangTyp.Alarm;
            item.Checked = 0 != (alarmEinstellung & 0x10);
            m_LVwFunktionParam.Items.Add(item);

            item = new ListViewItem("6 " + T("PQÜberlauf"));
            item.Tag = EnumAusgangTyp.Alarm;
            item.Checked = 0 != (alarmEinstellung & 0x20);
            m_LVwFunktionParam.Items.Add(item);

            item = new ListViewItem("7 " + T("Verschiedene"));
            item.Tag = EnumAusgangTyp.Alarm;
            item.Checked = 0 != (alarmEinstellung & 0x40);
            m_LVwFunktionParam.Items.Add(item);

            // Both edit boxes stay disabled, so the list events add no unit to the labels in this
            // mode.
            m_LblParameter1.Text = T("Parameter") + " 1";
            m_EBxParameter1.Enabled = false;
            m_EBxParameter1.Text = "";
            m_LblParameter2.Text = T("Parameter") + " 2";
            m_EBxParameter2.Enabled = false;
            m_EBxParameter2.Text = "";

            // Here the inversion buttons choose whether the output is switched on or off at an
            // event.
            m_RBtnNormal.Enabled = true;
            m_RBtnNormal.Text = T("EinBeiEreignis");
            m_RBtnInvertiert.Enabled = true;
            m_RBtnInvertiert.Text = T("AusBeiEreignis");
        }

        /// <summary>
        /// Offers the same sources as Analog plus the two off-time entries. It has one threshold in
        /// Parameter1, and Parameter2 is disabled.
        /// </summary>
        private void DisplayFunktionGrenzwert()
        {
            m_Funktion = EnumFunktionAusgang.Grenzwert;

            m_LVwFunktionParam.Items.Clear();
            m_LVwFunktionParam.CheckBoxes = false;
            m_LVwFunktionParam.MultiSelect = false;
            m_LVwFunktionParam.Items.Add(T("Leistung") + " 1").Tag = EnumAusgangTyp.Leistung1;
            m_LVwFunktionParam.Items.Add(T("")         + " 1").Tag = EnumAusgangTyp.Durchfluss1;
            m_LVwFunktionParam.Items.Add(T("Leistung") + " 2").Tag = EnumAusgangTyp.Leistung2;
            m_LVwFunktionParam.Items.Add(T("")         + " 2").Tag = EnumAusgangTyp.Durchfluss2;
            m_LVwFunktionParam.Items.Add(T("deltaTemperatur")).Tag = EnumAusgangTyp.deltaT;
            m_LVwFunktionParam.Items.Add(T("TemperaturKaltseite")).Tag = EnumAusgangTyp.TempKaltseite;
            m_LVwFunktionParam.Items.Add(T("TemperaturWarmseite")).Tag = EnumAusgangTyp.TempWarmseite;
            m_LVwFunktionParam.Items.Add(T("Ausgang") + " 1 " + T("Auszeit")).Tag = EnumAusgangTyp.AuszeitEingang1;
            m_LVwFunktionParam.Items.Add(T("Ausgang") + " 2 " + T("Auszeit")).Tag = EnumAusgangTyp.AuszeitEingang2;

            m_LblParameter1.Text = T("Grenzwert") + " 1";
            m_EBxParameter1.Enabled = true;
            m_EBxParameter1.Text = (MBus.HexCodeToFloat(m_Ausgang.Parameter1)).ToString();
            m_LblParameter2.Text = T("Parameter") + " 2";
            m_EBxParameter2.Enabled = false;
            m_EBxParameter2.Text = "";

            m_RBtnNormal.Enabled = true;
            m_RBtnNormal.Text = T("EinBeimÜberschreiten");
            m_RBtnInvertiert.Enabled = true;
            m_RBtnInvertiert.Text = T("");
        }

        /// <summary>
        /// Offers the same sources as Grenzwert with two limits, in Parameter1 and Parameter2. The
        /// inversion buttons choose on inside or on outside the range.
        /// </summary>
        private void DisplayFunktionBereich()
        {
            m_Funktion = EnumFunktionAusgang.Bereich;

            m_LVwFunktionParam.Items.Clear();
            m_LVwFunktionParam.CheckBoxes = false;
            m_LVwFunktionParam.MultiSelect = false;
            m_LVwFunktionParam.Items.Add(T("Leistung") + " 1").Tag = EnumAusgangTyp.Leistung1;
            m_LVwFunktionParam.Items.Add(T("")         + " 1").Tag = EnumAusgangTyp.Durchfluss1;
            m_LVwFunktionParam.Items.Add(T("Leistung") + " 2").Tag = EnumAusgangTyp.Leistung2;
            m_LVwFunktionParam.Items.Add(T("")         + " 2").Tag = EnumAusgangTyp.Durchfluss2;
            m_LVwFunktionParam.Items.Add(T("deltaTemperatur")).Tag = EnumAusgangTyp.deltaT;
            m_LVwFunktionParam.Items.Add(T("TemperaturKaltseite")).Tag = EnumAusgangTyp.TempKaltseite;
            m_LVwFunktionParam.Items.Add(T("TemperaturWarmseite")).Tag = EnumAusgangTyp.TempWarmseite;
            m_LVwFunktionParam.Items.Add(T("Ausgang") + " 1 " + T("Auszeit")).Tag = EnumAusgangTyp.AuszeitEingang1;
            m_LVwFunktionParam.Items.Add(T("Ausgang") + " 2 " + T("Auszeit")).Tag = EnumAusgangTyp.AuszeitEingang2;

            m_LblParameter1.Text = T("Grenzwert") + " 1";
            m_EBxParameter1.Enabled = true;
            m_EBxParameter1.Text = (MBus.HexCodeToFloat(m_Ausgang.Parameter1)).ToString();
            m_LblParameter2.Text = T("Grenzwert") + " 2";
            m_EBxParameter2.Enabled = true;
            m_EBxParameter2.Text = (MBus.HexCodeToFloat(m_Ausgang.Parameter2)).ToString();

            m_RBtnNormal.Enabled = true;
            m_RBtnNormal.Text = T("EinInnerhalb");
            m_RBtnInvertiert.Enabled = true;
            m_RBtnInvertiert.Text = T("EinAußerhalb");
        }

        /// <summary>
        /// Parameter1 is labelled as the switch-off value and Parameter2 as the switch-on value.
        /// The inversion buttons carry the two switching-direction captions.
        /// </summary>
        private void DisplayFunktionHysterese()
        {
            m_Funktion = EnumFunktionAusgang.Hysterese;

            m_LVwFunktionParam.Items.Clear();
            m_LVwFunktionParam.CheckBoxes = false;
            m_LVwFunktionParam.MultiSelect = false;
            m_LVwFunktionParam.Items.Add(T("Leistung") + " 1").Tag = EnumAusgangTyp.Leistung1;
            m_LVwFunktionParam.Items.Add(T("")         + " 1").Tag = EnumAusgangTyp.Durchfluss1;
            m_LVwFunktionParam.Items.Add(T("Leistung") + " 2").Tag = EnumAusgangTyp.Leistung2;
            m_LVwFunktionParam.Items.Add(T("")         + " 2").Tag = EnumAusgangTyp.Durchfluss2;
            m_LVwFunktionParam.Items.Add(T("deltaTemperatur")).Tag = EnumAusgangTyp.deltaT;
            m_LVwFunktionParam.Items.Add(T("TemperaturKaltseite")).Tag = EnumAusgangTyp.TempKaltseite;
            m_LVwFunktionParam.Items.Add(T("TemperaturWarmseite")).Tag = EnumAusgangTyp.TempWarmseite;
            m_LVwFunktionParam.Items.Add(T("Ausgang") + " 1 " + T("Auszeit")).Tag = EnumAusgangTyp.AuszeitEingang1;
            m_LVwFunktionParam.Items.Add(T("Ausgang") + " 2 " + T("Auszeit")).Tag = EnumAusgangTyp.AuszeitEingang2;

            m_LblParameter1.Text = T("Ausschaltwert");
            m_EBxParameter1.Enabled = true;
            m_EBxParameter1.Text = (MBus.HexCodeToFloat(m_Ausgang.Parameter1)).ToString();
            m_LblParameter2.Text = T("Einschaltwert");
            m_EBxParameter2.Enabled = true;
            m_EBxParameter2.Text = (MBus.HexCodeToFloat(m_Ausgang.Parameter2)).ToString();

            m_RBtnNormal.Enabled = true;
            m_RBtnNormal.Text = T("BeimAusschalten");
            m_RBtnInvertiert.Enabled = true;
            m_RBtnInvertiert.Text = T("BeimEinschalten");
        }

        /// <summary>
        /// Each function handler rebuilds the whole layout through its Display method.
        /// CheckedChanged also fires for the button losing the check, and these handlers do not
        /// test Checked.
        /// </summary>
        private void m_RBtnFunktionInaktiv_CheckedChanged(object sender, EventArgs e)
        {
            DisplayFunktionInaktiv();
        }

        private void m_RBtnFunktionImpuls_CheckedChanged(object sender, EventArgs e)
        {
            DisplayFunktionImpuls();
        }

        private void m_RBtnFunktionAnalog_CheckedChanged(object sender, EventArgs e)
        {
            DisplayFunktionAnalog();
        }

        private void m_RBtnFunktionAlarm_CheckedChanged(object sender, EventArgs e)
        {
            DisplayFunktionAlarm();
        }

        private void m_RBtnFunktionGrenzwert_CheckedChanged(object sender, EventArgs e)
        {
            DisplayFunktionGrenzwert();
        }

        private void m_RBtnFunktionBereich_CheckedChanged(object sender, EventArgs e)
        {
            DisplayFunktionBereich();
        }

        private void m_RBtnFunktionHysterese_CheckedChanged(object sender, EventArgs e)
        {
            DisplayFunktionHysterese();
        }

        /// <summary>
        /// Replaces any unit suffix on the label. Text from the character before the first '['
        /// onward is cut, trailing spaces are trimmed, and the unit for typ is appended. Example:
        /// "Grenzwert 1 [kW]" with Durchfluss becomes "Grenzwert 1 [m3/h]". Types without a case
        /// are left with the suffix stripped and no unit added.
        /// </summary>
        private void AddEinheit(ref Label bezeichnung, EnumAusgangTyp typ)
        {
            if (-1 < bezeichnung.Text.IndexOf('['))
            {
                // Cutting at the index minus one also drops the space written before '['; TrimEnd
                // then removes any further spaces.
                bezeichnung.Text = bezeichnung.Text.Substring(0, bezeichnung.Text.IndexOf('[') - 1);
                bezeichnung.Text = bezeichnung.Text.TrimEnd(' ');
            }

            switch (typ)
            {
                case EnumAusgangTyp.Leistung:
                    bezeichnung.Text += " [kW]";
                    break;
                case EnumAusgangTyp.Energie:
                    bezeichnung.Text += " [Wh]";
                    break;
                case EnumAusgangTyp.Durchfluss:
                    bezeichnung.Text += " [m3/h]";
                    break;
                case EnumAusgangTyp.Volumen:
                    bezeichnung.Text += " [l]";
                    break;
                case EnumAusgangTyp.deltaT:
                    bezeichnung.Text += " [K]";
                    break;
                case EnumAusgangTyp.TempKaltseite:
                    bezeichnung.Text += " [°C]";
                    break;
                case EnumAusgangTyp.TempWarmseite:
                    bezeichnung.Text += " [°C]";
                    break;
                case EnumAusgangTyp.Auszeit:
                    bezeichnung.Text += " [s]";
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Clears every selection and then selects each item whose Tag equals m_Typ. Each change of
        /// Selected can raise SelectedIndexChanged. Every item must carry an EnumAusgangTyp tag, as
        /// each Display method gives it, or the unboxing cast fails.
        /// </summary>
        private void SelectFunktion()
        {
            foreach (ListViewItem item in m_LVwFunktionParam.Items)
            {
                item.Selected = false;
                if ((EnumAusgangTyp)item.Tag == m_Typ)
                {
                    item.Selected = true;
                }
            }
        }

        /// <summary>
        /// Runs before the OK DialogResult closes the dialog, so what is stored here is visible to
        /// the caller through the properties.
        /// </summary>
        private void m_BtnSchreiben_Click(object sender, EventArgs e)
        {
            // In Alarm mode the checkbox states are folded back into a mask and put in the
            // Parameter1 box, where the Parameter1 property reads it.
            if (EnumFunktionAusgang.Alarm == m_Funktion)
            {
                byte alarmEinstellung = 0;

                // The guard skips the fold unless the list has at least the seven alarm items,
                // leaving the mask at 0. Example: items 1 and 3 checked give 0x01 | 0x04 = 5.
                if (7 <= m_LVwFunktionParam.Items.Count)
                {
                    alarmEinstellung |= (byte)(m_LVwFunktionParam.Items[0].Checked ? 0x01 : 0x00);
                    alarmEinstellung |= (byte)(m_LVwFunktionParam.Items[1].Checked ? 0x02 : 0x00);
                    alarmEinstellung |= (byte)(m_LVwFunktionParam.Items[2].Checked ? 0x04 : 0x00);
                    alarmEinstellung |= (byte)(m_LVwFunktionParam.Items[3].Checked ? 0x08 : 0x00);
                    alarmEinstellung |= (byte)(m_LVwFunktionParam.Items[4].Checked ? 0x10 : 0x00);
                    alarmEinstellung |= (byte)(m_LVwFunktionParam.Items[5].Checked ? 0x20 : 0x00);
                    alarmEinstellung |= (byte)(m_LVwFunktionParam.Items[6].Checked ? 0x40 : 0x00);
                }

                // byte.ToString writes the mask as decimal text.
                m_EBxParameter1.Text = alarmEinstellung.ToString();
            }

            m_ResetEreignisWert = m_CBxResetWert.Checked;
        }

        private void m_RBtnNormal_CheckedChanged(object sender, EventArgs e)
        {
            m_Inversion = false;
        }

        private void m_RBtnInvertiert_CheckedChanged(object sender, EventArgs e)
        {
            m_Inversion = true;
        }

        /// <summary>
        /// Uses the first checked item in list order as the source; in Alarm mode that is always
        /// the Alarm tag. Units are added only to labels whose edit box is enabled. Unchecking the
        /// last item leaves m_Typ unchanged.
        /// </summary>
        private void m_LVwFunktionParam_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (0 < m_LVwFunktionParam.CheckedIndices.Count && null != m_LVwFunktionParam.CheckedItems[0].Tag)
            {
                if (m_EBxParameter1.Enabled)
                {
                    AddEinheit(ref m_LblParameter1, (EnumAusgangTyp)(m_LVwFunktionParam.CheckedItems[0].Tag));
                }
                if (m_EBxParameter2.Enabled)
                {
                    AddEinheit(ref m_LblParameter2, (EnumAusgangTyp)(m_LVwFunktionParam.CheckedItems[0].Tag));
                }
                m_Typ = (EnumAusgangTyp)m_LVwFunktionParam.CheckedItems[0].Tag; 
            }
        }

        /// <summary>
        /// Handles single-select lists only; in checkbox mode ItemChecked does this job. The first
        /// selected item sets m_Typ and the label units, while a change that leaves nothing
        /// selected keeps the previous m_Typ.
        /// </summary>
        private void m_LVwFunktionParam_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!m_LVwFunktionParam.CheckBoxes && 0 < m_LVwFunktionParam.SelectedItems.Count && null != m_LVwFunktionParam.SelectedItems[0].Tag)
            {
                if (m_EBxParameter1.Enabled)
                {
                    AddEinheit(ref m_LblParameter1, (EnumAusgangTyp)(m_LVwFunktionParam.SelectedItems[0].Tag));
                }
                if (m_EBxParameter2.Enabled)
                {
                    AddEinheit(ref m_LblParameter2, (EnumAusgangTyp)(m_LVwFunktionParam.SelectedItems[0].Tag));
                }
                m_Typ = (EnumAusgangTyp)m_LVwFunktionParam.SelectedItems[0].Tag;
            }
        }
    }
}
