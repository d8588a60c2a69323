/*
 * Fills the output-card, export, command, backup, error and debug tabs of the plugin control from
 * device data, and renders one ListView row per output function. DisplayTabKarten reads the output
 * settings, the damping, the event values and the output functions from m_Device in that order,
 * and advances a four-step progress window after each read. Each DisplayFunktion helper appends
 * the six sub-items of one row and takes the next event value from the front of the shared werte
 * list, so the rows use up the values in row order. Every tab method first records m_ActualPage
 * and relabels m_BtnWrite, and it stores exceptions in LastError instead of rethrowing them.
 */
using System;
using System.Windows.Forms;
using PluginInterface;
using System.Globalization;
using System.Collections.Generic;
using static VelnefenMB.VelnefenMB;
using Attribute = VelnefenMB.VelnefenMB.Attribute;
using Communication;

namespace VelnefenMB
{
	public partial class ControlVelnefenMB : PluginControl
	{
		/// <summary>
		/// Rebuilds the output-card tab from translated labels, the device's damping setting and
		/// one row per output function read from the device. Any exception stops the rest of the
		/// build and is stored in LastError, and the progress window is closed in finally either
		/// way.
		/// </summary>
		private void DisplayTabKarten ()  // Karten
		{
			m_ActualPage = EnumTabPage.Karten;
			try // DisplayTabKarten
			{
				m_TxtAusgang1.Text = T("Ausgang") + " 1";
				m_TxtAusgang2.Text = T("Ausgang") + " 2";
				m_TxtAusgang3.Text = T("Ausgang") + " 3";
				m_TxtAusgang4.Text = T("Ausgang") + " 4";
				m_TxtDamping.Text = T("Daempfung");

				// Column 0 holds the row number, and columns 1 to 6 receive the six sub-items that
				// each DisplayFunktion helper adds.
				m_LVwKarten.Columns[0].Text = T("Nr");
				m_LVwKarten.Columns[1].Text = T("Funktion");
				m_LVwKarten.Columns[2].Text = T("Parameter");
				m_LVwKarten.Columns[3].Text = T("Schaltbereich");
				m_LVwKarten.Columns[4].Text = T("Minimum") + " / " + T("Impulswert");
				m_LVwKarten.Columns[5].Text = T("Maximum");
				m_LVwKarten.Columns[6].Text = T("Ereigniswert");

				m_BtnWrite.Text = T("Parametrieren");

				// The six entries follow the same order as the EnumDaempfung cases mapped below,
				// so list index 0 to 5 matches Zeit2s to Zeit20min.
				m_LBxDamping.Items.Clear();
				m_LBxDamping.Items.Add (" 0 % |  2 s");
				m_LBxDamping.Items.Add ("50 % | 15 s");
				m_LBxDamping.Items.Add ("75 % | 30 s");
				m_LBxDamping.Items.Add ("83 % |  1 m");
				m_LBxDamping.Items.Add ("95 % |  3 m");
				m_LBxDamping.Items.Add ("99 % | 20 m");

				// There are four sub-steps, one after each device read: output settings, damping,
				// event values and output functions.
				m_Progress = GetProgressBar();
				m_Progress.SubProgressStartValue = 0;
				m_Progress.SubProgressEndValue = 4; // Sub1 Eingangsparameter, Sub2 Dampng, Sub3 Ereigniswerte, Sub4 Funktionen
				m_Progress.Show ();

				// This read comes first because its Ausgang array supplies the output types for
				// the four text boxes and for the row mapping further down.
				InfoInOut ioInfo = m_Device.GetInputOutputSettings ();
				m_Progress.SubProgressNextStep ();   // Sub1

				// ioInfo.Ausgang must hold at least four entries; an index exception here is
				// caught below and skips the rest of the tab.
				DisplayAusgang (ref m_TBxAusgang1, ioInfo.Ausgang [0]);	
				DisplayAusgang (ref m_TBxAusgang2, ioInfo.Ausgang [1]);	
				DisplayAusgang (ref m_TBxAusgang3, ioInfo.Ausgang [2]);	
				DisplayAusgang (ref m_TBxAusgang4, ioInfo.Ausgang [3]);	

				byte b = 0;
				List <Attribute> listDamping = new List <Attribute> ();
				int iIndex = 0;
				// A one-element list lets the batched GetAttributes call serve for a single
				// attribute, and iIndex 0 addresses that element.
				listDamping.Add (VelnefenMB.Daempfung);
				// The damping attribute is only read when a connection succeeds, with the
				// baud-rate search enabled. Otherwise the parse below uses whatever value the
				// attribute already holds.
				if (ConnectToDevice (true))
				{
					m_Device.GetAttributes (ref listDamping, new ProgressTickEvent (ProgressTick));
					UpdateAddresses ();
				}

				// The value is a hex string. 255 (FF) disables the damping choice, and any lower
				// value selects an entry.
				b = Byte.Parse (listDamping [iIndex].Value, NumberStyles.AllowHexSpecifier);
				if (b < 255)
				{
					m_LBxDamping.Enabled = true;
					// Translates the device code into a list index. A value below 255 that matches
					// none of the cases is used as the index unchanged.
					switch (b)
					{
					case (byte)EnumDaempfung.Zeit2s:
						b = 0;
						break;
					case (byte)EnumDaempfung.Zeit15s:
						b = 1;
						break;
					case (byte)EnumDaempfung.Zeit30s:
						b = 2;
						break;
					case (byte)EnumDaempfung.Zeit1min:
						b = 3;
						break;
					case (byte)EnumDaempfung.Zeit3min:
						b = 4;
						break;
					case (byte)EnumDaempfung.Zeit20min:
						b = 5;
						break;
					}
					m_LBxDamping.SelectedIndex = b;
				}
				else
				{
					// With no selection and the list disabled, no damping can be chosen for this
					// device.
					m_LBxDamping.SelectedIndex = -1;
					m_LBxDamping.Enabled = false;
				}
				m_Progress.SubProgressNextStep ();   // Sub2

				// Each DisplayFunktion helper that shows an event value removes it from the front
				// of this list, so the values are assigned to rows in order.
				List <uint> werte = m_Device.GetEreigniswerte ();
				m_Progress.SubProgressNextStep ();   // Sub3
				List <FunktionAusgang> funktionen = m_Device.GetFunktionAusgang (); 
				m_Progress.SubProgressNextStep ();   // Sub4
				UpdateAddresses ();

				m_LVwKarten.Items.Clear ();
				// Row numbers start at 1 and also drive the mapping to hardware outputs below.
				int i = 1;
				foreach (FunktionAusgang ausgang in funktionen)
				{
					ListViewItem line = m_LVwKarten.Items.Add ("" + i);
					// Rows 1 to 8 belong in pairs to the four outputs. (i - 1) >> 1 gives 0 for
					// rows 1 and 2, 1 for rows 3 and 4, and so on; for example, row 5 gives 4 >> 1
					// = 2, the third output. Rows after 8 are treated as event counters.
					if (i <= 8)
					{
						ausgang.AusgangTyp = ioInfo.Ausgang [(i - 1) >> 1]; // i - 1 Index beginnt mit 0,  /2
					}
					else
					{
						ausgang.AusgangTyp = EnumAusgang.Ereigniszaehler;
					}

					// A row on an unused output gets only the "Keine" text, and its function is
					// forced to Keine. Such a row takes no event value from werte.
					if (EnumAusgang.frei == ausgang.AusgangTyp)
					{
						line.SubItems.Add (T("Keine"));
						ausgang.Funktion = EnumFunktionAusgang.Keine;
					}
					else switch (ausgang.Funktion)
					{
					// An Inaktiv row gets a single sub-item and takes no event value. A Funktion
					// value without a case adds no sub-items.
					case EnumFunktionAusgang.Inaktiv :
						line.SubItems.Add (T("Inaktiv"));
						break;
					case EnumFunktionAusgang.Impuls :
						DisplayFunktionImpuls (ref line, ausgang, ref werte);
						break;
					case EnumFunktionAusgang.Alarm :
						DisplayFunktionAlarm (ref line, ausgang, ref werte);
						break;
					case EnumFunktionAusgang.Grenzwert :
						DisplayFunktionGrenzwert (ref line, ausgang, ref werte);
						break;
					case EnumFunktionAusgang.Bereich :
						DisplayFunktionBereich (ref line, ausgang, ref werte);
						break;
					case EnumFunktionAusgang.Hysterese :
						DisplayFunktionHysterese (ref line, ausgang, ref werte);
						break;
					case EnumFunktionAusgang.Analog :
						DisplayFunktionAnalog (ref line, ausgang, ref werte);
						break;
					}
					// Each row keeps its FunktionAusgang in Tag, including the AusgangTyp and any
					// Funktion change made above.
					line.Tag = ausgang;
					i ++;
				}

				// After a fresh build, the damping list's Tag flag is reset to false and the write
				// button is disabled.
				m_LBxDamping.Tag = false;
				m_BtnWrite.Text = T("Parametrieren");
				m_BtnWrite.Enabled = false;
			}
			catch (Exception e)
			{
				// The method name and a tab are put before the exception text, so the error tab
				// shows which tab build failed.
				LastError = "DisplayTabKarten\t" + e.ToString ();
			}
			finally
			{
				if (m_Progress != null)
				{
					m_Progress.Close ();
				}
			}
		}

