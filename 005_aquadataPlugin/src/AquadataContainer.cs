/*
 * Holds one meter reading and writes it to a text file. The reading has M-Bus identity fields, a
 * status byte with one flag property per bit, and a 14-slot array of date and volume pairs. Slot 0
 * holds the current time and counter value, and slot 1 holds the last reference day. Several
 * properties read and write those two slots, so they and Logger show the same data. saveContainer
 * builds tab-aligned "label = value" lines from localized labels, and saveFile writes them out,
 * replacing any existing file.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace aquadataPlugin
{
    /// <summary>
    /// Enthält das berechnete Ergebnis des Berechnungvorgangs.
    /// Enthält Methoden zum speichern des Ergebnisses in eine Datei.
    /// </summary>
    public class AquadataContainer
    {
        /// <summary>
        /// Enthält eine Wertestruktur bestehend aus 
        /// Datum und Zaehlerstand.
        /// </summary>
        public struct strDateVolumeTupel
        {
            /// <summary>
            /// Raw counter value. VolumeM3 treats it as thousandths of a cubic metre.
            /// </summary>
            private int _intVolume;
            private DateTime _dteTimePoint;
            /// <summary>
            /// Zaehlerstand des Wertestrucktupels.
            /// </summary>
            public int Volume 
            {
                get
                {
                    return _intVolume;
                }
                set
                {
                    _intVolume = value;
                }
            }
            /// <summary>
            /// Zaehlerstand des Wertestrucktupels in m3.
            /// </summary>
            public double VolumeM3
            {
                get
                {
                    // Divides by 1000.0 rather than 1000, so the fraction is kept: 12345 gives
                    // 12.345, where integer division would give 12.
                    return _intVolume / 1000.0;
                }
            }
            /// <summary>
            /// Datum des Wertestrucktupels.
            /// </summary>
            public DateTime TimePoint 
            {
                get
                {
                    return _dteTimePoint;
                }
                set
                {
                    _dteTimePoint = value;
                }
            }
        }

        /// <summary>
        /// Written to the file under the MBusadresse label.
        /// </summary>
        private int _intMBusPrimaryAddress;
        /// <summary>
        /// Written to the file under the Seriennummer label; _intFabricationNumber is not written
        /// by saveContainer.
        /// </summary>
        private int _intMbusSecondaryAddress;
        /// <summary>
        /// Numeric medium code that getMedium turns into a localized label for codes 0 to 15.
        /// </summary>
        private int _intMbusMedium;
        private string _strMbusVersionbyte;
        private byte _bytMbusAccessByte;
        private int _intFabricationNumber;
       
        /// <summary>
        /// Kept outside the logger array and not written by saveContainer; only StichtagNächster
        /// and the copy constructor touch it.
        /// </summary>
        private DateTime _dtaDatumStichtagNächster;
        private DateTime _dtaSystemwinterzeitBeiAuslesung;
        private int _intImpulswert;
        private String _strMbusManufacturer;
        private String _strMesstellenbezeichnung;

        /// <summary>
        /// The array has a fixed length of 14 and is created per instance, with every entry
        /// starting at 0 and DateTime.MinValue. Index 0 backs DatumUhrzeit, Zaehlerstand and
        /// ZaehlerstandM3. Index 1 backs StichtagLetzter, ZaehlerstandStichtag and
        /// ZaehlerstandM3Stichtag. The other entries can only be reached through Logger.
        /// </summary>
        private strDateVolumeTupel[] _lstDateVolumes = new strDateVolumeTupel[14];

        /// <summary>
        /// Bit field read and changed by the flag properties through the masks 64, 32, 16, 8 and 4.
        /// Those properties leave bits 0, 1 and 7 as they are, which only Statusbyte can change.
        /// </summary>
        private byte _bytStatusByte;
        /// <summary>
        /// Separate flag that is not part of _bytStatusByte, so the status-byte properties never
        /// affect it.
        /// </summary>
        private bool _bolSperrbitSet;

        /// <summary>
        /// Leaves the string fields null and all numbers, dates and logger entries at their
        /// defaults.
        /// </summary>
        public AquadataContainer()
        {
        }

        /// <summary>
        /// Copies every field from ContainerToCopy into this new instance. The logger entries are
        /// copied one by one into this instance's own array, so later changes to either container's
        /// Logger do not show up in the other.
        /// </summary>
        public AquadataContainer(AquadataContainer ContainerToCopy)
        {
            _intMBusPrimaryAddress = ContainerToCopy._intMBusPrimaryAddress;
            _intMbusSecondaryAddress = ContainerToCopy._intMbusSecondaryAddress;
            _intMbusMedium = ContainerToCopy._intMbusMedium;
            _strMbusVersionbyte = ContainerToCopy._strMbusVersionbyte;
            _bytMbusAccessByte = ContainerToCopy._bytMbusAccessByte;
            _intFabricationNumber = ContainerToCopy._intFabricationNumber;
            // The bound of 14 matches the fixed array length; both must change together.
            for (int lngPointer = 0; lngPointer < 14; lngPointer++)
            {
                // Assigning to a property of an array element works because an array element of a
                // struct type is a variable, so the entry is changed in place.
                _lstDateVolumes[lngPointer].TimePoint = ContainerToCopy._lstDateVolumes[lngPointer].TimePoint;
                _lstDateVolumes[lngPointer].Volume = ContainerToCopy._lstDateVolumes[lngPointer].Volume;
            }
            _dtaDatumStichtagNächster = ContainerToCopy._dtaDatumStichtagNächster;
            _dtaSystemwinterzeitBeiAuslesung = ContainerToCopy._dtaSystemwinterzeitBeiAuslesung;
            _intImpulswert = ContainerToCopy._intImpulswert;
            _strMbusManufacturer = ContainerToCopy._strMbusManufacturer;
            _strMesstellenbezeichnung = ContainerToCopy._strMesstellenbezeichnung;
            _bytStatusByte = ContainerToCopy._bytStatusByte;
            _bolSperrbitSet = ContainerToCopy._bolSperrbitSet;
        }

        /// <summary>
        /// Gibt oder setzt das Zugriffsbyte.
        /// </summary>
        public byte MbusAccessByte
        {
            get
            {
                return _bytMbusAccessByte;
            }
            set
            {
                _bytMbusAccessByte = value;
            }
        }

        /// <summary>
        /// Gibt oder setzt die Seriennummer.
        /// </summary>
        public int FabricationNumber
        {
            set
            {
                _intFabricationNumber = value;
            }
            get
            {
                return _intFabricationNumber;
            }
        }

        /// <summary>
        /// Gibt oder setzt das Statusbyte.
        /// </summary>
        public byte Statusbyte
        {
            get
            {
                return _bytStatusByte;
            }
            set
            {
                _bytStatusByte = value;
            }
        }

        /// <summary>
        /// Gibt oder setzt den Wert, der bestimmt ob im Statusbyte die 
        /// Manipulation gesetzt ist.
        /// </summary>
        public Boolean Manipulation
        {
            set
            {
                if(value)
                {
                    // OR with 64 sets only bit 6 and keeps every other flag.
                    _bytStatusByte = (byte)(_bytStatusByte | 64);
                }
                else
                {
                    // 191 is 64 inverted within one byte, so only bit 6 is cleared: a status of 72
                    // (64 + 8) becomes 8, keeping the device-error flag.
                    _bytStatusByte = (byte)(_bytStatusByte & 191);
                }
            }
            get
            {
                // Any nonzero result of the mask means the bit is set, so the getter ignores all
                // other bits.
                return ((_bytStatusByte & 64) > 0);
            }
        }

        /// <summary>
        /// Gibt oder setzt den Wert, der bestimmt ob im Statusbyte die 
        /// Infoflash-Fehler gesetzt ist.
        /// </summary>
        public Boolean InfoFlashFehler
        {
            set
            {
                if(value)
                {
                    // Same pattern as Manipulation, using bit 5 (value 32).
                    _bytStatusByte = (byte)(_bytStatusByte | 32);
                }
                else
                {
                    // 223 is 255 minus 32, so only bit 5 is cleared.
                    _bytStatusByte = (byte)(_bytStatusByte & 223);
                }
            }
            get
            {
                return ((_bytStatusByte & 32) > 0);
            }
        }

        /// <summary>
        /// Gibt oder setzt den Wert, der bestimmt ob im Statusbyte die Kommunikationsfehler gesetzt ist.
        /// </summary>
        public Boolean Kommunikationsfehler
        {
            set
            {
                if(value)
                {
                    // Bit 4 (value 16); 239 in the else branch clears only this bit.
                    _bytStatusByte = (byte)(_bytStatusByte | 16);
                }
                else
                {
                    _bytStatusByte = (byte)(_bytStatusByte & 239);
                }
            }
            get
            {
                return ((_bytStatusByte & 16) > 0);
            }
        }

        /// <summary>
        /// Gibt oder setzt den Wert, der bestimmt ob im Statusbyte die Gerätefehler gesetzt ist.
        /// </summary>
        public Boolean Gerätefehler
        {
            set
            {
                if(value)
                {
                    // Bit 3 (value 8); 247 in the else branch clears only this bit.
                    _bytStatusByte = (byte)(_bytStatusByte | 8);
                }
                else
                {
                    _bytStatusByte = (byte)(_bytStatusByte & 247);
                }
            }
            get
            {
                return ((_bytStatusByte & 8) > 0);
            }
        }

        /// <summary>
        /// Gibt oder setzt den Wert, der bestimmt ob im Statusbyte der 
        /// Batterie Fehler gesetzt ist.
        /// </summary>
        public Boolean BatterieLow
        {
            set
            {
                if(value)
                {
                    // Bit 2 (value 4); 251 in the else branch clears only this bit.
                    _bytStatusByte = (byte)(_bytStatusByte | 4);
                }
                else
                {
                    _bytStatusByte = (byte)(_bytStatusByte & 251);
                }
            }
            get
            {
                return ((_bytStatusByte & 4) > 0);
            }
        }

        /// <summary>
        /// Gibt oder setzt das Datum des letzten Stichtags.
        /// </summary>
        public DateTime StichtagLetzter
        {
            set
            {
                // Shares logger slot 1 with ZaehlerstandStichtag, so this date and that counter
                // value form one pair.
                _lstDateVolumes[1].TimePoint = value;
            }
            get
            {
                return _lstDateVolumes[1].TimePoint;
            }
        }

        /// <summary>
        /// Gibt oder setzt das Datum des nächsten Stichtags.
        /// </summary>
        public DateTime StichtagNächster
        {
            set
            {
                // Stored in its own field, unlike StichtagLetzter, so it never appears in Logger.
                _dtaDatumStichtagNächster = value;
            }
            get
            {
                return _dtaDatumStichtagNächster;
            }
        }

        /// <summary>
        /// Gibt oder setzt das Datum unt die Uhrzeit beim auslesen/schreiben des Geräts.
        /// </summary>
        public DateTime DatumUhrzeit
        {
            set
            {
                // Writes logger slot 0, the same entry whose Volume is Zaehlerstand.
                _lstDateVolumes[0].TimePoint = value;
            }
            get
            {
                return _lstDateVolumes[0].TimePoint;
            }
        }

        /// <summary>
        /// Gibt oder setzt die Systemwinterzeit die im Zähler gesetzt ist.
        /// </summary>
        public DateTime SystemWinterzeit
        {
            get
            {
                return _dtaSystemwinterzeitBeiAuslesung;
            }
            set
            {
                _dtaSystemwinterzeitBeiAuslesung = value;
            }
        }

        /// <summary>
        /// Gibt oder setzt den ManufacturerString.
        /// </summary>
        public String MbusManufacturer
        {
            set
            {
                _strMbusManufacturer = value;
            }
            get
            {
                return _strMbusManufacturer;
            }
        }

        /// <summary>
        /// Gibt oder setzt den Impulswert des Geräts.
        /// </summary>
        public int Impulswert 
        {
            set
            {
                _intImpulswert = value;
            }
            get
            {
                return _intImpulswert;
            }
        }

        /// <summary>
        /// Gibt oder setzt den MBus Primäradresse des Geräts.
        /// </summary>
        public int MBusAdresse 
        {
            set
            {
                _intMBusPrimaryAddress = value;
            }
            get
            {
                return _intMBusPrimaryAddress;
            }
        }

        /// <summary>
        /// Gibt oder setzt das Medium des Zählers.
        /// </summary>
        public int MbusMedium
        {
            set
            {
                _intMbusMedium = value;
            }
            get
            {
                return _intMbusMedium;
            }
        }

        /// <summary>
        /// Gibt oder setzt die Messstellenbezeichnung.
        /// </summary>
        public String Messtellenbezeichnung 
        {
            set
            {
                _strMesstellenbezeichnung = value;
            }
            get
            {
                return _strMesstellenbezeichnung;
            }
        }

        /// <summary>
        /// This value, not FabricationNumber, is what saveContainer writes on the Seriennummer
        /// line.
        /// </summary>
        public int MbusSekundaeradresse 
        {
            set
            {
                _intMbusSecondaryAddress = value;
            }
            get
            {
                return _intMbusSecondaryAddress;
            }
        }

        /// <summary>
        /// Gibt oder setzt den Zustand des Sperrbits.
        /// </summary>
        public Boolean Sperrbit 
        {
            set
            {
                _bolSperrbitSet = value;
            }
            get
            {
                return _bolSperrbitSet;
            }
        }

        /// <summary>
        /// Gibt oder setzt die Mbus-Firmware-Version.
        /// </summary>
        public String MbusVersion 
        {
            set
            {
                _strMbusVersionbyte = value;
            }
            get
            {
                return _strMbusVersionbyte;
            }
        }

        /// <summary>
        /// Gibt oder setzt den aktuellen Zaehlerstand.
        /// </summary>
        public int Zaehlerstand 
        {
            set
            {
                // Same storage as ZaehlerstandM3; setting either one replaces the other.
                _lstDateVolumes[0].Volume = value;
            }
            get
            {
                return _lstDateVolumes[0].Volume;
            }
        }

        /// <summary>
        /// Gibt oder setzt den aktuellen Zaehlerstand in m3.
        /// </summary>
        public double ZaehlerstandM3 
        {
            set
            {
                // Multiplies by 1000 and casts to int, which drops any fraction, so 12.3456 is
                // stored as 12345. Binary rounding can also lose one unit: 1.005 times 1000
                // evaluates to slightly below 1005 and is stored as 1004.
                _lstDateVolumes[0].Volume = (int)(value * 1000.0);
            }
            get
            {
                return _lstDateVolumes[0].Volume / 1000.0;
            }
        }

        /// <summary>
        /// Gibt oder setzt den Zaehlerstand beim letzten Stichtag.
        /// </summary>
        public int ZaehlerstandStichtag
        {
            get
            {
                return _lstDateVolumes[1].Volume;
            }
            set
            {
                _lstDateVolumes[1].Volume = value;
            }
        }
        /// <summary>
        /// Gibt oder setzt den Zaehlerstand beim letzten Stichtag in m3.
        /// </summary>
        public double ZaehlerstandM3Stichtag
        {
            // Read-only view of slot 1; to change the value, set ZaehlerstandStichtag.
            get
            {
                return _lstDateVolumes[1].Volume / 1000.0;
            }
        }

        /// <summary>
        /// Returns the internal array itself, so changing an entry through Logger also changes the
        /// slot-0 and slot-1 properties of this container.
        /// </summary>
        public strDateVolumeTupel[] Logger
        {
            get
            {
                return _lstDateVolumes;
            }
        }

        /// <summary>
        /// Methode zum speichern des Containers.
        /// </summary>
        /// <param name="strFilePath">Kompletter Dateipfad in die gespeichert werden soll.</param>
        public void saveContainer(String strFilePath)
        {
            // CreateInstance returns the shared single instance, so repeated saves do not create
            // new formatters.
            ResourceFormatter clsRscFormat = ResourceFormatter.CreateInstance();
            // 500 is only the starting capacity; the builder grows if the lines are longer.
            System.Text.StringBuilder stbData = new System.Text.StringBuilder(500);
            
            try
            {
                // Writes only day and month of the last reference date, unpadded and without the
                // year: 5 March gives "5.3 --".
                stbData.AppendLine(clsRscFormat.getString("DatumStichtag") + "\t\t= " + _lstDateVolumes[1].TimePoint.Day.ToString() + "." + _lstDateVolumes[1].TimePoint.Month.ToString() + " --");

                // Writes the slot-0 timestamp as day, month, four-digit year and 24-hour time.
                stbData.AppendLine(clsRscFormat.getString("DatumUhrzeit") + "\t\t= " + _lstDateVolumes[0].TimePoint.ToString("dd.MM.yyyy HH:mm"));
                // The number of tabs differs per line so the "=" signs line up for labels of
                // different lengths.
                stbData.AppendLine(clsRscFormat.getString("Impulswert") + "\t\t= " + _intImpulswert.ToString());
                stbData.AppendLine(clsRscFormat.getString("MBusadresse") + "\t\t= " + _intMBusPrimaryAddress.ToString());
                // getMedium returns an empty text for medium codes outside 0 to 15, which leaves
                // the value after "=" blank.
                stbData.AppendLine(clsRscFormat.getString("MbusMedium") + "\t\t\t= " + getMedium());
                // A null designation is written as nothing, because string concatenation treats
                // null as empty.
                stbData.AppendLine(clsRscFormat.getString("Messstellenbezeichnung") + "\t= " + _strMesstellenbezeichnung);
                stbData.AppendLine(clsRscFormat.getString("Seriennummer") + "\t\t= " + _intMbusSecondaryAddress.ToString());
                // Raw counter value, not the m3 figure.
                stbData.AppendLine(clsRscFormat.getString("Zaehlerstand") + "\t\t= " + _lstDateVolumes[0].Volume.ToString());
                stbData.AppendLine(clsRscFormat.getString("ZaehlerstandStichtag") + "\t= " + _lstDateVolumes[1].Volume.ToString());

                // The lines are only written after all have been built, so an error while
                // formatting leaves any existing file unchanged.
                saveFile(strFilePath, stbData);
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Speichert den übergebenen String in die Datei.
        /// </summary>
        /// <param name="strFilePath">Path to the file.</param>
        /// <param name="stbData">Data to save in the file.</param>
        private void saveFile(String strFilePath, System.Text.StringBuilder stbData)
        {
            // Starts as null so the finally block can tell whether File.Create got far enough to
            // open a stream.
            FileStream stmSavefile = null;
            byte[] arrbytData;

            try
            {
                // File.Create creates the file or truncates an existing one, so the previous
                // content is lost once this line succeeds.
                stmSavefile = File.Create(strFilePath);
                // Encoding.Default depends on the runtime and the system, so characters such as
                // umlauts in the labels are written in that encoding, not in a fixed one.
                arrbytData = System.Text.Encoding.Default.GetBytes(stbData.ToString());
                stmSavefile.Write(arrbytData, 0, arrbytData.Length);
                // Flush pushes the buffered bytes to the file before Close runs in finally.
                stmSavefile.Flush();
            }
            catch(Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Closes the stream on success and after a failed Write, releasing the file handle
                // in both cases.
                if(stmSavefile != null)
                {
                    stmSavefile.Close();
                }
            }
        }

        /// <summary>
        /// Maps _intMbusMedium to a localized medium label through ResourceFormatter: 7 gives the
        /// text stored under "Wasser", and 15 the text under "Unbekannt".
        /// </summary>
        private string getMedium()
        {
            // Stays empty for codes that no case matches, such as negative values or values above
            // 15.
            string returnString = "";
            ResourceFormatter clsRscFormat = ResourceFormatter.CreateInstance();

            switch (_intMbusMedium)
            {
                case 0:
                    // Code 0 and code 15 have separate resource keys, so they can show different
                    // texts.
                    returnString = clsRscFormat.getString("undefiniert");
                    break;
                case 1:
                    returnString = clsRscFormat.getString("Oel");
                    break;
                case 2:
                    returnString = clsRscFormat.getString("Elektrizitaet");
                    break;
                case 3:
                    returnString = clsRscFormat.getString("Gas");
                    break;
                case 4:
                    returnString = clsRscFormat.getString("WaermeRueck");
                    break;
                case 5:
                    returnString = clsRscFormat.getString("Dampf");
                    break;
                case 6:
                    returnString = clsRscFormat.getString("Warmwasser");
                    break;
                case 7:
                    returnString = clsRscFormat.getString("Wasser");
                    break;
                case 8:
                    returnString = clsRscFormat.getString("HCA");
                    break;
                case 9:
                    returnString = clsRscFormat.getString("Druckluft");
                    break;
                case 10:
                    returnString = clsRscFormat.getString("KuehlungRueck");
                    break;
                case 11:
                    returnString = clsRscFormat.getString("KuehlungVor");
                    break;
                case 12:
                    returnString = clsRscFormat.getString("WaermeVor");
                    break;
                case 13:
                    returnString = clsRscFormat.getString("WaermeKuehlung");
                    break;
                case 14:
                    returnString = clsRscFormat.getString("BusSystem");
                    break;
                case 15:
                    returnString = clsRscFormat.getString("Unbekannt");
                    break;

            } // switch

            // Whatever getString returns is passed on unchanged, including an empty text when the
            // lookup fails.
            return returnString;
        }

    }
}
