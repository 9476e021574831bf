/*
 * Loads one project data file into a DataFileData record, reporting each problem on the console
 * when noStop is set and in message boxes otherwise. ReadDataFile settles the file type, asking
 * the user if the suffix gives none, creates the DataRecordBlock, then hands off to the CSV reader
 * or the raw reader. The CSV reader opens the spreadsheet, loads it into a DataSet, matches
 * columns to project entries through CheckCSVContent, reads the data and runs the data check. The
 * raw reader opens, scans and loads the file, can merge text from a companion verbatim CSV, then
 * runs the data check and sets the final progress and status. The verbatim steps must run in
 * order: CheckVerbatimColumns, MakeVerbatimRejected, MakeVerbatimList, then MoveVerbatimToData,
 * sharing state through one VerbatimInfo and the block held in dfd.drb.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

//********************************************************************

namespace VeldaTro.Britenix.Program
{
    //********************************************************************
    // Code that is called from functions in Program and need access to user interface functions.
    //********************************************************************

    internal class CodeReadData
    {
     
        //********************************************************************

        public static bool ReadDataFile(bool noHistory, bool noStop, ProjectDistinct pdMain, string strFullDataName, 
            bool UseVerbatim, EntryLog elLog, out DataFileData dfd)
        {

            // Note: No dec, it should be set elsewhere as the value checked for is 2 decimals, ie much more than DataEditChecks.
            DataFileOptions dfo = new DataFileOptions(DataEditChecks.NoChecks, false, true) { Dnr = DataNotReferenced.NotProgram };
            // The options object is used here only for its Dec value. The new record is marked as
            // loading and gets one more viewer before the type is known, so these fields are set
            // even when the method returns false early.
            dfd = new DataFileData(strFullDataName, dfo.Dec);
            dfd.NoHistory = noHistory;
            dfd.IsLoadingNow = true;
            dfd.HowManyViewing++;

            // Get type from sufffix.
            dfd.GetFileTypeFromSuffix();
            // Only the suffix lookup on dfd decides drft; the spreadsheet type returned here is
            // not kept.
            HandleSpread.GetSpreadFileType(dfd.strFullName);
            if (dfd.drft == DataFileType.Invalid)
            {
                if (noStop)
                {
                    // In console mode no choice is made, so drft stays Invalid and the file goes
                    // to the raw reader below.
                    Console.WriteLine(">> Data file type invalid: " + dfd.strFullName);
                }
                else if (dfd.drft == DataFileType.Invalid)
                {
                    // Ask which to use.
                    var r = System.Windows.Forms.MessageBox.Show(AllTexts.QUE_Data_Spread, AllTexts.INF_Banner_Question,
                            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    // Cancel returns false before any DataRecordBlock exists, so dfd.drb stays
                    // unset on that path.
                    if (r == DialogResult.Cancel)
                    {
                        return false;
                    }
                    if (r == DialogResult.Yes)
                    {
                        // Yes treats the file as a CSV with raw layout, and No as a raw file.
                        dfd.drft = DataFileType.CSVRaw;
                    }
                    else
                    {
                        dfd.drft = DataFileType.Raw;
                    }
                }
            }


            // Get the block.
            dfd.drb = new DataRecordBlock(pdMain.Pdp);


            // Only the two CSV types use the spreadsheet reader; Raw, TripleS and an unresolved
            // Invalid all use the raw reader. The raw reader's result is not passed back, so callers
            // must read the progress fields on dfd to learn how loading went.
            if (dfd.drft == DataFileType.CSVRaw || dfd.drft == DataFileType.CSVTripleS)
            {
                // IsTripleS is passed as false, so ReadDataFileCSV builds a new SpreadFileDetails
                // and runs the non-TripleS column checks even for CSVTripleS files.
                if (!ReadDataFileCSV(noStop, pdMain, elLog, dfd, false))
                {
                    return false;
                }
            }
            else
            {
                ReadDataFileRaw(noStop, pdMain, elLog, dfd, UseVerbatim);
            }

            // We are finished - not that it is much different from went it goes wrong.
            return true;
        }

        //********************************************************************

        internal static bool ReadDataFileCSV(bool noStop, ProjectDistinct pdMain, EntryLog elLog, DataFileData dfd, bool IsTripleS)
        {
            // Every step runs inside one try, so any exception is reported with the file name and
            // turns into a false result. A false result means the load stopped. dfd.csvdp, dfd.dcp
            // and dfd.drp show how far it got.
            try
            {
              ProjectDetailsPortable Pdp = pdMain.Pdp;
              dfd.csvdp = CSVDataProgress.CSVOpening;
              // Clears results left from an earlier check on this block before the spreadsheet
              // details are replaced.
              dfd.drb.ClearChecks();

              // The new details carry the entry log, the file name and the history flag from dfd
              // into the spreadsheet tools.
              SpreadFileDetails sfd = new SpreadFileDetails(false) { ElLogSpread = elLog, StrFullFileName=dfd.strFullName,NoHistory=dfd.NoHistory};
              if (IsTripleS)
              {
                // For TripleS the details already held by the block replace the new ones, so the
                // log, file name and history flag set above are dropped.
                sfd = dfd.drb.sfd;
              }
              // The spreadsheet type comes again from the file name and picks which open path is
              // used below.
              sfd.CftSpread =HandleSpread.GetSpreadFileType(sfd.StrFullFileName);

              dfd.drb.DataName = sfd.StrFullFileName;
              // CheckCSVContent and later block calls read these details back through dfd.drb.sfd,
              // so they must be stored before those calls.
              dfd.drb.sfd = sfd;
              // Only these three types are opened and tested for emptiness here. Other types go
              // straight to LoadSpreadFileToDataSet.
              if (sfd.CftSpread == CSVFileType.CSVSurvey || sfd.CftSpread == CSVFileType.CSVSelect || sfd.CftSpread == CSVFileType.TripleS)
              {
                if (!SpreadDataTools.OpenSpreadData(pdMain.Pdp, sfd))
                {
                  return false;
                }
                // An empty file found while opening sets CheckEmpty and returns with no message
                // from this method.
                if (sfd.MessageEmpty)
                {
                  dfd.dcp = DataCheckProgress.CheckEmpty;
                  return false;
                }
              }

              // Spread to dataset here.
              SpreadDataTools.LoadSpreadFileToDataSet(sfd);
              dfd.csvdp = CSVDataProgress.CSVLoaded;

              // A null table and a table with zero rows are both treated as an empty file.
              if (sfd.DtInUse == null || sfd.DtInUse.Rows.Count <= 0)
              {
                // Empty - survey must have at least serial, one entry and resonses.
                dfd.dcp = DataCheckProgress.CheckEmpty;
                if (noStop)
                {
                  Console.WriteLine(">> Empty file: " + dfd.strFullName);
                }
                else
                {
                  System.Windows.Forms.MessageBox.Show(AllTexts.ERR_File_Empty
                      + Environment.NewLine + Path.GetFileName(dfd.strFullName), AllTexts.INF_Banner_Request,
                      MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                return false;
              }

              // Get index at column level of serial entry matching, -1 if none.
              if (IsTripleS)
              {
                // The column check runs before CheckCSVContent, which reads the column-to-entry
                // mapping in sfd.EntriesBase1.
                dfd.drb.CSVCheckColumnsTripleS();
              }
              else
              {
                dfd.drb.CSVCheckColumns(false);
              }

              // Check column content.
              if (!CheckCSVContent(false, pdMain, elLog, dfd, true, false, IsTripleS))
              {
                return false;
              }

              // Do this here to compare serial number.
              dfd.drb.dlLog = new DataLog(AllTexts.INF_Log_Load, sfd.StrFullFileName, 1000L);
              dfd.drb.CSVGetData();

              // Read progress comes from the block's table: zero rows gives Empty, some rows give
              // Loaded, and a missing table gives Closed with the check progress reset.
              if (dfd.drb != null && dfd.drb.DataTable != null)
              {
                if (dfd.drb.DataTable.Rows.Count <= 0)
                {
                  dfd.drp = DataReadProgress.Empty;
                }
                else
                {
                  dfd.drp = DataReadProgress.Loaded;
                }
              }
              else
              {
                dfd.drp = DataReadProgress.Closed;
                dfd.dcp = DataCheckProgress.None;
              }
              // Empty and Closed both end here with the same empty-file message.
              if (dfd.drp != DataReadProgress.Loaded)
              {
                if (noStop)
                {
                  Console.WriteLine(">> Empty file: " + dfd.strFullName);
                }
                else
                {
                  System.Windows.Forms.MessageBox.Show(AllTexts.ERR_File_Empty
                      + Environment.NewLine + Path.GetFileName(dfd.strFullName), AllTexts.INF_Banner_Request,
                      MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                return false;
              }

              // No background worker is passed, so the check prepare and run both happen on the
              // calling thread before this method returns.
              dfd.drb.CheckDataPrepare(dfd.MainWindowSelected, dfd.CheckZZZ, dfd.dec, bwCheck: null);
              dfd.drb.CheckDataBackground();

            }
            catch (Exception ex)
            {
              if (noStop)
              {
                Console.WriteLine(">> Error reading file: " + dfd.strFullName + ", " + ex.Message);
              }
              else
              {
                System.Windows.Forms.MessageBox.Show(AllTexts.ERR_File_ReadFail + Environment.NewLine
                  + Path.GetFileName(dfd.strFullName) + Environment.NewLine + ex.Message,
                  AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
              }
              return false;
            }
            return true;
        }

        //********************************************************************

        public static bool CheckCSVContent(bool noStop, ProjectDistinct pdMain, EntryLog elLog, DataFileData dfd, bool ShowMissing, bool ShowInfo, bool IsTripleS)
        {
            // Checks the spreadsheet's column mapping against the project entries and writes its
            // findings to elLog. It returns false only for an empty mapping, a missing serial
            // column while the project uses serials, or an exception. In sfd.EntriesBase1, each
            // column holds 0 for the serial column, a positive base-1 entry index for a matched
            // entry, or a negative value when nothing matched.
            try
            {
              //Check is done after read in order to get Data entry records.
              SpreadFileDetails sfd = dfd.drb.sfd;
              EntryDataInfoCollection spEdic = dfd.drb.edic;

              // No columns at all counts as an empty survey, whatever the row count.
              if (sfd.EntriesBase1.Length == 0)
              {
                // Empty - survey must have at least serial, one entry and resonses.
                dfd.dcp = DataCheckProgress.CheckEmpty;
                if (noStop)
                {
                  Console.WriteLine(">> Empty file: " + sfd.StrFullFileName);
                }
                else
                {
                  System.Windows.Forms.MessageBox.Show(AllTexts.ERR_File_Empty
                    + Environment.NewLine + sfd.StrFullFileName, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                return false;
              }
              //Some files do not have a serial column and this is only an error if the current project has enabled serial numbers
              bool HasSerialCol = false;
              int MissingSamples = 0;
              int MissingVerbatims = 0;
              // First pass: finds any column mapped to 0, the serial marker. For plain CSV types
              // other than CSVSurvey, the serial column is also logged as information.
              for (int i = 0; i < sfd.EntriesBase1.Length; i++)
              {
                int cBase1 = i + 1;
                string strColumnRaw = sfd.DtInUse.Columns[i].ColumnName;
                if (sfd.EntriesBase1[i] == 0)
                {
                  if (sfd.CftSpread != CSVFileType.CSVSurvey && !IsTripleS)
                  {
                    elLog.AddInformation(cBase1, strColumnRaw, EntryConstants.SerialName, null);
                  }
                  HasSerialCol = true;
                }
              }
              // Example: with WidthSerial 0, a file with no serial column still passes this check.
              if (!HasSerialCol && pdMain.Pdp.WidthSerial != 0)
              {
                if (noStop)
                {
                  Console.WriteLine(">> No serial number column in file: " + sfd.StrFullFileName);
                }
                else
                {
                  System.Windows.Forms.MessageBox.Show(AllTexts.INF_CSV_NoSerial
                        + Environment.NewLine + sfd.StrFullFileName, AllTexts.INF_Banner_Request,
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                return false;
              }
              // LastEntryUsedBase1 ends as the highest base-1 index of an answerable question
              // entry that is either used for sampling or has a column in the file. Example: with
              // entry 3 marked for sampling and entry 4 found in the columns, it ends at 4.
              sfd.LastEntryUsedBase1 = 0;
              for (int EntryBase1 = 1; EntryBase1 <= pdMain.Pdp.Entries.Count; EntryBase1++)
              {
                Entry e = pdMain.Pdp.Entries[EntryBase1 - 1];
                QuestionEntry qe = e as QuestionEntry;
                // Entries that are not QuestionEntry, or that need no answer, are skipped and
                // never counted as missing.
                if (qe != null && qe.AnswerType != AnswerType.NoAnswerNeeded)
                {
                  if (qe.UseForSample)
                  {
                    if (sfd.LastEntryUsedBase1 < EntryBase1)
                    {
                      sfd.LastEntryUsedBase1 = EntryBase1;
                    }
                  }
                  // We need to find sample and verbatim here otherwise later comparisons will not have the data.
                  bool EntryFound = false;
                  // Linear search of all columns for this entry. The break stops at the first
                  // match.
                  for (int i = 0; i < sfd.EntriesBase1.Length; i++)
                  {
                    if (sfd.EntriesBase1[i] == EntryBase1)
                    {
                      EntryFound = true;
                      if (sfd.LastEntryUsedBase1 < EntryBase1)
                      {
                        sfd.LastEntryUsedBase1 = EntryBase1;
                      }
                      break;
                    }
                  }
                  // Missing columns are counted separately for verbatim and non-verbatim entries.
                  // Both kinds get the same warning, logged only when ShowMissing is set.
                  if (!EntryFound && ShowMissing)
                  {
                    if (e.AnswerType == AnswerType.AlphaNumVerbatim)
                    {
                      MissingVerbatims++;
                      elLog.AddWarning(EntryBase1, e.Name, null, AllTexts.ERR_Data_ColumnMissing);
                    }
                    else
                    {
                      MissingSamples++;
                      elLog.AddWarning(EntryBase1, e.Name, null, AllTexts.ERR_Data_ColumnMissing);
                    }
                  }
                }
              }

              // Second pass: matched columns may be reported, unmatched columns always get a
              // warning, and the serial column (0) is passed over.
              for (int i = 0; i < sfd.EntriesBase1.Length; i++)
              {
                int cBase1 = i + 1;
                string strColumnRaw = sfd.DtInUse.Columns[i].ColumnName;
                int entryBase1 = sfd.EntriesBase1[i];
                if (entryBase1 > 0)
                {
                  // We found an entry.
                  if (ShowInfo)
                  {
                    // The entry comes from the block's entry info collection at the column's
                    // base-1 index minus one.
                    Entry e = spEdic[entryBase1 - 1].entry;
                    if (e.EntryType == EntryTypes.Select)
                    {
                      // Select entries are reported only for spreadsheet types other than
                      // CSVSurvey. A multi-response count greater than zero is added in brackets,
                      // for example an entry named Q5 with count 3 shows as "Q5 (3)".
                      if (sfd.CftSpread != CSVFileType.CSVSurvey)
                      {
                        if (sfd.EntriesMultiResponse[i] > 0)
                        {
                          elLog.AddInformation(cBase1, strColumnRaw, e.Name + " (" + sfd.EntriesMultiResponse[i].ToString() + ")", null);
                        }
                        else
                        {
                          elLog.AddInformation(cBase1, strColumnRaw, e.Name, null);
                        }
                      }
                    }
                    else
                    {
                      // Non-select entries are reported with their index in the project, found by
                      // name, instead of the column number, and are marked as not needed.
                      int intInCol = pdMain.Pdp.EntryFindEntryBase1(e.Name);
                      elLog.AddInformation(intInCol, strColumnRaw, null, AllTexts.WAR_Column_NotNeeded);
                    }
                  }
                }
                else if (entryBase1 < 0)
                {
                  // We could not find an entry. No need to check again - this not needed.
                  elLog.AddWarning(cBase1, strColumnRaw, null, AllTexts.WAR_Column_NoMatch);
                }
              }
              return true;

            }
            catch (Exception ex)
            {
              // Unable to open files, tell user and stop.
              if (noStop)
              {
                Console.WriteLine(">> Error reading file: " + dfd.strFullName + ", " + ex.Message);
              }
              else
              {
                System.Windows.Forms.MessageBox.Show(AllTexts.ERR_File_ReadFail + Environment.NewLine + Path.GetFileName(dfd.strFullName) + Environment.NewLine + ex.Message,
                    AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
              }
              // Any exception while checking is reported with the data file name and gives false.
              return false;
            }
        }
       
        //********************************************************************

        private static bool ReadDataFileRaw(bool noStop, ProjectDistinct pdMain, EntryLog elLog, DataFileData dfd, bool UseVerbatim)
        {
            // Reads a raw data file through RawDataDetails into the block, merges an optional
            // verbatim CSV, then runs the data check. Each stage is run on the calling thread with
            // no background worker. Opening or prepare failures return false without a message
            // from this method. Exceptions are shown and return false.
            try
            {
              dfd.rdp = RawDataProgress.Openineg;
              dfd.drb.ClearChecks();
              // Files held by a previous RawDataDetails are cleared before a new instance replaces
              // it on the block.
              if (dfd.drb.RawDataDetails != null)
              {
                ((RawDataDetails)dfd.drb.RawDataDetails).ClearAllFiles();
              }

              ProjectDetailsPortable Pdp = pdMain.Pdp;
              RawDataDetails rdd = new RawDataDetails(pdMain.Pdp);
              dfd.drb.RawDataDetails = rdd;
              dfd.drb.DataName = dfd.strFullName;

              RawFileDetails rawDetails = new RawFileDetails(dfd.strFullName);
              // The raw file must open before any scan. On failure nothing on the block except the
              // name and the new details has changed.
              if (!RawDataTools.OpenRawData(pdMain, rawDetails, false))
              {
                return false;
              }

              // The scan log allows up to 10000 entries, ten times the CSV load log.
              rdd.DataLogCurrent = new DataLog(AllTexts.INF_Log_Scan, dfd.strFullName, 10000L);
              if(!rdd.RawDataOpenReadPrepare(true, rawDetails, true, true, bwRawIn: null))
              {
                return false;
              }
              // The write time is taken only after the scan prepare succeeds, as local time.
              dfd.dtLastWritten = File.GetLastWriteTime(dfd.strFullName);

              rdd.RawDataBackground();

              // Update the data block record.
              dfd.drb.PrepareForReload(pdMain.Pdp);

              dfd.drp = DataReadProgress.Opening;
              dfd.dcp = DataCheckProgress.None;
              dfd.drb.dlLog = new DataLog(AllTexts.INF_Log_Scan, dfd.strFullName, 10000L);
              DataFileDataList dfdlDNRdvCount = new DataFileDataList();


              // Load.
              dfd.drb.LoadDataPrepare(0, DataNotReferenced.NotProgram, bwLoad: null);
              dfd.drb.LoadDataBackground();

              // Copy the log.
              dfd.drb.dlOpenScanLog = dfd.drb.dlLog;
              // Load errors are only announced in console mode. In GUI mode they remain in the log
              // without a prompt.
              if (dfd.drb.dlLog.HasContents)
              {
                if(noStop)
                {
                  Console.WriteLine(">> Data file load had errors: " + dfd.strFullName);
                }
              }

              // Force read progress here too, just in case.
              if (dfd.drb != null && dfd.drb.DataTable != null)
              {
                if (dfd.drb.DataTable.Rows.Count <= 0)
                {
                  dfd.drp = DataReadProgress.Empty;
                }
                else if (dfd.drb.WasStopped || dfd.rdp == RawDataProgress.Stopped)
                {
                  dfd.drp = DataReadProgress.Stopped;
                }
                else
                {
                  dfd.drp = DataReadProgress.Loaded;
                }
              }
              else
              {
                dfd.drp = DataReadProgress.Closed;
                dfd.dcp = DataCheckProgress.None;
              }

              // Only console mode stops on a failed load. In GUI mode the verbatim merge and the
              // check still run.
              if (dfd.drp != DataReadProgress.Loaded)
              {
                if (noStop)
                {
                  Console.WriteLine(">> Data file loading failed: " + dfd.strFullName);
                  return false;
                }
              }

              //++ Verbatim load
              if (UseVerbatim)
              {
                // Only load if we have verbatim columns.
                if (Pdp.Entries.HasVerbatimEntries())
                {
                  // We have some, get the main file name and insert the verbatim one using separators.
                  var VerbatimFullName = Path.GetDirectoryName(dfd.strFullName) + Path.DirectorySeparatorChar +
                    Path.GetFileNameWithoutExtension(dfd.strFullName) + " " +
                    AllTexts.CON_File_Verbatim + ".csv";
                  // A fresh verbatim collection is set up and the block's verbatim entry list is
                  // built before the file is looked for, so these are reset even when no verbatim
                  // file exists.
                  dfd.drb.vdcVerbatim = new VerbatimDetailsCollection();
                  dfd.drb.VerbatimEntriesList(null);

                  // Check we have a verbatim file.
                  if (File.Exists(VerbatimFullName))
                  {
                    // Progress lines for the verbatim merge are written to the console in both
                    // modes.
                    Console.WriteLine("    Opening verbatim file: " + VerbatimFullName);
                    // Found one, so do the requried processing.
                    // !!! Note: the full file name of the verbatim will be used in the data read, but
                    // because it is mixed with the separators, so long as we are consistant with the content
                    // (that is, we do put the question name first) then we should be OK.
                    SpreadFileDetails sds = new SpreadFileDetails(false)
                    {
                      CftSpread = CSVFileType.CSVSelect,
                      StrFullFileName = VerbatimFullName
                    };
                    sds.ElLogSpread = new EntryLog(AllTexts.INF_Log_Load, sds.StrFullFileName);
                    // The verbatim file is always read as a CSVSelect spreadsheet, whatever its
                    // content.
                    sds.CftSpread = CSVFileType.CSVSelect;
                    sds.FsSpread = new FileStream(sds.StrFullFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                    if (sds.FsSpread != null)
                    {
                      // Get the details needed for the time comparison back in the calling program.
                      sds.WhenLastChanged = System.IO.File.GetLastWriteTimeUtc(sds.StrFullFileName);
                      sds.FileSize = sds.FsSpread.Length;
                      // A file of 3 bytes or fewer is flagged empty, but loading and checking
                      // continue.
                      if (sds.FileSize <= 3)
                      {
                        // Empty - survey must have at least title line.
                        Console.WriteLine(">> Verbatim file empty: " + sds.StrFullFileName);
                        sds.MessageEmpty = true;
                      }
                      dfd.drb.sfdVerbatim = sds;
                      // Read file to check columns, then close.
                      Console.WriteLine("    Reading verbatim file");
                      SpreadDataTools.LoadSpreadFileToDataSet(dfd.drb.sfdVerbatim);
                      // A fresh VerbatimInfo links this data file to the verbatim steps and starts
                      // the replace count at zero.
                      VerbatimInfo vi = new VerbatimInfo() { Dfd = dfd, VerbatimReplaced = 0 };
                      // A new log replaces the one made above, so faults from the verbatim steps
                      // go into a log that starts empty after loading.
                      dfd.drb.sfdVerbatim.ElLogSpread = new EntryLog(AllTexts.INF_Log_Load, dfd.drb.sfdVerbatim.StrFullFileName);
                      Console.WriteLine("    Checking verbatim columns");
                      // The verbatim steps are passed false for noStop, so their errors appear in
                      // message boxes even in console mode. A column or list failure ends the
                      // whole load with false.
                      if (!CheckVerbatimColumns(false, vi))
                      {
                        return false;
                      }
                      // Keeping columns, make a list of verbatim details.
                      MakeVerbatimRejected(false, vi);
                      if (!MakeVerbatimList(false, vi, pdMain.Pdp))
                      {
                        return false;
                      }
                      Console.WriteLine("    Merge verbatim data");
                      // Merging reports its own errors and returns nothing, so loading carries on
                      // after a failed merge.
                      MoveVerbatimToData(false, vi);
                      dfd.drb.VerbatimTidy();
                    }
                  }
                  else
                  {
                    // A missing verbatim file is only noted. The data check still runs on the
                    // loaded data.
                    Console.WriteLine(">> Verbatim file not found: " + VerbatimFullName);
                  }
                }
              }
              //-- Verbatim loaded

              dfd.dcp = DataCheckProgress.Started;
              // A new check log replaces the load log kept above in dlOpenScanLog.
              dfd.drb.dlLog = new DataLog(AllTexts.INF_Log_Scan, dfd.drb.DataName, 10000L);

              dfd.drb.CheckDataPrepare(dfd.MainWindowSelected, dfd.CheckZZZ, dfd.dec, bwCheck: null);
              dfd.drb.CheckDataBackground();

              if (dfd.drb.dlLog.HasContents)
              {
                Console.WriteLine(">> Data file load had errors: " + dfd.strFullName);
              }

              // Final state: a stop takes precedence, then zero rows, then a normal check. A
              // status already set to Closing is never overwritten. With no table, neither
              // progress nor status changes here.
              if (dfd.drb != null && dfd.drb.DataTable != null)
              {
                if (dfd.drb.WasStopped || dfd.drp == DataReadProgress.Stopped)
                {
                  dfd.drp = DataReadProgress.Stopped;
                  dfd.dcp = DataCheckProgress.Stopped;
                  if (dfd.drs != DataReadStatus.Closing)
                  {
                    dfd.drs = DataReadStatus.Stopped;
                  }
                }
                else if (dfd.drb.DataTable.Rows.Count <= 0)
                {
                  dfd.dcp = DataCheckProgress.CheckEmpty;
                  if (dfd.drs != DataReadStatus.Closing)
                  {
                    dfd.drs = DataReadStatus.Empty;
                  }
                }
                else
                {
                  dfd.dcp = DataCheckProgress.Checked;
                  if (dfd.drs != DataReadStatus.Closing)
                  {
                    dfd.drs = DataReadStatus.Loaded;
                  }
                }
              }

            }
            catch (Exception ex)
            {
                if (noStop)
                {
                    Console.WriteLine(">> Error reading file: " + ex.Message);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, 
                      MessageBoxButtons.OK, MessageBoxIcon.Hand);
                  
                }
                return false;
            }
            return true;
        }

        //********************************************************************

        public static bool CheckVerbatimColumns(bool noStop, VerbatimInfo vi)
        {
            // Checks the verbatim file's column set. Serial and Verbatim columns are required, and
            // at least one of Entry and VerbatimEntry. The two flags are reset before the try so
            // they are defined even after an exception.
            vi.HasEntryColumn = false;
            vi.WarnedUsingEntry = false;
            try
            {
              // Check the columns are there and save index (Base1) of the serial column.
              bool Okay = true;
              vi.Dfd.drb.hasVerbatimEntryColumn = false;
              // Collects the name of every absent column, optional ones included, into one message
              // that is shown only when the check fails.
              string ArrayErrors = AllTexts.ERR_Verbatim_Columns + " ";
              if (!vi.Dfd.drb.sfdVerbatim.DtInUse.Columns.Contains(AllTexts.CON_Verbatim_Serial))
              {
                ArrayErrors = ArrayErrors + AllTexts.CON_Verbatim_Serial + " ";
                Okay = false;
              }
              if (!vi.Dfd.drb.sfdVerbatim.DtInUse.Columns.Contains(AllTexts.CON_Verbatim_Verbatim))
              {
                ArrayErrors = ArrayErrors + AllTexts.CON_Verbatim_Verbatim + " ";
                Okay = false;
              }
              if (vi.Dfd.drb.sfdVerbatim.DtInUse.Columns.Contains(AllTexts.CON_Verbatim_Entry))
              {
                vi.HasEntryColumn = true;
              }
              else
              {
                // A missing Entry column is listed but does not fail the check on its own.
                ArrayErrors = ArrayErrors + AllTexts.CON_Verbatim_Entry + " ";
              }
              if (vi.Dfd.drb.sfdVerbatim.DtInUse.Columns.Contains(AllTexts.CON_Verbatim_VerbatimEntry))
              {
                vi.Dfd.drb.hasVerbatimEntryColumn = true;
              }
              else
              {
                ArrayErrors = ArrayErrors + AllTexts.CON_Verbatim_VerbatimEntry + " ";
              }
              // At least one entry column is required.
              if (!vi.HasEntryColumn && !vi.Dfd.drb.hasVerbatimEntryColumn)
              {
                Okay = false;
              }

              if (!Okay)
              {
                if (noStop)
                {
                  Console.WriteLine(">> Verbatim file does not have correct columns: " + vi.Dfd.drb.sfdVerbatim.StrFullFileName);
                }
                else
                {
                  System.Windows.Forms.MessageBox.Show(ArrayErrors, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                  // GUI mode shows two messages in turn: the list of absent columns, then the file
                  // name.
                  System.Windows.Forms.MessageBox.Show(AllTexts.ERR_Verbatim_NoFile + vi.Dfd.drb.sfdVerbatim.StrFullFileName, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                return false;
              }

              // With only the Entry column present, one file-level warning is given and
              // WarnedUsingEntry is set, so MakeVerbatimList does not log the same warning for
              // each row.
              if (!vi.Dfd.drb.hasVerbatimEntryColumn)
              {
                vi.WarnedUsingEntry = true;
                if (!noStop)
                {
                  System.Windows.Forms.MessageBox.Show(AllTexts.WAR_Verbatim_UseEntry, AllTexts.INF_Banner_Request,
                                              MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
              }

              return true;
            }
            catch (Exception ex)
            {
              if (noStop)
              {
                Console.WriteLine(">> verbatim column check error: " + ex.Message);
              }
              else
              {
                System.Windows.Forms.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                  MessageBoxButtons.OK, MessageBoxIcon.Hand);
              }
            }
            // Reached after an exception, so any failure in the try gives false.
            return false;
        }

        //********************************************************************

        public static void MakeVerbatimRejected(bool noStop, VerbatimInfo vi)
        {
            // Builds an empty reject table with the verbatim table's columns plus a reason column
            // and a replacement column. A failure is reported but not returned.
            // UseVerbatimRejected stays false, and the later steps then skip writing rejects.
            vi.DtVerbatimRejected = null;
            // Later we can ask for this list so we will try to make it, even at the cost
            // of igoring an error.
            vi.UseVerbatimRejected = false;

            try
            {
                // DataTable.Clone copies the columns and constraints without any rows.
                vi.DtVerbatimRejected = vi.Dfd.drb.sfdVerbatim.DtInUse.Clone();
                vi.DtVerbatimRejected.TableName = AllTexts.CON_Verbatim_RejectTable;
                vi.DtVerbatimRejected.Columns.Add(AllTexts.CON_Verbatim_RejectWhy, System.Type.GetType("System.String"));
                vi.DtVerbatimRejected.Columns.Add(AllTexts.CON_Verbatim_ReplacedWith, System.Type.GetType("System.String"));
                // Set last, so it is true only when every column was added.
                vi.UseVerbatimRejected = true;
            }
            catch (Exception ex)
            {
                if (noStop)
                {
                    Console.WriteLine(">> Failed to create list of rejected verbatims: " + ex.Message);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                                                MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }

        }

        //********************************************************************

        public static bool MakeVerbatimList(bool noStop, VerbatimInfo vi, ProjectDetailsPortable Pdp)
        {
            // Builds the key collection from the verbatim table, one item per serial and entry,
            // and counts replacements. Rows with no entry name, an unknown name, a non-verbatim
            // entry or no positive serial are logged as faults and skipped.
            vi.VerbatimReplaced = 0;
            try
            {
                // Replaces the collection created in ReadDataFileRaw with a new empty one.
                vi.Dfd.drb.vdcVerbatim = new VerbatimDetailsCollection();
                var vdc = vi.Dfd.drb.vdcVerbatim;
                Collection<DataRow> cdr = new Collection<DataRow>();

                int Row = 0;
                foreach (DataRow dr in vi.Dfd.drb.sfdVerbatim.DtInUse.Rows)
                {
                    // Row is a 1-based count of table rows and is used as the row number in fault
                    // logs.
                    Row++;
                    string strEntry = "";
                    bool UsingVerbatim = false;
                    // The VerbatimEntry column is preferred. The Entry column is used when that
                    // column is absent or the cell is blank, and UsingVerbatim records that this
                    // fallback was taken.
                    if (vi.Dfd.drb.hasVerbatimEntryColumn)
                    {
                        strEntry = GetCell.GetStringFromDR(dr[AllTexts.CON_Verbatim_VerbatimEntry]);
                    }
                    if (string.IsNullOrWhiteSpace(strEntry))
                    {
                        strEntry = GetCell.GetStringFromDR(dr[AllTexts.CON_Verbatim_Entry]);
                        UsingVerbatim = true;
                    }
                    if (string.IsNullOrWhiteSpace(strEntry))
                    {
                        // We are forced to make some assumptions here.
                        vi.Dfd.drb.sfdVerbatim.ElLogSpread.AddFault(Row, null, null, AllTexts.ERR_Verbatim_NoName);
                        continue;
                    }
                    else if (!vi.WarnedUsingEntry & UsingVerbatim)
                    {
                        vi.Dfd.drb.sfdVerbatim.ElLogSpread.AddFault(Row, null, null, AllTexts.WAR_Verbatim_UseEntry);
                    }
                    strEntry = strEntry.Trim();
                    // The project lookup returns a base-1 index, and zero or less means no entry
                    // has that name.
                    int intInCol = Pdp.EntryFindEntryBase1(strEntry);
                    // Check this isn't unknown.
                    if (intInCol <= 0)
                    {
                        vi.Dfd.drb.sfdVerbatim.ElLogSpread.AddFault(Row, strEntry, null, AllTexts.ERR_Verbatim_NameFaulty);
                        continue;
                    }
                    else if (Pdp.Entries[intInCol - 1].AnswerType != AnswerType.AlphaNumVerbatim)
                    {
                        vi.Dfd.drb.sfdVerbatim.ElLogSpread.AddFault(Row, strEntry, null,
                            AllTexts.ERR_Verbatim_NotVerbatim);
                        continue;
                    }
                    // Check the serial is there
                    long lngSerial = GetCell.GetLongFromDR(dr[AllTexts.CON_Verbatim_Serial]);
                    if (lngSerial <= 0)
                    {
                        vi.Dfd.drb.sfdVerbatim.ElLogSpread.AddFault(Row, strEntry, null, AllTexts.ERR_Verbatim_NoSerial);
                        continue;
                    }
                    VerbatimKey vk = new VerbatimKey(lngSerial, intInCol);
                    VerbatimDetails vd = new VerbatimDetails(dr, strEntry);
                    // A later row with the same serial and entry replaces the earlier one.
                    // Example: rows 2 and 5 both for serial 17 and entry 4 keep row 5, put row 2
                    // in the reject table with the new text, and leave VerbatimReplaced at 1.
                    if (vdc.ContainsKey(vk))
                    {
                        // Kill off the old one and save in case we are asked for the rejects list.
                        VerbatimDetails vdOld;
                        if (vdc.TryGetValue(vk, out vdOld))
                        {
                          if (vi.UseVerbatimRejected)
                          {
                            DataRow drNew = vi.DtVerbatimRejected.Rows.Add(vdOld.drOriginal.ItemArray);
                            drNew[AllTexts.CON_Verbatim_RejectWhy] = AllTexts.INF_Verbatim_Replaced;
                            drNew[AllTexts.CON_Verbatim_ReplacedWith] = vd.drOriginal[AllTexts.CON_Verbatim_Verbatim];
                          }
                          // Replaced rows are queued instead of removed here, because changing
                          // DtInUse.Rows while the foreach above walks it would throw.
                          cdr.Add(vdOld.drOriginal);
                        }

                        vdc.Remove(vk);
                        vi.VerbatimReplaced++;
                    }
                    // Add it
                    vdc.Add(vk, vd);
                }

                // Remove any entries we have stored from the move to the list.
                foreach (DataRow dr in cdr)
                {
                    // Queued rows are removed after the loop, so the verbatim table keeps only the
                    // rows held in the collection and the skipped ones.
                    vi.Dfd.drb.sfdVerbatim.DtInUse.Rows.Remove(dr);
                }

                return true;
            }
            catch (Exception ex)
            {
                if (noStop)
                {
                    Console.WriteLine(">> Making verbatim list failed: " + ex.Message);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                                                MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            // Reached after an exception, so any failure in the try gives false.
            return false;
        }

        //********************************************************************

        public static void MoveVerbatimToData(bool noStop, VerbatimInfo vi)
        {
            // Copies verbatim text into data rows with sequence 0 and rejects the verbatim for
            // each listed entry of any row with another sequence. Faults on one row are logged
            // against its serial and the merge moves on. A failure reading a row's serial or
            // sequence, or in the final removals, ends the merge through the outer catch.
            VerbatimDetailsCollection vdc = vi.Dfd.drb.vdcVerbatim;
            Collection<DataRow> cdr = new Collection<DataRow>();
            try
        {
            // We have a collection of verbatim text object and which entries these belong to.
            // Go throug all the data items, get the object for the item/entry and replace it if we have one.
            foreach (DataRow dr in vi.Dfd.drb.DataTable.Rows)
            {
                // Both casts sit outside the inner try, so a serial not stored as long or a
                // sequence not stored as int ends the whole merge instead of one row.
                long lngSerial = (long)dr[(int)DataConstants.ColumnSerial];
                int Ver = (int)dr[(int)DataConstants.ColumnSequence];

                try
                {
                  // Every verbatim entry of the block is tried for each data row, keyed by the
                  // row's serial.
                  foreach (int intEntryBase1 in vi.Dfd.drb.cintVerbatimBase1)
                  {
                    VerbatimKey vk = new VerbatimKey(lngSerial, intEntryBase1);
                    if (Ver == 0)
                    {
                      // We have a verbatim so try to get the text from the list.
                      VerbatimDetails vd;
                      if (vdc.ContainsKey(vk))
                      {
                        if (vdc.TryGetValue(vk, out vd))
                        {
                          // Place in data for the entry.
                          int c = vi.Dfd.drb.ColumnsInData[intEntryBase1 - 1];
                          dr[c] = vd.drOriginal[AllTexts.CON_Verbatim_Verbatim];
                          // Mark as used for duplicate removal later.
                          vd.Used = true;
                        }
                      }
                    }
                    else
                    {
                      // Move to rejects for reporitng - risky for memory but we are already using more than the data set!
                      VerbatimDetails vd;
                      // For a row with a non-zero sequence the held text is moved to the rejects
                      // as duplicated and its key is dropped. VerbatimDuplicated grows by one for
                      // every verbatim entry on such a row, whether or not a text was held.
                      if (vdc.TryGetValue(vk, out vd))
                      {
                        // Order of rows matters: if the sequence 0 row for a serial comes first it
                        // gets the text before the key is dropped, and if a later sequence comes
                        // first the sequence 0 row finds nothing.
                        if (vi.UseVerbatimRejected)
                        {
                          DataRow drNew = vi.DtVerbatimRejected.Rows.Add(vd.drOriginal.ItemArray);
                          drNew[AllTexts.CON_Verbatim_RejectWhy] = AllTexts.INF_Verbatim_Duplicated;
                        }
                        cdr.Add(vd.drOriginal);
                      }
                      vdc.Remove(vk);
                      vi.VerbatimDuplicated++;
                    }
                  }
                }
                catch (Exception exd)
                {
                  // A failure on one row is logged with its serial as the name and the loop goes
                  // on to the next row.
                  vi.Dfd.drb.sfdVerbatim.ElLogSpread.AddFault(0, lngSerial.ToString(), null, AllTexts.ERR_Verbatim_Fail, exd);
                }
            }
            // Remove any entries we have stored from the move to the list.
            foreach (DataRow dr in cdr)
            {
              // Rejected verbatim rows are removed from the verbatim table only after every data
              // row has been visited.
              vi.Dfd.drb.sfdVerbatim.DtInUse.Rows.Remove(dr);
            }
        }
        catch (Exception ex)
        {
            // Errors outside a single row are reported without a file name, and the caller is not
            // told, since this method returns nothing.
            if (noStop)
            {
                Console.WriteLine(">> Adding verbatim to data: " + ex.Message);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }

        //********************************************************************

    }

    //********************************************************************

} // NameSpace VeldaTro.Britenix.Program