		/// <summary>
		/// Builds the export tree: attributes are grouped under translated headings, and each leaf
		/// is added only if Available reports it for the current device type. Leaves show
		/// Attribute.Bezeichnung and carry the Attribute itself in Tag. Unlike the Karten tab, this
		/// method opens no progress window and has no finally block.
		/// </summary>
		private void DisplayTabExport ()
		{
			m_ActualPage = EnumTabPage.Export;
			try // DisplayTabExport
			{
				m_BtnWrite.Text = T("Speichern");
				// Reads the secondary address from the device before UpdateAddresses runs. The
				// static attribute field is passed by ref so that it receives the result.
				m_Device.GetAttribute (ref VelnefenMB.SekundaerAdresse);
				UpdateAddresses ();

				List <Attribute> listZaehlerstaende = new List <Attribute> ();
				List <Attribute> listZaehlerstaendeHR = new List <Attribute> ();
				List <Attribute> listMomentanwerte = new List <Attribute> ();
				List <Attribute> listStichtag1 = new List <Attribute> ();
				List <Attribute> listStichtag2 = new List <Attribute> ();
				List <Attribute> listLoggerWerte = new List <Attribute> ();
				List <Attribute> listMBusSchnittstelle = new List <Attribute> ();
				List <Attribute> listZeitEinstellungen = new List <Attribute> ();
				List <Attribute> listEingang = new List <Attribute> ();
				List <Attribute> listAlarm = new List <Attribute> ();
				List <Attribute> listSystem = new List <Attribute> ();
				List <Attribute> listTarif = new List <Attribute> ();

				// The order of the entries in these grouping lists is the order of the leaves in
				// the tree.
				listZaehlerstaende.Add (VelnefenMB.Energie1);
				listZaehlerstaende.Add (VelnefenMB.Energie2);
				listZaehlerstaende.Add (VelnefenMB.EnergiePos);
				listZaehlerstaende.Add (VelnefenMB.EnergieNeg);
				listZaehlerstaende.Add (VelnefenMB.Energie2_DTF);
				listZaehlerstaende.Add (VelnefenMB.Volumen1);
				listZaehlerstaende.Add (VelnefenMB.Volumen2);
				listZaehlerstaende.Add (VelnefenMB.VolumenPos);
				listZaehlerstaende.Add (VelnefenMB.VolumenNeg);
				listZaehlerstaende.Add (VelnefenMB.Volumen2_DTF);

				listZaehlerstaendeHR.Add (VelnefenMB.Energie1HR);
				listZaehlerstaendeHR.Add (VelnefenMB.Energie2HR);
				listZaehlerstaendeHR.Add (VelnefenMB.Energie1PosHR);
				listZaehlerstaendeHR.Add (VelnefenMB.Energie2NegHR);
				listZaehlerstaendeHR.Add (VelnefenMB.Energie2HR_DTF);
				listZaehlerstaendeHR.Add (VelnefenMB.Volumen1HR);
				listZaehlerstaendeHR.Add (VelnefenMB.Volumen2HR);
				listZaehlerstaendeHR.Add (VelnefenMB.Volumen1PosHR);
				listZaehlerstaendeHR.Add (VelnefenMB.Volumen2NegHR);
				listZaehlerstaendeHR.Add (VelnefenMB.Volumen2HR_DTF);

				listMomentanwerte.Add (VelnefenMB.Leistung);
				listMomentanwerte.Add (VelnefenMB.Leistung2);
				listMomentanwerte.Add (VelnefenMB.Durchfluss);
				listMomentanwerte.Add (VelnefenMB.Durchfluss2);
				listMomentanwerte.Add (VelnefenMB.TemperaturVorlauf);
				listMomentanwerte.Add (VelnefenMB.TemperaturRuecklauf);
				listMomentanwerte.Add (VelnefenMB.TemperaturDifferenz);
				listMomentanwerte.Add (VelnefenMB.TemperaturVorlaufSpitze);
				listMomentanwerte.Add (VelnefenMB.TemperaturRuecklaufSpitze);
				listMomentanwerte.Add (VelnefenMB.TemperaturDifferenzSpitze);
				listMomentanwerte.Add (VelnefenMB.K_Faktor);

				listStichtag1.Add (VelnefenMB.Stichtag1);
				listStichtag1.Add (VelnefenMB.Stichtag1Energie1);
				listStichtag1.Add (VelnefenMB.Stichtag1EnergiePos);
				listStichtag1.Add (VelnefenMB.Stichtag1Energie2);
				listStichtag1.Add (VelnefenMB.Stichtag1EnergieNeg);
				listStichtag1.Add (VelnefenMB.Stichtag1EnergieDTF);
				listStichtag1.Add (VelnefenMB.Stichtag1Volumen2);

				listStichtag2.Add (VelnefenMB.Stichtag2);
				listStichtag2.Add (VelnefenMB.Stichtag2Energie1);
				listStichtag2.Add (VelnefenMB.Stichtag2EnergiePos);
				listStichtag2.Add (VelnefenMB.Stichtag2Energie2);
				listStichtag2.Add (VelnefenMB.Stichtag2EnergieNeg);
				listStichtag2.Add (VelnefenMB.Stichtag2EnergieDTF);
				listStichtag2.Add (VelnefenMB.Stichtag2Volumen2);

				listLoggerWerte.Add (VelnefenMB.Aufzeichnung1);
				listLoggerWerte.Add (VelnefenMB.Aufzeichnung2);
				listLoggerWerte.Add (VelnefenMB.Aufzeichnung3);
				listLoggerWerte.Add (VelnefenMB.Aufzeichnung4);
				listLoggerWerte.Add (VelnefenMB.Aufzeichnung5);
				listLoggerWerte.Add (VelnefenMB.Aufzeichnung6);
				listLoggerWerte.Add (VelnefenMB.Aufzeichnung7);
				listLoggerWerte.Add (VelnefenMB.Aufzeichnung8);
				listLoggerWerte.Add (VelnefenMB.Aufzeichnung9);
				listLoggerWerte.Add (VelnefenMB.Aufzeichnung10);
				listLoggerWerte.Add (VelnefenMB.Aufzeichnung11);
				listLoggerWerte.Add (VelnefenMB.Aufzeichnung12);
				listLoggerWerte.Add (VelnefenMB.Aufzeichnung13);
				listLoggerWerte.Add (VelnefenMB.Aufzeichnung14);
				listLoggerWerte.Add (VelnefenMB.Aufzeichnung15);

				listMBusSchnittstelle.Add (VelnefenMB.PrimaerAdresse);
				listMBusSchnittstelle.Add (VelnefenMB.SekundaerAdresse);
				listMBusSchnittstelle.Add (VelnefenMB.TextFeld);

				listZeitEinstellungen.Add (VelnefenMB.DatumZeit);
				listZeitEinstellungen.Add (VelnefenMB.Betriebsstunden);
				listZeitEinstellungen.Add (VelnefenMB.LoggerPeriode);
				listZeitEinstellungen.Add (VelnefenMB.Integrationszeit);

				listEingang.Add (VelnefenMB.Einbauseite);
				listEingang.Add (VelnefenMB.Impulswert1);
				listEingang.Add (VelnefenMB.Impulswert2);
				listEingang.Add (VelnefenMB.Waermetraeger);
				listEingang.Add (VelnefenMB.NamurFilter);
				listEingang.Add (VelnefenMB.GeberTyp);

				listAlarm.Add (VelnefenMB.AlarmBytes);
				listAlarm.Add (VelnefenMB.AlarmMaske);

				listSystem.Add (VelnefenMB.LockLevel);
				listSystem.Add (VelnefenMB.VersionFW);
				listSystem.Add (VelnefenMB.Herstellungsdatum);
				listSystem.Add (VelnefenMB.Zugriffe);

				listTarif.Add (VelnefenMB.TarifeingangStatus);
				listTarif.Add (VelnefenMB.TarifZeit);

				// The tree has five top-level nodes: Messwerte with six groups,
				// Betriebseinstellungen with two, Grundeinstellungen with one, Tarif holding its
				// leaves directly, and Diagnose with Alarm and System.
				m_TVwExport.Nodes.Clear ();
				TreeNode treeNode = m_TVwExport.Nodes.Add (T("Messwerte"));
					TreeNode subNode = treeNode.Nodes.Add (T("Zählerstände"));
					// Every group repeats this filter, and GetTyp is asked once for each
					// attribute. A group whose attributes are all unavailable still appears as an
					// empty node.
					foreach (Attribute item in listZaehlerstaende)
					{
						if (item.Available (m_Device.GetTyp ()))
						{
							subNode.Nodes.Add (Attribute.Bezeichnung (item)).Tag = item;
						}
					}
					subNode = treeNode.Nodes.Add (T("ZählerständeHR"));
					foreach (Attribute item in listZaehlerstaendeHR)
					{
						if (item.Available (m_Device.GetTyp ()))
						{
							subNode.Nodes.Add (Attribute.Bezeichnung (item)).Tag = item;
						}
					}
					subNode = treeNode.Nodes.Add (T("Momentanwerte"));
					foreach (Attribute item in listMomentanwerte)
					{
						if (item.Available (m_Device.GetTyp ()))
						{
							subNode.Nodes.Add (Attribute.Bezeichnung (item)).Tag = item;
						}
					}
					subNode = treeNode.Nodes.Add (T("Stichtag1"));
					foreach (Attribute item in listStichtag1)
					{
						if (item.Available (m_Device.GetTyp ()))
						{
							subNode.Nodes.Add (Attribute.Bezeichnung (item)).Tag = item;
						}
					}
					subNode = treeNode.Nodes.Add (T("Stichtag2"));
					foreach (Attribute item in listStichtag2)
					{
						if (item.Available (m_Device.GetTyp ()))
						{
							subNode.Nodes.Add (Attribute.Bezeichnung (item)).Tag = item;
						}
					}
					subNode = treeNode.Nodes.Add (T("LoggerWerte"));
					foreach (Attribute item in listLoggerWerte)
					{
						if (item.Available (m_Device.GetTyp ()))
						{
							subNode.Nodes.Add (Attribute.Bezeichnung (item)).Tag = item;
						}
					}
				treeNode = m_TVwExport.Nodes.Add (T("Betriebseinstellungen"));
					subNode = treeNode.Nodes.Add (T("ZeitEinstellungen"));
					foreach (Attribute item in listZeitEinstellungen)
					{
						if (item.Available (m_Device.GetTyp ()))
						{
							subNode.Nodes.Add (Attribute.Bezeichnung (item)).Tag = item;
						}
					}
					subNode = treeNode.Nodes.Add (T("MBusSchnittstelle"));
					foreach (Attribute item in listMBusSchnittstelle)
					{
						if (item.Available (m_Device.GetTyp ()))
						{
							subNode.Nodes.Add (Attribute.Bezeichnung (item)).Tag = item;
						}
					}

				treeNode = m_TVwExport.Nodes.Add (T("Grundeinstellungen"));
					subNode = treeNode.Nodes.Add (T("Eingang"));
					foreach (Attribute item in listEingang)
					{
						if (item.Available (m_Device.GetTyp ()))
						{
							subNode.Nodes.Add (Attribute.Bezeichnung (item)).Tag = item;
						}
					}
				treeNode = m_TVwExport.Nodes.Add (T("Tarif"));
					// Tarif has no sub-group, so its leaves hang straight under the top-level
					// node.
					subNode = treeNode;
					foreach (Attribute item in listTarif)
					{
						if (item.Available (m_Device.GetTyp ()))
						{
							subNode.Nodes.Add (Attribute.Bezeichnung (item)).Tag = item;
						}
					}

				treeNode = m_TVwExport.Nodes.Add (T("Diagnose"));
					subNode = treeNode.Nodes.Add (T("Alarm"));
					foreach (Attribute item in listAlarm)
					{
						if (item.Available (m_Device.GetTyp ()))
						{
							subNode.Nodes.Add (Attribute.Bezeichnung (item)).Tag = item;
						}
					}
					subNode = treeNode.Nodes.Add (T("System"));
					foreach (Attribute item in listSystem)
					{
						if (item.Available (m_Device.GetTyp ()))
						{
							subNode.Nodes.Add (Attribute.Bezeichnung (item)).Tag = item;
						}
					}
				// The tree's Tag flag starts as false, and the write button stays disabled after a
				// fresh build.
				m_TVwExport.Tag = false;
				m_BtnWrite.Enabled = false;
			}
			catch (Exception e)
			{
				LastError = "DisplayTabExport\t" + e.ToString ();
			}
		}

