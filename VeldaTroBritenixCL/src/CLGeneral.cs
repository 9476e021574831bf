/*
 * Shared static helpers for a CL run, each taking the run's CLDetails. CLGetRCPs splits the
 * control section at the start of a script into parameters and reports where the data or tables
 * part begins. Logging goes through CLineToLog, which writes via CLWritePartFile to StreamLog and
 * marks the run Failed on the first error. Warnings and errors are logged and, unless Silent is
 * above zero, also shown in a message box. The remaining helpers create or open output files and
 * serialize objects such as ErrorList to XML text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VeldaTro.Britenix.Portable.Library;
using System.Windows;            // MessageBox
using Microsoft.Win32.SafeHandles; // SafeFileHandle
using System.Xml.Serialization;
using System.Xml;
using System.IO;

namespace VeldaTro.Britenix.CL
{
    class CLGeneral
    {
        /// <summary>
        /// Get the parameters from a script line
        /// </summary>
        /// <param name="strScript"></param>
        /// <returns>List</returns>
        public static List<string> CLGetRCPs(CLDetails clDetails, string strScript, out int placeForFormspec)
        {
            // Stays 0 when neither STARTDATA nor STARTTABLES is found.
            placeForFormspec = 0;
            List<string> paramList = new List<string>();
            StringBuilder sbLine = new StringBuilder();

            bool bFoundStart = false;
            bool bFoundEnd = false;
            bool bInQuote = false;
            bool bInComment = false;
            int charPonter = 0;
            while (true)
            {
                sbLine.Clear();
                while (true)
                {
                    if (charPonter >= strScript.Length) break;
                    char cThis = strScript[charPonter++];
                    if (cThis == '\'')
                    {
                        bInQuote = !bInQuote;
                    }
                    else if (!bInQuote)
                    {
                        // cannot be in quote
                        if (cThis == '\r' || cThis == '\n')
                        {
                            // A line break ends a comment but never a token; only commas do.
                            bInComment = false;
                            continue;
                        }
                        else if (bInComment)
                        {
                            continue;
                        }
                        else if (cThis == ' ')
                        {
                            continue;
                        }
                        else if (cThis == '!')
                        {
                            bInComment = true;
                            continue;
                        }
                        else if (cThis == ',')
                        {
                            break;
                        }
                    }
                    sbLine.Append(cThis);
                }
                // Scanning ends only when the input is used up and no text is pending. An empty
                // token in the middle, as in ",,", is added as an empty parameter.
                if (charPonter >= strScript.Length && sbLine.Length == 0)
                    break;
                else
                {
                    string strPar = sbLine.ToString();
                    // The keywords are matched without regard to case and are never added to the
                    // list.
                    if (strPar.ToUpper() == "STARTCONTROL")
                    {
                        bFoundStart = true;
                    }
                    else if (strPar.ToUpper() == "FINISHCONTROL")
                    {
                        if (!bFoundStart)
                        {
                            CLineToLog(clDetails, ">> start control");
                        }
                        bFoundEnd = true;
                    }
                    else if (strPar.ToUpper() == "STARTDATA" || strPar.ToUpper() == "STARTTABLES")
                    {
                        // charPonter is already past the keyword's comma, or at the end of the
                        // text.
                        placeForFormspec = charPonter;
                        break;
                    }
                    else
                    {
                        paramList.Add(strPar);
                    }
                }
            }
            // A missing FINISHCONTROL is only logged; the parameters found are still returned.
            if (!bFoundEnd)
            {
                CLineToLog(clDetails, ">> finish control");
            }
            return paramList;
        }
        /// <summary>
        /// Write file txt for the temporary script  
        /// </summary>
        public static int CLWritePartFile(CLDetails clDetails, string strFullName, string strTextToWrite, StreamWriter sr)
        {
            // Returns 0 when the text is written, and -1 when the name is empty or the write
            // throws. The name only gates the write; sr is the target.
            if (!string.IsNullOrEmpty(strFullName))
            {
                try
                {
                    sr.Write(strTextToWrite);
                }
                catch
                {
                    // A failed write to the log itself is not logged again, which would call back
                    // into this method through CLineToLog.
                    if (!strFullName.EndsWith("Log.txt"))
                        CLineToLog(clDetails, ">> writing failed");
                    return -1;
                }
                return 0;
            }
            return -1;
        }


        /// <summary>
        /// Shows a PP message box, with the stop icon for errors. Kept apart so that the callers
        /// also run, and log, where WPF cannot be loaded.
        /// </summary>
        private static void ShowMessage(string strMessage, bool isError)
        {
            MessageBox.Show(strMessage, AllTexts.INF_Banner_Request, MessageBoxButton.OK, isError ? MessageBoxImage.Hand : MessageBoxImage.Exclamation);
        }
        public static int PPShowWarning(CLDetails clDetails, string clText, string strPlus)
        {
            string strMessage = ">>PP Warning: " + clText;
            if (strPlus != null)
            {
                strMessage += " " + strPlus;
            }

            CLineToLog(clDetails, strMessage);

            // With Silent above zero the message goes only to the log.
            if (clDetails.Silent <= 0)
            {
                ShowMessage(strMessage, false);
            }
            return 0;
        }
        public static int PPShowError(CLDetails clDetails, string clText, string strPlus)
        {
            string strMessage = ">>PP Error: " + clText;
            if (strPlus != null)
            {
                // Unlike a warning, an error puts its extra text on a new line.
                strMessage += Environment.NewLine + strPlus;
            }
            CLineToLog(clDetails, strMessage);
            if (clDetails.Silent <= 0)
            {
                ShowMessage(strMessage, true);
            }
            return 0;
        }

        private static char CLCheckSum(string StrText)
        {
            int j = 0;
            char i = (char)0;
            // XOR of the characters up to the first NUL or the end, e.g. "AB" gives 0x41 ^ 0x42 =
            // 0x03.
            for (; j < StrText.Length && StrText[j] != 0; )
                i ^= StrText[j++];
            return (i);

        }

        public static void CLValueToLog(CLDetails clDetails, string StrText, long Value)
        {
            CLineToLog(clDetails, StrText + " " + Value.ToString());
        }
        public static void CLineToLog(CLDetails clDetails, string Message)
        {
            // Any exception, such as StreamLog not yet being open, marks the run Failed instead of
            // reaching the caller.
            try
            {
                // Once the run is Failed nothing more is written, so a broken log stream is not
                // retried for every line.
                if (clDetails.ClpProgress == CLProgress.Failed) return;
                if (CLWritePartFile(clDetails, clDetails.StrLogFullName, Message + Environment.NewLine, clDetails.StreamLog) != 0)
                    clDetails.ClpProgress = CLProgress.Failed;
                // Each line is flushed so the log file on disk stays current.
                clDetails.StreamLog.Flush();
            }
            catch { clDetails.ClpProgress = CLProgress.Failed;  }
            
        }
    
            
        static int CLAskYesNo(CLDetails clDetails, int nMess, string strPlus)
        {
            string cpMess = "";
            CLineToLog( clDetails,cpMess);
            if (!string.IsNullOrEmpty(strPlus))
            {
                cpMess += "\r\n";
                cpMess += strPlus;
            }
            return (1);
        }
        
        static int CLShowTop(CLDetails clDetails, string clText, string strType, string strTop)
        {
            // The line is built as product and version, then type and text when given, and is
            // written to the log.
            strTop = clDetails.StrProduct;
            strTop = strTop + " " + clDetails.StrVersion;
            if (strType != null)
                strTop = strTop + " " + strType;
            if (clText != null)
                strTop = strTop + " " + clText.ToString();
            CLineToLog(clDetails, strTop);
            return (0);
        }
        
        static int CLOpenFileForWrite(CLDetails clDetails, string strFullName, out SafeFileHandle phfFile)
        {
            string cp = "";
            // An existing file is opened as it is. A missing one gives a null handle, a logged
            // error and -1.
            if (File.Exists(strFullName))
            {
                FileStream sqLangBin = new FileStream(strFullName, FileMode.Open);
                phfFile = sqLangBin.SafeFileHandle;
            }
            else
            {
                phfFile = null;
                CLShowTop(clDetails, CLTexts.PPERR_File_Write, "File Error: ", cp);
                return (-1);
            }
            return (0);
        }
        // Create a new file from scratch (overwrite if it exists).
        public static int CLCreateFileForWrite(CLDetails clDetails, string strFullName, int nFileTypeOut, out StreamWriter sr)
        {
            if (File.Exists(strFullName))
            {
                File.Delete(strFullName);
            }
            // The old file was deleted above, so appending starts on an empty file. The caller
            // owns sr and must close it, and errors from the delete or the open reach the caller.
            sr = new StreamWriter(strFullName, true);
            return (0);
        }
        // Serialize any errors found in validation or resolution to XML.
        //
        public static string SerializeErrors(object obj, string rootName = null)
        {
            string retVal = null;
            try
            {
                // ReSharper disable once UseObjectOrCollectionInitializer
                XmlRootAttribute xRoot = new XmlRootAttribute();
                if (!string.IsNullOrEmpty(rootName))
                {
                    xRoot.ElementName = rootName;
                }
                XmlSerializer serializer = new XmlSerializer(obj.GetType(), xRoot);
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                // Mapping the empty prefix to the empty namespace keeps the xsi and xsd namespace
                // declarations out of the output.
                ns.Add(string.Empty, String.Empty);
                TextWriter writer = new StringWriter();
                XmlWriterSettings settings = new XmlWriterSettings();
                // No XML declaration and no indentation, so the result is a single fragment of
                // text.
                settings.OmitXmlDeclaration = true;
                settings.Indent = false;
                XmlWriter xmlWriter = XmlWriter.Create(writer, settings);
                serializer.Serialize(xmlWriter, obj, ns);                
                retVal = writer.ToString();
            }
            catch (Exception ex)
            {
                // On failure the user is told, and null is returned.
                MessageBox.Show("Serialization failed. " + ex.Message, "Invade Link", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            return retVal;
        }
    }
}
