using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using IData;
using MyPage;
using PageMacro;

namespace MatrixAdministrator
{
  public class PageHandler
  {
    #region Members

    /// <summary>
    /// Die Anzahl der Sendeversuche beim Datenaustausch.
    /// </summary>
    private static int NUMBEROFMBUSRETRIES = 3;

    /// <summary>
    /// Die Zeile, die die Infoinformation der Matrix enthält.
    /// </summary>
    private static int INFOPAGEROW = 12;

    /// <summary>
    /// Die Spalte, die die Anzahl der Spalten enthält.
    /// </summary>
    private static int MAXCOLUMSCOLUM = 16;

    /// <summary>
    /// Die Spalte, die die Anzahl der Zeilen enthält.
    /// </summary>
    private static int MAXROWSCOLUM = 17;

    /// <summary>
    /// Die Spalte, die die Matrix-Namen als Liste enthält.
    /// </summary>
    private static int MAINMENUCOLUM = 6;

    /// <summary>
    /// Die Zeile für die Bus-Adressdaten.
    /// </summary>
    private static int BUSADRESSROW = 9;

    /// <summary>
    /// Die Spalte für die Primäradresse.
    /// </summary>
    private static int PRIMARYADDRESSCOLUMN = 1;

    /// <summary>
    /// Die Spalte für die Sekundäradresse.
    /// </summary>
    private static int SECONDARYADDRESSCOLUMN = 2;

    /// <summary>
    /// Die Zeile, die den Programmiermodus aktiviert.
    /// </summary>
    private static int PROGRAMMODEROW = 11;

    /// <summary>
    /// Die Spalte, die den Programmiermodus aktiviert.
    /// </summary>
    private static int PROGRAMMODECOLUMN = 8;

    /// <summary>
    /// Die Spalte die die Versionsinformation beinhaltet.
    /// </summary>
    private static int VERSINCOLUMN = 4;

    /// <summary>
    /// Die Zeile die die Systemstatusinformation beinhaltet.
    /// </summary>
    private static int SYSTEMROW = 11;

    //Delegate to implement Event Handling in this class
    private PageHandlerError CommunicationErrorEvent;
    private WorkFinishedEventHandle WorkFinishedEventDelegate;

    //Variables
    private int _intConnectionCategory = -1;
    private int _intConnectionType = -1;
    private string _strCOMPort = "";
    private int _intBaudrate = -1;
    private int _intPrimaryAddress = -1;
    private int _intSecondaryAddress = -1;
    private bool _bolConnected = false;
    private bool _bolRecord = false;
    private MacroAdministrator _masMacroHandler;
    private RW[] _rwsRechenwerk;                                 

    //Printing of messages
    private Font m_printFont;
    private StreamReader m_streamToPrint;
    private BackgroundWorker _bgwWorker = null;
    #endregion

    #region Event Handling

    /// <summary>
    /// Event für die zentrale Behandlung von Kommunikationsfehlern.
    /// </summary>
    public event PageHandlerError CommunicationError
    {
      add
      {
        this.CommunicationErrorEvent = (PageHandlerError)Delegate.Combine(CommunicationErrorEvent, value);
      }
      remove
      {
        this.CommunicationErrorEvent = (PageHandlerError)Delegate.Remove(CommunicationErrorEvent, value);
      }
    }

    /// <summary>
    /// Event für das zentrale Melden beendeter Arbeitsauftäge.
    /// </summary>
    public event WorkFinishedEventHandle WorkFinishedEvent
    {
      add
      {
        this.WorkFinishedEventDelegate = (WorkFinishedEventHandle)Delegate.Combine(WorkFinishedEventDelegate, value);
      }
      remove
      {
        this.WorkFinishedEventDelegate = (WorkFinishedEventHandle)Delegate.Remove(WorkFinishedEventDelegate, value);
      }
    }

    #endregion

    #region Init