		/// <summary>
		/// Relabels the command buttons from their translation keys and refreshes the secondary
		/// address. The finally block closes whatever window m_Progress still refers to, even
		/// though this method opens none itself.
		/// </summary>
		private void DisplayTabCmd () // Kommandos
		{
			m_ActualPage = EnumTabPage.Cmd;
			try // DisplayTabCmd
			{
				m_BtnWrite.Text = T("Speichern");

				m_BtnCmd_Spitzenwerte.Text = T("BtnCmd_Spitzenwerte");
				m_BtnCmd_Aufzeichnung.Text = T("BtnCmd_Aufzeichnung");
				m_BtnCmd_LichtAn.Text = T("BtnCmd_LichtAn");
				m_BtnCmd_LichtAus.Text = T("BtnCmd_LichtAus");
				m_BtnCmd_Ereignis.Text = T("BtnCmd_Ereignis");
				m_BtnCmd_Alarm.Text = T("BtnCmd_Alarm");
				m_BtnCmd_Up.Text = T("BtnCmd_Up");
				m_BtnCmd_Down.Text = T("BtnCmd_Down");
				m_BtnCmd_UpDown.Text = T("BtnCmd_UpDown");
				m_BtnCmd_Enter.Text = T("BtnCmd_Enter");
				m_BtnCmd_Zaehler.Text = T("BtnCmd_Zaehler");

				m_Device.GetAttribute (ref VelnefenMB.SekundaerAdresse);
				UpdateAddresses ();

				m_BtnWrite.Enabled = false;
			}
			catch (Exception e)
			{
				LastError = "DisplayTabCmd\t" + e.ToString ();
			}
			finally
			{
				if (m_Progress != null)
				{
					m_Progress.Close();
				}
			}
		}

