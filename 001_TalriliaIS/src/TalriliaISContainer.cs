/*
 * Holds one set of device values in settable fields and writes them to a tab-separated text file.
 * Callers fill the properties, then call saveContainer, which builds the whole text in memory with
 * labels fetched from ResourceFormatter. The private get helpers turn the coded integers and flags
 * into display text, and saveFile then writes the finished text to disk in one step.
 */
using System;
using System.Text;
using System.IO;
using JallaRo;

namespace TalriliaIS{

	public class TalriliaISContainer
	{
		
		/// <summary>
		/// Each property below passes straight through to its backing field with no range check.
		/// Values the get helpers do not know are kept as they are and only show up as empty text
		/// in the saved file.
		/// </summary>
		private int	 _intBaudrate;			
		public int Baudrate {
			  get {
				  return _intBaudrate;
			  }
			  set {
				  _intBaudrate = value;
			  }
		}

		/// <summary>
		/// saveContainer writes only the day and month of this date and drops its year.
		/// </summary>
		private DateTime _dtaDatumStichtag;		
		public DateTime Stichtag {
			  get {
				  return _dtaDatumStichtag;
			  }
			  set {
				  _dtaDatumStichtag = value;
			  }
		}

		private DateTime _dtaDatumUhrzeit;		
		public DateTime DatumUhrzeit {
			  get {
				  return _dtaDatumUhrzeit;
			  }
			  set {
				  _dtaDatumUhrzeit = value;
			  }
		}

		/// <summary>
		/// Only codes 0 to 3 are mapped by getEinheit; any other code leaves the unit columns
		/// empty.
		/// </summary>
		private int _intEinheit;
		public int Einheit {
			  get {
				  return _intEinheit;
			  }
			  set {
				  _intEinheit = value;
			  }
		}

		private bool _bolEntprellfilterSet;
		public bool Entprellfilter {
			  get {
				  return _bolEntprellfilterSet;
			  }
			  set {
				  _bolEntprellfilterSet = value;
			  }
		}

		private int  _intFirmwareVersion;
		public int  FirmwareVersion {
			  get {
				  return _intFirmwareVersion;
			  }
			  set {
				  _intFirmwareVersion = value;
			  }
		}

		private string _strHerstellerkennung;
		public  string Herstellerkennung {
			  get {
				  return _strHerstellerkennung;
			  }
			  set {
				  _strHerstellerkennung = value;
			  }
		}

		/// <summary>
		/// Written with float.ToString(), so the decimal separator follows the current culture.
		/// </summary>
		private float _fltImpulswert;
		public float Impulswert {
			  get {
				  return _fltImpulswert;
			  }
			  set {
				  _fltImpulswert = value;
			  }
		}

		private int _intMBusAdresse;
		public int MBusAdresse {
			  get {
				  return _intMBusAdresse;
			  }
			  set {
				  _intMBusAdresse = value;
			  }
		}

		/// <summary>
		/// Only codes 0 to 15 have text in getMedium; any other code, negative ones included, is
		/// saved as an empty value.
		/// </summary>
		private int  _intMedium;
		public int  Medium {
			  get {
				  return _intMedium;
			  }
			  set {
				  _intMedium = value;
			  }
		}

		private string _strMesstellenbezeichnung;
		public string Messtellenbezeichnung {
			  get {
				  return _strMesstellenbezeichnung;
			  }
			  set {
				  _strMesstellenbezeichnung = value;
			  }
		}

		private int  _intSeriennummer;
		public int Seriennummer {
			  get {
				  return _intSeriennummer;
			  }
			  set {
				  _intSeriennummer = value;
			  }
		}

		private bool _bolSperrbitSet;
		public bool Sperrbit {
			  get {
				  return _bolSperrbitSet;
			  }
			  set {
				  _bolSperrbitSet = value;
			  }
		}

		private string _strVersionbyte;
		public string Versionbyte {
			  get {
				  return _strVersionbyte;
			  }
			  set {
				  _strVersionbyte = value;
			  }
		}

		private int _intZaehlerstand;
		public int Zaehlerstand {
			  get {
				  return _intZaehlerstand;
			  }
			  set {
				  _intZaehlerstand = value;
			  }
		}

		private int _intZaehlerstandStichtag;
		public int ZaehlerstandStichtag {
			  get {
				  return _intZaehlerstandStichtag;
			  }
			  set {
				  _intZaehlerstandStichtag = value;
			  }
		}

