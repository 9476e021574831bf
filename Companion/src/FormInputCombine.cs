using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using System.IO;

namespace VeldaTro.Britenix.Program
{
    public partial class FormInputCombine : Form
    {
        private Companion mainClass;
        private ProjectDistinct pdMain;

        private InputCombineFileInfoList icfiList;              // A list of file names. types and read status etc
        private DataRecordBlock drbCombined;                    // Where the created dataset is kept, also holds the column mappings
        private InputCombineSessionList icsl;                   // A list of session time etc of the collections thet are combined

        Dictionary<InputCombineRecord, DataRow> dictRecord;     // A dictionary of individual records based on their source ID and DSQ number
        Dictionary<long, InputCombineSerial> dictSerial;        // A dictionary of individual records based on their repeated serial number

        private long numberOriginal;                            // Starting number count from empty
        private long numberWithMissingZZZ;                      // Number of unusable records that do not have the needed ZZZ values
        private long numberOfDuplicatesIgnored;                 // Number of instances of duplicated ZZZ entries that are ignored
        private long numberOfDuplicateSerialsIgnored;           // Number of instances of duplicated serial numbers that are ignored
        private long numberOfDuplicateSerialsKept;              // Number of instances of duplicated serial numbers that are kept and given alternative serial numbers
        private long numberOfMinus;                             // counter for kept duplicate decreasing differently

        int columnZZZSEQ;                                       // Column from INPUT FILE being combined
        int columnZZZUNS;                                       // (May be -1 if not used)
        int columnZZZDTS;
        int columnZZZTMS;
        int columnZZZCNS;
        string strTotal;
        string strTotalCombined;

        private bool hasNeededZZZEntries;

        public FormInputCombine(Companion mainClassIn, ProjectDistinct pdMainIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;                                                // Change reference to class in Companion.cs
            pdMain = pdMainIn;
            this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);     // Early Font setting
            this.helpProviderCompanion = mainClass.helpProviderCompanion;
        }

        private void FormInputCombine_Load(object sender, EventArgs e)
        {
            strTotal = labelTotal.Text;
            strTotalCombined = labelTotalCombined.Text;

            // Subscribed after load, so items added while the form is being built do not trigger
            // SetCounts.
            listViewFileNames.ItemChecked += listViewFileNames_ItemChecked;

            // Initialise here when first loading

            icfiList = new InputCombineFileInfoList();
            // The file dialog opens at once when the form loads. Cancelling it leaves an empty
            // list, which is filled later through the choose files button.
            GetNamesToCombine();

            CheckZZZEntries();                                                      // Look the the project for certain critical entries

            buttonGetDataNames.Visible = true;
        }

        // Choose Additional files to process
        private void buttonGetDataNames_Click(object sender, EventArgs e)
        {
            NeedScan();
            GetNamesToCombine();
        }

        // Control for use of automatically generated serial numbers
        private void checkBoxAll_CheckedChanged(object sender, EventArgs e)
        {
            // Changing a serial option hides the save buttons, so a new scan is needed before
            // saving.
            NeedScan();
            labelAll.Visible = checkBoxAll.Checked;
            numericUpDownAll.Visible = checkBoxAll.Checked;

            // The duplicates start is shown only when keeping duplicates and not replacing all.
            // Replace all numbers every row, so a separate start for repeats would not be used.
            labelDuplicates.Visible = checkBoxDuplicates.Checked && !checkBoxAll.Checked;
            numericUpDownDuplicates.Visible = checkBoxDuplicates.Checked && !checkBoxAll.Checked;
        }

        // Control for use of retaining repeated original serial numbers
        private void checkBoxDuplicates_CheckedChanged(object sender, EventArgs e)
        {
            NeedScan();

            labelDuplicates.Visible = checkBoxDuplicates.Checked  && !checkBoxAll.Checked;
            numericUpDownDuplicates.Visible = checkBoxDuplicates.Checked  && !checkBoxAll.Checked;
        }

        // Scan and set up a run of the selected files
        private void buttonScan_Click(object sender, EventArgs e)
        {
            ScanFiles();
        }

        // Save to RDA
        private void buttonSaveAsRaw_Click(object sender, EventArgs e)
        {
            // The output rows are rebuilt from the last scan before each save, using the serial
            // options as they stand now.
            MakeNewDataFile();
            DataSaveAsRaw();
        }

        // Save to CSV
        private void buttonSaveAsCSV_Click(object sender, EventArgs e)
        {
            MakeNewDataFile();
            DataSaveAsCSV();
        }