    /// <summary>
    /// Initialisiert eine Instanz der Klasse PageHandler.
    /// </summary>
    public PageHandler()
    {
      _masMacroHandler = new MacroAdministrator();
      _rwsRechenwerk = new RW[3];
      for (int i = 0; i < 3; i++)
      {
        _rwsRechenwerk[i] = new RW();
      }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Holt oder setzt den Kategorietypen der zu nutzenden Schnittstelle.
    /// </summary>
    public int ConnectionCategory
    {
      get { return _intConnectionCategory; }
      set { _intConnectionCategory = value; }
    }

    /// <summary>
    /// Holt oder setzt den Typen der zu nutzenden Schnittstelle.
    /// </summary>
    public int ConnectionType
    {
      get { return _intConnectionType; }
      set { _intConnectionType = value; }
    }

    /// <summary>
    /// Holt oder setzt den zu nutzenden Comport.
    /// </summary>
    public string COMPort
    {
      get { return _strCOMPort; }
      set { _strCOMPort = value; }
    }

    /// <summary>
    /// Holt oder setzt die am Comport zu nutzende Baudrate.
    /// </summary>
    public int Baudrate
    {
      get { return _intBaudrate; }
      set { _intBaudrate = value; }
    }

    /// <summary>
    /// Holt oder setzt die Primäradresse der Matrix.
    /// </summary>
    public int PrimaryAddress
    {
      get { return _intPrimaryAddress; }
      set { _intPrimaryAddress = value; }
    }

    /// <summary>
    /// Holt oder setzt die Sekundäradresse der Matrix.
    /// </summary>
    public int SecondaryAddress
    {
      get { return _intSecondaryAddress; }
      set { _intSecondaryAddress = value; }
    }

    /// <summary>
    /// Setzt die Versionsinformation der RW-Rechenwerke.
    /// </summary>
    public string VersionByte
    {
      set
      {
        // The same version string goes to all three RW entries.
        for (int i = 0; i < 3; i++)
        {
          _rwsRechenwerk[i].VersionByte = value;
        }
      }
    }

    /// <summary>
    /// Setzt den Herstellercode der RW-Rechenwerke.
    /// </summary>
    public string Manufacturer
    {
      set
      {
        for (int i = 0; i < 3; i++)
        {
          _rwsRechenwerk[i].ManufacturerCode = value;
        }
      }
    }

    #endregion

    #region GUI

    /// <summary>
    /// Erzeugt eine neue Verbindung.
    /// </summary>
    public void connect()
    {
      int intLastErrorCode = 0;
      DeviceAdministrator.initConnection(ref intLastErrorCode,
                                         _intConnectionCategory,
                                         _intConnectionType,
                                         _strCOMPort,
                                         _intBaudrate,
                                         _intPrimaryAddress,
                                         _intSecondaryAddress);

      if (intLastErrorCode == 0)
      {
        _bolConnected = true;
      }
      else
      {
        // Failures come back as an exception whose message combines the error code and the
        // driver's text. _bolConnected stays false in that case.
        throw new Exception(intLastErrorCode.ToString() + ": " + DeviceAdministrator.getLastErrorMessage());
      }
    }

    /// <summary>
    /// Schließt die aktuelle Verbindung.
    /// </summary>
    public void disconnect()
    {
      // Closing is attempted only after a successful connect. If closing fails, the handler still
      // counts as connected.
      if (_bolConnected)
      {
        int intLastErrorCode = 0;
        DeviceAdministrator.closeConnection(ref intLastErrorCode);

        if (intLastErrorCode == 0)
        {
          _bolConnected = false;
        }
        else
        {
          throw new Exception(intLastErrorCode.ToString() + ": " + DeviceAdministrator.getLastErrorMessage());
        }
      }
    }

    /// <summary>
    /// Lädt Infonformationen die die Matrix betreffen.
    /// </summary>
    /// <param name="intMaxColumns">Die Anzahl der Spalten.</param>
    /// <param name="intMaxRows">Die Anzahl der Zeilen.</param>
    /// <param name="strMatrices">Die Liste der Matrix-Namen.</param>
    /// <param name="vsnVersion">Die Firmware-Version der Matrix.</param>
    /// <param name="clpProgress">Die Fortschatsanzeige.</param>
    public void getMatrixInformation(ref int intMaxColumns,
                                     ref int intMaxRows,
                                     ref string[] strMatrices,
                                     ref Version vsnVersion,
                                     CalculatedProgress clpProgress)
    {
      int i = 1;

      try
      {
        clpProgress.SubProgressStartValue = 0;
        clpProgress.SubProgressEndValue = 7;
        clpProgress.SubProgressStepValue = 1;
        
        //Max Columns
        intMaxColumns = ((IndexPage)loadPage(0, 0, INFOPAGEROW, MAXCOLUMSCOLUM)).Value;
        clpProgress.SubProgressNextStep();

        //Max Rows
        intMaxRows = ((IndexPage)loadPage(0, 0, INFOPAGEROW, MAXROWSCOLUM)).Value;
        clpProgress.SubProgressNextStep();

        //Matrices
        strMatrices = ((ListPage)loadPage(0, 0, INFOPAGEROW, MAINMENUCOLUM)).Elements;
        clpProgress.SubProgressNextStep();

        //Firmware-Version auslesen
        string[] text = ((TextPage)loadPage(0, 0, SYSTEMROW, VERSINCOLUMN)).Text;
        // Only the first text line is used. A "V " prefix is cut off so that, for example, "V
        // 2.1.0" parses as 2.1.0. Text that is not a version makes the constructor throw, and the
        // catch below resets every output.
        if (1 <= text.Length)
        {
          string sText = text[0];

          int ipos = sText.IndexOf("V ");
          if (0 <= ipos)
          {
            sText = sText.Remove(ipos, 2);
          }
          vsnVersion = new Version(sText);
        }
        clpProgress.SubProgressNextStep();
        
        //Rechenwerke ermitteln
        for (int channel = 0; channel < i; channel++)
        {
          // The loop bound is replaced by the channel count the device reports on each pass. When
          // channel 0 reports 3, channels 1 and 2 are read as well. If a read fails, loadRWData
          // returns the channel number itself, so after channel++ the condition is false and the
          // loop stops.
          i = loadRWData(channel);
          clpProgress.SubProgressNextStep();
        }
      }
      catch (Exception ex)
      {
        intMaxColumns = -1;
        intMaxRows = -1;
        strMatrices = null;
        vsnVersion = new Version();
        // A failure anywhere resets all three RW address pairs to -1, not just the one that
        // failed, before the exception is thrown again.
        for (int channel = 0; channel < 3; channel++)
        {
          _rwsRechenwerk[channel].PrimaryAddress = -1;
          _rwsRechenwerk[channel].SecondaryAddress = -1;
        }
        throw ex;
      }
    }

    /// <summary>
    /// Liest  alle interessanten Rechenwerkinformationen aus der Matrix und legt die Informationen in _rwsRechenwerk ab.
    /// </summary>
    /// <param name="intRWNumber">Die Rechenwerk-Nummer.</param>
    /// <returns>Die Anzahl der Rechenwerke, bzw. die übergebene Nummer im Fehlerfall.</returns>
    public int loadRWData(int intRWNumber)
    {
      // The caller uses the return value as its loop bound. Returning the requested number on
      // failure ends that loop at the failed channel.
      int i = intRWNumber;
      IndexPage ipaAdd = null;
      try
      {
        ipaAdd = (IndexPage)loadPage(0, intRWNumber, BUSADRESSROW, PRIMARYADDRESSCOLUMN);
        // Take the channel count before reading the addresses, so the count is kept even if the
        // secondary-address read throws afterwards.
        i = ipaAdd.NumberOfChannels;

        _rwsRechenwerk[intRWNumber].PrimaryAddress = ipaAdd.Value;
        _rwsRechenwerk[intRWNumber].SecondaryAddress = ((NumberPage)loadPage(0, intRWNumber, BUSADRESSROW, SECONDARYADDRESSCOLUMN)).Value;


      }
      catch (Exception ex)
      {
        // Only indices 0 to 2 exist in _rwsRechenwerk. A larger channel number (possible when the
        // device reports more than three channels) is skipped here instead of being reset.
        if (intRWNumber < 3)
        {
          _rwsRechenwerk[intRWNumber].PrimaryAddress = -1;
          _rwsRechenwerk[intRWNumber].SecondaryAddress = -1;
        }
      }

      return i;
    }

    /// <summary>
    /// Lädt Gruppen von Spaltenseiten, die ein Reihe betreffen.
    /// </summary>
    /// <param name="matrix">Die Nummer der Matrix.</param>
    /// <param name="channel">Die Nummer des Rechenwerks.</param>
    /// <param name="column">Die Spalte auf der die Seiten unterschiede Zeilen liegen.</param>
    /// <param name="startIndex">Die Startzeile.</param>
    /// <param name="stopIndex">Die Endzeile.</param>
    /// <param name="clpProgress">Die Fortschrittsanzeige.</param>
    /// <returns>Die Liste der geladenen Seiten.</returns>
    public List<IPage> getColumnPages(int matrix,
                                      int channel,
                                      int column,
                                      int startIndex,
                                      int stopIndex,
                                      CalculatedProgress clpProgress)
    {
      List<IPage> allPages = new List<IPage>();

      if (_bolConnected)
      {
        clpProgress.SubProgressStartValue = 0;
        // The progress range counts row steps.
        clpProgress.SubProgressEndValue = (stopIndex - startIndex);
        clpProgress.SubProgressStepValue = 1;
        for (int row = startIndex; row <= stopIndex; row++)
        {
          IPage page = loadPage(matrix, channel, row, column);
          // A NoPage without an exception is a regular empty page and is not reported. Only failed
          // reads raise CommunicationError, which needs an attached handler.
          if (page is NoPage && ((NoPage)page).Exception != null)
          {
            CommunicationErrorEvent(new CommunicationErrorArgument(matrix, channel, row, column, "", row, ((NoPage)page).Exception.ToString()));
          }
          allPages.Add(page);
          clpProgress.SubProgressNextStep();
        }
      }
      return allPages;
    }

    /// <summary>
    /// Lädt Gruppen von Zeilenseiten, die eine Spalte betreffen.
    /// </summary>
    /// <param name="matrix">Die Nummer der Matrix.</param>
    /// <param name="channel">Die Nummer des Rechenwerks.</param>
    /// <param name="row">Die Zeile auf der die Seiten unterschiede Spalten liegen.</param>
    /// <param name="startIndex">Die Startspalte.</param>
    /// <param name="stopIndex">Die Endspalte.</param>
    /// <param name="clpProgress">Die Fortschrittsanzeige.</param>
    /// <returns>Die Liste der geladenen Seiten.</returns>
    public List<IPage> getRowPages(int matrix,
                                   int channel,
                                   int row,
                                   int startIndex,
                                   int stopIndex,
                                   CalculatedProgress clpProgress)
    {
      List<IPage> arrPages = new List<IPage>();

      if (_bolConnected)
      {
        clpProgress.SubProgressStartValue = 0;
        // One step per column, both ends included. For example, columns 3 to 5 give 3 steps.
        clpProgress.SubProgressEndValue = (stopIndex - startIndex + 1);
        clpProgress.SubProgressStepValue = 1;
        for (int column = startIndex; column <= stopIndex; column++)
        {
          arrPages.Add(loadPage(matrix, channel, row, column));
          clpProgress.SubProgressNextStep();
        }
      }
      return arrPages;
    }

    /// <summary>
    /// Überprüft Adressdaten auf veränderungen und schreibt die veränderten Daten in rwsOldRWData und rwsNewRWData.
    /// </summary>
    /// <param name="intChannel">Die aktuelle Rechenwerk-Nummer.</param>
    /// <param name="intRow">Die zu überprüfende Zeile.</param>
    /// <param name="intColumn">Die zu überprüfende Spalte.</param>
    /// <param name="rwsOldRWData">Die alten Adressdaten.</param>
    /// <param name="rwsNewRWData">Die neuen Adressdaten.</param>
    /// <param name="strMBusTelegram">Der MBus-Telegram mit den zu überprüfenden Daten.</param>
    public void getRWDatas(int intChannel,
                           int intRow,
                           int intColumn,
                           ref RW rwsOldRWData,
                           ref RW rwsNewRWData,
                           string strMBusTelegram)
    {
      int intValue = -1;
      string strTemp = "";

      // Acts only on the address row of channels 0 to 2. For any other page, both RW references
      // are left as the caller passed them.
      if (intChannel < 3 && intRow == BUSADRESSROW)
      {
        if (intColumn == PRIMARYADDRESSCOLUMN || intColumn == SECONDARYADDRESSCOLUMN)
        {
          rwsOldRWData = _rwsRechenwerk[intChannel];
          // Keeps only the digit characters of the telegram. For example, "12;" gives 12. A
          // telegram with no digits makes Int32.Parse throw a FormatException.
          for (int i = 0; i < strMBusTelegram.Length; i++)
          {
            if (Char.IsNumber(strMBusTelegram, i))
            {
              strTemp += strMBusTelegram[i];
            }
          }
          intValue = Int32.Parse(strTemp);
          // The new RW takes manufacturer and version from the stored data. Only the edited
          // address changes, and the other address is copied over.
          rwsNewRWData.ManufacturerCode = rwsOldRWData.ManufacturerCode;
          rwsNewRWData.VersionByte = rwsOldRWData.VersionByte;
          if (intColumn == PRIMARYADDRESSCOLUMN)
          {
            rwsNewRWData.PrimaryAddress = intValue;
            rwsNewRWData.SecondaryAddress = rwsOldRWData.SecondaryAddress;
          }
          if (intColumn == SECONDARYADDRESSCOLUMN)
          {
            rwsNewRWData.PrimaryAddress = rwsOldRWData.PrimaryAddress;
            rwsNewRWData.SecondaryAddress = intValue;
          }
        }
      }
    }

    /// <summary>
    /// Liest die Seite an der angegebenen Position der Matrix
    /// und liefert die spezifische MyPage zurück.
    /// </summary>
    /// <param name="matrix">Die aktuelle Matrix-Nummer.</param>
    /// <param name="channel">Die aktuelle Rechenwerk-Nummer.</param>
    /// <param name="row">Die gewünschte Ziel-Zeile.</param>
    /// <param name="column">Die gewünschte Ziel-Spalte.</param>
    /// <returns>Die geladene Seite, im Fehlerfall eine NoPage.</returns>
    public IPage loadPage(int matrix, int channel, int row, int column)
    {
      IPage ipPage = new NoPage();
      // Callers never get null. On a transfer error, an unknown type character, or a constructor
      // that throws, they get a NoPage with its Exception set. A plain NoPage with no exception
      // comes back for type "0".
      int intLastErrorCode = -1;
      int intTransferTryCounter = 0;
      byte[] arrTelegram = new byte[256];

      // Tries at most NUMBEROFMBUSRETRIES times and stops at the first read that returns error
      // code 0. The code starts at -1 so the first attempt always runs.
      for (; intLastErrorCode != 0 && intTransferTryCounter < NUMBEROFMBUSRETRIES; intTransferTryCounter++)
      {
        DeviceAdministrator.LLRead(ref intLastErrorCode, arrTelegram, matrix, channel, column, row);
      }

      try
      {
        if (intLastErrorCode == 0)
        {
          // The telegram is decoded with the system ANSI code page. Its first character selects
          // the page class: "0" to "9" and "A" each map to one type, and any other character
          // yields a NoPage carrying an exception.
          string strtelegram = Encoding.Default.GetString(arrTelegram);
          switch (strtelegram.Substring(0, 1))
          {
            case "0":
              ipPage = new NoPage();
              break;
            case "1":
              ipPage = new InfoPage(strtelegram);
              break;
            case "2":
              ipPage = new TextPage(strtelegram);
              break;
            case "3":
              ipPage = new IndexPage(strtelegram);
              break;
            case "4":
              ipPage = new MeterPage(strtelegram);
              break;
            case "5":
              ipPage = new DatePage(strtelegram);
              break;
            case "6":
              ipPage = new FloatPage(strtelegram);
              break;
            case "7":
              ipPage = new ListPage(strtelegram);
              break;
            case "8":
              ipPage = new NumberPage(strtelegram);
              break;
            case "9":
              ipPage = new LinkPage(strtelegram);
              break;
            case "A":
              ipPage = new DoubleListPage(strtelegram);
              break;
            default:
              ipPage = new NoPage();
              ((NoPage)ipPage).Exception = new Exception("Unknown page type");
              break;
          }
        }
        else
        {
          ipPage = new NoPage();
          ((NoPage)ipPage).Exception = new Exception("ERROR:\t" + intLastErrorCode + "\r\n"
                                                   + "Message:\t" + DeviceAdministrator.getLastErrorMessage());
        }
      }
      catch (Exception ex)
      {
        ipPage = new NoPage();
        ((NoPage)ipPage).Exception = ex;
      }

      return ipPage;
    }

    /// <summary>
    /// Schreibt die Daten auf eine Seite der Matrix.
    /// </summary>
    /// <param name="intChannel">Die aktuell adrssierte RW-Nummer.</param>
    /// <param name="intRow">Die Zeile, auf die geschrieben werden soll.</param>
    /// <param name="intColumn">Die Spalte, auf die geschrieben werden soll.</param>
    /// <param name="strMBusTelegram">Der zu schreibende MBus-Telegram.</param>
    public void writePage(int intChannel, int intRow, int intColumn, string strMBusTelegram)
    {
      // Unlike write, this reports failures through CommunicationError. A handler must be
      // attached, because the delegate is invoked without a null check.
      int intLastErrorCode = write(intChannel, intRow, intColumn, strMBusTelegram);
      if (intLastErrorCode != 0)
      {
        CommunicationErrorEvent(new CommunicationErrorArgument(0,
                                                               intChannel,
                                                               intRow,
                                                               intColumn,
                                                               strMBusTelegram,
                                                               intLastErrorCode,
                                                               DeviceAdministrator.getLastErrorMessage()));
      }
    }

    /// <summary>
    /// Schreibt die Daten auf eine Seite der Matrix.
    /// </summary>
    /// <param name="intChannel">Die aktuell adrssierte RW-Nummer.</param>
    /// <param name="intRow">Die Zeile, auf die geschrieben werden soll.</param>
    /// <param name="intColumn">Die Spalte, auf die geschrieben werden soll.</param>
    /// <param name="strMBusTelegram">Der zu schreibende MBus-Telegram.</param>
    /// <returns>Der Status der Datenübertragung.</returns>
    /// <remarks>
    /// Diese Methode meldet keine Fehler über das CommunicationError-Event.
    /// </remarks>
    private int write(int intChannel, int intRow, int intColumn, string strMBusTelegram)
    {
      int intLastErrorCode = -1;
      // Only telegrams of 1 to 239 characters are sent. Anything else returns -1 without touching
      // the bus and is not recorded.
      if (0 < strMBusTelegram.Length && strMBusTelegram.Length < 240)
      {
        for (int intTransferTryCounter = 0; intLastErrorCode != 0 && intTransferTryCounter < NUMBEROFMBUSRETRIES;
             intTransferTryCounter++)
        {

          DeviceAdministrator.LLWrite(ref intLastErrorCode,
                                      intChannel,
                                      intColumn,
                                      intRow,
                                      strMBusTelegram,
                                      strMBusTelegram.Length);
        }
        //Aufzeichnung des Schreibvorgangs
        if (intLastErrorCode == 0 && this._bolRecord)
        {
          _masMacroHandler.addWritePageData(new WritePageData(intChannel,intRow,intColumn,strMBusTelegram));
        }
      }
      return intLastErrorCode;
    }
    #endregion

    #region Special SmartVis3 Techniques

    /// <summary>
    /// Beginnt die Aufzeichnung von auszuführendments Befehle im Datenaustausch.
    /// </summary>
    public void startRecord()
    {
      // A new recording replaces the previous macro.
      _masMacroHandler.clearMacro();
      _bolRecord = true;
    }

    /// <summary>
    /// Beendet die Aufzeichnung von auszuführendments Befehle im Datenaustausch.
    /// </summary>
    /// <param name="strSavePath">System-Pfad unter dem die Aufzeichnung der Befehle gespeichert werden soll.</param>
    public void stopRecord(string strSavePath)
    {
      _bolRecord = false;
      // Passing null ends the recording without saving. The recorded commands stay in the handler
      // until the next startRecord.
      if (strSavePath != null)
      {
        _masMacroHandler.saveMacroList(strSavePath);
      }
    }

    /// <summary>
    /// Führt die Kalibrierung der Matrix durch.
    /// </summary>
    /// <param name="strYearStart">Das Datum der letzten Kalibrierung.</param>
    /// <param name="strYearEnd">Das Datum der ablaufenden Kalibrierung.</param>
    /// <param name="intID">Die Kalibrierungs-ID.</param>
    public void calibration(string strYearStart, string strYearEnd, int intID)
    {
      // Calibration is a fixed sequence: enter programming mode, then function 0x0B, then 0x08,
      // then 0x18 with the date table. Each step runs only if the previous one returned 0, and the
      // first failing step is reported under its own label.
      int intLastErrorCode = 0;

      //Enter Programming Mode
      DeviceAdministrator.LLWrite(ref intLastErrorCode,
                                  0,
                                  PROGRAMMODECOLUMN,
                                  PROGRAMMODEROW,
                                  "3132;",
                                  5);

      // Pause so the device can change mode before the next function call is sent.
      System.Threading.Thread.Sleep(500);

      //Get Production Mode
      if (intLastErrorCode == 0)
      {
        byte btyOpcode = 0x0B;
        byte[] retBuffer = new byte[20];
        // Functions 0x0B and 0x08 are sent with an empty input buffer. Only 0x18 carries data.
        byte[] inBuffer = new byte[0];

        DeviceAdministrator.LLFunction(ref intLastErrorCode, retBuffer, btyOpcode, inBuffer, inBuffer.Length);

        System.Threading.Thread.Sleep(500);

        //Führe Rücksetzen aus
        if (intLastErrorCode == 0)
        {
          btyOpcode = 0x08;
          DeviceAdministrator.LLFunction(ref intLastErrorCode, retBuffer, btyOpcode, inBuffer, inBuffer.Length);

          // Time for reset
          System.Threading.Thread.Sleep(1000);

          // Eintrag in das FirstDatesTable
          if (intLastErrorCode == 0)
          {
            btyOpcode = 0x18;
            // The payload is 6 bytes: end date at 0 to 1, start date at 2 to 3, and the ID at 4 to
            // 5, low byte first.
            inBuffer = getCalibrationDate(strYearStart, strYearEnd, intID);
            DeviceAdministrator.LLFunction(ref intLastErrorCode, retBuffer, btyOpcode, inBuffer, inBuffer.Length);

            if (intLastErrorCode != 0)
            {
              CommunicationErrorEvent(new CommunicationErrorArgument(0, 0, 0, 0, "CALIBRATION", intLastErrorCode, DeviceAdministrator.getLastErrorMessage()));
            }
          }
          else
          {
            CommunicationErrorEvent(new CommunicationErrorArgument(0, 0, 0, 0, "ResetTrailingPointer", intLastErrorCode, DeviceAdministrator.getLastErrorMessage()));
          }
        }
        else
        {
          CommunicationErrorEvent(new CommunicationErrorArgument(0, 0, 0, 0, "GoProductionMode", intLastErrorCode, DeviceAdministrator.getLastErrorMessage()));
        }
      }
      else
      {
        CommunicationErrorEvent(new CommunicationErrorArgument(0, 0, PROGRAMMODEROW, PROGRAMMODECOLUMN, "ProgramMode", intLastErrorCode, DeviceAdministrator.getLastErrorMessage()));
      }
    }

    /// <summary>
    /// Erstellt ein Array mit den geparsten Kalibrierungsdaten.
    /// </summary>
    /// <param name="strDateFirst">Das Datum der letzten Kalibrierung.</param>
    /// <param name="strDateLast">Das Datum der ablaufenden Kalibrierung.</param>
    /// <param name="intID">Die Kalibrierungs-ID.</param>
    /// <returns>Die geparsten Kalibrierungsdaten.</returns>
    private byte[] getCalibrationDate(string strDateFirst, string strDateLast, int intID)
    {
      // The end date is written before the start date in the buffer, even though the parameters
      // arrive in the other order.
      byte[] btyReturnValue = new byte[6];
      getSingleDate(ref btyReturnValue, 0, strDateLast);
      getSingleDate(ref btyReturnValue, 2, strDateFirst);
      getCalibrator(ref btyReturnValue, 4, intID);

      return btyReturnValue;
    }

    /// <summary>
    /// Parst einen BCD-codiertes Datum in binärcodiertes Datumswert für die LLFunction SetFirstDatesTable
    /// </summary>
    /// <param name="btyReturnValue">Das Array in dem der geparste Datum als Referenz zurückgegeben wird.</param>
    /// <param name="intOffset">Der Offset in btyReturnValue an dem der geparste Datum gespeichert werden soll.</param>
    /// <param name="strDate">Der zu parsende Datum im BCD-Code.</param>
    private void getSingleDate(ref byte[] btyReturnValue, int intOffset, string strDate)
    {
      // Packs the four digit characters into two BCD bytes, with the last two digits first. For
      // example, "1234" gives byte[offset] = 0x34 and byte[offset+1] = 0x12. strDate must have at
      // least four characters, and non-digits produce meaningless nibbles.
      char chrDate = (char)(strDate[3] - 48);
      chrDate += (char)((strDate[2] - 48) * 16);
      btyReturnValue[intOffset] = (byte)chrDate;
      chrDate = (char)(strDate[1] - 48);
      chrDate += (char)((strDate[0] - 48) * 16);
      btyReturnValue[1 + intOffset] = (byte)chrDate;
    }

    /// <summary>
    /// Parst die ID Eintrag einen Wert 16-Bit Wert für die LLFunction SetFirstDatesTable
    /// </summary>
    /// <param name="btyReturnValue">Das Array in dem der geparste Datum als Referenz zurückgegeben wird.</param>
    /// <param name="intOffset">Der Offset in btyReturnValue an dem der geparste Datum gespeichert werden soll.</param>
    /// <param name="intID">Die ID, die geparst werden soll.</param>
    private void getCalibrator(ref byte[] btyReturnValue, int intOffset, int intID)
    {
      // Stores only the lower 16 bits, low byte first. For example, 0x1234 gives 0x34 and then
      // 0x12, and 70000 (0x11170) gives 0x70 and 0x11.
      btyReturnValue[intOffset] = (byte)(intID & 0xFF);
      btyReturnValue[1 + intOffset] = (byte)((intID & 0xFF00) / 0x100);
    }

    #endregion

    #region Data Creation Tasks

    /// <summary>
    /// Sammelt alle Daten aus einer Reihe der Matrix ein und gibt diese an den Datenexporter weiter.
    /// </summary>
    /// <param name="devVisitor">Der Datenexporter.</param>
    /// <param name="intMatrix">Die aktuelle Matrix-Nummer.</param>
    /// <param name="arlRows">Die Zeilen, die abgefragt werden sollen.</param>
    /// <param name="intMaxColumns">Die maximale Anzahl der Spalten auf der Matrix</param>
    /// <param name="clpProgress">Die Fortschrittsanzeige.</param>
    public void collectData(IDataExport devVisitor, int intMatrix, List<int> arlRows, int intMaxColumns, CalculatedProgress clpProgress)
    {
      int intNumberOfChannels;
      int[] intMaxChannelArray = getDefaultMaxChannelArray(arlRows.Count);
      IPage pagPage = null;
      ValidPage vapValidPage = null;

      for (int row = 0; row < arlRows.Count; row++)
      {
        intNumberOfChannels = 1;
        for (int channel = 0; channel < intNumberOfChannels; channel++)
        {
          // The progress total is recomputed on every channel pass. Rows not yet visited count as
          // 15 channels, and visited rows count with their real channel count. For example, with 2
          // rows and 20 columns the total is 2·15·20 = 600 at first, and 3·20 + 15·20 = 360 after
          // row 0 turns out to have 3 channels.
          clpProgress.SubProgressEndValue = CalcualteEndValue(intMaxColumns, intMaxChannelArray);

          for (int column = 0; column < intMaxColumns; column++)
          {
            pagPage = loadPage(intMatrix, channel, arlRows[row], column);
            pagPage.takeVisitor(devVisitor);

            try
            {
              // A NoPage is not a ValidPage, so this cast throws. The empty catch lets such pages
              // be exported without affecting the channel count.
              vapValidPage = (ValidPage)pagPage;
              // The channel count only grows. Any column reporting more channels extends the loop
              // over channels for this row.
              if (vapValidPage.NumberOfChannels > intNumberOfChannels)
              {
                intNumberOfChannels = vapValidPage.NumberOfChannels;
              }
            }
            catch (Exception ex)
            {
            }
            clpProgress.SubProgressNextStep();
          }
          intMaxChannelArray[row] = intNumberOfChannels;
          // The exporter gets one group break after each channel and one more after each row. That
          // extra break is what separates rows in the output.
          devVisitor.startNewGroup();
        }
        devVisitor.startNewGroup();
      }
    }

    /// <summary>
    /// Erzeugt ein Int-Array mit dem Wert 15 (define für max. RW-Anzahl pro Row).
    /// </summary>
    /// <param name="intSize">Die Größe des Arrays.</param>
    /// <returns>Das mit 15 gefüllte Array.</returns>
    private int[] getDefaultMaxChannelArray(int intSize)
    {
      int[] intReturnValue = new int[intSize];
      for (int i = 0; i < intSize; i++)
      {
        // 15 is only the progress estimate for rows not yet read. collectData replaces each entry
        // with the real count.
        intReturnValue[i] = 15;
      }
      return intReturnValue;
    }

    /// <summary>
    /// Errechnet die zu durchlaufenden Schritte bei der Sammlung aller Matrix Daten.
    /// </summary>
    /// <param name="intMaxColumns">Die maximale Anzahl der Spalten auf der Matrix.</param>
    /// <param name="intNumberOfChannels">Die Anzahl der mit Daten belegten RW-Nummer pro Row.</param>
    /// <returns>Die Anzahl der zu durchlaufenden Schritte.</returns>
    private int CalcualteEndValue(int intMaxColumns, int[] intNumberOfChannels)
    {
      int intReturnValue = 0;
      foreach (int intChannel in intNumberOfChannels)
      {
        intReturnValue += intChannel * intMaxColumns;
      }
      return intReturnValue;
    }

    /// <summary>
    /// Holt die Seiten die Versions-Header enthalten.
    /// </summary>
    /// <returns>Die Liste der Header-Seiten.</returns>
    public List<IPage> getHeaderPages()
    {
      List<IPage> returnPages = new List<IPage>();
      // Row 11, columns 1 and 2, are the same pages GetTabellenText reads as type text and serial
      // number.
      returnPages.Add(loadPage(0, 0, SYSTEMROW, 1));
      returnPages.Add(loadPage(0, 0, SYSTEMROW, 2));
      return returnPages;
    }

    #endregion

    #region Macro Functions

    /// <summary>
    /// Diese Methode führt ein Macro aus (Transaktionsbefehle).
    /// </summary>
    /// <param name="strFilePath">Der Ausgabepfad der Kommunikaions-Dokumentations-Datei.</param>
    /// <param name="intTomeoutBetweenCommands">Die Zeit, die die Thread schlafen soll zwischen dem Aufruf von 2 Methoden.</param>
    /// <param name="pgbProgress">Die Fortschrittsanzeige.</param>
    /// <returns>Die Liste von Kommunikationsfehlern.</returns>
    public List<CommunicationErrorArgument> executeMacro(string strFilePath, int intTomeoutBetweenCommands, ProgressBar pgbProgress)
    {
      return _masMacroHandler.executeMacro(strFilePath, intTomeoutBetweenCommands, pgbProgress);
    }
    #endregion

    #region Klemmenplan

    public void createConnectionDiagram(CalculatedProgress clpProgress, int intAction, string strOutput)
    {
      PrintDialog pdPrintSettings = new PrintDialog();
      MemoryStream output = null;

      // Nothing is read from the device unless the user confirms the print dialog.
      if (DialogResult.OK == pdPrintSettings.ShowDialog())
      {
        // Room for 10 modules. Module numbers read from the device must therefore be 1 to 10, or
        // GetModuleInfo's indexing throws.
        Modul[] modules = new Modul[10];
        TabellenText texte = new TabellenText();

        try
        {
          clpProgress.Show();
          clpProgress.SubProgressStartValue = 0;
          clpProgress.SubProgressEndValue = 5;
          clpProgress.SubProgressStepValue = 1;

          GetTabellenText(ref texte);
          clpProgress.SubProgressNextStep();

          // Each call scans one row (5 to 8) with its own module and terminal columns. Only the
          // bus row (8) skips the per-channel active check.
          GetModuleInfo(5, 17, 18, true, ref modules, ModulTyp.Input);
          clpProgress.SubProgressNextStep();

          GetModuleInfo(6, 6, 7, true, ref modules, ModulTyp.Pt100);
          clpProgress.SubProgressNextStep();

          GetModuleInfo(7, 14, 15, true, ref modules, ModulTyp.Output);
          clpProgress.SubProgressNextStep();

          GetModuleInfo(8, 4, 5, false, ref modules, ModulTyp.Bus);
          clpProgress.SubProgressNextStep();

          output = new MemoryStream();
          byte[] arrData = Encoding.ASCII.GetBytes(GetKlemmenTxt(ref modules, ref texte));
          output.Write(arrData, 0, arrData.Length);
          // Rewind so the StreamReader starts at the first character of the plan.
          output.Seek(0, SeekOrigin.Begin);

          //die zu printende Datei in der Klassenvariablen "m_streamToPrint" speichern
          //dazu am besten einen StreamReader erzeugen
          m_streamToPrint = new System.IO.StreamReader(output);

          // Druckvorgang starten:
          // print() wirft eine PrintingException, wenn das Drucken fehlschlägt.
          try
          {
            m_printFont = new Font("Courier New", 10); //der Einfachheit halber benutze ich Courier New: monotype

            // die PrintDocument-Klasse (siehe unten) erzeugen und
            // eine EventHandler-Methode ( pd_PrintPage, siehe unten)
            // anmelden:
            PrintDocument pd = new PrintDocument();
            pd.PrintPage += new PrintPageEventHandler(this.pd_PrintPage);
            // Drucker- und Seiteneinstellungen müssen von den vorher
            // erstellten Dialogen übernommen werden.
            pd.PrinterSettings = pdPrintSettings.PrinterSettings;
            // Print runs synchronously and calls pd_PrintPage for each page. That is why closing
            // m_streamToPrint right after it in the finally block is allowed.
            pd.Print();
          }
          finally
          {
            // Freigabe der Datei:
            m_streamToPrint.Close();
          }
        }
        catch (Exception ex)
        {
        }
        finally
        {
          // Any exception from reading or printing ends up in the empty catch. Whatever happens,
          // the stream and the progress window are closed here.
          if (output != null)
          {
            output.Close();
          }
          clpProgress.Close();
        }
      }
    }

    /**
     * Die Daten die ausgedruckt werden sollen, stehen in einem 
     * StreamReader auf den dann sukzessive für das Drucken zugegriffen wird.
     */
    private void pd_PrintPage(object sender, PrintPageEventArgs ev)
    {
      //linesPerPage = (# of Pixels im Druckbereich) / 
      //               (Höhe der Textzeile in Pixeln bei der gegebenen Schriftgröße)
      //=> Anzahl der Textzeilen die auf eine Seite passen:

      float linesPerPage = 0;

      // ypos ist die Variable für den y-Punkt an dem die nächste Textzeile 
      // ausgegeben werden soll
      float ypos = 0;
      // Anzahl ( count ) der auf dieser Seite ausgegebenen Textzeilen
      int count = 0;

      // leftMargin/topMargin sind die Koordinaten des Punktes an dem 
      // der Text beginnen soll ( == linke obere Ecke des Druckbereichs ).
      float leftMargin, topMargin;
      // The example below shows how many lines fit on a page. With a margin height of 1000 and a
      // font height of 16, linesPerPage is 62.5, so lines 0 to 62 (63 lines) fit.
      leftMargin = ev.MarginBounds.Left;
      topMargin = ev.MarginBounds.Top;
      String line = null;

      // linesPerPage berechnen:

      // # of Pixels im Druckbereich = ev.MarginBounds.Height
      // Textzeilenhöhe bei der Schriftgrösse = m_printFont.GetHeight(ev.Graphics)
      linesPerPage = ev.MarginBounds.Height /
                      m_printFont.GetHeight(ev.Graphics);


                          // die nächste Zeile mit StreamReader-Methode ReadLine() einlesen:
            while (count < linesPerPage && ((line = m_streamToPrint.ReadLine()) != null))
            {
                // Für das Drucken der Textzeile die y-Koordinate bestimmen:
                ypos = topMargin +
                       (count * m_printFont.GetHeight(ev.Graphics));
                // die Zeile drucken:
                ev.Graphics.DrawString(line, m_printFont,
                                       Brushes.Black, leftMargin,
                                       ypos, new StringFormat());
                // Zeilenzähler erhöhen:
                count++;
            }

            // weitere Seite drucken, solange noch Text vorhanden ist:
            ev.HasMorePages = (m_streamToPrint.Peek() >= 0);
        }

    internal void GetTabellenText(ref TabellenText text)
    {
      ValidPage page = null;

      try
      {
        // Each loadPage result is cast before use, and a NoPage makes the cast throw. One failed
        // read therefore leaves this and every later field unset, because the catch ends the
        // method.
        page = (ValidPage)loadPage(0, 0, 5, 0);
        if (page != null)
        {
          text.eingang = ((InfoPage)page).Identifier.Trim();
        }

        page = (ValidPage)loadPage(0, 0, 7, 0);
        if (page != null)
        {
          text.ausgang = ((InfoPage)page).Identifier.Trim();
        }

        page = (ValidPage)loadPage(0, 0, 6, 0);
        if (page != null)
        {
          text.pt100 = ((InfoPage)page).Identifier.Trim();
        }

        page = (ValidPage)loadPage(0, 0, 8, 0);
        if (page != null)
        {
          text.bus = ((InfoPage)page).Identifier.Trim();
        }

        page = (ValidPage)loadPage(0, 0, 5, 18);
        if (page != null)
        {
          text.klemmen = ((TextPage)page).AssistanceText.Trim();
        }

        page = (ValidPage)loadPage(0, 0, SYSTEMROW, 1);
        if (page != null)
        {
          text.typ = ((TextPage)page).Text[0].Trim();
        }

        page = (ValidPage)loadPage(0, 0, SYSTEMROW, 2);
        if (page != null)
        {
          text.FabNr = ((NumberPage)page).Value.ToString();
        }

        page = (ValidPage)loadPage(0, 0, SYSTEMROW, 11);
        if (page != null)
        {
          // The language is the selected list index. GetKlemmenTxt maps 0 to German labels and 2
          // to French labels, and resets any value above 2 to 1.
          text.sprache = (uint)((ListPage)page).CurrentElement;
        }
      }
      catch(Exception ex)
      {
      }
    }

    internal string GetKlemmenTab(ref Modul[] hardware, ref TabellenText text)
        {
            string txt = "Klemmenplan VELNEFEN Master\r\n";

            // This variant lists one tab-separated line per channel. Terminals are shown as
            // stored, and "x inaktiv" marks an empty terminal list.
            for (int i = 0; i < hardware.Length; i++)
            {
                if (hardware[i].kanal != null)
                {
                    for (int j = 0; j < hardware[i].kanal.Length; j++)
                    {
                        if (hardware[i].kanal[j].klemmen != null)
                        {
                            txt += "Modul " + (i + 1).ToString() + "\t";

                            switch (hardware[i].typ)
                            {
                                case ModulTyp.Input:
                                    txt += text.eingang + "\t";
                                    break;

                                case ModulTyp.Output:
                                    txt += text.ausgang + "\t";
                                    break;

                                case ModulTyp.Pt100:
                                    txt += text.pt100 + "\t";
                                    break;

                                case ModulTyp.Bus:
                                    txt += text.bus + "\t";
                                    break;
                            }

                            if (0 < hardware[i].kanal[j].klemmen.Length)
                            {
                                txt += hardware[i].kanal[j].klemmen + "\t";
                                txt += hardware[i].kanal[j].signal;
                            }
                            else
                            {
                                txt += "x\tinaktiv";
                            }

                            txt += "\r\n";
                        }
                    }
                }
            }

            return txt;
        }

    internal string GetKlemmenTxt(ref Modul[] hardware, ref TabellenText text)
        {
            string txt = "";
            string formatTxt = "";
            string line = "";
            int grenze = 0;

            try
            {
                txt = text.typ + " \t# " + text.FabNr + "\r\n";
                // Language indices above 2 are treated as 1, the English labels.
                if (2 < text.sprache)
                {
                    text.sprache = 1;
                }

                // Modules are expected to be filled from index 0 upward. The first module without
                // channels ends the plan.
                for (int i = 0; i < hardware.Length; i++)
                {
                    if (hardware[i].kanal == null)
                    {
                        break;
                    }

                    // The layout is 37 characters wide: a label column 0 to 14, a bar at 15, a
                    // terminal column 16 to 34, a bar at 35, then the signal text. A line is
                    // padded to 60 characters first, so inserts never run past its end.
                    txt += "".PadLeft(60, '_') + "\r\n";
                    line = "".PadRight(60, ' ') + "\r\n";

                    switch (text.sprache)
                    {
                        case 0:
                            formatTxt = "Modul "; break;
                        case 1:
                            formatTxt = "Module "; break;
                        case 2:
                            formatTxt = "Module "; break;
                        default:
                            formatTxt = "Module "; break;

                    }

                    formatTxt += (i + 1).ToString();

                    // Centres the label in the first 15 characters. For example, "Modul 1" (7
                    // characters) starts at (15 - 7) / 2 = 4.
                    line = line.Insert((15 - formatTxt.Length) / 2, formatTxt);
                    formatTxt = text.klemmen;
                    // Centres the terminal heading in the 20 characters after column 15. Headings
                    // longer than 20 characters start before column 15 and push the bars to the
                    // right.
                    line = line.Insert((15 + ((20 - formatTxt.Length) / 2)), formatTxt);
                    line = line.Insert(15, "|");
                    line = line.Insert(35, "|");
                    // The cut drops the padding and the trailing line break so the type text can
                    // follow on the same line.
                    line = line.Substring(0, 37);

                    switch (hardware[i].typ)
                    {
                        case ModulTyp.Input:
                            line += text.eingang;
                            break;

                        case ModulTyp.Output:
                            line += text.ausgang;
                            break;

                        case ModulTyp.Pt100:
                            line += text.pt100;
                            break;

                        case ModulTyp.Bus:
                            line += text.bus;
                            break;
                    }

                    txt += line + "\r\n";
                    line = "".PadRight(60, ' ') + "\r\n";
                    line = line.Insert(15, "|");
                    line = line.Insert(35, "|");
                    line = line.Substring(0, 37);

                    txt += line + "\r\n";

                    for (int j = 0; j < hardware[i].kanal.Length; j++)
                    {
                        if (hardware[i].kanal[j].klemmen != null)
                        {
                            if (0 < hardware[i].kanal[j].klemmen.Length)
                            {
                                string[] klemmen =
                                    hardware[i].kanal[j].klemmen.Split("-".ToCharArray());
                                // The terminals of a channel are written as a "-"-separated list
                                // and printed last to first, one per line.
                                for (int k = klemmen.Length - 1; 0 <= k; k--)
                                {
                                    line = "".PadRight(60, ' ') + "\r\n";

                                    // Odd channels of non-bus modules put their terminal number at
                                    // column 29, and all others at column 18. This puts paired
                                    // channels side by side in the terminal column.
                                    if (1 == j % 2 && ModulTyp.Bus != hardware[i].typ)
                                    {
                                        grenze = 29;
                                    }
                                    else
                                    {
                                        grenze = 18;
                                    }

                                    formatTxt = "xx";

                                    try
                                    {
                                        // Numbers are printed with two digits, for example "7"
                                        // becomes "07". Anything that does not parse stays "xx".
                                        formatTxt = String.Format("{0:D2}", Int32.Parse(klemmen[k]));

                                    }
                                    catch (Exception ex)
                                    {
                                    }

                                    line = line.Insert(grenze, formatTxt);
                                    line = line.Insert(15, "|");
                                    line = line.Insert(35, "|");
                                    line = line.Substring(0, 37);
                                    line += hardware[i].kanal[j].signal;

                                    txt += line + "\r\n";
                                }
                            }
                            else
                            {
                                // A channel with an empty terminal list is drawn as three "xx"
                                // lines in the same column it would use otherwise.
                                if (1 == j % 2 && ModulTyp.Bus != hardware[i].typ)
                                {
                                    grenze = 29;
                                }
                                else
                                {
                                    grenze = 18;
                                }

                                line = "".PadRight(60, ' ') + "\r\n";
                                line = line.Insert(grenze, "xx");
                                line = line.Insert(15, "|");
                                line = line.Insert(35, "|");
                                line = line.Substring(0, 37);
                                line += hardware[i].kanal[j].signal;


                                txt += line + "\r\n";

                                line = "".PadRight(60, ' ') + "\r\n";
                                line = line.Insert(grenze, "xx");
                                line = line.Insert(15, "|");
                                line = line.Insert(35, "|");
                                line = line.Substring(0, 37);

                                txt += line + "\r\n";

                                line = "".PadRight(60, ' ') + "\r\n";
                                line = line.Insert(grenze, "xx");
                                line = line.Insert(15, "|");
                                line = line.Insert(35, "|");
                                line = line.Substring(0, 37);

                                txt += line + "\r\n";
                            }
                        }
                    }
                }

                txt += "".PadLeft(60, '_') + "\r\n";
                line = "".PadRight(60, ' ') + "\r\n";
                switch (text.sprache)
                {
                    case 0:
                        formatTxt = "Netzteil"; break;
                    case 1:
                        formatTxt = "Power Supply"; break;
                    case 2:
                        formatTxt = "Alimentation"; break;
                    default:
                        formatTxt = "Power Supply"; break;
                }

                line = line.Insert((15 - formatTxt.Length) / 2, formatTxt);
                formatTxt = text.klemmen;

                line = line.Insert((15 + ((20 - formatTxt.Length) / 2)), formatTxt);
                line = line.Insert(15, "|");
                line = line.Insert(35, "|");
                line = line.Substring(0, 37);


                txt += line + "\r\n";
                // The power-supply block is fixed text with terminals x, N and L and no signal.
                txt += "               |                   |\r\n" +
                       "               |    x              | ---\r\n" +
                       "               |    N              | ---\r\n" +
                       "               |    L              | ---\r\n" +
                       "               |                   |\r\n";
            }
            catch (Exception ex)
            {
            }
            return txt;
        }

    internal string GetKlemmenTxt2(ref Modul[] hardware, ref TabellenText text)
        {
            string txt = "Klemmenplan VELNEFEN Master\r\n";

            for (int i = 0; i < hardware.Length; i++)
            {
                if (hardware[i].kanal == null)
                {
                    break;
                }

                txt += "________________________________________\r\n";
                txt += " Modul " + (i + 1).ToString() + "  | " + text.klemmen + " | ";

                switch (hardware[i].typ)
                {
                    case ModulTyp.Input:
                        txt += text.eingang + "\r\n";
                        break;

                    case ModulTyp.Output:
                        txt += text.ausgang + "\r\n";
                        break;

                    case ModulTyp.Pt100:
                        txt += text.pt100 + "\r\n";
                        break;

                    case ModulTyp.Bus:
                        txt += text.bus + "\r\n";
                        break;
                }

                txt += "          |         |\r\n";

                for (int j = 0; j < hardware[i].kanal.Length; j++)
                {
                    if (hardware[i].kanal[j].klemmen != null)
                    {
                        if (0 < hardware[i].kanal[j].klemmen.Length)
                        {
                            string[] klemmen = hardware[i].kanal[j].klemmen.Split("-".ToCharArray());
                            for (int k = klemmen.Length - 1; 0 <= k; k--)
                            {
                                string line = "          |  ";

                                // Picks the indented terminal column: even channels on modules
                                // after the first, except bus modules, and odd channels on the
                                // first module.
                                if (((0 != i    &&
                                     0 == j % 2 &&
                                     ModulTyp.Bus != hardware[i].typ) ||
                                     (1 == j % 2 &&
                                     0 == i)))
                                {
                                    line += "   ";
                                }
                                if (klemmen[k].Length < 2)
                                {
                                    line +=" ";
                                }

                                line += klemmen[k];
                                line += "                 \r\n";
                                // Places the bar at column 20, after the indent and the
                                // right-aligned terminal number. The signal text is added only on
                                // the first printed line of the channel, which is its last
                                // terminal.
                                line = line.Insert(20,"|");
                                if (klemmen.Length - 1 == k)
                                {
                                    line = line.Insert(22, hardware[i].kanal[j].signal);
                                }

                                line = line.TrimEnd(' ');
                                txt += line;
                            }
                        }
                        else
                        {
                            if ((0 != i &&
                                 0 == j % 2) ||
                                (1 == j % 2 &&
                                 0 == i))
                            {
                                txt += "          |      x  | " + hardware[i].kanal[j].signal + "\r\n";
                                txt += "          |      x  |\r\n";
                                txt += "          |      x  |\r\n";

                                // The first module gets a fourth placeholder line for an inactive
                                // channel.
                                if (0 == i)
                                {
                                    txt += "          |      x  |\r\n";
                                }
                            }
                            else
                            {
                                txt += "          |   x     | " + hardware[i].kanal[j].signal +" inaktiv\r\n";
                                txt += "          |   x     |\r\n";
                                txt += "          |   x     |\r\n";

                                if (0 == i)
                                {
                                    txt += "          |   x     |\r\n";
                                }
                            }
                        }
                    }
                }

                txt += "          |         |\r\n";
                txt += "¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯\r\n";
            }
            txt += "\r\n________________________________________\r\n";
            txt += " Netzteil | " + text.klemmen + " | Signal\r\n";
            txt += "          |         |\r\n";
            txt += "          |   x     | ---\r\n";
            txt += "          |   N     | ---\r\n";
            txt += "          |   L     | ---\r\n";
            txt += "          |         |\r\n";
            txt += "¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯¯\r\n";

            return txt;
        }

    internal void GetModuleInfo(int zeile, int spalteModul,
                                int spalteKlemmen, bool testAktiv, ref Modul[] hardware,
                                ModulTyp typ)
        {
            ValidPage page = null;
            int modul = 0;
            int kanal = 0;
            int maxKanal = 0;

            // Reads channel after channel until maxKanal, which is taken from the first page that
            // answers. If the first read already fails, maxKanal stays 0 and the loop runs only
            // once.
            do
            {
                try
                {
                    page = (ValidPage)loadPage(0, kanal, zeile, spalteModul);
                    if (page != null)
                    {
                        // The page text holds a 1-based module number, which is turned into a
                        // 0-based index. A "0" wraps to 65535 as a ushort, which throws on
                        // indexing and is handled like any other failed channel.
                        modul = (ushort)(ushort.Parse(((TextPage)page).Text[0]) - 1);
                        hardware[modul].typ = typ;

                        // The channel array is created only once per module, sized by the first
                        // page of that module. Later channels must fit into it.
                        if (null == hardware[modul].kanal)
                        {
                            maxKanal = ((TextPage)page).NumberOfChannels;
                            hardware[modul].kanal = new Kanal[maxKanal];
                        }

                        if (testAktiv)
                        {
                            page = (ValidPage)loadPage(0, kanal, zeile, 1);
                            // List index 0 counts as inactive, and any other selection counts as
                            // active.
                            hardware[modul].kanal[kanal].activ = !(0 == ((ListPage)page).CurrentElement);
                        }
                        else
                        {
                            hardware[modul].kanal[kanal].activ = true;
                        }

                        page = (ValidPage)loadPage(0, kanal, zeile, spalteKlemmen);
                        hardware[modul].kanal[kanal].klemmen = ((TextPage)page).Text[0];
                        hardware[modul].kanal[kanal].signal = "";

                        // Each module type builds its signal from its own set of columns,
                        // separated by commas. Inactive channels keep an empty signal.
                        switch (typ)
                        {
                            case ModulTyp.Input:
                                if (hardware[modul].kanal[kanal].activ)
                                {
                                    page = (ValidPage)loadPage(0, kanal, zeile, 6);
                                    hardware[modul].kanal[kanal].signal +=
                                        ((ListPage)page).Elements[((ListPage)page).CurrentElement];

                                    hardware[modul].kanal[kanal].signal += ",";

                                    page = (ValidPage)loadPage(0, kanal, zeile, 1);
                                    hardware[modul].kanal[kanal].signal +=
                                        ((ListPage)page).Elements[((ListPage)page).CurrentElement];

                                    hardware[modul].kanal[kanal].signal += ",";

                                    page = (ValidPage)loadPage(0, kanal, zeile, 2);
                                    hardware[modul].kanal[kanal].signal +=
                                        ((ListPage)page).Elements[((ListPage)page).CurrentElement];

                                    hardware[modul].kanal[kanal].signal += ",";

                                    page = (ValidPage)loadPage(0, kanal, zeile, 3);
                                    hardware[modul].kanal[kanal].signal +=
                                        ((ListPage)page).Elements[((ListPage)page).CurrentElement];
                                }
                                break;

                            case ModulTyp.Output:
                                if (hardware[modul].kanal[kanal].activ)
                                {
                                    page = (ValidPage)loadPage(0, kanal, zeile, 1);
                                    hardware[modul].kanal[kanal].signal +=
                                        ((ListPage)page).Elements[((ListPage)page).CurrentElement];

                                    hardware[modul].kanal[kanal].signal += ",";

                                    page = (ValidPage)loadPage(0, kanal, zeile, 2);
                                    hardware[modul].kanal[kanal].signal +=
                                        ((DoubleListPage)page).ElementListTwo[((DoubleListPage)page).CurrentElementTwo];
                                }
                                break;

                            case ModulTyp.Pt100:
                                if (hardware[modul].kanal[kanal].activ)
                                {
                                    page = (ValidPage)loadPage(0, kanal, zeile, 1);
                                    hardware[modul].kanal[kanal].signal +=
                                        ((ListPage)page).Elements[((ListPage)page).CurrentElement];

                                    hardware[modul].kanal[kanal].signal += ",";

                                    page = (ValidPage)loadPage(0, kanal, zeile, 2);
                                    hardware[modul].kanal[kanal].signal += ((TextPage)page).Text[0];
                                }
                                break;

                            case ModulTyp.Bus:
                                if (hardware[modul].kanal[kanal].activ)
                                {
                                    page = (ValidPage)loadPage(0, kanal, zeile, 1);
                                    hardware[modul].kanal[kanal].signal += ((TextPage)page).Text[0];

                                    hardware[modul].kanal[kanal].signal += ",";

                                    page = (ValidPage)loadPage(0, kanal, zeile, 2);
                                    hardware[modul].kanal[kanal].signal +=
                                        ((ListPage)page).Elements[((ListPage)page).CurrentElement];
                                }
                                break;
                        }

                        hardware[modul].kanal[kanal].signal = hardware[modul].kanal[kanal].signal.Trim();
                        kanal++;
                    }
                }
                catch (Exception ex)
                {
                    // A failing channel is skipped instead of ending the scan. If the page is a
                    // TextPage, the channel count is still taken from it so the loop bound is
                    // known.
                    kanal++;
                    try
                    {
                        maxKanal = ((TextPage)page).NumberOfChannels;
                    }
                    catch (Exception ex1)
                    {
                    }
                }
            } while (null != page && kanal < maxKanal);
        }

    #endregion

    #region Clone

    /// <summary>
    /// Erstellt die Clone-Datei.
    /// Die Datei enthält nur Spalten die Seiten von Matrixspalten enthalten.
    /// Matrixidentifikatoren, Matrixnamen und Seitenversionen werden in der Datei gespeichert.
    /// </summary>
    /// <param name="strPath">Der Ausgabepfad der Clonedatei.</param>
    /// <param name="arlCloneList">Die Liste der zu clonenden Seiten</param>
    /// <param name="intMaxColumns">Die maximale Anzahl der Spalten auf der Matrix</param>
    /// <param name="intTimeout">Die Wartezeit nach jedem Lesevorgang.</param>
    public void createCloneFile(string strPath, List<ValidPage> arlCloneList, int intMaxColumns, int intTimeout)
    {
      // Bundles the arguments into one array because RunWorkerAsync passes a single object.
      // doWork_createCloneFile unpacks them by position, so the order here must match its indices
      // 0 to 3.
      object[] args = new object[] {strPath,
                                    arlCloneList,
                                    intMaxColumns,
                                    intTimeout};

      startWorker(new DoWorkEventHandler(doWork_createCloneFile), args);
    }

    /// <summary>
    /// Erstellt die Clone-Datei.
    /// Die Datei enthält nur Spalten die Seiten von Matrixspalten enthalten.
    /// Matrixidentifikatoren, Matrixnamen und Seitenversionen werden in der Datei gespeichert.
    /// </summary>
    /// <param name="sender">BackgroundWorker.</param>
    /// <param name="e">DoWorkEventArgs.</param>
    private void doWork_createCloneFile(object sender, DoWorkEventArgs e)
    {
      int intFailures = 0;
      BackgroundWorker worker = (BackgroundWorker)sender;
      object[] args = (object[])e.Argument;
      string strPath = (string)args[0];
      List<ValidPage> arlCloneList = (List<ValidPage>)args[1];
      int intMaxColumns = (int)args[2];
      int intTimeout = (int)args[3];

      List<ValidPage> arlClonePages = new List<ValidPage>(200);
      int intNumberOfChannels = 1;
      IPage pagPage = null;
      ValidPage vapValidPage = null;


      // For each requested row, all columns are read for channel 0. Further channels follow as
      // soon as any page reports more of them.
      foreach (ValidPage vapPage in arlCloneList)
      {
        intNumberOfChannels = 1;
        for (int channel = 0; channel < intNumberOfChannels; channel++)
        {
          for (int column = 0; column < intMaxColumns; column++)
          {
            try
            {
              pagPage = loadPage(vapPage.Matrix, channel, vapPage.ReadRow, column);
              // A NoPage fails this cast and never reaches the clone list. It is counted as a
              // failure only if it carries an exception.
              vapValidPage = (ValidPage)pagPage;
              if (intNumberOfChannels < vapValidPage.NumberOfChannels)
              {
                intNumberOfChannels = vapValidPage.NumberOfChannels;
              }
              arlClonePages.Add(vapValidPage);
              // The pause comes after each successful read only. Failed reads move on at once.
              System.Threading.Thread.Sleep(intTimeout);
            }
            catch (Exception ex)
            {
              if (null != pagPage &&
                  pagPage.GetType().Equals(typeof(NoPage)))
              {
                NoPage npNoPage = (NoPage)pagPage;
                if (null != npNoPage.Exception)
                {
                  intFailures++;
                }
              }
            }

            if (worker.CancellationPending)
            {
              // Pushing both loop indices to their limits leaves the inner loops, and the check
              // below then leaves the outer loop.
              column = intMaxColumns;
              channel = intNumberOfChannels;
            }
          }
        }
        if (worker.CancellationPending)
        {
          break;
        }
      }

      // A cancelled run writes no file. The result is the number of failed reads, or -1 if saving
      // failed.
      if (!worker.CancellationPending && !GUIMatrixPageBuilder.saveCloneList(strPath, arlClonePages))
      {
        intFailures = -1;
      }
      e.Result = intFailures;
    }

    public void createCloneDevice(string strPath, int intLocLevel, int intTimeout)
    {
      object[] args = new object[] {strPath, intLocLevel, intTimeout};

      startWorker(new DoWorkEventHandler(doWork_createCloneDevice), args);
    }

    /// <summary>
    /// Schreibt die Seiten aus der Clone-Datei auf die Matrix.
    /// Es werden nur Seiten geschrieben, deren Loclevel mindestens dem angegebenen entspricht.
    /// </summary>
    /// <param name="sender">BackgroundWorker.</param>
    /// <param name="e">DoWorkEventArgs.</param>
    private void doWork_createCloneDevice(object sender, DoWorkEventArgs e)
    {
      List<ValidPage> arlErrorPages = new List<ValidPage>(50);
      BackgroundWorker worker = (BackgroundWorker)sender;
      object[] args = (object[])e.Argument;
      string strPath = (string)args[0];
      int intLocLevel = (int)args[1];
      int intTimeout = (int)args[2];
      int intLastErrorCode = 0;

      // The clone file is read on the worker thread, so an unreadable file surfaces as e.Error in
      // RunWorkerCompleted.
      List<ValidPage> arlCloneFile = GUIMatrixPageBuilder.loadCloneList(strPath);

      foreach (ValidPage vapValidPage in arlCloneFile)
      {
        // Only pages whose Loclevel is at least the given level are written. Pages below it are
        // neither written nor delayed.
        if (vapValidPage.Loclevel >= intLocLevel)
        {
          intLastErrorCode = write(vapValidPage.Channel,
                                   vapValidPage.WriteRow,
                                   vapValidPage.WriteColumn,
                                   vapValidPage.getMBusData());
          if (0 != intLastErrorCode)
          {
            // The result lists the pages whose write failed after all retries. An empty list means
            // every selected page was written.
            arlErrorPages.Add(vapValidPage);
          }

          System.Threading.Thread.Sleep(intTimeout);
        }
        if (worker.CancellationPending)
        {
          break;
        }
      }
      e.Result = arlErrorPages;
    }

    #endregion

    #region Worker

    /// <summary>
    /// Beendet einen Arbeitsauftrag.
    /// </summary>
    public void stopWork()
    {
      if (null != this._bgwWorker && this._bgwWorker.IsBusy)
      {
        // Waits at most 100 × 10 ms, about one second, for the worker to acknowledge the
        // cancellation. After that it is disposed either way.
        int i = 0;
        this._bgwWorker.CancelAsync();
        while (null != _bgwWorker && true == _bgwWorker.CancellationPending && i < 100)
        {
          System.Threading.Thread.Sleep(10);
          i++;
        }
        this._bgwWorker.Dispose();
      }
      // The field is always cleared, so a later startWorker starts from a clean state.
      this._bgwWorker = null;
    }

    /// <summary>
    /// Startet einen Arbeitsauftrag.
    /// </summary>
    /// <param name="doWork">Die Methode, die ausgeführt werden soll.</param>
    /// <param name="objArguments">Die Parameter, mit denen doWork() gestartet wird.</param>
    private void startWorker(DoWorkEventHandler doWork, object[] objArguments)
    {
      // Only one job runs at a time. Any running worker is cancelled before the new one starts.
      stopWork();
      this._bgwWorker = new BackgroundWorker();
      this._bgwWorker.WorkerSupportsCancellation = true;
      this._bgwWorker.DoWork += doWork;
      this._bgwWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
      this._bgwWorker.RunWorkerAsync(objArguments);
    }

    /// <summary>
    /// Meldet das Ende eines Arbeitsauftrags zurück an die GUI.
    /// </summary>
    /// <param name="sender">BackgroundWorker.</param>
    /// <param name="e">RunWorkerCompletedEventArgs.</param>
    private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // The worker is released before the GUI is told. A handler that starts a new job therefore
      // finds no old worker in its way. WorkFinishedEvent needs an attached handler, because the
      // delegate is invoked without a null check.
      if (sender == this._bgwWorker)
      {
        stopWork();
      }
      // Passes on the job's result (failure count or list of failed pages) together with any
      // exception the job threw.
      WorkFinishedEventDelegate(null == e.Error ? e.Result : null, e.Error);
    }
    #endregion
  }
}
