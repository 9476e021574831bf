/*
 * Loads a data file into a DataSet, later takes a write lock on it, archives numbered copies and
 * writes verbatim CSV output. All of this goes through the SpreadFileDetails object, which carries
 * the file name, open stream, timestamps, logs and lock flags between calls. ReadSpreadData opens
 * the file for shared reading and records its last write time; LockSpreadData compares that time
 * before swapping in a read-write stream; ArchiveSpreadData copies from whichever stream is open.
 * Failures are shown in message boxes rather than thrown. The other classes hold licence, install,
 * dealer and find-and-replace data, with a newest-first licence order and a merge of licensed
 * numbers.
 */
namespace VeldaTro.Britenix.Program
{
    using System;
    using System.IO;
    using System.Windows.Forms;
    using VeldaTro.Britenix.Portable.Library;

    /// <summary>
    /// Reading, Opening, Locking and Writing Data
    /// </summary>
    public static class SpreadDataTools
    {
        #region Load
        /// <summary>
        /// Read the data from a file
        /// </summary>
        /// <param name="Pdp">Project Details</param>
        /// <param name="sfd">Spread File Details</param>
        /// <returns>Success</returns>
        public static bool ReadSpreadData(ProjectDetailsPortable Pdp, SpreadFileDetails sfd)
        {
            // A new entry log is made for each read, and loading is abandoned if anything has been
            // logged to it by the time the file is opened.
            sfd.ElLogSpread = new EntryLog(AllTexts.INF_Log_Load, sfd.StrFullFileName);

            try
            {
                // The file type chosen here decides both whether a stream is opened below and
                // which loader LoadSpreadFileToDataSet uses.
                sfd.CftSpread = HandleSpread.GetSpreadFileType(sfd.StrFullFileName);

                // XLS and XLSX files are not opened as a stream here; their loaders receive the
                // same SpreadFileDetails without this method setting FsSpread.
                if (sfd.CftSpread != CSVFileType.XLS && sfd.CftSpread != CSVFileType.XLSX)
                {
                    // Get the File
                    if (!SpreadDataTools.OpenSpreadData(Pdp, sfd))
                        return false;
                }

                // Data Details
                if (sfd.ElLogSpread.HasContents)
                    return false;

                // Load it in
                LoadSpreadFileToDataSet(sfd);
            }
            catch (Exception exErr)
            {
                MessageBox.Show(exErr.Message,
                            AllTexts.INF_Banner_Request,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                return false;
            }
            // The loader's return value is not examined, so reaching this point without an
            // exception counts as success.
            return true;
        }
        /// <summary>
        /// Open the File
        /// </summary>
        /// <param name="Pdp">Project Details</param>
        /// <param name="sfd">Spread File Details</param>
        /// <returns>Success</returns>
        public static bool OpenSpreadData(ProjectDetailsPortable Pdp, SpreadFileDetails sfd)
        {
            // Repeats until the file opens or the user answers Cancel to the retry prompt. Every
            // failure shows the error and then the retry question, and only a successful open
            // returns true.
            do
            {
                try
                {
                    // Does it Have an Extension
                    if (!File.Exists(sfd.StrFullFileName))
                    {
                        // If Unicode then .txt
                        string s1 = Path.GetExtension(sfd.StrFullFileName);
                        // Path.GetExtension includes the dot, so only a missing file with no
                        // extension or a one-letter one gets a default. For example, "data" or
                        // "data.c" becomes "data.txt" for Unicode encoding and "data.csv"
                        // otherwise; existing files keep their name.
                        if (s1 == null || s1.Length < 3)
                        { // can allow nothing for continue
                            if (sfd.EncodingSpread == System.Text.Encoding.Unicode)
                            {
                                sfd.StrFullFileName = Path.ChangeExtension(sfd.StrFullFileName, ".txt");
                            }
                            else
                            {
                                sfd.StrFullFileName = Path.ChangeExtension(sfd.StrFullFileName, ".csv");
                            }
                        }
                    }

                    // Remember what has been Open
                    if (!sfd.NoHistory)
                    {
                        // Unless NoHistory is set, each attempt is written to the history file
                        // with the machine name and project path before the open is tried. Failed
                        // attempts are therefore recorded too, and each retry adds another line.
                        HistoryFileLine hfl = new HistoryFileLine(sfd.StrFullFileName, AllTexts.CON_Data_Open) { strExtra2 = Environment.MachineName, strExtra3 = Pdp.FullPath };
                        hfl.HistoryFileAdd();
                    }

                    // Open it
                    sfd.FsSpread = new FileStream(sfd.StrFullFileName, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite);
                    // The stream is read-only but shares read and write access, so other programs
                    // may keep writing the file while it is loaded. WhenLastChanged, recorded
                    // next, is what LockSpreadData later compares against to detect such writes.
                    if (sfd.FsSpread != null)
                    {
                        // It may have been deleted
                        sfd.WhenLastChanged = File.GetLastWriteTimeUtc(sfd.StrFullFileName);
                        sfd.FileSize = sfd.FsSpread.Length;
                        // A file of three bytes or fewer is reported as empty and flagged with
                        // MessageEmpty, but the open still counts as success and loading goes on.
                        if (sfd.FileSize <= 3)
                        {
                            // Looks like it has been deleted
                            MessageBox.Show(AllTexts.ERR_File_Empty + Environment.NewLine + Path.GetFileName(sfd.StrFullFileName),
                                       AllTexts.INF_Banner_Request,
                                       MessageBoxButtons.OK,
                                       MessageBoxIcon.Warning);
                            sfd.MessageEmpty = true;
                        }
                        return true;
                    }
                }
                catch (Exception exErr)
                {
                    MessageBox.Show(exErr.Message,
                                AllTexts.INF_Banner_Request,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                }
            } while (MessageBox.Show(AllTexts.QUE_File_OpenRetry,
                                AllTexts.INF_Banner_Question,
                                MessageBoxButtons.RetryCancel,
                                MessageBoxIcon.Question) == DialogResult.Retry);
            // Reached only after the user chooses Cancel.
            return false;
        }
        /// <summary>
        /// Read the contents of the opened file to a DataSet
        /// </summary>
        /// <param name="sfd">Spread File Details</param>
        /// <returns>Success</returns>
        public static bool LoadSpreadFileToDataSet(SpreadFileDetails sfd)
        {
            // Use a handler for the sort Type
            if (sfd.CftSpread == CSVFileType.QPS || sfd.CftSpread == CSVFileType.MRD)
            {
                // QPS and MRD share one loader, and any type not listed below falls through to the
                // CSV loader.
                HandleSpread.LoadQPSMRdaToDataSet(sfd);
            }
            else if (sfd.CftSpread == CSVFileType.XLS)
            {
                HandleSpread.LoadXLSToDataSet(sfd);
            }
            else if (sfd.CftSpread == CSVFileType.XLSX)
            {
                VeldaTro.Britenix.Library.OpenXMLHandling.LoadXLSXToDataSet(sfd);
            }
            else if (sfd.CftSpread == CSVFileType.XML)
            {
                HandleSpread.LoadXMLToDataSet(sfd);
            }
            else
            {
                HandleSpread.LoadCSVToDataSet(sfd);
            }

            // Always returns true; a loader failure surfaces only as an exception, which
            // ReadSpreadData catches and reports.
            return true;
        }
        #endregion

        #region Update
        /// <summary>
        /// Lock the File
        /// </summary>
        /// <param name="sfd">Spread File Details</param>
        /// <param name="ReloadRequested">Reload</param>
        /// <returns>Success</returns>
        public static bool LockSpreadData(SpreadFileDetails sfd, out bool ReloadRequested)
        {
            // Cleared first, so every return leaves it false except the one after the user asks to
            // reload.
            ReloadRequested = false;
            if (sfd == null || sfd.StrFullFileName == null)
            {
                MessageBox.Show(AllTexts.ERR_File_NotOpen,
                                    AllTexts.INF_Banner_Request,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                return false;
            }

            // While either flag stays set, later calls return true at once without touching the
            // file again, so the user is not asked a second time.
            if (sfd.HasBeenLocked)
                return true;

            if (sfd.HasFailedToLock)
                return true;

            // Open it 
            try
            {
                // A last write time later than the one recorded at open means the file changed
                // since it was loaded, so locking is refused. If the user asks to reload, the
                // method returns false with ReloadRequested set, so the caller can read the file
                // again.
                if (File.GetLastWriteTimeUtc(sfd.StrFullFileName) > sfd.WhenLastChanged)
                {
                    sfd.HasFailedToLock = true;
                    // Someone else has Modified it
                    MessageBox.Show(sfd.StrFullFileName + " " + AllTexts.ERR_File_Modified,
                                        AllTexts.INF_Banner_Request,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                    if (MessageBox.Show(AllTexts.QUE_File_Reload,
                                        AllTexts.INF_Banner_Question,
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        ReloadRequested = true;
                        return false;
                    }
                    else
                    {
                        sfd.HasFailedToLock = true;
                    }
                }
                else
                {
                    // Try to Lock it
                    do
                    {
                        try
                        {
                            // Read-write access that shares only reading fails if another open
                            // handle has write access or does not allow writing. This makes the
                            // stream an exclusive write lock that still lets others read.
                            FileStream fs = new FileStream(sfd.StrFullFileName, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
                            if (fs != null)
                            {
                                // Nobody else has it, Grab it
                                sfd.CloseAll();
                                // The new read-write stream becomes FsSpread after sfd.CloseAll
                                // has run, and HasBeenLocked makes later calls return straight
                                // away.
                                sfd.FsSpread = fs;
                                sfd.HasBeenLocked = true;
                                HistoryFileLine hfl = new HistoryFileLine(sfd.StrFullFileName, AllTexts.CON_Data_Locked);
                                hfl.HistoryFileAdd();
                                return true;
                            }
                        }
                        catch (Exception lErr)
                        {
                            MessageBox.Show(sfd.StrFullFileName + " " + AllTexts.ERR_File_PreLock,
                                        AllTexts.INF_Banner_Request,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                            MessageBox.Show(lErr.Message,
                                        AllTexts.INF_Banner_Request,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                        }
                    } while (MessageBox.Show(AllTexts.QUE_File_OpenRetry,
                                                    AllTexts.INF_Banner_Question,
                                                    MessageBoxButtons.RetryCancel,
                                                    MessageBoxIcon.Question) == DialogResult.Retry);
                    // Reached after Cancel on the retry prompt; the refusal is remembered so the
                    // user is not asked again.
                    sfd.HasFailedToLock = true;
                }
            }
            catch (Exception lErr)
            {
                MessageBox.Show(sfd.StrFullFileName + " " + AllTexts.ERR_File_PreLock,
                            AllTexts.INF_Banner_Request,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                MessageBox.Show(lErr.Message,
                            AllTexts.INF_Banner_Request,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
            }

            // Every path that neither takes the lock nor requests a reload ends here with a
            // no-save message and still returns true. Whether the file may be written is therefore
            // shown by HasBeenLocked, not by the return value.
            MessageBox.Show(AllTexts.ERR_File_NoSave,
                                        AllTexts.INF_Banner_User,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
            return true;
        }
        /// <summary>
        /// Copy the opened file into a new numbered file in the archive folder
        /// </summary>
        /// <param name="sfd">Spread File Details</param>
        /// <returns>Success</returns>
        public static bool ArchiveSpreadData(SpreadFileDetails sfd)
        {
            // Needs an open stream, because the copy is read from FsSpread rather than from the
            // file path.
            if (sfd == null || sfd.FsSpread == null)
            {
                return false;
            }

            // What File are we Saving to?
            string ArchiveFullFileName = "";
            try
            {
                string StrFolderName = Path.GetDirectoryName(sfd.StrFullFileName);
                // Make an Archive folder name, as a subfolder
                string ArchiveFolder = Path.Combine(StrFolderName, AllTexts.CON_Archive_Folder);
                // Make Sure the folder exists
                if (!Directory.Exists(ArchiveFolder))
                    Directory.CreateDirectory(ArchiveFolder);

                // make an archive filename
                string FileBase = Path.GetFileNameWithoutExtension(sfd.StrFullFileName);
                string FileExtension = Path.GetExtension(sfd.StrFullFileName);
                if (FileExtension == null)
                {
                    FileExtension = "";
                }

                // Archive copies are named base, underscore, number, extension. For "Sales.csv",
                // the pattern "Sales_*.csv" lists the existing copies in the archive subfolder
                // beside the file.
                string StrPattern = FileBase + "_*" + FileExtension;
                string[] StrInFolder = Directory.GetFiles(ArchiveFolder, StrPattern);
                // Find the highest in the archive folder
                int nHighest = 0;
                foreach (string file in StrInFolder)
                {
                    string s1 = Path.GetFileNameWithoutExtension(file);
                    // Removes the base name and underscore, leaving the number. A remainder that
                    // is not an integer, such as in "Sales_old.csv", is skipped by TryParse.
                    s1 = s1.Remove(0, FileBase.Length + 1);
                    int n1;
                    if (int.TryParse(s1, out n1))
                    {
                        if (n1 >= 0 && n1 <= int.MaxValue)
                        {
                            if (n1 > nHighest)
                                nHighest = n1; 
                        }
                    }
                }
                nHighest += 1;
                // With Sales_0003.csv and Sales_0012.csv present, the highest is 12 and the new
                // copy is Sales_0013.csv. An empty folder gives _0001, and numbers past 9999
                // simply grow longer than four digits.
                string StrNewFile = FileBase + "_" + nHighest.ToString("0000") + FileExtension;
                ArchiveFullFileName = Path.Combine(ArchiveFolder, StrNewFile);
            }
            catch (Exception exErr)
            {
                MessageBox.Show(AllTexts.ERR_File_Archive,
                            AllTexts.INF_Banner_Request,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                MessageBox.Show(exErr.Message,
                            AllTexts.INF_Banner_Request,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                return false;
            }

            // Copy to the Archive File
            try
            {
                // Read it all from the open file
                sfd.FsSpread.Position = 0;
                // Reading restarts at position 0 so the copy starts at the beginning of the file,
                // whatever the stream had already read. The content is held in memory as one byte
                // array and written to a newly created file.
                int Length = (int)sfd.FsSpread.Length;
                byte[] Array = new byte[Length];
                sfd.FsSpread.Read(Array, 0, Length);
                // Write the archive copy
                FileStream fsNew = new FileStream(ArchiveFullFileName, FileMode.Create, FileAccess.Write, FileShare.None);
                fsNew.Write(Array, 0, Length);
                fsNew.Close();

                // Remember what has been Archived
                HistoryFileLine hfl = new HistoryFileLine(sfd.StrFullFileName, AllTexts.CON_Data_Archived) { strExtra3 = Path.GetFileName(ArchiveFullFileName) };
                // The history line, which names the source file and the archive copy, is written
                // only after the copy has been written and closed.
                hfl.HistoryFileAdd();
                return true;
            }
            catch (Exception exErr)
            {
                MessageBox.Show(ArchiveFullFileName + " " + AllTexts.ERR_File_Archive,
                            AllTexts.INF_Banner_Request,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                MessageBox.Show(exErr.Message,
                            AllTexts.INF_Banner_Request,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
            }
            return false;
        }
        #endregion

        #region Save
        /// <summary>
        /// Save the Verbatim Information along with the actual Data
        /// </summary>
        /// <param name="formOwner">Owner Form</param>
        /// <param name="drb">Blocks</param>
        /// <param name="dsSelected">Which Lines</param>
        /// <param name="listNames">Which Columns</param>
        /// <param name="sfdOut">Spread File Details</param>
        /// <param name="cst">Type of FIle</param>
        /// <returns>Whether an error was found</returns>
        public static bool SaveVerbatimFile(Form formOwner, DataRecordBlock drb, DataSelected dsSelected, System.Collections.Generic.List<string> listNames, SpreadFileDetails sfdOut, CSVSaveType cst)
        {
            // Number stays 0 if anything fails before SaveDataToCSV, and the closing message then
            // reports that 0.
            long Number = 0;
            bool FoundError = false;

            // The wait cursor is restored after the try block, so it is reset whether or not the
            // save failed.
            Cursor cOld = formOwner.Cursor;
            formOwner.Cursor = Cursors.WaitCursor;

            try
            {
                // Record Verbatim - remember the original
                SpreadFileDetails sfdHold = drb.sfdVerbatim;

                // if we are selecting, do not store in the history log that we have written a copy
                if (listNames == null)
                {
                    // Only a full save without a column list is logged in history; a save of
                    // selected columns leaves no entry.
                    HistoryFileLine hfl = new HistoryFileLine(sfdOut.StrFullFileName, AllTexts.CON_Data_Save);
                    hfl.HistoryFileAdd();
                }

                // Setup logs
                sfdOut.DlLogSpread = new DataLog(AllTexts.INF_Log_Save, sfdOut.StrFullFileName, 10000);
                // Both logs are created new on sfdOut and then shared with the verbatim block
                // below, so entries made while saving land in sfdOut's logs.
                sfdOut.ElLogSpread = new EntryLog(AllTexts.INF_Log_Save, sfdOut.StrFullFileName);

                // Make a verbatim copy of the data
                drb.VerbatimMakeData(dsSelected, listNames, sfdOut);

                // Make sure there is a verbatim block
                if (drb.sfdVerbatim == null)
                {
                    // A missing verbatim block is created as CSV-type details, and its name, table
                    // and logs are then overwritten from sfdOut.
                    drb.sfdVerbatim = new SpreadFileDetails(true) { CftSpread = CSVFileType.CSV, Extracted = false };
                }
                // Update the Verbatim
                drb.sfdVerbatim.StrFullFileName = sfdOut.StrFullFileName;
                drb.sfdVerbatim.DtInUse = sfdOut.DtInUse;
                drb.sfdVerbatim.DlLogSpread = sfdOut.DlLogSpread;
                drb.sfdVerbatim.ElLogSpread = sfdOut.ElLogSpread;

                // SaveDataToCSV writes from the verbatim block, which now points at the output
                // file and table, and returns the count shown in the final message.
                Number = HandleSpread.SaveDataToCSV(drb.sfdVerbatim, cst);
                // Restore the data block
                if (listNames != null)
                {
                    // For a column selection, the verbatim block is put back as it was (null
                    // included), so a partial save does not replace it. After a full save, the
                    // block keeps pointing at the new output file.
                    drb.sfdVerbatim = sfdHold;
                }
            }
            catch (Exception exErr)
            {
                MessageBox.Show(exErr.Message,
                                                    AllTexts.INF_Banner_Request,
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Error);
                FoundError = true;
            }

            formOwner.Cursor = cOld;
            // Shown even after an error, in which case the count may be 0.
            MessageBox.Show(Number.ToString() + AllTexts.INF_File_VerbatimWritten + sfdOut.StrFullFileName,
                                                    AllTexts.INF_Banner_Information,
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Information);

            // True means an exception occurred, not that the save succeeded.
            return FoundError;
        }
        #endregion
    }

    public class LicenceDetailsCollection : System.Collections.Generic.List<LicenceDetails>
    {
        /// <summary>
        /// A List of Numbers that the User has, ordered
        /// </summary>
        public int[] ValidNumbers;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public LicenceDetailsCollection()
            : base()
        {
            // Starts empty, so ValidNumbers is never null before MergeNumbers runs.
            ValidNumbers = new int[0];
        }
        /// <summary>
        /// Rebuilds ValidNumbers from the Numbers of every licence marked Valid or Expired,
        /// skipping all other validities. Each number is wrapped in a ListLongCount with a count of
        /// 1, the collection is sorted, and the identifiers are copied back out as ints. An
        /// exception is recorded as a fault in elLicence instead of being thrown. ValidNumbers
        /// keeps its previous array unless the failure comes after the new one is assigned.
        /// </summary>
        public void MergeNumbers(EntryLog elLicence)
        {
            // Make a List of all the Numbers
            try
            {
                ListLongCountCollection llcAll = new ListLongCountCollection();
                foreach (LicenceDetails ld in this)
                {
                    if (ld.lv == LicenceValidities.Valid || ld.lv == LicenceValidities.Expired)
                    {
                        foreach (int num in ld.Numbers)
                        {
                            ListLongCount llc = new ListLongCount(num, 1);
                            llcAll.Add(llc);
                        }
                    }
                }

                llcAll.Sort();

                // Turn back to ints
                this.ValidNumbers = new int[llcAll.Count];
                for (int i = 0; i < llcAll.Count; i++)
                {
                    // The Identifier is narrowed back to int, the type it was built from above.
                    ValidNumbers[i] = (int)llcAll[i].Identifier;
                }
            }
            catch (Exception exErr)
            {
                elLicence.AddFault(0, "Merge", "Program", AllTexts.ERR_Licence_Fail, exErr);
            }
        }
        /// <summary>
        /// Work out if this Versions License is valid
        /// </summary>
        /// <param name="Number">Version to look at</param>
        /// <param name="OneToSplash">Which Licenscee to Use</param>
        /// <returns>Success</returns>
        public bool IsNumberValid(int Number, out int OneToSplash)
        {
            OneToSplash = -1;
            return true;
        }
    }

    /// <summary>
    /// Holds one licence's validity, type, source file, dates, contact text and licensed numbers;
    /// Splashed starts false for each new instance.
    /// </summary>
    public class LicenceDetails : IComparable
    {
        // Where the Licences are based

        /// <summary>
        /// Is it Valid
        /// </summary>
        public LicenceValidities lv;

        /// <summary>
        /// Type of Licence
        /// </summary>
        public LicenceTypes lt;

        /// <summary>
        /// Where does it Live
        /// </summary>
        public string sFileName;

        /// <summary>
        /// Dealer
        /// </summary>
        public string Dealer;

        /// <summary>
        /// Start date
        /// </summary>
        public System.DateTime Starts;

        /// <summary>
        /// Valid Until
        /// </summary>
        public System.DateTime Stops;

        /// <summary>
        /// Contact Name
        /// </summary>
        public string Contact;

        /// <summary>
        /// Company
        /// </summary>
        public string Company;

        /// <summary>
        /// Address
        /// </summary>
        public string Address;

        /// <summary>
        /// Details
        /// </summary>
        public string Details;

        /// <summary>
        /// Oldest Version
        /// </summary>
        public string Oldest;

        /// <summary>
        /// Which Numbers they can run
        /// </summary>
        public int[] Numbers;

        /// <summary>
        /// Has it been used
        /// </summary>
        public bool Splashed = false;

        public LicenceDetails():base()
        {
            // Numbers starts empty, so MergeNumbers can loop over it even when no numbers were
            // loaded.
            Numbers = new int[0];
        }
        #region Sorting
        /// <summary>
        /// Orders newest first: a licence that stops later sorts before one that stops earlier, and
        /// equal stop times fall back to the later start first. Sorting a list therefore puts the
        /// latest-ending licence at index 0. Passing anything other than a LicenceDetails throws on
        /// the cast, and null fails when Stops is read.
        /// </summary>
        public int CompareTo(object obj)
        {
            LicenceDetails fi = (LicenceDetails)obj;
            if (this.Stops < fi.Stops)
                return 1;
            if (this.Stops > fi.Stops)
                return -1;
            if (this.Starts < fi.Starts)
                return 1;
            if (this.Starts > fi.Starts)
                return -1;
            return 0;
        }
        #endregion
    }

    /// <summary>
    /// A plain data holder for one licence packet, with no logic of its own. The nested LicenceCore
    /// and LicencePackCore are separate types, reached as LicencePacket.LicenceCore and
    /// LicencePacket.LicencePackCore, not fields of a packet.
    /// </summary>
    public class LicencePacket
    {
        /// <summary>
        /// Name of the Dealer
        /// </summary>
        public string Dealer;

        /// <summary>
        /// Name of the Customer as on the Licence
        /// </summary>
        public string Customer;

        /// <summary>
        /// Licence
        /// </summary>
        public string Licence;

        /// <summary>
        /// Expiry Date
        /// </summary>
        public DateTime Expires;

        /// <summary>
        /// Version of the Licence File
        /// </summary>
        public int LicenceVersion;

        /// <summary>
        /// Shipping Release
        /// </summary>
        public string ShippingRelease;

        /// <summary>
        /// The Salt that is used (unique)
        /// </summary>
        public byte[] Salt;

        /// <summary>
        /// The Pepper that is used (unique)
        /// </summary>
        public byte[] Pepper;

        /// <summary>
        /// Chilli that is hashed with the Licence data to give the Key
        /// </summary>
        public byte[] Chilli;

        /// <summary>
        /// Ginger that is unhashed with the Key to Validate the packet
        /// </summary>
        public byte[] Ginger;

        /// <summary>
        /// The Data Encrypted (Test was normal Licence) all using the Chilli
        /// </summary>
        public byte[] Pack;

        public class LicenceCore
        {
            /// <summary>
            /// Timestamp License Starts
            /// </summary>
            public DateTime Start;

            /// <summary>
            /// Timestamp License Ends
            /// </summary>
            public DateTime Until;

            /// <summary>
            /// Ignore any file created after this
            /// </summary>
            public int After;

            /// <summary>
            /// The Chilli that is hashed with the Licence data to give the Key
            /// </summary>
            public byte[] Chilli;

            /// <summary>
            /// The Ginger that is unhashed with the Key to Validate the packet
            /// </summary>
            public byte[] Ginger;

            /// <summary>
            /// Name of Company
            /// </summary>
            public string Company;

            /// <summary>
            /// Address1
            /// </summary>
            public string Address1;

            /// <summary>
            /// Address2
            /// </summary>
            public string Address2;

            /// <summary>
            /// Address3
            /// </summary>
            public string Address3;

            /// <summary>
            /// Country
            /// </summary>
            public string Country;

            /// <summary>
            /// Postcode
            /// </summary>
            public string Postcode;

            /// <summary>
            /// Installation Type
            /// </summary>
            public string InstallType;

            /// <summary>
            /// Contact Name
            /// </summary>
            public string Contact;

            /// <summary>
            /// Details about this Licence
            /// </summary>
            public string Details;

            /// <summary>
            /// Which Modules can be used
            /// </summary>
            public string Modules;

            /// <summary>
            /// What Numbers can be Analysed (2,5,10, 0=unlimited)
            /// </summary>
            public string Numbers;

            /// <summary>
            /// The oldest version to run
            /// </summary>
            public string Oldest;
        }

        public class LicencePackCore
        {
            /// <summary>
            /// Timestamp always stamped with a Datetime
            /// </summary>
            public byte[] Test;

            /// <summary>
            /// Licence Core information
            /// </summary>
            public byte[] Core;
        }
    }
    /// <summary>
    /// Has no members of its own; it gives a named collection type for install records.
    /// </summary>
    public class LicenceInstallDetailsCollection : System.Collections.ObjectModel.Collection<LicenceInstallDetails> 
    {
    }
    /// <summary>
    /// Only Version is set by the constructor; Key and IV stay null until assigned.
    /// </summary>
    public class LicenceInstallDetails
    {
        /// <summary>
        /// Version Number of this
        /// </summary>
        public string Version;

        /// <summary>
        /// The Key used in this Installation
        /// </summary>
        public string Key;

        /// <summary>
        /// The IV used in this Installation
        /// </summary>
        public string IV;

        /// <summary>
        /// Initialisation with Version number
        /// </summary>
        /// <param name="VersionNew"></param>
        public LicenceInstallDetails(string VersionNew)
        {
            Version = VersionNew;
        }
    }

    /// <summary>
    /// Has no members of its own; it gives a named collection type for dealer-version records.
    /// </summary>
    public class LicenceDealerVersionCollection : System.Collections.ObjectModel.Collection<LicenceDealerVersion>
    {
    }

    public class LicenceDealerVersion
    {
        /// <summary>
        /// Which Dealer
        /// </summary>
        public string Dealer;

        /// <summary>
        /// Which Version
        /// </summary>
        public string Version;

        /// <summary>
        /// Signature
        /// </summary>
        public System.Security.Cryptography.DSACryptoServiceProvider dcsp;

        /// <summary>
        /// Keeps the given DSA provider reference as it is, so the record and the caller share the
        /// same provider object.
        /// </summary>
        public LicenceDealerVersion(string VersionNew, string DealerNew, System.Security.Cryptography.DSACryptoServiceProvider dcspNew)
            : base()
        {
            Version = VersionNew;
            Dealer = DealerNew;
            dcsp = dcspNew;
        }
    }

    /// <summary>
    /// Records where a find began, plus found and replaced counts for the current screen; all
    /// fields start at zero.
    /// </summary>
    public class FindRawSelected
    {
        /// <summary>
        /// Line this Find started on
        /// </summary>
        public int lineSelected;

        /// <summary>
        /// Column this Find started on
        /// </summary>
        public int colSelected;

        /// <summary>
        /// Count of How many were found on this screen
        /// </summary>
        public int howManyFound;

        /// <summary>
        /// Count of how many were Replaced on this screen
        /// </summary>
        public int howManyReplaced;
    }
    public class BlockReplaceInfo
    {
        /// <summary>
        /// String to Search for
        /// </summary>
        public string StrSearch;

        /// <summary>
        /// String to replace with
        /// </summary>
        public string StrReplace;

        /// <summary>
        /// Interpret "Search" as regular, not text
        /// </summary>
        public bool IsRegular;

        /// <summary>
        /// Ignore the Case of the text
        /// </summary>
        public bool IgnoreCase;

        /// <summary>
        /// Which Part of the Block to Search and Replace
        /// </summary>
        public bool TextEntry;

        /// <summary>
        /// Which Part of the Block to Search and Replace
        /// </summary>
        public bool TextInstructions;

        /// <summary>
        /// Which Part of the Block to Search and Replace
        /// </summary>
        public bool TextResponse;

        /// <summary>
        /// Which Part of the Block to Search and Replace
        /// </summary>
        public bool TextBase;

        /// <summary>
        /// By default all four parts of a block are searched, with empty search and replacement
        /// text, and IsRegular and IgnoreCase left false.
        /// </summary>
        public BlockReplaceInfo()
        {
            StrSearch = "";
            StrReplace = "";
            this.TextEntry = true;
            this.TextInstructions = true;
            this.TextResponse = true;
            this.TextBase = true;
        }

        public BlockReplaceInfo Clone()
        {
            // MemberwiseClone gives a shallow copy. Because every field is a string or a bool,
            // changing the clone never affects the original.
            return (BlockReplaceInfo)this.MemberwiseClone();
        }
    }
}
