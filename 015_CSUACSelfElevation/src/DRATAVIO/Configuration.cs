/*
 * Keeps settings identified by section, tag and key in two lists: defaults set in code and current
 * values read from text configuration files. Lookups try the current list first and fall back to
 * the defaults. ReadConfigFile parses each line: text after "//" is dropped, "key = value" stores
 * a value under the active section and tag, a 38-character brace token sets the tag, and "[name]"
 * starts a section and resets the tag. Most methods catch errors and append their text to
 * Exceptions instead of throwing. Diagnostic lines go to the log stream when one is set and are
 * otherwise buffered in LogStrings.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;

namespace DRATAVIO
{
    public class Configuration
    {
        /// <summary>
        /// One setting. All lookups compare Section, Tag and Key with string ==, so null and "" are
        /// different values.
        /// </summary>
        public class Parameter
        {
            private string m_sSection;
            private string m_sTag;
            private string m_sKey;
            private string m_sValue;

            public string Section
            {
                get { return m_sSection; }
                set { this.m_sSection = value; }
            }

            public string Tag
            {
                get { return m_sTag; }
                set { this.m_sTag = value; }
            }

            public string Key
            {
                get { return m_sKey; }
                set { this.m_sKey = value; }
            }

            public string Value
            {
                get { return m_sValue; }
                set { this.m_sValue = value; }
            }

            /// <summary>
            /// Copy constructor used when returning search results, so changing a returned
            /// Parameter does not alter the stored setting.
            /// </summary>
            public Parameter(Parameter p)
            {
                this.Section = p.Section;
                this.Tag     = p.Tag;
                this.Key     = p.Key;
                this.Value   = p.Value;
            }

            public Parameter(string sSection,
                             string sTag,
                             string sKey,
                             string sValue)
            {
                this.Section = sSection;
                this.Tag     = sTag;
                this.Key     = sKey;
                this.Value   = sValue;
            }
        }

        /// <summary>
        /// Paths already passed to ReadConfigFile(string), used to read each exact path string at
        /// most once.
        /// </summary>
        private StringCollection m_FileNames;
        /// <summary>
        /// Error texts gathered by the methods below; cleared at the start of each ReadConfigFile
        /// call.
        /// </summary>
        private StringCollection m_Exceptions;
        /// <summary>
        /// Log lines kept here, each with a trailing CRLF, while no log stream is available.
        /// </summary>
        private StringCollection m_LogStrings;
        private StreamWriter m_LogStream;

        /// <summary>
        /// Values set through SetDefaultParameter, used only when the current list has no match.
        /// </summary>
        private List<Parameter> m_DefaultParameter;
        /// <summary>
        /// Values read from configuration files or set through SetParameter.
        /// </summary>
        private List<Parameter> m_CurrentParameter;

        /// <summary>
        /// Non-null only when the path constructor opened the log stream itself; the finalizer uses
        /// this to close only a stream this instance owns.
        /// </summary>
        private string m_LogFile;

        /// <summary>
        /// The caller keeps ownership of logStream: m_LogFile stays null, so the finalizer will not
        /// close it.
        /// </summary>
        public Configuration(StreamWriter logStream)
        {
            m_FileNames = new StringCollection();
            m_Exceptions = new StringCollection();
            m_LogStrings = new StringCollection();
            m_LogStream = logStream;
            m_DefaultParameter = new List<Parameter>();
            m_CurrentParameter = new List<Parameter>();
            m_LogFile = null;
        }

        /// <summary>
        /// Opens sFile for writing, which creates or overwrites it. If that fails, the error is
        /// recorded and LogStream stays null, so log lines are buffered in LogStrings.
        /// </summary>
        public Configuration(string sFile)
        {
            m_FileNames = new StringCollection();
            m_Exceptions = new StringCollection();
            m_LogStrings = new StringCollection();
            m_LogStream = null;
            m_DefaultParameter = new List<Parameter>();
            m_CurrentParameter = new List<Parameter>();
            m_LogFile = null;
            try
            {
                m_LogStream = new StreamWriter(sFile);
                m_LogFile = sFile;
            }
            catch (Exception e)
            {
                m_Exceptions.Add(e.ToString() + "\r\nLog File: new StreamWriter failed - File = " + sFile);
            }
        }

        /// <summary>
        /// Closes the stream only when it was opened by the path constructor.
        /// </summary>
        ~Configuration()
        {
            if (null != m_LogFile  &&  null != m_LogStream)
            {
                m_LogStream.Close();
            }
        }

        public StringCollection FileNames
        {
            get { return m_FileNames; }
        }

        public StringCollection Exceptions
        {
            get { return m_Exceptions; }
        }

        public StringCollection LogStrings
        {
            get { return m_LogStrings; }
        }

        public StreamWriter LogStream
        {
            get { return m_LogStream; }
            set { this.m_LogStream = value; }
        }

        /// <summary>
        /// Writes to the stream if there is one, otherwise buffers the text. A failed write is
        /// recorded in Exceptions and does not fall back to the buffer.
        /// </summary>
        private void LogString(string sText)
        {
            try
            {
                if (null != m_LogStream)
                {
                    m_LogStream.WriteLine(sText);
                }
                else
                {
                    m_LogStrings.Add(sText + "\r\n");
                }
            }
            catch (Exception e)
            {
                m_Exceptions.Add(e.ToString() + "\r\nText = " + sText);
            }
        }

        /// <summary>
        /// Parses the whole stream into the current list. Section and tag persist from line to line
        /// until a later line changes them. An error on one line is recorded and the loop
        /// continues, so the result is true whenever the stream is read to its end.
        /// </summary>
        private bool ReadConfig (System.IO.StreamReader input)
        {
            bool bResult = false;

            try
            {
                int iIndex1, iIndex2;
                string sLine;
                string sSection = null;
                string sTag = null;

                while (null != (sLine = input.ReadLine()))
                {
                    try
                    {
                        string sKey = null;
                        string sValue = null;

                        Trace.WriteLine(sLine);
                        iIndex1 = sLine.IndexOf("//");
                        if (-1 != iIndex1)
                        {
                            sLine = sLine.Substring(0, iIndex1);
                        }
                        // Only spaces and tabs are trimmed, not other whitespace.
                        sLine = sLine.TrimStart(' ', '\t').TrimEnd(' ', '\t');

                        // The '=' test runs first, so any line containing '=' is an assignment
                        // even if it also has brackets or braces. The key is the text before the
                        // first '=' and the value is the rest: "a = b = c" gives key "a", value "b
                        // = c".
                        iIndex1 = sLine.IndexOf('=');
                        if (-1 != iIndex1)
                        {
                            sKey = sLine.Substring(0, iIndex1).TrimStart(' ', '\t').TrimEnd(' ', '\t');
                            if (iIndex1 < sLine.Length)
                            {
                                sValue = sLine.Substring(iIndex1 + 1, sLine.Length - (iIndex1 + 1)).TrimStart(' ', '\t').TrimEnd(' ', '\t');
                            }
                            // "a =" stores an empty string; a line with an empty key such as "= x"
                            // is ignored.
                            if (null != sValue  &&  String.Empty != sKey)
                            {
                                // Before any section line, sSection is null and sTag is null, so
                                // the setting matches lookups that pass null for both.
                                this.SetParameter(sSection, sTag, sKey, sValue, true);
                            }
                            continue;
                        }
                        // Brace lines are checked before bracket lines, so a line with both is
                        // handled as a tag line.
                        iIndex1 = sLine.IndexOf('{');
                        if (-1 != iIndex1)
                        {
                            if (iIndex1 < sLine.Length)
                            {
                                iIndex2 = sLine.IndexOf('}', iIndex1 + 1);
                                // The tag is taken only when the first '}' after the '{' is
                                // exactly 37 characters further on. The stored tag is then the
                                // 38-character text including both braces; any other brace line
                                // leaves the tag unchanged.
                                if (37 == iIndex2 - iIndex1)
                                {
                                    sTag = sLine.Substring(iIndex1, 38);
                                }
                            }
                            continue;
                        }
                        // Lines matching none of the three forms, such as blank lines, fall
                        // through and are ignored.
                        iIndex1 = sLine.IndexOf('[');
                        if (-1 != iIndex1)
                        {
                            if (iIndex1 < sLine.Length)
                            {
                                iIndex2 = sLine.IndexOf(']', iIndex1 + 1);
                                // At least one character must lie between the brackets, so "[]" is
                                // ignored. The section name is stored untrimmed.
                                if (1 < iIndex2 - iIndex1)
                                {
                                    sSection = sLine.Substring(iIndex1 + 1, iIndex2 - iIndex1 - 1);
                                    // A new section resets the tag to "" rather than null.
                                    // Settings read after a section line are therefore found only
                                    // when the caller passes an empty tag.
                                    sTag = "";
                                }
                            }
                            continue;
                        }
                    }
                    catch (Exception e)
                    {
                        m_Exceptions.Add(e.ToString() + "\r\nLine from config file = " + sLine);
                    }
                }
                // The stream is closed here on a normal finish. The outer catch covers failures of
                // ReadLine or of Close itself.
                input.Close();
                bResult = true;
            }
            catch (Exception e)
            {
                m_Exceptions.Add(e.ToString() + "\r\nStream = " + input.ToString());
            }
            return bResult;
        }

        /// <summary>
        /// Does a linear search of the chosen list for an exact section/tag/key match and either
        /// updates that entry or appends a new one. It returns the previous value, or null when the
        /// entry is new, which lets a caller tell an overwrite from an insert. When a later
        /// configuration file repeats a setting, the new value overwrites the earlier one.
        /// </summary>
        private string SetParameter(string sSection,
                                    string sTag,
                                    string sKey,
                                    string sValue,
                                    bool   bActualValue)
        {
            string  sCurrentValue = null;

            try
            {
                List<Parameter> lstParam;
                lstParam = (bActualValue)  ?  m_CurrentParameter  :  m_DefaultParameter;

                Parameter theParameter = null;
                for (int i = 0; i < lstParam.Count; i++)
                {
                    if (sSection == lstParam[i].Section  &&
                        sTag     == lstParam[i].Tag      &&
                        sKey     == lstParam[i].Key)
                    {
                        sCurrentValue = lstParam[i].Value;
                        theParameter = lstParam[i];
                        break;
                    }
                }
                if (null != theParameter)
                {
                    theParameter.Value = sValue;
                }
                else
                {
                    theParameter = new Parameter(sSection, sTag, sKey, sValue);
                    lstParam.Add(theParameter);
                }
                LogString("\r\nSetParameter - " + ((bActualValue)  ?  "actual"  :  "default"));
                LogString("\tSection : " + sSection);
                LogString("\tTag     : " + sTag);
                LogString("\tKey     : " + sKey);
                LogString("\told     : [" + sCurrentValue + "]");
                LogString("\tnew     : [" + sValue + "]");
            }
            catch (Exception e)
            {
                m_Exceptions.Add(e.ToString() + "\r\nSetParameter - Key = [" + sKey + "] Value = [" + sValue + "]");
            }
            return sCurrentValue;
        }

        /// <summary>
        /// Uses the same exact-match search as SetParameter. Returns null when nothing matches. The
        /// log shows the requested triple and the found entry, or "-" when there is none.
        /// </summary>
        private string GetParameter(string sSection,
                                    string sTag,
                                    string sKey,
                                    bool   bActualValue)
        {
            string  sValue = null;

            try
            {
                List<Parameter> lstParam;
                lstParam = (bActualValue)  ?  m_CurrentParameter  :  m_DefaultParameter;

                Parameter theParameter = null;
                for (int i = 0; i < lstParam.Count; i++)
                {
                    if (sSection == lstParam[i].Section &&
                        sTag     == lstParam[i].Tag &&
                        sKey     == lstParam[i].Key)
                    {
                        theParameter = lstParam[i];
                        break;
                    }
                }
                if (null != theParameter)
                {
                    sValue = theParameter.Value;
                }
                LogString("\r\nGetParameter - " + ((bActualValue) ? "actual" : "default"));
                LogString("\t(" + sSection + ", " + sTag + ", " + sKey + ")");
                LogString("\tSection : " + ((null != theParameter) ? theParameter.Section : "-"));
                LogString("\tTag     : " + ((null != theParameter) ? theParameter.Tag     : "-"));
                LogString("\tKey     : " + ((null != theParameter) ? theParameter.Key     : "-"));
                LogString("\tValue   : [" + ((null != theParameter) ? theParameter.Value   : "-") + "]");
            }
            catch (Exception e)
            {
                Trace.WriteLine("GetParameter - key not found - Key = [" + sKey + "]");
                m_Exceptions.Add(e.Message + "\r\nGetParameter - Key = [" + sKey + "]");
            }
            return sValue;
        }

        /// <summary>
        /// Combines the enabled field tests with OR, using whole-string equality rather than
        /// substring matching. It returns copies and gives an empty list when nothing matches or no
        /// field is enabled.
        /// </summary>
        private List<Parameter> GetParameters(string sSearchText,
                                                      bool   bSearchInSections,
                                                      bool   bSearchInTags,
                                                      bool   bSearchInKeys,
                                                      bool   bSearchInValues,
                                                      bool   bActualValue)
        {
            List<Parameter> lstResult = null;

            try
            {
                lstResult = new List<Parameter>();

                List<Parameter> lstParam;
                lstParam = (bActualValue) ? m_CurrentParameter : m_DefaultParameter;

                for (int i = 0; i < lstParam.Count; i++)
                {
                    if ((true == bSearchInSections && sSearchText == lstParam[i].Section) ||
                        (true == bSearchInTags && sSearchText == lstParam[i].Tag) ||
                        (true == bSearchInKeys && sSearchText == lstParam[i].Key) ||
                        (true == bSearchInValues && sSearchText == lstParam[i].Value))
                    {
                        lstResult.Add(new Parameter(lstParam[i]));
                    }
                }
            }
            catch (Exception e)
            {
                m_Exceptions.Add(e.ToString() + "\r\nSearchText = " + sSearchText);
            }
            return lstResult;
        }

        /// <summary>
        /// Default entries are listed first, then current ones, each under a header written through
        /// Helper.Log. Unlike the other public methods, this one does not catch exceptions.
        /// </summary>
        public void Dump()
        {
            Helper.Log = "\n\nDefault Configuration Parameter:";
            foreach (Parameter theParameter in m_DefaultParameter)
            {
                LogString("\n\tSection : " + theParameter.Section);
                LogString("\tTag     : " + theParameter.Tag);
                LogString("\tKey     : " + theParameter.Key);
                LogString("\tValue   : " + theParameter.Value);
             }
            Helper.Log = "\n\nCurrent Configuration Parameter:";
            foreach (Parameter theParameter in m_CurrentParameter)
            {
                LogString("\n\tSection : " + theParameter.Section);
                LogString("\tTag     : " + theParameter.Tag);
                LogString("\tKey     : " + theParameter.Key);
                LogString("\tValue   : " + theParameter.Value);
            }
        }

        /// <summary>
        /// The two-argument form stores under a null section and tag, the three-argument form under
        /// a null tag.
        /// </summary>
        public string SetDefaultParameter(
            string sKey,
            string sValue)
        {
            return SetParameter(null, null, sKey, sValue, false);
        }

        public string SetDefaultParameter(
            string sSection,
            string sKey,
            string sValue)
        {
            return SetParameter(sSection, null, sKey, sValue, false);
        }


        public string SetDefaultParameter(
            string sSection,
            string sTag,
            string sKey,
            string sValue)
        {
            return SetParameter(sSection, sTag, sKey, sValue, false);
        }

        public string GetDefaultParameter(
            string sSection,
            string sTag,
            string sKey)
        {
            return GetParameter(sSection, sTag, sKey, false);
        }

        /// <summary>
        /// These overloads mirror SetDefaultParameter but write to the current list.
        /// </summary>
        public string SetParameter(
            string sKey,
            string sValue)
        {
            return SetParameter(null, null, sKey, sValue, true);
        }

        public string SetParameter(
            string sSection,
            string sKey,
            string sValue)
        {
            return SetParameter(sSection, null, sKey, sValue, true);
        }

        public string SetParameter(
            string sSection,
            string sTag,
            string sKey,
            string sValue)
        {
            return SetParameter(sSection, sTag, sKey, sValue, true);
        }

        /// <summary>
        /// Goes through the three-argument public overload, so it also falls back to the defaults.
        /// </summary>
        public string GetParameter(
            string sKey)
        {
            return GetParameter(null, null, sKey);
        }

        public string GetParameter(
            string sSection,
            string sKey)
        {
            return GetParameter(sSection, null, sKey);
        }

        /// <summary>
        /// The default is used only when no current entry exists. A current value of "" is returned
        /// as is and does not fall back.
        /// </summary>
        public string GetParameter(
            string sSection,
            string sTag,
            string sKey)
        {
            string sValue = null;
            try
            {
                sValue = GetParameter(sSection, sTag, sKey, true);
                if (null == sValue)
                {
                    sValue = GetDefaultParameter(sSection, sTag, sKey);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("Setting - key not found - Key = [" + sKey + "]");
                m_Exceptions.Add(e.Message + "\r\nSetting - Key = [" + sKey + "]");
            }
            return sValue;
        }

        /// <summary>
        /// Does a substring test on the effective value, current or else default: a value "abc"
        /// contains "b". Returns false when the setting is missing or empty, or when sValue is
        /// null, since the resulting ArgumentNullException is caught.
        /// </summary>
        public bool SettingContains(
            string sSection,
            string sTag,
            string sKey,
            string sValue)
        {
            bool bContains = false;
            try
            {
                string sCurrentValue = GetParameter(sSection, sTag, sKey);
                if (null != sCurrentValue  &&  0 < sCurrentValue.Length)
                {
                    bContains = sCurrentValue.Contains(sValue);
                }

            }
            catch (Exception e)
            {
                Trace.WriteLine("SettingContains - key not found - Key = [" + sKey + "] Value = [" + sValue + "]");
                m_Exceptions.Add(e.Message + "\r\nSettingContains - Key = [" + sKey + "] Value = [" + sValue + "]");
            }
            return bContains;
        }

        public bool SettingContains(
                    string sKey,
                    string sValue)
        {
            return SettingContains(null, null, sKey, sValue);
        }

        /// <summary>
        /// The current and default results are not merged: if even one current entry matches, the
        /// default list is not searched.
        /// </summary>
        public List<Parameter> GetParameters(string sSearchText,
                                                     bool   bSearchInSections,
                                                     bool   bSearchInTags,
                                                     bool   bSearchInKeys,
                                                     bool   bSearchInValues)
        {
            List<Parameter> lstResult = null;

            try
            {
                lstResult = GetParameters(sSearchText, bSearchInSections, bSearchInTags, bSearchInKeys, bSearchInValues, true);
                if (null == lstResult  ||  0 == lstResult.Count)
                {
                    lstResult = GetDefaultParameters(sSearchText, bSearchInSections, bSearchInTags, bSearchInKeys, bSearchInValues);
                }
            }
            catch (Exception e)
            {
                m_Exceptions.Add(e.ToString() + "\r\nSearchText = " + sSearchText);
            }
            return lstResult;
        }
        public List<Parameter> GetDefaultParameters(string sSearchText,
                                                     bool bSearchInSections,
                                                     bool bSearchInTags,
                                                     bool bSearchInKeys,
                                                     bool bSearchInValues)
        {
            List<Parameter> lstResult = null;

            try
            {
                lstResult = GetParameters(sSearchText, bSearchInSections, bSearchInTags, bSearchInKeys, bSearchInValues, false);
            }
            catch (Exception e)
            {
                m_Exceptions.Add(e.ToString() + "\r\nSearchText = " + sSearchText);
            }
            return lstResult;
        }

        /// <summary>
        /// Does not record anything in FileNames, so the same content can be read again. ReadConfig
        /// closes the stream.
        /// </summary>
        public bool ReadConfigFile(System.IO.StreamReader input)
        {
            bool bResult = false;

            try
            {
                m_Exceptions.Clear();

                bResult = ReadConfig (input);
            }
            catch (Exception e)
            {
                m_Exceptions.Add(e.ToString() + "\r\nStream = " + input.ToString());
            }
            return bResult;
        }

        /// <summary>
        /// A null or empty path, or one already read (exact, case-sensitive string match), returns
        /// false with no message. The path is recorded before parsing, so a file that fails to
        /// parse is not retried.
        /// </summary>
        public bool ReadConfigFile(string sFile)
        {
            bool bResult = false;
            StreamReader input = null;

            try
            {
                m_Exceptions.Clear();
                LogString("ReadConfigFile: " + sFile);

                if (null != sFile  && 
                    0 < sFile.Length && 
                    -1 == m_FileNames.IndexOf(sFile))
                {
                    if (File.Exists(sFile))
                    {
                        m_FileNames.Add(sFile);

                        input = new StreamReader(sFile);

                        bResult = ReadConfig (input);
                    }
                    else
                    {
                        Helper.Log = "\nConfiguration File not found!\n - Name = " + sFile;
                        // A missing file is reported both through Helper.Log and in a message box,
                        // and the method returns false.
                        System.Windows.Forms.MessageBox.Show("\nConfiguration file not found!\n\nName = " + sFile, "ReadConfigFile", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
            catch(Exception e)
            {
                m_Exceptions.Add(e.ToString() + "\r\nFile = " + sFile);
                // Any exception here shows two message boxes, a "not found" notice and the
                // exception text, even when the file did exist.
                System.Windows.Forms.MessageBox.Show("\nConfiguration file not found!\n\nName = " + sFile, "Error - ReadConfigFile", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                System.Windows.Forms.MessageBox.Show(e.ToString(), "Exception - ReadConfigFile", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                if (null != input)
                {
                    // ReadConfig may already have closed this reader; closing it again has no
                    // further effect.
                    input.Close();
                }
            }
            return bResult;
        }
    }
}
