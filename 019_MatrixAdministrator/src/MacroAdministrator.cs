/*
 * Keeps a list of page writes that can be saved to an XML file and replayed against the device.
 * executeMacro replaces the list with the file's contents, prepares an optional progress bar, then
 * sends each entry through DeviceAdministrator.LLWrite. Each failed entry is collected as a
 * CommunicationErrorArgument. To build a macro, call clearMacro and addWritePageData before
 * saveMacroList.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;

using PageMacro;

namespace MatrixAdministrator
{
    class MacroAdministrator
    {
        /// <summary>
        /// executeMacro replaces this list entirely, so a reference taken earlier from PageDataList
        /// no longer matches the list being run.
        /// </summary>
        private List<WritePageData> _arlPageDataList;

        //Standard Constructor
        public MacroAdministrator()
        {
            _arlPageDataList = new List<WritePageData>();
        }

        public List<WritePageData> PageDataList
        {
            get { return _arlPageDataList; }
        }

        //Macro handling
        public void clearMacro()
        {
            if (null != _arlPageDataList)
            {
                _arlPageDataList.Clear();
            }
        }

        public void addWritePageData(WritePageData wpdPageData)
        {
            _arlPageDataList.Add(wpdPageData);
        }

        public void saveMacroList(string strMacroPath)
        {
            Stream fsWrite = null;
            StreamWriter txtWrite = null;
            XmlSerializer serializer = null;
            try
            {
                // FileMode.Create truncates an existing file, so saving overwrites the previous
                // macro.
                fsWrite = File.Open(strMacroPath, FileMode.Create);
                if (fsWrite != null)
                {
                    txtWrite = new StreamWriter(fsWrite, Encoding.UTF8);
                    serializer = new XmlSerializer(typeof(List<WritePageData>));
                    serializer.Serialize(txtWrite, _arlPageDataList);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The writer is closed first so its buffered XML is flushed before the stream
                // underneath is closed.
                if (txtWrite != null)
                {
                    txtWrite.Close();
                }
                if (fsWrite != null)
                {
                    fsWrite.Close();
                }
            }
        }

        public List<CommunicationErrorArgument> executeMacro(string strFilePath, int intTomeoutBetweenCommands, ProgressBar pgbProgress)
        {
            List<CommunicationErrorArgument> errorList = null;
            // The old list is emptied first, so if loading fails the object is left holding no
            // entries.
            clearMacro();

            try
            {
                _arlPageDataList = loadMacroList(strFilePath);

                initialiseProgressBar(pgbProgress);
                errorList = writePageMacro(intTomeoutBetweenCommands, pgbProgress);
            }
            catch (Exception ex)
            {
                // errorList is still null when the exception came from loadMacroList or from
                // inside writePageMacro, so the result then holds only this entry, with error
                // number 4000 and the exception text.
                if (errorList == null)
                {
                    errorList = new List<CommunicationErrorArgument>(1);
                }
                errorList.Add(new CommunicationErrorArgument(-1, -1, -1, -1, "", 4000, ex.ToString()));
            }
            return errorList;
        }

        //load a Macro
        //try/catch blocks are thrown back
        private List<WritePageData> loadMacroList(string strFilePath)
        {
            List<WritePageData> arlPageDataList = new List<WritePageData>(20);
            Stream fsRead = null;
            StreamReader txtRead = null;
            XmlSerializer serializer = null;
            try
            {
                // FileMode.Open throws if the file does not exist; the catch block passes that on
                // to executeMacro.
                fsRead = File.Open(strFilePath, FileMode.Open);
                if (fsRead != null)
                {
                    txtRead = new StreamReader(fsRead, Encoding.UTF8);
                    serializer = new XmlSerializer(typeof(List<WritePageData>));
                    arlPageDataList = (List<WritePageData>)serializer.Deserialize(txtRead);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {

                if (txtRead != null)
                {
                    txtRead.Close();
                }
                if (fsRead != null)
                {
                    fsRead.Close();
                }
            }
            return arlPageDataList;
        }

        //execute a Macro
        private void initialiseProgressBar(ProgressBar pgbProgress)
        {
            if (pgbProgress != null)
            {
                // One step per entry, so Value reaches Maximum after the last write; for example
                // 12 entries give Maximum 12 and 12 increments.
                pgbProgress.Maximum = _arlPageDataList.Count;
                pgbProgress.Step = 1;
                pgbProgress.Value = 0;
            }
        }

        private List<CommunicationErrorArgument> writePageMacro(int intTimeoutBetweenCommands, ProgressBar pgbProgress)
        {
            List<CommunicationErrorArgument> arlErrorList = new List<CommunicationErrorArgument>(5);
            int Err = 0;
            foreach (WritePageData wpdMacro in _arlPageDataList)
            {
                // Reset for each entry so the check below reflects only this entry's write.
                Err = 0;
                // The string's character count is passed as the data length.
                DeviceAdministrator.LLWrite(ref Err, wpdMacro.Channel, wpdMacro.Column, wpdMacro.Row,
                    wpdMacro.MBusDataString, wpdMacro.MBusDataString.Length);

                //if the ProgressBar exists increment by one
                if (pgbProgress != null)
                {
                    pgbProgress.Increment(1);
                }

                if (Err != 0)
                {
                    // Matrix is recorded as 0, and the record takes row before column while
                    // LLWrite takes column before row.
                    arlErrorList.Add(new CommunicationErrorArgument(0, wpdMacro.Channel, wpdMacro.Row, wpdMacro.Column, wpdMacro.MBusDataString,
                        Err, DeviceAdministrator.getLastErrorMessage()));
                }

                //wait ms between commands
                System.Threading.Thread.Sleep(intTimeoutBetweenCommands);
            }
            return arlErrorList;
        }
    }
}