		/// <summary>
		/// Sets up the backup tab. It has no try block, so an exception from the address read
		/// reaches the caller. The write button gets the translation of an empty key.
		/// </summary>
		private void DisplayTabImport ()
		{
			m_ActualPage = EnumTabPage.Backup;
			m_Device.GetAttribute (ref VelnefenMB.SekundaerAdresse);
			UpdateAddresses ();
			m_BtnSichern.Text = T("Sichern");
			m_BtnLaden.Text = T("Laden");
			m_BtnWrite.Text = T("");
		}

		/// <summary>
		/// Shows the control's own m_LastError and then, when a device object exists, the device's
		/// LastError, each under its own heading line.
		/// </summary>
		private void DisplayTabLastError ()
		{
			m_ActualPage = EnumTabPage.Fehler;
			try // DisplayTabLastError
			{
				m_BtnWrite.Text = T("Speichern");
				// The text is replaced rather than appended, so only the current contents of both
				// error fields are shown.
				m_EBxLastError.Text = "ControlVelnefenMB :\n" + m_LastError;
				if (m_Device != null)
				{
					m_EBxLastError.Text += "\n\nVelnefenMB :\n" + m_Device.LastError;
				}
				m_BtnWrite.Enabled = false;
			}
			catch (Exception e)
			{
				LastError = "DisplayTabLastError\t" + e.ToString ();
			}
		}