        // Cancel
        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Event handling for checking and unchecking the list items
        /// Display the total to be combined
        /// </summary>
        private void listViewFileNames_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            SetCounts();
        }

        /// <summary>
        /// Event handling for when two different files are attempted to be loaded into a data buffer
        /// </summary>
        private void DataOpenNewFile(object sender, EventArgs e)
        {
            try
            {
                for (int iii = 0; iii < icfiList.Count; iii++)
                {
                    if (icfiList[iii] != null && sender == icfiList[iii].FormDO)
                    {
                        string strText = AllTexts.INF_Data_StatusReading;
                        InputCombineFileInfo icfi = icfiList[iii];
                        // Only the first entry of the file's data list is used, as an index into
                        // the main data collection.
                        int jjj = icfi.dfdl[0];
                        icfi.dfd = mainClass.dfdc[jjj];
                        icfi.drb = icfi.dfd.drb;
                        // Shown as reading until DataOpenFinished sets the final state.
                        icfi.lvi.SubItems[1].Text = strText;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                        MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
        }

        /// <summary>
        /// Event handling for file opening, update status, only performs loaded options
        /// </summary>
        private void DataOpenProgress(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Event handling for file opening, update status, performs outstanding options
        /// </summary>
        private void DataOpenFinished(object sender, CancelEventArgs cea)
        {
            try
            {
                for (int iii = 0; iii < icfiList.Count; iii++)
                {
                    InputCombineFileInfo icfi = icfiList[iii];

                    if (icfi == null)
                        continue;

                    if (sender == icfi.FormDO)
                    {
                        // Anything other than a finished check is treated as not usable. A file
                        // still queued is shown as empty with a count of 0, and any other state as
                        // failed.
                        if (cea.Cancel || icfi.dfd == null || icfi.dfd.dcp != DataCheckProgress.Checked)
                        {
                            if (icfi.dfd != null && icfi.dfd.dcp == DataCheckProgress.Queued)
                            {
                                icfi.rs = ReadStatus.Empty;
                                icfi.lvi.SubItems[1].Text = AllTexts.INF_Data_Empty;
                                icfi.lvi.SubItems[2].Text = "0";
                            }
                            else
                            {
                                icfi.rs = ReadStatus.Failed;
                                icfi.lvi.SubItems[1].Text = AllTexts.INF_Data_StatusUnknown;
                            }

                            // Returning here stops looking at later files. Only one open form
                            // raises this event, so at most one entry matches.
                            return;
                        }

                        icfi.rs = ReadStatus.AllOK;
                        ListViewItem lvi = listViewFileNames.Items[iii];
                        icfi.lvi.SubItems[1].Text = AllTexts.INF_Data_StatusAvailable;
                        icfi.lvi.SubItems[2].Text = icfi.dfd.RecordsInData.ToString();
                        // Ticking the item raises ItemChecked, which calls SetCounts and refreshes
                        // the totals.
                        icfi.lvi.Checked = true;

                        // A history line is added only for files that read successfully.
                        HistoryFileLine hfl = new HistoryFileLine(icfi.drb.DataName, AllTexts.CON_Data_Combined);
                        hfl.HistoryFileAdd();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                        MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
        }

        /// <summary>
        /// Primes the displays and buttons when the status changes
        /// </summary>
        private void SetCounts()
        {
            // Any change to ticks or options hides the save buttons, so a new scan is needed
            // before saving.
            NeedScan();

            labelTotal.Text = "";
            labelTotal.Visible = false;
            checkBoxAll.Visible = true;
            checkBoxDuplicates.Visible = true;

            labelAll.Visible = false;
            numericUpDownAll.Visible = false;

            buttonScan.Visible = false;

            if (AreAllReady())
            {
                // Find out how many records are to be included in the combined file
                long lTotal = 0;

                for (int iii = 0; iii < icfiList.Count; iii++)
                {
                    InputCombineFileInfo icfi = icfiList[iii];

                    // Files that are empty or failed count nothing even when ticked.
                    if (icfi.rs == ReadStatus.AllOK && icfi.lvi.Checked)
                        lTotal += icfi.dfd.RecordsInData;
                }

                labelTotal.Text = strTotal + lTotal.ToString();
                labelTotal.Visible = true;

                // Scan is offered only when the ticked files hold at least one record.
                if (lTotal > 0)
                {
                    checkBoxAll.Visible = true;
                    labelAll.Visible = checkBoxAll.Checked;
                    numericUpDownAll.Visible = checkBoxAll.Checked;

                    checkBoxDuplicates.Visible = true;
                    labelDuplicates.Visible = checkBoxDuplicates.Checked && !checkBoxAll.Checked;
                    numericUpDownDuplicates.Visible = checkBoxDuplicates.Checked && !checkBoxAll.Checked;

                    buttonScan.Visible = true;
                }
            }
        }

        private void NeedScan()
        {
            labelTotalCombined.Visible = false;
            buttonSaveAsCSV.Visible = false;
            buttonSaveAsRaw.Visible = false;
        }

        /// <summary>
        /// Check each input file detail
        /// </summary>
        private bool AreAllReady()
        {
            for (int iii = 0; iii < icfiList.Count; iii++)
            {
                InputCombineFileInfo icfi =  icfiList[iii];

                // One null entry blocks the totals and the scan button for the whole list.
                if (icfi == null)               // File failed or null entry, cannot scan
                    return false;

                // Any file still being read keeps the totals hidden until every file has finished
                // or failed.
                if (icfi.rs == ReadStatus.Unknown)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Find out if entries like ZZZSEQ, ZZZUNS, ZZZDTS exist as these define where records came from
        /// Existance of all means the serial number and ZZZSEQ can be used as a search
        /// without needing to access more entries
        /// </summary>
        private void CheckZZZEntries()
        {
            try
            {
                // A combined block is made here only to read the column positions of the project
                // layout. Scanning and saving make their own.
                drbCombined = new DataRecordBlock(pdMain.Pdp);                  // null session data to start with
                drbCombined.DataName = AllTexts.CON_Combined_Name;
                drbCombined.MakeDataSet();

                columnZZZSEQ = -1;                                              // -1 means no such column in input file being checked or combined
                columnZZZUNS = -1;
                columnZZZDTS = -1;
                columnZZZTMS = -1;
                columnZZZCNS = -1;

                // Entry numbers are base 1 and zero or below means not found, so one is subtracted
                // to index ColumnsInData.
                int eee = pdMain.Pdp.Entries.EntryFindEntryBase1("ZZZSEQ");
                if (eee > 0)
                    columnZZZSEQ = drbCombined.ColumnsInData[eee - 1];

                eee = pdMain.Pdp.Entries.EntryFindEntryBase1("ZZZUNS");
                if (eee > 0)
                    columnZZZUNS = drbCombined.ColumnsInData[eee - 1];

                eee = pdMain.Pdp.Entries.EntryFindEntryBase1("ZZZDTS");
                if (eee > 0)
                    columnZZZDTS = drbCombined.ColumnsInData[eee - 1];

                eee = pdMain.Pdp.Entries.EntryFindEntryBase1("ZZZTMS");
                if (eee > 0)
                    columnZZZTMS = drbCombined.ColumnsInData[eee - 1];

                eee = pdMain.Pdp.Entries.EntryFindEntryBase1("ZZZCNS");
                if (eee > 0)
                    columnZZZCNS = drbCombined.ColumnsInData[eee - 1];

                // All five columns are required for duplicate-record detection. If any is missing,
                // the scan falls back to serial numbers alone.
                hasNeededZZZEntries = (columnZZZSEQ >= 0 && columnZZZUNS >= 0 && columnZZZDTS >= 0 && columnZZZTMS >= 0 && columnZZZCNS >= 0);

                if (!hasNeededZZZEntries)
                {
                    MessageBox.Show(AllTexts.WAR_ZZZ_Missing,
                            AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                // The serial limits are set only when the project has a serial width. Otherwise
                // the designer maximum and a start of 1 remain.
                if (pdMain.Pdp.WidthSerial > 0)
                {
                    numericUpDownAll.Maximum = General.MaxIntegerInData(pdMain.Pdp.WidthSerial);            // maximum in data serial widths

                    numericUpDownDuplicates.Maximum = General.MaxIntegerInData(pdMain.Pdp.WidthSerial);
                    StringBuilder sb = new StringBuilder(numericUpDownDuplicates.Maximum.ToString());
                    int Len = sb.Length;
                    // Builds the default start for replacement duplicate serials from the maximum.
                    // The first digit is kept, the middle digits become '0' and the last becomes
                    // '1', so a maximum of 99999 gives "10001". With a single-digit maximum, Len
                    // is 1, the loop does nothing and the one digit is overwritten with '1'.
                    for (int iii = 1; iii < Len; iii++)
                        sb[iii] = '0';
                    sb[Len - 1] = '1';
                    numericUpDownDuplicates.Value = long.Parse(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                        MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
        }

        /// <summary>
        /// Chooses all the files from all projects that are new to the dataset being combined
        /// </summary>
        private void GetNamesToCombine()
        {
            openFileDialogInputCombine.InitialDirectory = mainClass.GetProjectDirectory();
            if (openFileDialogInputCombine.ShowDialog() != DialogResult.OK)
                return;
            string[] filesToOpen = openFileDialogInputCombine.FileNames;
            if (filesToOpen == null || filesToOpen.Length == 0)
                return;

            int namesCount = filesToOpen.Length;
            DataEditChecks dec = DataEditChecks.None;

            for (int iii = 0; iii < namesCount; iii++)
            {
                ListViewItem lviClone;
                InputCombineFileInfo icfi;
                DataFileDataList dfdlClone;
                DataFileOptions dfoClone;
                string strFN = filesToOpen[iii];
                string strFile = Path.GetFileName(strFN);

                lviClone = new ListViewItem(strFile);
                lviClone.SubItems.Add(AllTexts.INF_Data_StatusUnknown);
                lviClone.SubItems.Add(AllTexts.INF_Value_Unset);
                lviClone.Checked = false;

                listViewFileNames.Items.Add(lviClone);

                dfdlClone = new DataFileDataList();
                // Each file gets its own options and data list so several reads do not share
                // state.
                dfoClone = new DataFileOptions(dec, false, true)
                                {
                                 ForCombine = true,
                                 MustBeWhole = false,                           // Needs to be set so no "whole's" one can be used for current pd
                                 StrReadNamedFile = strFN,
                                 Dnr = DataNotReferenced.Combine
                                };

                icfi = new InputCombineFileInfo()
                {
                    lvi = lviClone,
                    dfdl = dfdlClone,
                    dfo = dfoClone,
                    rs = ReadStatus.Unknown
                };

                // The entry is added before the read starts, so the open form's events can find it
                // through FormDO.
                icfiList.Add(icfi);

                try
                {
                    FormDataOpen fdo = new FormDataOpen(mainClass, pdMain, dfdlClone, DataReadRequest.ReadToCombine, dfoClone);
                    this.AddOwnedForm(fdo);

                    icfi.FormDO = fdo;
                    fdo.DataOpenNewFile += new FormDataOpen.DataOpenNewFileDelegate(DataOpenNewFile);
                    fdo.DataOpenProgress += new FormDataOpen.DataOpenProgressDelegate(DataOpenProgress);
                    fdo.DataOpenFinished += new FormDataOpen.DataOpenFinishedDelegate(DataOpenFinished);

                    // Shown modally, so files are read one after another and each finishes before
                    // the next dialog.
                    fdo.ShowDialog();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                            MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
        }

        /// <summary>
        /// Look at all the files that are ready and prepare a list of all unique records
        /// </summary>
        private void ScanFiles()
        {
            Cursor cursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;

            long serialOriginal = (long)numericUpDownAll.Value;

            icsl = new InputCombineSessionList();

            // Records are matched by value through the equality comparer. Without it, two
            // InputCombineRecord instances with the same session and sequence would both be added.
            dictRecord = new Dictionary<InputCombineRecord, DataRow>(new InputCombineRecordEqualityComparer());     // No ZZZSEQ is same, compared by ZZZTMS etc
            dictSerial = new Dictionary<long, InputCombineSerial>();

            // All counters and dictionaries restart on each scan, so changing options or files and
            // scanning again never carries state over.
            numberOriginal = 0;
            numberWithMissingZZZ = 0;
            numberOfDuplicatesIgnored = 0;
            numberOfDuplicateSerialsIgnored = 0;
            numberOfDuplicateSerialsKept = 0;
            numberOfMinus = 0;

            DataLog dl = new DataLog(AllTexts.INF_Log_Combine, AllTexts.INF_Number_Files + icfiList.Count.ToString(), 1000);

            try
            {
                // A fresh empty block replaces the one from CheckZZZEntries or an earlier scan.
                drbCombined = new DataRecordBlock(pdMain.Pdp);                  // null session data to start with
                drbCombined.DataName = AllTexts.CON_Combined_Name;
                drbCombined.MakeDataSet();

                // Pick up all records from files as output records and find which ones need scanning
                for (int fff = 0; fff < icfiList.Count; fff++)
                {
                    InputCombineFileInfo icfi = icfiList[fff];
                    // A file is used only if it is ticked and its read reached Checked. Failed,
                    // empty or unticked files are passed over without a message.
                    if (icfi == null || !icfi.lvi.Checked || icfi.dfd == null || icfi.dfd.dcp != DataCheckProgress.Checked)
                        continue;

                    // Scan all records in the data collection based on the print / inventory number

                    foreach (DataRow dr in icfi.dfd.drb.DataTable.Rows)     // Same as all records, this row order is changed
                    {
                        // Column 1 of every row is taken as the serial and must hold a long,
                        // otherwise the cast throws. That ends the whole scan inside the catch
                        // with the counts made so far.
                        long serialRead = (long)dr.ItemArray[1];           // Record Draw Order / Print or Inventory Number
                        InputCombineSerial icsOriginal;
                        bool hasIdentifyEntriesRead = false;

                        // This running number counts across all files, so each row read gets a
                        // distinct position, including rows later dropped.
                        numberOriginal++;
                        InputCombineSerial icsSource = new InputCombineSerial(numberOriginal, dr);

                        // Without all five marker columns there is no record-level matching, and
                        // only serial numbers decide what is repeated.
                        if (hasNeededZZZEntries)
                        {
                            if (NeededZZZEntriesOK(dr.ItemArray))
                            {
                                hasIdentifyEntriesRead = true;
                                // The key pairs the session index from OriginalFileNumber with the
                                // row's ZZZSEQ. Two rows match only when all four session markers
                                // and the sequence number agree. ZZZSEQ is stored as a long and
                                // narrowed to int here.
                                InputCombineRecord icr = new InputCombineRecord(OriginalFileNumber(dr.ItemArray), (int)((long)dr.ItemArray[columnZZZSEQ]));
                                DataRow drTemp;
                                if (dictRecord.TryGetValue(icr, out drTemp))
                                {
                                    // This one already exists, ignore it ths record is a duplicated entry of the previous one
                                    numberOfDuplicatesIgnored++;
                                    if (!dictSerial.TryGetValue(serialRead, out icsOriginal))
                                    {
                                    }
                                    else
                                    {
                                        // A record already seen by session and sequence is not
                                        // added again. If its serial is already stored, that entry
                                        // is pointed at this later row instead. The record count
                                        // therefore stays the same, but the content comes from the
                                        // last copy read.
                                        dictSerial[serialRead] = icsSource;                 // In this case just update the serial number stored
                                    }

                                    continue;
                                }
                                else
                                {
                                    dictRecord.Add(icr, dr);
                                }
                            }
                            else
                            {
                                numberWithMissingZZZ++;
                            }
                        }


                        // Patch duplicate serial numbers by changing to something that does not exist

                        if (dictSerial.TryGetValue(serialRead, out icsOriginal))
                        {
                            // Only rows without usable session markers are written to the log.
                            // Rows with markers have already been matched as records, so a repeat
                            // here is a different record sharing a serial.
                            if (!hasIdentifyEntriesRead)                 // When the data does not have internal source and session record numbers
                            {
                                RawSerialDetail rsd = new RawSerialDetail(serialRead);

                                dl.AddItem(DataLogItemTypes.Serial_Duplicates, rsd, null);
                            }

                            if (checkBoxDuplicates.Checked)                                           // Need unique serial numbers in the Draw Order area
                            {
                                numberOfDuplicateSerialsKept++;
                                icsSource.Repeats++;
                                // Each kept duplicate is stored under a fresh key -1, -2, -3 and
                                // so on, taken from numberOfMinus. Kept repeats therefore never
                                // replace one another in dictSerial. Their real serial stays in
                                // the row and is only replaced at save time when Repeats is above
                                // zero.
                                dictSerial.Add(--numberOfMinus, icsSource);          // Decrement as repeats in the source data naturally increment
                            }
                            else
                            {
                                numberOfDuplicateSerialsIgnored++;
                                // When duplicates are not kept, the later row replaces the earlier
                                // one under the same serial, so the last file read wins. The count
                                // still rises once for each such replacement.
                                dictSerial[serialRead] = icsSource;
                            }
                        }
                        else
                        {
                            dictSerial.Add(serialRead, icsSource);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                        MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }

            // The cursor is put back and the messages still show even after an exception, using
            // whatever counts were reached.
            this.Cursor = cursor;

            if (numberOfDuplicatesIgnored > 0)
            {
                MessageBox.Show(AllTexts.INF_Duplicates_Ignored + numberOfDuplicatesIgnored.ToString(),
                                AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            if (numberWithMissingZZZ > 0)
            {
                MessageBox.Show(AllTexts.ERR_ZZZ_NeededEmpty + numberWithMissingZZZ.ToString(),
                                AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }

            if (numberOfDuplicateSerialsIgnored > 0)
            {
                MessageBox.Show(AllTexts.ERR_Duplicate_Serials + numberOfDuplicateSerialsIgnored.ToString(),
                                AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }

            // The log form is modeless and owned by this form, so the results stay visible while
            // the user goes on.
            if (dl.HasContents)
            {
                FormDataLog fdl = new FormDataLog(mainClass, dl);                          // Add data log form the owner
                this.AddOwnedForm(fdl);
                fdl.Show();                
            }

            // Called last, so the totals shown and the save buttons reflect this scan.
            SetCombinedCounts();
        }

        /// <summary>
        /// Decides if all the critical entries exist in a row, if not, it can just be ignored anyway
        /// </summary>
        private bool NeededZZZEntriesOK(object[] datarow)
        {
            if (datarow[columnZZZTMS] == System.DBNull.Value)
                return false;

            if (datarow[columnZZZDTS] == System.DBNull.Value)
                return false;

            // The two ifs are nested, so a row fails only when both ZZZUNS and ZZZCNS are null or
            // blank. One of them alone is enough, while ZZZTMS and ZZZDTS must both be present.
            if (datarow[columnZZZUNS] == System.DBNull.Value || 
                        string.IsNullOrWhiteSpace((string)datarow[columnZZZUNS]
                ))
                if (datarow[columnZZZCNS] == System.DBNull.Value ||
                        string.IsNullOrWhiteSpace((string)datarow[columnZZZCNS]
                ))
                return false;   
                    
            return true;
        }

        /// <summary>
        /// Look away to see if this one exists already, if so it is the same as the alst record so ignored
        /// </summary>
        private int OriginalFileNumber(object[] datarow)            // caller guarantees one cannot get to here if not all fields are present
        {
            // With any of the five columns missing there is no session key, and -1 is returned for
            // every row.
            if (!hasNeededZZZEntries)
                return -1;

            int iii;

            // The position in icsl acts as the session number. A new combination of the four
            // markers is appended, so numbers are handed out in the order sessions are first met
            // during a scan. icsl is replaced on each scan, so the numbers are only comparable
            // within one scan.
            for (iii = 0; iii < icsl.Count; iii++)
            {
                if (DateTime.Compare((DateTime)datarow[columnZZZTMS], icsl[iii].ZZZTMS) == 0 &&
                    DateTime.Compare((DateTime)datarow[columnZZZDTS], icsl[iii].ZZZDTS) == 0 &&
                    (string)datarow[columnZZZUNS] == icsl[iii].ZZZUNS &&
                    (string)datarow[columnZZZCNS] == icsl[iii].ZZZCNS
                    )
                    return iii;
            }

            InputCombineSession ics = new InputCombineSession()
            {
                ZZZTMS = (DateTime)datarow[columnZZZTMS],
                ZZZDTS = (DateTime)datarow[columnZZZDTS],
                ZZZUNS = (string)datarow[columnZZZUNS],
                ZZZCNS = (string)datarow[columnZZZCNS]
            };

            icsl.Add(ics);

            return icsl.Count - 1;
        }

        /// <summary>
        /// Set up the display lables and Save buttos when combined dictionary is ready
        /// </summary>
        private void SetCombinedCounts()
        {
            long lAllKept;

            // The total is the number of dictSerial entries, that is, unique serials plus any kept
            // repeats under negative keys. Rows dropped as repeated records or replaced serials
            // are not counted.
            lAllKept = dictSerial.Count;
            labelTotalCombined.Text = strTotalCombined + lAllKept.ToString();

            labelTotalCombined.Visible = true;

            if (lAllKept != 0)
            {
                buttonSaveAsCSV.Visible = true;
                buttonSaveAsRaw.Visible = true;
            }
        }

        /// <summary>
        /// Create a datatable to recreated saved data that will reside in the new data buffer header
        /// Some details of the existing file reflect details in how it was saved
        /// In all cases the name of the datafile to be saved will need to be set
        /// </summary>
        private void MakeNewDataFile()
        {
            long serialAll = (long)numericUpDownAll.Value;
            long serialDuplicates = (long)numericUpDownDuplicates.Value;

            Cursor cursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;

            try
            {
                // The output block is rebuilt from dictSerial on every save, so pressing a save
                // button again gives fresh rows rather than adding to the last set.
                drbCombined = new DataRecordBlock(pdMain.Pdp);                  // null session data to start with
                drbCombined.DataName = AllTexts.CON_Combined_Name;
                drbCombined.MakeDataSet();

                List<InputCombineSerial> icsList = new List<InputCombineSerial>(dictSerial.Values);
                // Output order comes from InputCombineSerialComparer, not from dictionary order or
                // the order the files were read.
                icsList.Sort(new InputCombineSerialComparer());
                foreach (InputCombineSerial ics in icsList)
                {
                    DataRow drSource = ics.dr;

                    // The values are copied into a new array so the edits below do not touch the
                    // source file's row.
                    object[] objs = new object[drSource.ItemArray.Length];
                    drSource.ItemArray.CopyTo(objs, 0);

                    // Set up values as a new record
                    objs[0] = 0;
                    objs[3] = 1;
                    objs[4] = 0;

                    // Column 2 is set to zero for every output row whatever the source held.
                    objs[2] = 0;                // Print Number is homogenised

                    // Replace all takes priority. Every output row gets the next number from
                    // serialAll, counting up from the chosen start. Otherwise only rows marked as
                    // repeats take numbers from serialDuplicates, and all other rows keep their
                    // original serial. The counters are local, so every save restarts from the
                    // values in the two boxes.
                    if (checkBoxAll.Checked )
                        objs[1] = serialAll++;
                    else if (ics.Repeats >0)
                        objs[1] = serialDuplicates++;

                    // Save to the same buffers
                    DataRow dr = drbCombined.DataTable.NewRow();
                    dr.ItemArray = objs;
                    drbCombined.DataTable.Rows.Add(dr); ;
                }

                // Rows are marked as unchanged so the new table starts with no pending edits.
                drbCombined.DataTable.AcceptChanges();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                        MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }

            this.Cursor = cursor;
        }

        /// <summary>
        /// Local handler for simple raw data save
        /// </summary>
        private void DataSaveAsRaw()
        {
            // Saving an empty result asks first and goes ahead only on Yes.
            if (drbCombined.DataTable.Rows.Count <= 0)              // More than just title
            {
                if (MessageBox.Show(AllTexts.QUE_Save_Empty,
                    AllTexts.INF_Banner_Question,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                    != DialogResult.Yes)
                    return;
            }

            RawDataDetails rdd = new RawDataDetails(pdMain.Pdp);
            RawDataTypes rdt = RawDataTypes.Unknown;
            bool blRDOW = false;
            bool blPossible = false;

            bool blBinary = pdMain.Pdp.BinaryDataFormat;
            SaveFileDialog sfd = null;

            try
            {
                if (blBinary)
                {
                    sfd = saveFileDialogRawBinary;
                }
                else
                {
                    sfd = saveFileDialogRawCharacter;
                }

                sfd.InitialDirectory = mainClass.GetProjectDirectory();
                if (sfd.ShowDialog() != DialogResult.OK)
                    return;

                if (sfd.FileName == null || sfd.FileName.Length == 0)
                    return;

                DataLog dlSaveHeader = new DataLog(AllTexts.INF_Log_Save, sfd.FileName, 10000);

                // The file type comes from the chosen name. A type that does not match the binary
                // or character setting only shows a message, and writing still goes ahead.
                blPossible = rdd.RawDataOpenWrite(sfd.FileName, dlSaveHeader, out rdt);
                if (blPossible)
                {
                    if (blBinary)
                    {
                        if (rdt != RawDataTypes.BinaryCBA && rdt != RawDataTypes.BinaryCBE && rdt != RawDataTypes.BinaryCSI)
                        {
                            MessageBox.Show(AllTexts.ERR_Raw_Extension,
                                AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        }
                    }
                    else
                    {
                        if (rdt != RawDataTypes.CharacterASC && rdt != RawDataTypes.CharacterUNI)
                        {
                            MessageBox.Show(AllTexts.ERR_Raw_Extension,
                                AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        }
                    }

                    // Reaching here means the file opened, so the write below goes ahead.
                    blPossible = true;
                }

                if (dlSaveHeader.HasContents)
                {
                    FormDataLog fdl = new FormDataLog(mainClass, dlSaveHeader);                          // Add data log form the owner
                    this.AddOwnedForm(fdl);
                    fdl.Show();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                        MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            // Stops when the file could not be opened or an exception was caught above.
            if (!blPossible)
                return;


            // Fix project locations from BLW to NNW for data save when using import BLW data into NNW template
            CompanionTools.FixDataLocations(pdMain, this);
            // Session markers are set on the combined block after the project locations are fixed
            // and before any write.
            drbCombined.SetSessionZZZ();

            DataLog dlSaveData = new DataLog(AllTexts.INF_Log_Save, rdd.FullFileName, 10000);
            Cursor cursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;

            long lRawDataWritten = 0;

            try
            {
                HistoryFileLine hfl = new HistoryFileLine(rdd.FullFileName, AllTexts.CON_Data_Save);
                hfl.HistoryFileAdd();

                // If writing throws, the count stays 0 and the message below still reports it.
                lRawDataWritten = RawDataTools.OutputRawDataPlus(mainClass.psMain, drbCombined, DataSelected.AllColumns, null, rdd, dlSaveData);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                        MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }

            this.Cursor = cursor;

            if (dlSaveData.HasContents)
            {
                FormDataLog fdl = new FormDataLog(mainClass, dlSaveData);                          // Add data log from the owner
                this.AddOwnedForm(fdl);
                fdl.Show();
            }

            MessageBox.Show(lRawDataWritten.ToString() + AllTexts.INF_File_RecordsWritten + rdd.FullFileName,
                AllTexts.INF_Banner_Information,
                MessageBoxButtons.OK, MessageBoxIcon.Information);

            // Released before the verbatim file is written, and before the form closes.
            rdd.Dispose();
            rdd = null;

            // Verbatim text goes to a separate file beside the data file. Saving C:\d\out.asc
            // produces C:\d\out followed by a space, the verbatim name text and ".csv".
            if (drbCombined.UsingVerbatimFile)
            {
                // Write the linked verbatim file
                SpreadFileDetails sfd2 = new SpreadFileDetails(false)
                {
                    CftSpread = CSVFileType.ProjectCSV,
                    StrFullFileName = Path.GetDirectoryName(sfd.FileName) + Path.DirectorySeparatorChar.ToString() + Path.GetFileNameWithoutExtension(sfd.FileName) + " " +
                        AllTexts.CON_File_Verbatim + ".csv"
                };

                SpreadDataTools.SaveVerbatimFile(this, drbCombined, DataSelected.AllColumns, null, sfd2, CSVSaveType.CombineFilesVerbatim);

                if (sfd2.ElLogSpread.HasContents)
                {
                    FormLog fl = new FormLog(mainClass, sfd2.ElLogSpread, null);                   // Display error log of saving as spreadsheet type file
                    this.AddOwnedForm(fl);
                    fl.Show();
                }

                if (sfd2.DlLogSpread.HasContents)
                {
                    FormDataLog fdl = new FormDataLog(mainClass, sfd2.DlLogSpread);          // Display data import log
                    this.AddOwnedForm(fdl);
                    fdl.Show();
                }

                sfd2.CloseAll();
                sfd2 = null;

                // The form closes after a raw save whether or not a verbatim file was written.
                Close();
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// Local handler for simple CSV type data save
        /// </summary>
        private bool DataSaveAsCSV()
        {
            string strFileName;
            SpreadFileDetails sfd;

            if (drbCombined.DataTable.Rows.Count <= 0)              // More than just title
            {
                if (MessageBox.Show(AllTexts.QUE_Save_Empty,
                    AllTexts.INF_Banner_Question,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question)     
                    != DialogResult.Yes)
                    return false;
            }

            strFileName = "";               // Suggest no name needed at start

            try
            {
                string strProjectDirectory = mainClass.GetProjectDirectory();
                List<string> strNames = new List<string>() { drbCombined.DataName };

                if (!HandleCSV.ChooseCSV(mainClass, strProjectDirectory, 
                    DataFileType.Combine, strNames, ref strFileName, out sfd
                    ))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                        MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }


            // ChooseCSV may succeed without giving details, and nothing is saved in that case.
            if (sfd == null)
                return false;

            // Fix project locations from BLW to NNW for data save when using import BLW data into NNW template
            CompanionTools.FixForCSVData(pdMain, this);
            drbCombined.SetSessionZZZ();

            // Workbook output is saved by file name. Other spreadsheet types use the details from
            // ChooseCSV.
            if (sfd.CftSpread == CSVFileType.Excel10th)
            {
                HandleCSV.DataSaveOpenXML(pdMain.Pdp, drbCombined, DataSelected.AllColumns, strFileName);
            }
            else
            {
                // DataSaveAsCSV uses its own save paths, so Verbatim make need fixing manually later
                HandleCSV.DataSaveCSV(mainClass, drbCombined, DataSelected.AllColumns, false, sfd);          // Ignore returned value
            }

            // Closes after a save attempt. The result of DataSaveCSV is not checked.
            this.Close();
            return true;
        }
    }
}