		//************************************************************************
		// Function name	 : saveContainer
		// Description	   : Saves the TalriLia Container as an ASCII File.
		// Return type		: void  
		// Argument         : string strFilePath -> File with complete path information
		//************************************************************************
		public void saveContainer(string strFilePath)
		{
			// Each line's label comes from this ResourceFormatter by key, so the labels in the
			// file follow whatever text the resources hold.
			ResourceFormatter aRsrcString = ResourceFormatter.CreateInstance();
			StringBuilder stbFileData = new StringBuilder(500);
				stbFileData.AppendLine(aRsrcString.getString("Seriennummer") + "\t" + _intSeriennummer.ToString());
				stbFileData.AppendLine(aRsrcString.getString("MBusadresse") + "\t" + _intMBusAdresse.ToString());
				stbFileData.AppendLine(aRsrcString.getString("Hersteller") + "\t" + _strHerstellerkennung);
				// The extra NewLine adds a blank line that separates the four header lines from
				// the table. The next line is the table's column heading: description, value and
				// unit.
				stbFileData.AppendLine(aRsrcString.getString("Versionsbyte") + "\t" + _strVersionbyte + Environment.NewLine);
				stbFileData.AppendLine(aRsrcString.getString("Beschreibung") +	"\t" + aRsrcString.getString("Wert")+ "\t" + aRsrcString.getString("Einheit"));				
				stbFileData.AppendLine(aRsrcString.getString("Baudrate") +	"\t" + _intBaudrate.ToString());
				// Day and month are not zero-padded and are followed by a literal " --". For
				// example, the fifth of March gives "5.3 --".
				stbFileData.AppendLine(aRsrcString.getString("DatumStichtag") +	"\t" + _dtaDatumStichtag.Day.ToString() + "." + _dtaDatumStichtag.Month.ToString() + " --");
				// HH gives a 24-hour clock, so a time of 9:05 pm appears as 21:05.
				stbFileData.AppendLine(aRsrcString.getString("DatumUhrzeit") + "\t" + _dtaDatumUhrzeit.ToString("dd.MM.yyyy HH:mm"));				
				stbFileData.AppendLine(aRsrcString.getString("Entprellfilter") + "\t" + getEntprellfilter());
				stbFileData.AppendLine(aRsrcString.getString("FirmwareVersion") + "\t" + _intFirmwareVersion.ToString());
				// The unit column combines the bracketed unit with the pulse label. For example,
				// Einheit 2 gives "[m3]/" followed by the localized Puls text.
				stbFileData.AppendLine(aRsrcString.getString("Impulswert") + "\t" + this._fltImpulswert.ToString() + "\t" + this.getEinheit() + "/" + aRsrcString.getString("Puls"));
				stbFileData.AppendLine(aRsrcString.getString("Medium") + "\t" + this.getMedium());
				stbFileData.AppendLine(aRsrcString.getString("Messstellenbezeichnung") +	"\t" + _strMesstellenbezeichnung);
				stbFileData.AppendLine(aRsrcString.getString("Sperrbit") + "\t" + getSperrbit());
				// Both meter values share the unit from getEinheit, the same unit the Impulswert
				// line uses.
				stbFileData.AppendLine(aRsrcString.getString("Zaehlerstand") + "\t" + _intZaehlerstand.ToString() + "\t" + getEinheit());
				stbFileData.AppendLine(aRsrcString.getString("ZaehlerstandStichtag") +	"\t" + _intZaehlerstandStichtag.ToString() + "\t" + getEinheit());				
				
				// Nothing touches the disk until the whole text is built. A failing label lookup
				// therefore leaves any existing file unchanged.
				this.saveFile(strFilePath, stbFileData);
		}

		/// <summary>
		/// File.Create truncates an existing file at the path. Exceptions from creating or writing
		/// the file are not caught here and reach the caller of saveContainer.
		/// </summary>
		private void saveFile(string strFilePath, StringBuilder stbData)
		{
			FileStream fisData = null;
			try
			{
				byte[] bteData;
				fisData = File.Create(strFilePath);
				// Encoding.Default is the platform's default encoding, so the bytes written can
				// differ between machines and runtimes.
				bteData = System.Text.Encoding.Default.GetBytes(stbData.ToString());
				fisData.Write(bteData, 0, bteData.Length);
				fisData.Flush();
			}
			finally
			{
				// The null check covers the case where File.Create throws before fisData is
				// assigned. Otherwise the stream is closed even when Write or Flush fails.
				if (fisData != null) fisData.Close();
			}
		}