		/// <summary>
		/// Sets up the debug tab with its labels and the list of data types offered for conversion.
		/// Unlike the other tabs, the write button acts as "Konvertieren" and is left enabled.
		/// </summary>
		private void DisplayTabDebug ()
		{
			m_ActualPage = EnumTabPage.Debug;
			try // DisplayTabDebug
			{
				m_LblEingabe.Text = T("Eingabe");
				m_LblAusgabe.Text = T("Ausgabe");
				m_CBxDebugRightToLeft.Text = T("DebugRightToLeft");
				m_LblMemoryDump.Text = T("MemoryDump");
				LblDebugBis.Text = T("Bis");
				m_BtnDump.Text = T("BtnDump");
				m_BtnTest.Text = T("Test");
				m_BtnWrite.Text = T("Konvertieren");

				// The right-to-left option is checked again each time the tab is shown.
				m_CBxDebugRightToLeft.Checked = true;


				// The list is cleared first, so showing the tab repeatedly does not duplicate the
				// five entries.
				m_LBxDataTypes.Items.Clear ();
				m_LBxDataTypes.Items.Add (T("MBusFormatF"));
				m_LBxDataTypes.Items.Add (T("MBusFormatG"));
				m_LBxDataTypes.Items.Add (T("FloatIEEE32"));
				m_LBxDataTypes.Items.Add (T("CodePage850"));
				m_LBxDataTypes.Items.Add (T("INTx"));
				m_BtnWrite.Enabled = true;
			}
			catch (Exception e)
			{
				LastError = "DisplayTabDebug\t" + e.ToString ();
			}
		}

