using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// list of filenames and dfo's, and dfdl's
    /// </summary>
    public class InputCombineFileInfoList : List<InputCombineFileInfo>
    {
    }

    /// <summary>
    /// filename, dfo, and dfdl types
    /// </summary>
    public class InputCombineFileInfo
    {
        public Form FormDO;
        public ListViewItem lvi;
        public DataFileOptions dfo;
        public DataFileDataList dfdl;
        public DataFileData dfd;
        public DataRecordBlock drb;
        public ReadStatus rs;
        public bool wanted;
    }

    /// <summary>
    /// list of sessions
    /// </summary>
    public class InputCombineSessionList : List<InputCombineSession>
    {
    }

    /// <summary>
    /// session details
    /// </summary>
    public class InputCombineSession
    {
        public DateTime ZZZDTS;
        public DateTime ZZZTMS;
        public string ZZZUNS;
        public string ZZZCNS;
    }

    /// <summary>
    /// serial numbers to identify duplicates in the flag data
    /// </summary>
    public class InputCombineSerial
    {
        public long OriginalNumber;
        public int Repeats;
        public DataRow dr;

        public InputCombineSerial(long OriginalNumberNew, DataRow drNew)
        {
            OriginalNumber = OriginalNumberNew;
            Repeats = 0;
            dr = drNew;
        }
    }

    /// <summary>
    /// comparer used to sort serial lists to find duplicate serial numbers
    /// entities count as duplicates if the index of the first serial number is the same
    /// </summary>
    internal class InputCombineSerialComparer : IComparer<InputCombineSerial>
    {
        /// <summary>
        /// Compares only OriginalNumber, so sorting places entries with the same serial next to
        /// each other. Repeats and the row play no part in the order.
        /// </summary>
        public int Compare(InputCombineSerial ics1, InputCombineSerial ics2)
        {
            if (ics1.OriginalNumber > ics2.OriginalNumber)
            {
                return 1;
            }

            if (ics1.OriginalNumber < ics2.OriginalNumber)
            {
                return -1;
            }

            // special - same entities - as far as we are concerned
            return 0;
        }
    }

    /// <summary>
    /// records defined by session and serial number within session
    /// </summary>
    public class InputCombineRecord
    {
        public int Session;
        public int ZZZSEQ;

        public InputCombineRecord(int SessionNew, int ZZZSEQNew)
        {
            Session = SessionNew;
            ZZZSEQ = ZZZSEQNew;
        }
    }

    /// <summary>
    /// comparer to Session-ZZZSEQ combination
    /// </summary>
    internal class InputCombineRecordEqualityComparer : IEqualityComparer<InputCombineRecord>
    {
        public bool Equals(InputCombineRecord icr1, InputCombineRecord icr2)
        {
            // Two records are equal only when both Session and ZZZSEQ match.
            if ((icr1.ZZZSEQ == icr2.ZZZSEQ) && (icr1.Session == icr2.Session)) 
            {
                return true;
            }

            return false;
        }

        public int GetHashCode(InputCombineRecord icr)
        {
            // XOR gives equal records equal hashes. Pairs with swapped values, such as (1,2) and
            // (2,1), collide but are still told apart by Equals.
            return (icr.ZZZSEQ ^ icr.Session).GetHashCode();
        }
    }

    /// <summary>
    /// runs a CL exe
    /// </summary>
    public class CodeRunCL
    {
        public int exitCode;
        public BackgroundWorker bwConvertCSV;
        public WpfProgress WpfP; // shows TABLES reading progress for import files

        private Companion mainClass;
        private ProjectSettings ps;
        private System.Windows.Window tablesWindow; // open window which asked for the import
        private ProjectDetailsPortable pdp;
        private PurposeOfSTP pos;
        private TablesDetailsClassic tdc;
        private string strFileRunning;
        private Process pRunCL;
        private int elapsedTime;
        private bool eventHandled;
        private string strCSV; // file for flag data output

        /// <summary>
        /// runs the CL process
        /// </summary>
        public int NowRunCL(Companion MainClass, ProjectSettings Ps, System.Windows.Window tablesWindowIn, ProjectDetailsPortable Pdp, 
            PurposeOfSTP Pos, string StrFile, TablesDetailsClassic tdcIn)
        {
            try
            {
                mainClass = MainClass;
                ps = Ps;
                tablesWindow = tablesWindowIn;
                pdp = Pdp;
                pos = Pos;
                strFileRunning = StrFile;

                // tdc is left unset for TabletExport. FinishedRun dereferences tdc only when a
                // Tables.csv exists and the run is not a TabletExport.
                if (pos != PurposeOfSTP.TabletExport)
                {
                    tdc = tdcIn;
                }

                exitCode = -1;
                pRunCL = null;

                // The extension length includes the dot. For example, "Survey.stp" gives 4, which
                // leaves "Survey".
                int iPosEnd = Path.GetExtension(strFileRunning).Length;
                string strFileWOE = strFileRunning.Substring(0, strFileRunning.Length - iPosEnd);

                // usef for Imports and Analyses
                if (pos != PurposeOfSTP.TabletReset && pos != PurposeOfSTP.TabletExport)
                {
                    // The old CSV is deleted, so FinishedRun finding the file means this run
                    // produced it.
                    strCSV = strFileWOE + " Tables.csv";

                    if (File.Exists(strCSV))
                    {
                        File.Delete(strCSV);
                    }

                    // extra check - may be left behind - we no longer create .txt output
                    string strTablesTEXT = strFileWOE + " Tables.txt";

                    if (File.Exists(strTablesTEXT))
                    {
                        File.Delete(strTablesTEXT);
                    }
                }

                // delete the warning file so that we can see if it gets recreated - don't need to do this with Tables.csv file as its created after warning file and code checks date
                if (pos == PurposeOfSTP.CreateListing)
                {
                    string strWarning = strFileWOE + " Listing.txt";

                    if (File.Exists(strWarning))
                    {
                        File.Delete(strWarning);
                    }
                }

                // delete *Log.txt so despite errors we know if it is recreated
                if (pos != PurposeOfSTP.TabletImport)
                {
                    string strLog = strFileWOE + " Log.txt";

                    if (File.Exists(strLog))
                    {
                        File.Delete(strLog);
                    }
                }

                RNGCryptoServiceProvider objRandom = new RNGCryptoServiceProvider();
                // Twelve non-zero random bytes become 24 upper-case hex characters. Every later
                // Substring and index into this string must stay below 24.
                byte[] bytes = new byte[12];
                objRandom.GetNonZeroBytes(bytes);
                StringBuilder sbTenDigit = new StringBuilder();

                for (int i = 0; i < 12; i++)
                {
                    sbTenDigit.Append(bytes[i].ToString("X2"));
                }

                string strTenDigit = sbTenDigit.ToString();
                byte[] bytesPart = new byte[4];
                // Only byte 0 is set, so ToInt32 (little-endian) returns just that hex digit's
                // value, 0 to 15.
                bytesPart[0] = Convert.ToByte(strTenDigit.Substring(7, 1), 16); // 16 implies hexadecimal

                // choose a position in the string in range 2 to 5
                int iIndexExec = (BitConverter.ToInt32(bytesPart, 0) % 4) + 2;

                // character selecting subindex
                bytesPart[0] = Convert.ToByte(strTenDigit.Substring(iIndexExec, 1), 16); // 16 implies hexadecimal

                // subindex for encoding set
                int iIndexEncoding = BitConverter.ToInt32(bytesPart, 0) * 4;

                // calculate file size term
                FileInfo finfFile = new FileInfo(StrFile);
                long lFileLength = finfFile.Length;

                // four digits - two encoding numbers and two character digits to select them
                int[] iCheck = new int[4];

                // Entries 0 and 2 are taken modulo 7 and then have 1 added, so they select a
                // character at positions 1 to 7. Entries 1 and 3 have 8 added and become the
                // positions the check digits are written to.
                iCheck[0] = EntryConstants.CheckCL[iIndexEncoding + 0] % 7;
                iCheck[3] = EntryConstants.CheckCL[iIndexEncoding + 1] + 8;

                iCheck[2] = EntryConstants.CheckCL[iIndexEncoding + 2] % 7;
                iCheck[1] = EntryConstants.CheckCL[iIndexEncoding + 3] + 8;

                // use encoding number 1
                bytesPart[0] = Convert.ToByte(strTenDigit.Substring(iCheck[0] + 1, 1), 16);
                // The check depends on the project file's length, so the CL side can compare it
                // against the file it is given. The result can be negative when the file is
                // shorter than 15 bytes.
                long lCheck = lFileLength + BitConverter.ToInt32(bytesPart, 0);

                // use encoding number 2
                bytesPart[0] = Convert.ToByte(strTenDigit.Substring(iCheck[2] + 1, 1), 16);
                lCheck -= BitConverter.ToInt32(bytesPart, 0);

                // get number to encode
                lCheck %= 4096;

                // encode into three digits
                string strThreeDigit = lCheck.ToString("X3");

                // write digits into string
                StringBuilder sbVersionTwo = new StringBuilder(strTenDigit);
                // Overwrites three characters of the random string: two at the positions chosen
                // above and one at position 0. The rest of the string keeps its random hex.
                sbVersionTwo[iCheck[1]] = strThreeDigit[0];
                sbVersionTwo[iCheck[3]] = strThreeDigit[1];
                sbVersionTwo[0] = strThreeDigit[2];

                strTenDigit = sbVersionTwo.ToString();

                // Run CompanionCL in the same Directory as Companion.exe
                String strLocationAssemblyDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
                pRunCL = new Process();

                // A pointer size of 8 bytes means a 64-bit process, so the 64-bit CL executable is
                // run.
                if (IntPtr.Size == 8)
                {
                    pRunCL.StartInfo.FileName = strLocationAssemblyDir + "\\CompanionCL64.exe";
                }
                else
                {
                    pRunCL.StartInfo.FileName = strLocationAssemblyDir + "\\CompanionCL.exe";
                }

                // The arguments are, in order: the fixed word "Companion", the check string, and
                // the quoted project file path.
                pRunCL.StartInfo.Arguments = "Companion " + strTenDigit + " \"" + StrFile + "\"";

                // process will end
                pRunCL.EnableRaisingEvents = true;

                // method we call
                pRunCL.Exited += new EventHandler(PNew_Exited);

                eventHandled = false;
                elapsedTime = 0;

                try
                {
                    pRunCL.Start();
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(AllTexts.ERR_CL_NotRun + " " + pRunCL.StartInfo.FileName,
                        AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    System.Windows.Forms.MessageBox.Show(ex.Message,
                        AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    // Returns without waiting. No Exited event will arrive, so FinishedRun never
                    // runs and exitCode stays -1.
                    return 0;
                }

                Cursor csSave = mainClass.Cursor;
                mainClass.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                // wait until run has completed
                while (eventHandled == false)
                {
                    elapsedTime += 100;
                    Thread.Sleep(100);
                }

                exitCode = pRunCL.ExitCode; // used by calling function to indicated whether .imp etc files exist

                mainClass.Cursor = csSave;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message,
                        AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return 0;
        }

        /// <summary>
        /// inform user of results of run
        /// </summary>
        private void FinishedRun()
        {
            // Also read in NowRunCL, which returns before this method runs.
            exitCode = pRunCL.ExitCode; // used by calling function to indicated whether .imp etc files exist - only call AFTER run has completed

            string strFileWOE = Path.ChangeExtension(strFileRunning, null);
            string strLog = strFileWOE + " Log.txt";
            string strTables = strFileWOE + " Tables.csv";

            // An existing Tables.csv takes priority over the exit code and the logs. Either the
            // CSV path is reported, or the CSV is converted and the method returns.
            if (pos != PurposeOfSTP.TabletReset && pos != PurposeOfSTP.TabletExport && File.Exists(strTables))
            {
                CodeTablesCSV.GetFormatsForCSV(mainClass, ps, pdp, pos, tdc);
                if (tdc.Tdcg.Tos.OutputNoXLSX)
                {
                    MessageBox.Show(AllTexts.INF_File_Saved + strTables,
                        AllTexts.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // convert this CSV to XLSX
                bwConvertCSV = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
                bwConvertCSV.DoWork += new DoWorkEventHandler(BwConvertCSV_DoWork);
                bwConvertCSV.ProgressChanged += new ProgressChangedEventHandler(BwConvertCSV_ProgressChanged);
                bwConvertCSV.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BwConvertCSV_RunWorkerCompleted);

                // Topmost keeps the progress window visible above its owner while the conversion
                // runs.
                WpfP = new WpfProgress(mainClass.psMain, AllTexts.INF_Progress_TablesConvert) { Topmost = true };

                // For TabletImport the window is owned by the WPF tables window, if there is one.
                // Otherwise the Win32 handle of the WinForms main form is set as the owner through
                // the interop helper.
                if (pos == PurposeOfSTP.TabletImport)
                {
                    if (tablesWindow != null)
                    {
                        WpfP.Owner = tablesWindow;
                    }
                }
                else
                {
                    // owned by the main form
                    System.Windows.Interop.WindowInteropHelper wih = new System.Windows.Interop.WindowInteropHelper(WpfP);
                    wih.Owner = mainClass.Handle;
                }

                WpfP.Show();

                // RunWorkerAsync triggers the BackgroundWorker.DoWork event 
                // code in DoWork should be robust and not access user interface etc elements
                bwConvertCSV.RunWorkerAsync();
                return;
            }

            // Logs are shown unless the run succeeded as a TabletReset or TabletExport. A non-zero
            // exit code always reaches the log checks.
            bool boolTables = true;

            if (exitCode == 0)
            {
                if (pos == PurposeOfSTP.TabletReset)
                {
                    boolTables = false;
                }

                if (pos == PurposeOfSTP.TabletExport)
                {
                    boolTables = false;

                    MessageBox.Show(AllTexts.INF_File_Saved + " Export", AllTexts.INF_Banner_Request,
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            if (boolTables)
            {
                // The project's " Log.txt" is checked first. The ".log" file beside the project is
                // checked only when the first is absent.
                if (File.Exists(strLog))
                {
                    if (pos != PurposeOfSTP.CreateListing)
                    {
                        MessageBox.Show(AllTexts.ERR_CL_RunProblem, AllTexts.INF_Banner_Request,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    Process pLog = new Process();
                    // Quoted so a path with spaces is opened as one file by its associated
                    // application.
                    pLog.StartInfo.FileName = "\"" + strLog + "\"";
                    pLog.Start();
                    return;
                }

                string strTablesTEXT = Path.ChangeExtension(strFileRunning, ".log");

                if (File.Exists(strTablesTEXT))
                {
                    if (pos != PurposeOfSTP.CreateListing)
                    {
                        MessageBox.Show(AllTexts.ERR_CL_RunProblem, AllTexts.INF_Banner_Request,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    Process pLog = new Process();
                    pLog.StartInfo.FileName = "\"" + strTablesTEXT + "\"";
                    pLog.Start();
                    return;
                }

                // failed to create tables
                MessageBox.Show(AllTexts.ERR_CL_RunFailed, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// informs when run completes - does not imply success
        /// </summary>
        private void PNew_Exited(object sender, EventArgs e)
        {
            // Exited is raised on a thread-pool thread. Setting this flag is what ends the wait
            // loop in NowRunCL.
            eventHandled = true;
            // Queues FinishedRun on the UI thread. The UI thread is still sleeping in the wait
            // loop in NowRunCL, so FinishedRun only runs after NowRunCL has returned and the
            // message loop resumes.
            mainClass.BeginInvoke(new MethodInvoker(FinishedRun));
            return;
        }

        /// <summary>
        /// after CL produces the flag data csv we'll create a good-looking xlsx
        /// this is a series of time-consuming calls - so needs to be done in the background and show progress bar
        /// </summary>
        private void BwConvertCSV_DoWork(object sender, DoWorkEventArgs e)
        {
            CodeTablesCSV.ConvertCSV(mainClass, ps, pdp, pos, strCSV, tdc, bwConvertCSV);
        }

        /// <summary>
        /// done
        /// </summary>
        private void BwConvertCSV_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Unhooks the handlers so this worker holds no references back to this object.
            bwConvertCSV.DoWork -= BwConvertCSV_DoWork;
            bwConvertCSV.ProgressChanged -= BwConvertCSV_ProgressChanged;
            bwConvertCSV.RunWorkerCompleted -= BwConvertCSV_RunWorkerCompleted;
            WpfP.Close();
        }

        /// <summary>
        /// progress changed to update progress bar
        /// </summary>
        private void BwConvertCSV_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            WpfP.SetProgress(e.ProgressPercentage);

            // Cancellation is checked only when progress is reported. ConvertCSV has to look at
            // CancellationPending on the worker passed to it.
            if (WpfP.Cancelled)
            {
                bwConvertCSV.CancelAsync();
            }
        }
    }
}