		//************************************************************************
		// Function name	: getEinheit
		// Description	    : Depending on the input an unit will be returned
		// Return type		: string 
		// Argument         : void
		//************************************************************************
		private string getEinheit()
		{
			// This stays empty for codes outside 0 to 3; for example, Einheit 7 returns "".
			string strEinheit = "";

			switch (this._intEinheit)
			{
				case 0:
					strEinheit = "[kWh]";
					break;
				case 1:
					strEinheit = "[MJ]";
					break;
				case 2:
					strEinheit = "[m3]";
					break;
				case 3:
					// This is the only unit that is fetched as localized text. It gets the same
					// square brackets as the fixed units.
					strEinheit = "[" + ResourceFormatter.CreateInstance().getString("Keine") + "]";
					break;
			}
			return strEinheit;
		}
		

		//************************************************************************
		// Function name	: getEntprellfilter
		// Description	    : Depending on the input a string will be returned.
		// Return type		: string 
		// Argument         : void
		//************************************************************************
		private string getEntprellfilter()
		{
			string strFilter = "";
			ResourceFormatter aRsrcString = ResourceFormatter.CreateInstance();
			// The Gesetzt and NichtGesetzt pair is the same one getSperrbit uses, so both flags
			// read identically in the file.
			if (_bolEntprellfilterSet)
			{
				strFilter = aRsrcString.getString("Gesetzt");
			}
			else
			{
				strFilter = aRsrcString.getString("NichtGesetzt");
			}
			return strFilter;
		}

		//************************************************************************
		// Function name	: getMedium
		// Description	    : Depending on the input a string will be returned.
		// Return type		: string 
		// Argument         : void
		//************************************************************************
		private string getMedium()
		{
			// This stays empty for any code outside 0 to 15, and that empty string is written as
			// the Medium value.
			string strMedium = "";
			ResourceFormatter aRsrcString = ResourceFormatter.CreateInstance();
			switch (_intMedium)
			{
				case 0:
					strMedium = aRsrcString.getString("undefiniert");
					break;
				case 1:
					strMedium = aRsrcString.getString("Oel");
					break;
				case 2:
					strMedium = aRsrcString.getString("Elektrizitaet");
					break;
				case 3:
					strMedium = aRsrcString.getString("Gas");
					break;
				case 4:
					strMedium = aRsrcString.getString("WaermeRueck");
					break;
				case 5:
					strMedium = aRsrcString.getString("Dampf");
					break;
				case 6:
					strMedium = aRsrcString.getString("Warmwasser");
					break;
				case 7:
					strMedium = aRsrcString.getString("Wasser");
					break;
				case 8:
					strMedium = aRsrcString.getString("HCA");
					break;
				case 9:
					strMedium = aRsrcString.getString("Druckluft");
					break;
				case 10:
					strMedium = aRsrcString.getString("KuehlungRueck");
					break;
				case 11:
					strMedium = aRsrcString.getString("KuehlungVor");
					break;
				case 12:
					strMedium = aRsrcString.getString("WaermeVor");
					break;
				case 13:
					strMedium = aRsrcString.getString("WaermeKuehlung");
					break;
				case 14:
					strMedium = aRsrcString.getString("BusSystem");
					break;
				case 15:
					strMedium = aRsrcString.getString("Unbekannt");
					break;
			}
			return strMedium;
		}

		//************************************************************************
		// Function name	: getSperrbit
		// Description	    : Depending on the input a string will be returned.
		// Return type		: string 
		// Argument         : void
		//************************************************************************
		private string getSperrbit()
		{
			string strSperrbit = "";
			ResourceFormatter aRsrcString = ResourceFormatter.CreateInstance();
			// This mirrors getEntprellfilter but reads the Sperrbit flag instead.
			if (_bolSperrbitSet)
			{
				strSperrbit = aRsrcString.getString("Gesetzt");
			}
			else
			{
				strSperrbit = aRsrcString.getString("NichtGesetzt");
			}
			return strSperrbit;
		}

	}//Class

}//Namespace