		/// <summary>
		/// Fills an impulse-output row with the source input, the pulse value and the pulse count.
		/// The Schaltbereich and Maximum cells stay blank to keep the seven-column layout.
		/// </summary>
		private void DisplayFunktionImpuls (ref ListViewItem line, FunktionAusgang ausgang, ref List <uint> werte)
		{
			String value = "";

			// An output type other than the four inputs shows "???".
			switch (ausgang.Typ)
			{
			case EnumAusgangTyp.Energie1 :
				value = T("Energie") + " " + T("Eingang") + " 1";
				break;
			case EnumAusgangTyp.Energie2 :
				value = T("Energie") + " " + T("Eingang") + " 2";
				break;
			case EnumAusgangTyp.Volumen1 :
				value = T("Volumen") + " " + T("Eingang") + " 1";
				break;
			case EnumAusgangTyp.Volumen2 :
				value = T("Volumen") + " " + T("Eingang") + " 2";
				break;
			default:
				value = "???";
				break;
			}

			String einheit = " " + ausgang.Einheit;

			line.SubItems.Add (T("Impulsausgang"));
			line.SubItems.Add (value);
			line.SubItems.Add ("");
			// Parameter1 is a hex-coded float decoded by MBus.HexCodeToFloat. It goes into the
			// Minimum / Impulswert column with the output's own unit.
			value = Communication.MBus.HexCodeToFloat (ausgang.Parameter1).ToString ();
			line.SubItems.Add (value + einheit);
			line.SubItems.Add ("");
			// Takes and removes the first event value. If none remain, the cell still shows the "
			// Impulse" suffix with no number.
			if (0 < werte.Count)
			{
				value = werte [0].ToString ();
				werte.RemoveAt (0);
			}
			else
			{
				value = "";
			}
			einheit = " " + T("Impulse");
			line.SubItems.Add (value + einheit);
		}

