/*
 * Reads, writes, locks and archives the raw data file of a project, talking to the user through
 * message boxes. OpenRawData opens the file for shared reading and records its last write time.
 * LockRawData later reopens the file for writing only if that time has not changed since.
 * LockRawFile is the entry point that picks raw or spread locking and also handles a verbatim
 * companion file. OutputRawDataPlus writes raw output, and when the target name marks a sample it
 * can also write a sample index and a CATI upload CSV. ArchiveRawData copies the open stream into
 * an archive subfolder under the next free index number.
 */
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace VeldaTro.Britenix.Program
{
   public class RawDataTools
   {
      /// <summary>
      /// Output data in raw format
      /// </summary>
      public static long OutputRawDataPlus(ProjectSettings psMain, DataRecordBlock drb, DataSelected dsSelected, string strAdd, RawDataDetails rddOut, DataLog dlLog)
      {
         // iData maps each entry of PdpForData.Entries, by position, to its data column index; 0
         // means the entry has no data column.
         DataTable dt = drb.DataTable;
         int[] iData = drb.ColumnsInData;
         string strJustFile = Path.GetFileNameWithoutExtension(rddOut.FullFileName);

         // A target name ending in " Partial" offers fixed-length output, and choosing Yes changes
         // rddOut before the data is written.
         if (strJustFile.EndsWith(" Partial"))
            if (MessageBox.Show(AllTexts.QUE_Raw_IsPartial, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo,
                  MessageBoxIcon.Question) == DialogResult.Yes)
            {
               rddOut.FixedLength = true;
            }

         // Sample mode is chosen only from the file name, e.g. "Wave1 Sample.asc" or
         // "Wave1_Sample.asc".
         bool BuildSample = strJustFile.EndsWith(" Sample") || strJustFile.EndsWith("_Sample");
         long[] TelephoneNumbers = null;
         string StudyFolder = "";

         if (BuildSample)
         {
            // One slot more than the row count; the array is handed to OutputRawData and then to
            // WriteSampleIndex.
            TelephoneNumbers = new long[dt.Rows.Count + 1];
            // An upload CSV path is prepared only for projects that need a dialler on the CATI2
            // socket; otherwise StudyFolder stays empty and no CSV is written later.
            if (drb.PdpForData != null && drb.PdpForData.NeedsDialler && drb.PdpForData.SocketToUse == SocketCATI.CATI2)
            {
               string studyFileName = drb.PdpForData.strStudyName;
               if (string.IsNullOrWhiteSpace(studyFileName))
               {
                  MessageBox.Show(AllTexts.ERR_Study_Missing, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                  return 0;
               }

               // A non-empty strAdd serves as the full CSV path and also limits the upload to the
               // selected rows, see the row filter below; otherwise the file is
               // "<study>_Upload.csv" in the project directory.
               if (!string.IsNullOrWhiteSpace(strAdd))
                  StudyFolder = strAdd;
               else
                  StudyFolder = Path.Combine(drb.PdpForData.ProjectDirectory, studyFileName + "_Upload.csv");
            }
         }

         // The count returned to the caller is this raw-output row count, not the number of rows
         // put into the upload CSV.
         long RowCount = OutputRaw.OutputRawData(dt, iData, dsSelected, rddOut, dlLog, TelephoneNumbers);

         if (BuildSample)
         {
            // If rddOut is not already flagged as building a CATI sample, the user is asked to
            // confirm; declining skips both the index and the CSV.
            bool indeed = rddOut.BuildingSampleForCATI;

            if (!indeed)
               if (MessageBox.Show(AllTexts.QUE_Raw_IsSample, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo,
                     MessageBoxIcon.Question) == DialogResult.Yes)
               {
                  indeed = true;
               }

            if (indeed)
            {
               HandleSampleIndex.WriteSampleIndex(psMain, drb, rddOut, TelephoneNumbers);

               if (!string.IsNullOrWhiteSpace(StudyFolder))
               {
                  // The upload always starts with data column 1 under the header RecordID; more
                  // columns follow in entry order.
                  List<IntString> UploadValues = new List<IntString>() { new IntString(1, "RecordID") };

                  for (int i = 0; i < drb.PdpForData.Entries.Count; i++)
                  {
                     int whereInData = iData[i];
                     if (whereInData > 0)  //  if 0, then there is no column of data for this entry
                     {
                        Entry curEntry = drb.PdpForData.Entries[i];
                        // Telephone entries are matched without regard to case: Telnum and
                        // Telnum_1 both become TelNum, and Telnum_2 and Telnum_3 become the
                        // secondary and tertiary numbers. Other entries are added only if they are
                        // questions marked UseForSample.
                        if (string.Compare(curEntry.Name, "Telnum", true) == 0
                            || string.Compare(curEntry.Name, "Telnum_1", true) == 0)
                        {
                           UploadValues.Add(new IntString(whereInData, "TelNum"));
                        }
                        else if (string.Compare(curEntry.Name, "Telnum_2", true) == 0)
                        {
                           UploadValues.Add(new IntString(whereInData, "SecondaryTelNum"));
                        }
                        else if (string.Compare(curEntry.Name, "Telnum_3", true) == 0)
                        {
                           UploadValues.Add(new IntString(whereInData, "TertiaryTelNum"));
                        }
                        else
                        {
                           QuestionEntry curQue = curEntry as QuestionEntry;
                           if (curQue != null)
                              if (curQue.UseForSample)
                                 UploadValues.Add(new IntString(whereInData, curEntry.Name));
                        }
                     }
                  }

                  // DtModified is replaced on the shared DataRecordBlock, so the upload table
                  // stays reachable after this call.
                  drb.DtModified = new DataTable("Upload");
                  foreach (IntString ist in UploadValues)
                  {
                     // Each upload column copies the DataType of the source column it is read
                     // from.
                     drb.DtModified.Columns.Add(ist.StrText).DataType = drb.DataTable.Columns[ist.Value].DataType;
                  }

                  foreach (DataRow dr in drb.DataTable.Rows)
                  {
                     // Without strAdd every row is written; with strAdd only rows whose
                     // selected-row marker column holds 99 are written.
                     if (string.IsNullOrWhiteSpace(strAdd) || ((int)dr[AllTexts.CON_DataView_SelectedRow] == 99))
                     {
                        DataRow WriteIt = drb.DtModified.NewRow();
                        for (int i = 0; i < UploadValues.Count; i++)
                        {
                           // Upload columns are filled by position, matching the order in which
                           // they were added from UploadValues.
                           WriteIt[i] = dr[UploadValues[i].Value];
                        }
                        drb.DtModified.Rows.Add(WriteIt);
                     }
                  }

                  EntryLog el = new EntryLog(AllTexts.INF_Log_Save, StudyFolder);
                  HandleSpread.SaveDataToCSV(new SpreadFileDetails(false)
                  {
                     StrFullFileName = StudyFolder,
                     ElLogSpread = el,
                     DtInUse = drb.DtModified,
                     OutputUTF8BOM = false,
                  }, CSVSaveType.UseForSpreadData);

                  // The save reports errors through the EntryLog rather than by throwing, so the
                  // count in the log decides which message is shown.
                  if (el.ErrorsCount > 0)
                  {
                     MessageBox.Show(AllTexts.ERR_File_Create + Environment.NewLine + StudyFolder, AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                  }
                  else
                  {
                     MessageBox.Show(drb.DtModified.Rows.Count.ToString() + AllTexts.INF_File_RowsWritten + StudyFolder, AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                  }
               }
            }
         }

         return RowCount;
      }

      /// <summary>
      /// Loops until the file is opened or the user picks Cancel at the retry prompt; any exception
      /// is shown and leads to the same prompt.
      /// </summary>
      public static bool OpenRawData(ProjectDistinct pdMain, RawFileDetails rfd, bool ForInputData)
      {
         do
         {
            try
            {
               // if the file name ends with "." (or is just empty), then select the correct extension
               if (!File.Exists(rfd.FullFileName))
               {
                  // Path.GetExtension includes the dot, so "" or "." counts as too short and gets
                  // .cba for binary projects or .asc otherwise.
                  string ext = Path.GetExtension(rfd.FullFileName);
                  if (ext == null || ext.Length < 3)
                  {
                     if (pdMain.Pdp.BinaryDataFormat)
                        rfd.FullFileName = Path.ChangeExtension(rfd.FullFileName, ".cba");
                     else
                        rfd.FullFileName = Path.ChangeExtension(rfd.FullFileName, ".asc");
                  }
               }

               // The open is written to the history file before the stream is created, so a failed
               // open is still logged.
               HistoryFileLine hll = new HistoryFileLine(rfd.FullFileName, AllTexts.CON_Data_Open);
               hll.strExtra2 = Environment.MachineName;
               hll.strExtra3 = pdMain.Pdp.FullPath;
               hll.HistoryFileAdd();

               // Partial files are opened with a buffer size of 1, which turns off FileStream's
               // own buffering. Both branches use FileShare.ReadWrite so another process can keep
               // writing. OpenOrCreate creates a missing file, which then has size 0.
               if (rfd.FileName.EndsWith(" Partial.asc"))
                  rfd.StreamRawData = new FileStream(rfd.FullFileName, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite, 1);
               else
                  rfd.StreamRawData = new FileStream(rfd.FullFileName, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite);

               if (rfd.StreamRawData != null)
               {
                  // The last write time recorded here is what LockRawData later compares against
                  // to see whether the file changed after loading.
                  rfd.WhenLastChanged = File.GetLastWriteTimeUtc(rfd.FullFileName);
                  rfd.FileSize = rfd.StreamRawData.Length;

                  // A file of 3 bytes or fewer is treated as having no data: the message depends
                  // on ForInputData, MessageEmpty is set, and the method still returns true.
                  if (rfd.FileSize <= 3)
                  {
                     if (ForInputData)
                     {
                        MessageBox.Show(AllTexts.ERR_File_NoDataYet + Environment.NewLine + rfd.FullFileName, AllTexts.INF_Banner_Request,
                           MessageBoxButtons.OK, MessageBoxIcon.Information);
                     }
                     else
                     {
                        MessageBox.Show(AllTexts.ERR_File_Empty + Environment.NewLine + rfd.FullFileName, AllTexts.INF_Banner_Request,
                           MessageBoxButtons.OK, MessageBoxIcon.Hand);
                     }
                     rfd.MessageEmpty = true;
                  }
                  return true;
               }
            }
            catch (Exception Ex)
            {
               MessageBox.Show(Ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
         }
         while (MessageBox.Show(AllTexts.QUE_File_OpenRetry, AllTexts.INF_Banner_Question, MessageBoxButtons.RetryCancel,
               MessageBoxIcon.Question) == DialogResult.Retry);
         return false;
      }

      /// <summary>
      /// Reaching the end without a lock still returns true, with HasFailedToLock set, so callers
      /// check rfd.HasBeenLocked for the result. false is returned only when there is no file name,
      /// or when the file changed on disk and the user asked for a reload.
      /// </summary>
      public static bool LockRawData(RawFileDetails rfd, out bool ReloadRequested)
      {
         ReloadRequested = false;
         if ((rfd == null) || (rfd.FullFileName == null))
         {
            MessageBox.Show(AllTexts.ERR_File_NotOpen, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return false;
         }

         // Files already locked or held in memory need no lock.
         if (rfd.HasBeenLocked || rfd.IsInMemory)
            return true;

         // After one failure the user is not asked again, so the error dialogs appear once per
         // file.
         if (rfd.HasFailedToLock)
            return true;

         try
         {
            // A newer write time than the one recorded by OpenRawData means another writer changed
            // the file. Saving is then blocked, and the only way back is the reload offer.
            if (File.GetLastWriteTimeUtc(rfd.FullFileName) > rfd.WhenLastChanged)
            {
               rfd.HasFailedToLock = true;
               MessageBox.Show(rfd.FullFileName + " " + AllTexts.ERR_File_Modified, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
               if (MessageBox.Show(AllTexts.QUE_File_Reload, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
               {
                  ReloadRequested = true;
                  return false;
               }
            }
            else
            {
               do
               {
                  try
                  {
                     // ReadWrite access with FileShare.Read lets other processes read but not
                     // write while the lock is held.
                     Stream tempStreamHandle = new FileStream(rfd.FullFileName, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
                     if (tempStreamHandle != null)
                     {
                        // CloseAll runs before the new stream is assigned, and the BinaryReader is
                        // rebuilt on the locked stream with the file's own encoding.
                        rfd.CloseAll();
                        rfd.StreamRawData = tempStreamHandle;
                        rfd.BinaryReader = new BinaryReader(rfd.StreamRawData, rfd.Encoding);
                        rfd.HasBeenLocked = true;

                        HistoryFileLine hll = new HistoryFileLine(rfd.FullFileName, AllTexts.CON_Data_Locked);
                        hll.HistoryFileAdd();
                        return true;
                     }
                  }
                  catch (Exception Ex)
                  {
                     MessageBox.Show(rfd.FullFileName + " " + AllTexts.ERR_File_PreLock, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                     MessageBox.Show(Ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                  }
               } while (MessageBox.Show(AllTexts.QUE_File_OpenRetry, AllTexts.INF_Banner_Question, MessageBoxButtons.RetryCancel, MessageBoxIcon.Question) == DialogResult.Retry);
            }
            // Reached after a declined reload or a cancelled retry; both end with the no-save
            // message and a return of true.
            rfd.HasFailedToLock = true;
         }
         catch (Exception Ex)
         {
            MessageBox.Show(rfd.FullFileName + " " + AllTexts.ERR_File_PreLock, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            MessageBox.Show(Ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
         }
         MessageBox.Show(AllTexts.ERR_File_NoSave, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
         return true;
      }

      /// <summary>
      /// Copy current file to an archive folder using an index number
      /// </summary>
      public static bool ArchiveRawData(RawFileDetails rfd)
      {
         // Archiving copies from the open stream, not from the file on disk, so there must be an
         // open stream.
         if (rfd == null)
            return false;

         if (rfd.StreamRawData == null)
            return false;

         string fullFileNameNew = "";

         try
         {
            string path = Path.GetDirectoryName(rfd.FullFileName);
            string fileJust = Path.GetFileNameWithoutExtension(rfd.FullFileName);
            string fileExt = Path.GetExtension(rfd.FullFileName);
            if (fileExt == null)
               fileExt = "";
            string archivePath = Path.Combine(path, AllTexts.CON_Archive_Folder);

            if (!Directory.Exists(archivePath))
               Directory.CreateDirectory(archivePath);

            // Finds earlier archives such as "Data_0003.asc" for "Data.asc". The prefix "Data_" is
            // cut off and the rest is parsed; names whose rest is not a number are skipped.
            string[] archiveFiles = Directory.GetFiles(archivePath, fileJust + "_*" + fileExt);
            int iHighestIndex = 0;
            foreach (string strFile in archiveFiles)
            {
               int temp;
               if (int.TryParse(Path.GetFileNameWithoutExtension(strFile).Remove(0, fileJust.Length + 1), out temp))
                  if (temp > iHighestIndex)
                     iHighestIndex = temp;
            }

            // With archives 0001 and 0003 present the highest index is 3, so the new copy is
            // Data_0004.asc; with none present it is Data_0001.asc.
            iHighestIndex = iHighestIndex + 1; //  one bigger than existing indeces

            string newFileJust = fileJust + "_" + iHighestIndex.ToString("0000") + fileExt;
            fullFileNameNew = Path.Combine(archivePath, newFileJust);
         }
         catch (Exception Ex)
         {
            MessageBox.Show(AllTexts.ERR_File_Archive, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            MessageBox.Show(Ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return false;
         }

         try
         {
            // The stream is rewound and read whole into memory, so its length must fit in an int.
            rfd.StreamRawData.Position = 0;
            int FileLength = (int)rfd.StreamRawData.Length;
            byte[] bLoad = new byte[FileLength];
            rfd.StreamRawData.Read(bLoad, 0, FileLength);

            // FileMode.Create overwrites a file of the same name, and FileShare.None keeps others
            // out while writing.
            FileStream fs = new FileStream(fullFileNameNew, FileMode.Create, FileAccess.Write, FileShare.None);
            fs.Write(bLoad, 0, FileLength);
            fs.Close();

            HistoryFileLine hll = new HistoryFileLine(rfd.FullFileName, AllTexts.CON_Data_Archived);
            hll.strExtra3 = Path.GetFileName(fullFileNameNew);
            hll.HistoryFileAdd();
            return true;
         }
         catch (Exception Ex)
         {
            MessageBox.Show(fullFileNameNew + " " + AllTexts.ERR_File_Archive, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            MessageBox.Show(Ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
         }

         return false;
      }

      #region lock
      /// <summary>
      /// Locks the file behind a record block according to its type: for raw data the first raw
      /// file and, if used, the verbatim file; for spread data the spread file. Any other type
      /// returns false.
      /// </summary>
      public static bool LockRawFile(DataRecordBlock drb, DataFileType drft, out bool reloadRequested, out bool reloadRequestedVerbatim)
      {
         reloadRequested = false;
         reloadRequestedVerbatim = false;

         if (drb == null)
            return false;

         if (drft == DataFileType.RawData)
         {
            if (drb.RawDataDetails == null)
               return false;

            RawFileDetails rfd = drb.RawDataDetails.FirstRawFile();
            if (rfd == null)
               return false;

            // The bool result is ignored; the outcome is read from reloadRequested here and from
            // rfd.HasBeenLocked at the end.
            LockRawData(rfd, out reloadRequested);
            if (reloadRequested)
               return false;

            if (drb.UsingVerbatimFile)
               if (drb.sfdVerbatim != null)
               {
                  SpreadDataTools.LockSpreadData(drb.sfdVerbatim, out reloadRequestedVerbatim);
                  if (reloadRequestedVerbatim)
                     return false;

                  // If the verbatim file cannot be locked, it is closed and dropped from the block
                  // so work goes on without it; the result still depends only on the raw file
                  // lock.
                  if (!drb.sfdVerbatim.HasBeenLocked)
                  {
                     drb.UsingVerbatimFile = false;
                     drb.sfdVerbatim.CloseAll();
                     drb.sfdVerbatim = null;
                     MessageBox.Show(AllTexts.ERR_Verbatim_LockFailed, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                  }
               }
            return rfd.HasBeenLocked;
         }
         else if (drft == DataFileType.SpreadData)
         {
            if (drb.sfd == null)
               return false;

            SpreadDataTools.LockSpreadData(drb.sfd, out reloadRequested);
            return drb.sfd.HasBeenLocked;
         }
         return false;
      }
      #endregion lock
   }
}