		/// <summary>
		/// Fills an alarm row with the switching polarity, the alarm numbers that trigger the
		/// output and a duration taken from the next event value.
		/// </summary>
		private void DisplayFunktionAlarm (ref ListViewItem line, FunktionAusgang ausgang, ref List <uint> werte)
		{
			String value = "";
			String einheit = "";
			byte maske = 0;

			line.SubItems.Add (T("Alarm"));
			line.SubItems.Add ("");
			// Inversion true shows the output switching off on alarm, and false shows it switching
			// on.
			value = ausgang.Inversion ? T("AUS") : T("EIN");
			einheit = " " + T("BeiAlarm");
			line.SubItems.Add (value + einheit);
			// Parameter1 is parsed as a hex integer and only its low byte is kept. A non-hex
			// string throws, and the caller's catch then stores LastError and stops filling
			// further rows.
			maske = (byte)(int.Parse (ausgang.Parameter1, NumberStyles.AllowHexSpecifier) & 0xFF);
			value = T("BeiAlarm") + " ";
			// Bits 0 to 6 list the alarm numbers 1 to 7. For example, mask 0x05 builds "… 1,3,",
			// and the trailing comma is cut below, giving "… 1,3". Bit 7 adds nothing.
			if ((maske & 0x01) != 0)
			{
				value += "1,";
			}
			if ((maske & 0x02) != 0)
			{
				value += "2,";
			}
			if ((maske & 0x04) != 0)
			{
				value += "3,";
			}
			if ((maske & 0x08) != 0)
			{
				value += "4,";
			}
			if ((maske & 0x10) != 0)
			{
				value += "5,";
			}
			if ((maske & 0x20) != 0)
			{
				value += "6,";
			}
			if ((maske & 0x40) != 0)
			{
				value += "7 ";
			}
			// Only a trailing comma is removed. With bit 6 set the text ends in "7 ", and with
			// mask 0 it ends in the space after the prefix.
			if (value [value.Length - 1] == ',')
			{
				value = value.Substring (0, value.Length - 1);
			}
			line.SubItems.Add (value);
			line.SubItems.Add ("");
			// The event value is split into hours, minutes and seconds. For example, 3725 gives h
			// = 1, leaves 125 in werte[0], m = 2 and s = 125 % 60 = 5, shown as "1h 2min 5". The
			// reduced value is written back into werte[0] before the entry is removed.
			if (0 < werte.Count)
			{
				uint h = (werte [0] - werte [0] % 3600) / 3600;
				werte [0] -= h * 3600;
				uint m = (werte [0] - werte [0] % 60) / 60;
				uint s = werte [0] % 60;
				value = h.ToString () + "h " + m.ToString () + "min " + s.ToString ();
				
				werte.RemoveAt (0);
			}
			else
			{
				value = "";
			}
			line.SubItems.Add (value);
		}
		/// <summary>
		/// Fills a limit-value row with the measured quantity, the switching rule above the limit,
		/// the limit from Parameter1 and a duration from the next event value.
		/// </summary>
		private void DisplayFunktionGrenzwert (ref ListViewItem line, FunktionAusgang ausgang, ref List <uint> werte)
		{
			String value = "";
			String einheit = "";

			line.SubItems.Add (T("Grenzwert"));
			// Selects the quantity label; an output type not listed shows "???".
			switch (ausgang.Typ)
			{
			case EnumAusgangTyp.Leistung1 :
				value = T("Leistung") + " 1";
				einheit = " kW";
				break;
			case EnumAusgangTyp.Leistung2 :
				value = T("Leistung") + " 2";
				einheit = " kW";
				break;
			case EnumAusgangTyp.Durchfluss1 :
				value = T("") + " 1";
				einheit = " m3/h";
				break;
			case EnumAusgangTyp.Durchfluss2 :
				value = T("") + " 2";
				einheit = " m3/h";
				break;
			case EnumAusgangTyp.deltaT :
				value = T("TempDifferenz");
				einheit = " K";
				break;
			case EnumAusgangTyp.TempKaltseite :
				value = T("TempKaltseite");
				einheit = " °C";
				break;
			case EnumAusgangTyp.TempWarmseite :
				value = T("TempWarmseite");
				einheit = " °C";
				break;
			case EnumAusgangTyp.AuszeitEingang1 :
				value = T("Ausgang") + " 1 " + T("Auszeit");
				einheit = "s";
				break;
			case EnumAusgangTyp.AuszeitEingang2 :
				value = T("Ausgang") + " 2 " + T("Auszeit");
				einheit = "s";
				break;
			default:
				value = "???";
				break;
			}

			einheit = " " + ausgang.Einheit;

			line.SubItems.Add (value);
			// Inversion true shows the output off above the limit, and false shows it on.
			value = ausgang.Inversion ? T("AUS") : T("EIN");
			value += " " + T("UeberGrenzwert");
			line.SubItems.Add (value);
			// The single limit goes into the Minimum column, and the Maximum cell stays blank.
			value = Communication.MBus.HexCodeToFloat (ausgang.Parameter1).ToString ();
			line.SubItems.Add (value + einheit);
			line.SubItems.Add ("");
			// Splits the value the same way as the alarm row, but also subtracts the minutes
			// before taking the rest as seconds. For example, 7384 leaves 184 after 2 h, then 3
			// min and 4 s, shown as "2h 3min 4".
			if (0 < werte.Count)
			{
				uint h = (werte [0] - werte [0] % 3600) / 3600;
				werte [0] -= h * 3600;
				uint m = (werte [0] - werte [0] % 60) / 60;
				werte [0] -= m * 60;
				uint s = werte [0];
	
				value = h.ToString () + "h " + m.ToString () + "min " + s.ToString ();
				werte.RemoveAt (0);
			}
			else
			{
				value = "";
			}
			line.SubItems.Add (value);
		}
		/// <summary>
		/// Fills a range row. It is laid out like the limit row, but Parameter1 and Parameter2 are
		/// both decoded, into the Minimum and Maximum columns.
		/// </summary>
		private void DisplayFunktionBereich (ref ListViewItem line, FunktionAusgang ausgang, ref List <uint> werte)
		{
			String value = "";
			String einheit = "";

			line.SubItems.Add (T("Bereich"));
			switch (ausgang.Typ)
			{
			case EnumAusgangTyp.Leistung1 :
				value = T("Leistung") + " 1";
				einheit = " kW";
				break;
			case EnumAusgangTyp.Leistung2 :
				value = T("Leistung") + " 2";
				einheit = " kW";
				break;
			case EnumAusgangTyp.Durchfluss1 :
				value = T("") + " 1";
				einheit = " m3/h";
				break;
			case EnumAusgangTyp.Durchfluss2 :
				value = T("") + " 2";
				einheit = " m3/h";
				break;
			case EnumAusgangTyp.deltaT :
				value = T("TempDifferenz");
				einheit = " K";
				break;
			case EnumAusgangTyp.TempKaltseite :
				value = T("TempKaltseite");
				einheit = " °C";
				break;
			case EnumAusgangTyp.TempWarmseite :
				value = T("TempWarmseite");
				einheit = " °C";
				break;
			case EnumAusgangTyp.AuszeitEingang1 :
				value = T("Ausgang") + " 1 " + T("Auszeit");
				einheit = "s";
				break;
			case EnumAusgangTyp.AuszeitEingang2 :
				value = T("Ausgang") + " 2 " + T("Auszeit");
				einheit = "s";
				break;
			default:
				value = "???";
				break;
			}

			einheit = " " + ausgang.Einheit;

			line.SubItems.Add (value);
			// Inversion true shows the output off within the range, and false shows it on.
			value = ausgang.Inversion ? T("AUS") : T("EIN");
			value += " " + T("ImBereichDerGrenzwerte");
			line.SubItems.Add (value);
			// Both bounds use the same hex-float decoding and the same unit suffix.
			value = Communication.MBus.HexCodeToFloat (ausgang.Parameter1).ToString ();
			line.SubItems.Add (value + einheit);
			value = Communication.MBus.HexCodeToFloat (ausgang.Parameter2).ToString ();
			line.SubItems.Add (value + einheit);
			// Splits the duration as in DisplayFunktionGrenzwert and removes the value, so the
			// next row that shows one gets the following entry.
			if (0 < werte.Count)
			{
				uint h = (werte [0] - werte [0] % 3600) / 3600;
				werte [0] -= h * 3600;
				uint m = (werte [0] - werte [0] % 60) / 60;
				werte [0] -= m * 60;
				uint s = werte [0];
	
				value = h.ToString () + "h " + m.ToString () + "min " + s.ToString ();
	
				werte.RemoveAt (0);
			}
			else
			{
				value = "";
			}
			line.SubItems.Add (value);
		}
		/// <summary>
		/// Fills a hysteresis row with the same layout as the range row, using the rule text
		/// UeberEinUnten and the two thresholds from Parameter1 and Parameter2.
		/// </summary>
		private void DisplayFunktionHysterese (ref ListViewItem line, FunktionAusgang ausgang, ref List <uint> werte)
		{
			String value = "";
			String einheit = "";

			line.SubItems.Add (T("Hysterese"));
			switch (ausgang.Typ)
			{
			case EnumAusgangTyp.Leistung1 :
				value = T("Leistung") + " 1";
				einheit = " kW";
				break;
			case EnumAusgangTyp.Leistung2 :
				value = T("Leistung") + " 2";
				einheit = " kW";
				break;
			case EnumAusgangTyp.Durchfluss1 :
				value = T("") + " 1";
				einheit = " m3/h";
				break;
			case EnumAusgangTyp.Durchfluss2 :
				value = T("") + " 2";
				einheit = " m3/h";
				break;
			case EnumAusgangTyp.deltaT :
				value = T("TempDifferenz");
				einheit = " K";
				break;
			case EnumAusgangTyp.TempKaltseite :
				value = T("TempKaltseite");
				einheit = " °C";
				break;
			case EnumAusgangTyp.TempWarmseite :
				value = T("TempWarmseite");
				einheit = " °C";
				break;
			case EnumAusgangTyp.AuszeitEingang1 :
				value = T("Ausgang") + " 1 " + T("Auszeit");
				einheit = "s";
				break;
			case EnumAusgangTyp.AuszeitEingang2 :
				value = T("Ausgang") + " 2 " + T("Auszeit");
				einheit = "s";
				break;
			default:
				value = "???";
				break;
			}

			einheit = " " + ausgang.Einheit;

			line.SubItems.Add (value);
			// Inversion swaps the on/off word at the start of the rule text.
			value = ausgang.Inversion ? T("AUS") : T("EIN");
			value += " " + T("UeberEinUnten");
			line.SubItems.Add (value);
			// Parameter1 goes into the Minimum column and Parameter2 into the Maximum column, both
			// decoded as hex floats.
			value = Communication.MBus.HexCodeToFloat (ausgang.Parameter1).ToString ();
			line.SubItems.Add (value + einheit);
			value = Communication.MBus.HexCodeToFloat (ausgang.Parameter2).ToString ();
			line.SubItems.Add (value + einheit);
			// Splits the duration and removes the value as in the other function rows; with werte
			// empty the cell stays blank.
			if (0 < werte.Count)
			{
				uint h = (werte [0] - werte [0] % 3600) / 3600;
				werte [0] -= h * 3600;
				uint m = (werte [0] - werte [0] % 60) / 60;
				werte [0] -= m * 60;
				uint s = werte [0];
	
				value = h.ToString () + "h " + m.ToString () + "min " + s.ToString ();
	
				werte.RemoveAt (0);
			}
			else
			{
				value = "";
			}
			line.SubItems.Add (value);
		}
	}
}
